/*
 * Fills the client area with _Brush and draws a bottom strip UnderLineWidth pixels tall in
 * UnderLineColor.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen {
	class WellavioUL : WellavioBasicBox {

		Color _UnderLineColor;
		int _UnderLineWidth;
		SolidBrush _UderLineBrush = new SolidBrush(Color.Black);


		//================================================================
		#region constructor

		public WellavioUL(string name): base(name){
			this.Padding = new Padding(0);
		}



		#endregion constructor

		//================================================================
		#region property

		public int UnderLineWidth {
			get { return _UnderLineWidth; }
			set {
				_UnderLineWidth = value;
				// Bottom padding equals the line width, so children stay above the strip.
				this.Padding = new Padding(0,0,0,_UnderLineWidth);
			}
		}

		public Color UnderLineColor {
			get { return _UnderLineColor; }
			set {
				_UnderLineColor = value;
				_UderLineBrush.Color = _UnderLineColor;
			}
		}

		#endregion property

		//================================================================

		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g   = e.Graphics;

			g.FillRectangle(_Brush, ClientRectangle);
			if(UnderLineWidth>0) {
				Rectangle underL   = ClientRectangle;
				// For example, height 30 and width 3 give a strip from y 27 to 30 across the full
				// width.
				underL.Y = underL.Height - _UnderLineWidth;
				underL.Height  = _UnderLineWidth;
				g.FillRectangle(_UderLineBrush, underL);
			}

		}


	}
}
