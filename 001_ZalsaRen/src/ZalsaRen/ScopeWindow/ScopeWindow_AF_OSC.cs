/*
 * Builds an audio-frequency oscilloscope panel for one channel: a header of outlined text titles
 * with a time-scale readout, and a graph layer over a 1920 by 1040 premultiplied buffer. The layer
 * paints a scaled grid and stretches the top-left 391 by 116 pixels of the buffer over it. DrawOSC
 * passes the HookImage scan0 for that buffer to MUST_FAST2. DrawTimeVal redraws the readout and
 * moves it inside the right-hand title box.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZalsaRen {
	class WellavioScopeLayer_AF_OSC : WellavioBasicBox {
		public bool NonBackColor { get; set; }
		Image _backImage;
		Image _Image0;
		public bool NoImage;

		/// <summary>
		/// The grid is rendered once into a 391 by 116 bitmap, and Image0_Update stretches it to
		/// the control.
		/// </summary>
		public WellavioScopeLayer_AF_OSC(string name) : base(name) {
			Bitmap image = new Bitmap(391, 116);
			ScopeGridClass.ScopeGrid_OSC(image, 0, 0, 391, 445);
			_backImage = image;
		}

		/// <summary>
		/// Same swap-then-dispose rebuild as the spectrum layer: nothing changes while either
		/// client dimension is zero.
		/// </summary>
		public void Image0_Update() {
			if (ClientSize.Width > 0) {
				if (ClientSize.Height > 0) {
					Image image = new Bitmap(ClientSize.Width, ClientSize.Height);
					using (Graphics g = Graphics.FromImage(image)) {
						g.DrawImage(_backImage, ClientRectangle, 0, 0, _backImage.Width, _backImage.Height, GraphicsUnit.Pixel);
					}
					Image oldimage = _Image0;
					_Image0 = image;
					if (oldimage != null) {
						oldimage.Dispose();
					}
				}
			}
		}
		protected override void OnClientSizeChanged(EventArgs e) {
			Image0_Update();
			base.OnClientSizeChanged(e);
		}

		/// <summary>
		/// The grid is copied opaque, then compositing goes back to SourceOver so the trace image
		/// blends over it. With NonBackColor false, the brush fill takes the place of the grid.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g = e.Graphics;
			if (NonBackColor) {
				if (_Image0 != null) {
					e.Graphics.CompositingMode = CompositingMode.SourceCopy;
					e.Graphics.DrawImage(_Image0, Point.Empty);
					e.Graphics.CompositingMode = CompositingMode.SourceOver;
				}
			}
			else {
				g.FillRectangle(_Brush, ClientRectangle);
			}
			// AF画像
			if (NoImage == false && BackgroundImage != null) {
				// 後ろの画像を描画する
				g.DrawImage(BackgroundImage, ClientRectangle,
								0, 0, 391, 116,
								 GraphicsUnit.Pixel);
			}
		}

		public void ClearDraw() {
			Image img = BackgroundImage;
			if (img != null) {
				ScopeBitmap.Clear(img);
			}
		}
	}

	class ScopeWindow_AF_OSC : WellavioFrame {
		int _ch;

		public WellavioFrame Header_G1;
		public WellavioBasicBox Tilte_G1_1, Tilte_G1_2, Tilte_G1_2_1, Tilte_G1_2_2;
		public WellavioFrame Content_G2;

		HookImage _hookImage;
		public WellavioScopeLayer_AF_OSC GraphLayer;

		Image[] TitleAltImage = new Image[2];

		/// <summary>
		/// blank only hides the trace at the next paint, through NoImage; the draw call still runs
		/// for channel _ch.
		/// </summary>
		public void DrawOSC(bool blank = false) {
			GraphLayer.NoImage = blank;
			MUST_FAST2.DrawScopeAF_OSC(_hookImage.scan0, _ch, 2, 0);
		}

		/// <summary>
		/// Each index sets the text and a Left that gets smaller as the text gets longer, then the
		/// width becomes 29 - Left: Left 19 gives 10, 12 gives 17 and 4 gives 25. Any other index
		/// draws empty text and keeps the current Left.
		/// </summary>
		public void DrawTimeVal(int time_idx) {
			String text_time = "";
			switch (time_idx) {
				case 0:
					text_time = "1"; Tilte_G1_2_2.Left = 19;
					break;
				case 1:
					text_time = "3"; Tilte_G1_2_2.Left = 19;
					break;
				case 2:
					text_time = "10"; Tilte_G1_2_2.Left = 12;
					break;
				case 3:
					text_time = "30"; Tilte_G1_2_2.Left = 12;
					break;
				case 4:
					text_time = "100"; Tilte_G1_2_2.Left = 4;
					break;
				case 5:
					text_time = "300"; Tilte_G1_2_2.Left = 4;
					break;
				default:
					text_time = ""; break;
			}
			Tilte_G1_2_2.BackgroundImage = DrawTtile(FontStore.Table.font015Text, text_time, 0); Tilte_G1_2_2.Width = 29 - Tilte_G1_2_2.Left;
		}

		public ScopeWindow_AF_OSC(int ch, string name) : base(name) {
			_ch = ch;

			// Header_G1
			Header_G1 = new WellavioFrame("Header_G1");
			Header_G1.Dock = DockStyle.Top; Header_G1.Height = 24; Header_G1.Fill = true; Header_G1.BackColor = ColorStore.AreaGray64;

			// Tilte_G1_1
			Tilte_G1_1 = new WellavioBasicBox("Tilte_G1_1");
			Tilte_G1_1.BackColor = ColorStore.AreaGray64;
			// Channel 0 uses one title glyph and every other channel another; index 1 is the
			// alternate-font version used by SetTitleID.
			TitleAltImage[0] = DrawTtile(FontStore.Table.font015Text, ch == 0 ? "%" : "&", 0);
			Tilte_G1_1.BackgroundImage = TitleAltImage[0];
			Tilte_G1_1.Location = new Point(0, 0);
			Tilte_G1_1.Size = Tilte_G1_1.BackgroundImage.Size;
			TitleAltImage[1] = DrawTtile(FontStore.Table.font016Text, "%", 0);

			// Tilte_G1_2
			Tilte_G1_2 = new WellavioBasicBox("Tilte_G1_2");
			Tilte_G1_2.Dock = DockStyle.Right;
			Tilte_G1_2.BackColor = ColorStore.AreaGray64;
			Tilte_G1_2.Location = new Point(0, 0);
			Tilte_G1_2.Size = new Size(80, 26);

			Tilte_G1_2_1 = new WellavioBasicBox("Tilte_G1_2_1");
			// Tilte_G1_2_1 docks at the right of the 80-pixel Tilte_G1_2, while Tilte_G1_2_2 keeps
			// the Left set by DrawTimeVal.
			Tilte_G1_2_1.Dock = DockStyle.Right;
			Tilte_G1_2_1.BackColor = ColorStore.AreaGray64;
			Tilte_G1_2_1.BackgroundImage = DrawTtile(FontStore.Table.font015Text, "'", -2);
			Tilte_G1_2_1.Location = new Point(0, 0);
			Tilte_G1_2_1.Size = new Size(50, 26);

			Tilte_G1_2_2 = new WellavioBasicBox("Tilte_G1_2_2");
			Tilte_G1_2_2.BackColor = ColorStore.AreaGray64;
			Tilte_G1_2_2.BackgroundImage = DrawTtile(FontStore.Table.font015Text, "s", 0);
			Tilte_G1_2_2.Location = new Point(0, 0);
			Tilte_G1_2_2.Size = new Size(25, 26);

			Tilte_G1_2.Controls.Add(Tilte_G1_2_1);
			Tilte_G1_2.Controls.Add(Tilte_G1_2_2);

			Header_G1.Controls.Add(Tilte_G1_2);
			Header_G1.Controls.Add(Tilte_G1_1);

			// Content_G2
			Content_G2 = new WellavioFrame("Content_G2");
			Content_G2.Dock = DockStyle.Fill;
			Content_G2.FramePadding = new Padding(2, 0, 2, 0);
			Content_G2.FrameColor = ColorStore.FrameBlack;

			GraphLayer = new WellavioScopeLayer_AF_OSC("GraphLayer");
			GraphLayer.Dock = DockStyle.Fill;
			GraphLayer.NonBackColor = true;
			GraphLayer.BackColor = Color.Transparent;

			_hookImage = new HookImage();
			Bitmap buffer = new Bitmap(1920, 1040, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			_hookImage.Setup(buffer);

			// The buffer written through the HookImage is also the image that OnPaintBackground
			// stretches onto the layer.
			GraphLayer.BackgroundImage = buffer;

			Content_G2.Controls.Add(GraphLayer);

			// ----------
			Controls.Add(Content_G2); Controls.Add(Header_G1);
		}

		/// <summary>
		/// Same outlined-text rendering as the spectrum window's title drawer, with offset_x
		/// shifting the layout box: -2 moves the text 2 pixels further left.
		/// </summary>
		private static Image DrawTtile(Font font, string s, int offset_x) {
			Image image = new Bitmap(300, 26);
			using (Graphics g = Graphics.FromImage(image)) {
				using (Brush br = new SolidBrush(ColorStore.TextBlue1)) {
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.TextRenderingHint = TextRenderingHint.AntiAlias;
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					using (GraphicsPath gp = new GraphicsPath()) {
						Rectangle rectTrim_2 = new Rectangle(-4 + offset_x, -3, 70, 26);
						gp.AddString(s, font.FontFamily, (int)font.Style, 30, rectTrim_2, sf);
						using (Pen pen = new Pen(ColorStore.TextShadowBlack, 2)) {
							pen.LineJoin = LineJoin.Miter;
							pen.MiterLimit = 1.5f;
							g.DrawPath(pen, gp);
						}
						g.FillPath(br, gp);
					}
				}
			}
			return image;
		}

		/// <summary>
		/// id must be 0 or 1, the two entries of TitleAltImage.
		/// </summary>
		public void SetTitleID(int id) {
			Tilte_G1_1.BackgroundImage = TitleAltImage[id];
		}
	}
}
