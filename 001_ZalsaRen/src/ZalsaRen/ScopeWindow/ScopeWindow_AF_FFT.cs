/*
 * Builds an audio-frequency spectrum scope panel made of three parts: a header strip of outlined
 * text titles, a graph layer, and a footer of scale labels. The graph layer paints a grid image
 * scaled to its client size. It then stretches the top-left 391 by 100 pixels of a 1920 by 1040
 * premultiplied buffer over the grid. DrawAF_FFT passes that buffer's HookImage scan0 to
 * MUST_FAST2 together with the channel. The footer keeps a grid-line image, rebuilt on each
 * resize, and redraws its label text onto a copy whenever the size or the labels change.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZalsaRen {
	class WellavioScopeLayer_AF_FFT : WellavioBasicBox {
		public bool NonBackColor { get; set; }
		/// <summary>
		/// The grid is drawn once at 391 by 100 in the constructor and is never resized itself;
		/// Image0_Update makes scaled copies of it.
		/// </summary>
		Image _backImage;
		Image _Image0;
		public bool NoImage;

		public WellavioScopeLayer_AF_FFT(string name) : base(name) {
			Bitmap image = new Bitmap(391, 100);
			ScopeGridClass.ScopeGrid_AF_FFT(image, 0, 0, 391, 100);
			_backImage = image;
		}

		/// <summary>
		/// Stretches _backImage to the current client size in a new bitmap and swaps it in before
		/// disposing the previous one, so _Image0 never points at a disposed image. A zero width or
		/// height leaves the old image in place.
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

		protected override void OnPaintBackground(PaintEventArgs e) {
			MyCounter();
			Graphics g = e.Graphics;
			if (NonBackColor) {
				if (_Image0 != null) {
					// SourceCopy writes the grid pixels outright instead of blending them over
					// what was there. Switching back to SourceOver afterwards lets the trace image
					// drawn next alpha-blend on top of the grid.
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
								0, 0, 391, 100,
								 GraphicsUnit.Pixel);
			}
		}

		/// <summary>
		/// Hands the current background (trace) image to ScopeBitmap.Clear, and does nothing while
		/// no image is set.
		/// </summary>
		public void ClearDraw() {
			Image img = BackgroundImage;
			if (img != null) {
				ScopeBitmap.Clear(img);
			}
		}
	}

	class ScopeWindow_AF_FFT : WellavioFrame {
		int _ch;

		public WellavioFrame Header_G1;
		public WellavioBasicBox Tilte_G1_1, Tilte_G1_2, Tilte_G1_3;
		public WellavioFrame Content_G2;
		public WellavioScopeFooter_AF_FFT ScopeFooter;
		/// <summary>
		/// blank only sets NoImage, which hides the trace at the next background paint. The scan0
		/// of the HookImage set up over GraphLayer's buffer is still passed on together with the
		/// channel.
		/// </summary>
		public void DrawAF_FFT(bool blank = false) {
			GraphLayer.NoImage = blank;
			MUST_FAST2.DrawScopeAF_FFT(_hookImage.scan0, _ch, 2, 0);
		}


		/// <summary>
		/// Picks the attenuation text and a Left for Tilte_G1_3, then sets its width to 19 - (Left
		/// - 39): Left 46 gives 12 and Left 38 gives 20. An index outside 0 to 2 draws empty text
		/// and keeps the previous Left, for example the initial 37, which gives 21.
		/// </summary>
		public void DrawAttVal(int att_idx) {
			String text_att = "";
			switch (att_idx) {
				case 0:
					text_att = "0"; Tilte_G1_3.Left = 46;
					break;
				case 1:
					text_att = "10"; Tilte_G1_3.Left = 38;
					break;
				case 2:
					text_att = "20"; Tilte_G1_3.Left = 38;
					break;
				default:
					text_att = ""; break;
			}
			Tilte_G1_3.BackgroundImage = DrawTtile(FontStore.Table.font015Text, text_att); Tilte_G1_3.Width = 19 - (Tilte_G1_3.Left - 39);
		}


		/// <summary>
		/// Renders s as a path at a fixed 30-unit em size, taking only the family and style from
		/// font, inside a 70 by 26 box shifted by (-4, -3) and centered vertically. The path is
		/// stroked first with a 2-pixel shadow pen and filled afterwards, so the fill covers the
		/// inner half of the stroke and leaves a dark outline. The result is a 300 by 26 bitmap.
		/// </summary>
		private static Image DrawTtile(Font font, string s) {
			Image image = new Bitmap(300, 26);
			using (Graphics g = Graphics.FromImage(image)) {
				using (Brush br = new SolidBrush(ColorStore.TextBlue1)) {
					g.SmoothingMode = SmoothingMode.AntiAlias;
					g.TextRenderingHint = TextRenderingHint.AntiAlias;
					StringFormat sf = new StringFormat();
					sf.Alignment = StringAlignment.Near;
					sf.LineAlignment = StringAlignment.Center;
					using (GraphicsPath gp = new GraphicsPath()) {
						Rectangle rectTrim_2 = new Rectangle(-4, -3, 70, 26);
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
		/// Index 0 holds the channel title and index 1 the alternate-font version; SetTitleID
		/// switches between them, so it accepts only 0 or 1.
		/// </summary>
		Image[] TitleAltImage = new Image[2];

		HookImage _hookImage;
		public WellavioScopeLayer_AF_FFT GraphLayer;

		public ScopeWindow_AF_FFT(int ch, string name) : base(name) {
			_ch = ch;

			// Header_G1
			Header_G1 = new WellavioFrame("Header_G1");
			Header_G1.Dock = DockStyle.Top; Header_G1.Height = 24; Header_G1.Fill = true; Header_G1.BackColor = ColorStore.AreaGray64;

			// Tilte_G1_1
			Tilte_G1_1 = new WellavioBasicBox("Tilte_G1_1");
			Tilte_G1_1.BackColor = ColorStore.AreaGray64;
			// Channel 0 gets one title glyph and every other channel gets another.
			TitleAltImage[0] = DrawTtile(FontStore.Table.font015Text, ch == 0 ? "(" : ")");
			Tilte_G1_1.BackgroundImage = TitleAltImage[0];
			Tilte_G1_1.Location = new Point(2, 0);
			Tilte_G1_1.Size = Tilte_G1_1.BackgroundImage.Size;
			TitleAltImage[1] = DrawTtile(FontStore.Table.font016Text, "(");


			// Tilte_G1_2
			Tilte_G1_2 = new WellavioBasicBox("Tilte_G1_2");
			Tilte_G1_2.Dock = DockStyle.Right;
			Tilte_G1_2.BackColor = ColorStore.AreaGray64;
			Tilte_G1_2.BackgroundImage = DrawTtile(FontStore.Table.font015Text, "* dB");
			Tilte_G1_2.Location = new Point(0, 0);
			Tilte_G1_2.Size = new Size(85, 26);

			Tilte_G1_3 = new WellavioBasicBox("Tilte_G1_3");
			Tilte_G1_3.BackColor = ColorStore.AreaGray64;
			Tilte_G1_3.BackgroundImage = DrawTtile(FontStore.Table.font015Text, "");
			Tilte_G1_3.Location = new Point(37, 0);
			Tilte_G1_3.Size = new Size(20, 26);

			// Tilte_G1_3 sits inside the right-docked Tilte_G1_2, so the Left values set in
			// DrawAttVal are relative to that box.
			Tilte_G1_2.Controls.Add(Tilte_G1_3);

			Header_G1.Controls.Add(Tilte_G1_2);
			Header_G1.Controls.Add(Tilte_G1_1);

			// Content_G2
			Content_G2 = new WellavioFrame("Content_G2");
			Content_G2.Dock = DockStyle.Fill;
			Content_G2.FramePadding = new Padding(2, 0, 2, 0);
			Content_G2.FramePadding = new Padding(1, 0, 2, 0);
			Content_G2.FrameColor = ColorStore.AreaBlack;

			GraphLayer = new WellavioScopeLayer_AF_FFT("GraphLayer");
			GraphLayer.Dock = DockStyle.Fill;
			GraphLayer.NonBackColor = true;
			GraphLayer.BackColor = Color.Transparent;

			_hookImage = new HookImage();
			Bitmap buffer = new Bitmap(1920, 1040, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
			_hookImage.Setup(buffer);

			// The same bitmap backs both the HookImage and the layer's BackgroundImage, so
			// whatever is written through scan0 shows up at the next paint.
			GraphLayer.BackgroundImage = buffer;

			ScopeFooter = new WellavioScopeFooter_AF_FFT("ScopeFooter ");
			ScopeFooter.Dock = DockStyle.Bottom;
			ScopeFooter.Height = 20;
			// Nine labels, with blanks between the numbered ticks.
			ScopeFooter.RefreshImportList(new string[] { "0", "", "1.0", "", "2.0", "", "3.0", "", "4.0k" });
			Content_G2.Controls.Add(GraphLayer);
			Content_G2.Controls.Add(ScopeFooter);

			// ----------
			Controls.Add(Content_G2); Controls.Add(Header_G1);

		}
		public void SetTitleID(int id) {
			Tilte_G1_1.BackgroundImage = TitleAltImage[id];
		}

	}

	/// <summary>
	/// Keeps the label positions in _footer_bar, a grid-line image sized to the control, and the
	/// last rendered label image.
	/// </summary>
	class WellavioScopeFooter_AF_FFT : WellavioBasicBox {
		FooterBar2 _footer_bar;
		Image _lineImage;
		Image _spanTextImage;

		public WellavioScopeFooter_AF_FFT(string name) : base(name) {
			Font = new Font(FontStore.Table.font025Text.FontFamily, 28, FontStyle.Regular, GraphicsUnit.Pixel);

			_footer_bar = new FooterBar2();
			FooterItem2 fl;
			// Eleven items in all: an edge item at each end with CenterPoint (0, 2) and nine
			// between them.
			fl = new FooterItem2();
			fl.CenterPoint = new Point(0, 2);
			_footer_bar.Items.Add(fl);
			for (int i = 0; i < 9; i++) {
				fl = new FooterItem2();
				_footer_bar.Items.Add(fl);
			}
			fl = new FooterItem2();
			fl.CenterPoint = new Point(0, 2);
			_footer_bar.Items.Add(fl);
		}

		/// <summary>
		/// Needs _lineImage from an earlier ImageSize_Update. The result is copied again so that
		/// NewBackgroundImage does not share the bitmap that ImageSpanText_Update keeps and later
		/// disposes.
		/// </summary>
		public void RefreshImportList(String[] text_list) {
			_footer_bar.RefreshImportList3(text_list);
			NewBackgroundImage = new Bitmap(ImageSpanText_Update(_lineImage));
		}

		/// <summary>
		/// Draws the footer labels onto a copy of src, disposes the previously cached text image
		/// and caches the new one; callers copy the returned bitmap before handing it on.
		/// </summary>
		Image ImageSpanText_Update(Image src) {
			Image newspan = new Bitmap(src);
			using (Graphics g = Graphics.FromImage(newspan)) {
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				_footer_bar.DrawTextList3(g, Font);
			}
			if (_spanTextImage != null) {
				_spanTextImage.Dispose();
			}
			_spanTextImage = newspan;
			return newspan;
		}

		public Image ImageSize_Update() {
			if (ClientSize.Width > 0) {
				if (ClientSize.Height > 0) {
					Image image = new Bitmap(ClientSize.Width, ClientSize.Height);
					using (Graphics g = Graphics.FromImage(image)) {
						g.Clear(ColorStore.AreaDeepBlue);
						ScopeGridClass.ScopeGrid_AF_FFT_Line(image, 0, 0, ClientSize.Width, 0, _footer_bar);
						// After the grid line is drawn, item 8 is moved to the right client edge
						// at y 2, so the next DrawTextList3 puts its label there.
						_footer_bar.Items[8].CenterPoint = new Point(this.ClientRectangle.Right, 2);
					}
					if (_lineImage != null) {
						_lineImage.Dispose();
					}
					_lineImage = image;
					return new Bitmap(ImageSpanText_Update(_lineImage));
				}
			}
			// With a zero dimension nothing is rebuilt, and OnClientSizeChanged then assigns null.
			return null;
		}

		protected override void OnClientSizeChanged(EventArgs e) {
			NewBackgroundImage = ImageSize_Update();
			base.OnClientSizeChanged(e);
		}
	}
}
