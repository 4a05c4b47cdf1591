/*
 * Paints a frame strip and an inner margin strip on each side after an optional Fill. Padding
 * always holds the sum of both, so child layout stays inside them.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	class WellavioFrame : WellavioBasicBox {
		Color _FrameColor;
		Color _MarginColor;

		SolidBrush _FrameBrush = new SolidBrush(Color.White);
		SolidBrush _MarginBrush = new SolidBrush(Color.White);

		Padding _FramePadding   = new Padding(0);
		Padding _MarginPadding = new Padding(0);



		//================================================================
		#region constructor

		public WellavioFrame(string name): base(name) {
			// Padding must be recomputed whenever either part changes, so both setters repeat
			// this.
			this.Padding = Padding.Add(_FramePadding, _MarginPadding);
		}

		#endregion constructor

		//================================================================
		#region property

		public Padding FramePadding {
			get { return _FramePadding; }
			set {
				_FramePadding = value;
				this.Padding = Padding.Add(_FramePadding, _MarginPadding);
			}
		}

		public Padding MarginPadding {
			get { return _MarginPadding; }
			set {
				_MarginPadding = value;
				this.Padding = Padding.Add(_FramePadding, _MarginPadding);
			}
		}

		public bool Fill { get; set; }

		public Color FrameColor {
			get { return _FrameColor; }
			set {
				_FrameColor = value;
				_FrameBrush.Color = _FrameColor;
			}
		}

		public Color MarginColor {
			get { return _MarginColor; }
			set {
				_MarginColor = value;
				_MarginBrush.Color = _MarginColor;
			}
		}

		#endregion property

		//================================================================


		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g= e.Graphics;

			if(Fill) {
				g.FillRectangle(_Brush, ClientRectangle);
			}
			Rectangle rc	 = ClientRectangle;
			Rectangle underL	 = rc;
			Rectangle leftL	 = rc;
			Rectangle rightL = rc;
			Rectangle topL		 = rc;
			Padding fpd		 = _FramePadding;
			Padding mpd		 = _MarginPadding;


			// Top and bottom frame strips span the full width, and the side strips span the full
			// height, so corners are painted twice.
			if(fpd.Top>0) {
				topL.Height = fpd.Top;
				g.FillRectangle(_FrameBrush, topL);
			}

			if(fpd.Bottom>0) {
				underL.Y = underL.Height - fpd.Bottom;
				underL.Height = fpd.Bottom;
				g.FillRectangle(_FrameBrush, underL);
			}

			if(fpd.Left>0) {
				leftL.Width = fpd.Left;
				g.FillRectangle(_FrameBrush, leftL);

			}

			if(fpd.Right>0) {
				rightL.X = rightL.Width - fpd.Right;
				rightL.Width = fpd.Right;
				g.FillRectangle(_FrameBrush, rightL);
			}

			// Margin strips reuse the rectangles left by the frame steps. With client 100x50,
			// frame 2 and margin 3 on all sides, the strips are top (2,2,96,3), bottom
			// (2,45,96,3), left (2,2,3,46) and right (95,2,3,46).
			if(mpd.Top>0) {
				topL.X = fpd.Left;
				topL.Y = topL.Height;
				topL.Width -= fpd.Left+fpd.Right;
				topL.Height = mpd.Top;
				g.FillRectangle(_MarginBrush, topL);

			}

			if(mpd.Bottom>0) {
				underL.X = fpd.Left;
				underL.Y -= mpd.Bottom;
				underL.Height = mpd.Bottom;
				underL.Width -= fpd.Left+fpd.Right;
				g.FillRectangle(_MarginBrush, underL);

			}

			if(mpd.Left>0) {
				leftL.X = leftL.Width;
				leftL.Y += fpd.Top;
				leftL.Height = leftL.Height-fpd.Top-fpd.Bottom;
				leftL.Width = mpd.Left;
				g.FillRectangle(_MarginBrush, leftL);

			}

			if(mpd.Right>0) {
				rightL.X -= mpd.Right;
				rightL.Y += fpd.Top;
				rightL.Height = rightL.Height-fpd.Top-fpd.Bottom;
				rightL.Width = mpd.Right;
				g.FillRectangle(_MarginBrush, rightL);

			}

		}

	}
}
