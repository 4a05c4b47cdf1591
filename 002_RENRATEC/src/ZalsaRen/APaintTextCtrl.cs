/*
 * Draws TextInfo.Text with the font, colour, size and alignment held in an ATextInfo. BuildImage
 * clears to BackColor and calls drawGraphics, which picks a single path: an outlined GraphicsPath
 * when EdgeWidth is set, a wrapped layout rectangle, shrink-to-fit when MinHeight is set and the
 * text overflows, per-character spacing, TextRenderer, or a plain DrawString. CalcTextAlign turns
 * a ContentAlignment into a StringFormat plus an anchor point or rectangle. Text changes redraw
 * through TextChangedEvent. The Enabled region optionally counts nested disables.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace ZalsaRen {
	class APaintTextCtrl : APaintCtrl {

		protected float _DrawnHeight;
		/// <summary>
		/// Filled only by PrepareSpaceSize and read only by the per-character spacing path for
		/// spaces. Without that call, spaces advance only by SpaceCharWidth.
		/// </summary>
		protected SizeF _SpaceCharSize;

		public ATextInfo TextInfo = new ATextInfo();

		public Action<APaintTextCtrl> ImageChangedEvent;


		protected System.Drawing.Text.TextRenderingHint _RenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

		//===============================
		#region constructor

		public APaintTextCtrl(string name): base(name) {
			if(DesignMode) return;
			TextInfo.TextEvent = TextChangedEvent;
			// For example, a 50 px tall control draws 30-unit text when UseRateHeight is on.
			TextInfo.RateHeight = 0.6f;

		}
		#endregion constructor

		//==============================================================================
		#region property

		public TextRenderingHint RenderingHint {
			get { return _RenderingHint; }
			set { _RenderingHint = value; }
		}

		public float DrawnHeight {
			get { return _DrawnHeight;}
		}

		#endregion property



	//=====================================================
		void TextChangedEvent(string s) {
			Draw();
		}


		/// <summary>
		/// Uses the same height rule as drawGraphics but with the control's current Height, and
		/// measures on a 16x16 scratch bitmap.
		/// </summary>
		public void PrepareSpaceSize(string model_char) {
			if(TextInfo.UseRateHeight) {
				_DrawnHeight = TextInfo.RateHeight*Height;
			}
			else {
				_DrawnHeight = TextInfo.Height;
			}


			using(Bitmap bm = new Bitmap(16, 16)) {
				using(Graphics g = Graphics.FromImage(bm)) {
					using(SolidBrush bru = new SolidBrush(TextInfo.ForeColor)) {
						using(Font fnt = new Font(TextInfo.Font.FontFamily,
								_DrawnHeight, TextInfo.Font.Style, GraphicsUnit.World)) {
							this._SpaceCharSize = g.MeasureString(model_char, fnt);
						}
					}
				}
			}


		}

		public override void BuildImage(Graphics g) {
			PointF textPosAdj = TextInfo.AdjLocation;
			g.Clear(BackColor);
			drawGraphics(g, Size, textPosAdj);
		}

		protected override void drawGraphics(Graphics g, Size size, PointF textPosAdj) {

			g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
			g.TextRenderingHint = this._RenderingHint;

			using(Brush txtBrush = new SolidBrush(TextInfo.ForeColor)) {
				if(TextInfo.UseRateHeight) {
					_DrawnHeight = TextInfo.RateHeight*size.Height;
				}
				else {
					_DrawnHeight = TextInfo.Height;
				}

				bool wwrap = TextInfo.WordWrap;
				TextAlignStruct alStr = CalcTextAlign(TextInfo.Align, wwrap, textPosAdj, size);

				// The outline is stroked and then filled. The pen is centred on the glyph edges,
				// so the fill covers its inner half. The early return means MinHeight,
				// SpaceCharWidth and HighQuarity do not apply to edged text.
				if(TextInfo.EdgeWidth != 0.0f) {	// エッジをつけて出力
					using(GraphicsPath gp = new GraphicsPath()) {
						if(wwrap) {
							gp.AddString(this.TextInfo.Text,
								TextInfo.Font.FontFamily,
								(int)TextInfo.Font.Style,
								_DrawnHeight,
								new RectangleF(alStr.location, alStr.size),
								alStr.sf);
						}
						else {
							gp.AddString(this.TextInfo.Text,
								TextInfo.Font.FontFamily,
								(int)TextInfo.Font.Style,
								_DrawnHeight,
								alStr.location, alStr.sf);
						}
						using(Pen pen = new Pen(TextInfo.EdgeColor, TextInfo.EdgeWidth)) {
							pen.LineJoin = LineJoin.Miter;      //マイター結合にする
							pen.MiterLimit = 1.5f;              //マイターの限界値を1.5にする

							g.DrawPath(pen, gp);//アウトラインの描画

							g.FillPath(txtBrush, gp);//文字の内部を塗りつぶす
						}
					}
					return;
				}

				using(Font fnt = new Font(TextInfo.Font.FontFamily,
					_DrawnHeight, TextInfo.Font.Style, GraphicsUnit.World)) {
					if(wwrap) {
						g.DrawString(TextInfo.Text,
							fnt, txtBrush, new RectangleF(alStr.location, alStr.size), alStr.sf);
					}
					else {
//=============================================================
						bool labelled = false;
						// Shrink-to-fit. For a client width of 100 and a measured width of 200,
						// adjustRate is 0.5, so a height of 30 becomes 15. With MinHeight 20, the
						// text is instead drawn at 20 and wrapped; otherwise it is drawn at 15 at
						// the unwrapped anchor.
						if(TextInfo.MinHeight != 0.0f) { // 最小サイズがあり
							SizeF strSize = g.MeasureString(TextInfo.Text, fnt, PointF.Empty, alStr.sf);
							if(strSize.Width >= ClientSize.Width) { // 垂れ流し
								float adjustRate = ClientSize.Width/strSize.Width;
								if(_DrawnHeight*adjustRate < TextInfo.MinHeight) {
									using(Font fnt2 = new Font(TextInfo.Font.FontFamily,
										TextInfo.MinHeight, TextInfo.Font.Style, GraphicsUnit.World)) {
										// The alignment is recomputed in wrap mode, so the text is
										// laid out in a rectangle rather than at a point.
										alStr = CalcTextAlign(TextInfo.Align, true, textPosAdj, size);
										g.DrawString(TextInfo.Text,
											fnt2, txtBrush, new RectangleF(alStr.location, alStr.size), alStr.sf);
										labelled = true;
									}
								}
								else {
									using(Font fnt2 = new Font(TextInfo.Font.FontFamily,
										_DrawnHeight*adjustRate, TextInfo.Font.Style, GraphicsUnit.World)) {
										g.DrawString(TextInfo.Text,
											fnt2, txtBrush, alStr.location, alStr.sf);
										labelled = true;
									}
								}
							}
						}
//============================================================

						if(!labelled) {



							// Draws one character at a time and advances by its measured width
							// plus SpaceCharWidth, truncated to int. For example, 18.6 + 2
							// advances 20 px. Each character is aligned on its own by alStr.sf.
							if(TextInfo.SpaceCharWidth != 0) {
								Point pt = Point.Ceiling(alStr.location);

								for(int i = 0; i<TextInfo.Text.Length; i++) {
									string v = TextInfo.Text[i].ToString();
									if(v[0] == ' ') {
										pt.X += (int)(_SpaceCharSize.Width +TextInfo.SpaceCharWidth); //12pt
									}
									else {
										SizeF szF = g.MeasureString(v, fnt);
										g.DrawString(v, fnt, txtBrush, (PointF)pt, alStr.sf);
										pt.X += (int)(szF.Width +TextInfo.SpaceCharWidth); //12pt
									}
								}
								return;
							}

							if(TextInfo.HighQuarity) {
								Point pt = Point.Ceiling(alStr.location);
								// Alignment comes from the HorizontalCenter flag rather than
								// alStr.sf, and the colour comes from ForeColor.
								TextRenderer.DrawText(g, TextInfo.Text, fnt, pt, TextInfo.ForeColor, TextFormatFlags.HorizontalCenter);
							}
							else {
								g.DrawString(TextInfo.Text, fnt, txtBrush, alStr.location, alStr.sf);
							}
						}
					}



				}
			}
		}





		public struct TextAlignStruct {
			public StringFormat sf;
			public SizeF size;
			public PointF location;

			public TextAlignStruct(PointF loc, SizeF s) {
				sf = new StringFormat();
				location = loc;
				size = s;
			}

		}



		/// <summary>
		/// With wrap, location stays as given and size becomes the layout rectangle. Without wrap,
		/// location moves to the box point matching the alignment, and the StringFormat aligns the
		/// text around it. For example, MiddleCenter with size 200x40 at (0,0) gives anchor
		/// (100,20) with Center/Center. Any other value keeps Near/Near.
		/// </summary>
		public static TextAlignStruct CalcTextAlign(ContentAlignment text_align, bool wrap, PointF txtlocation, SizeF size) {
			TextAlignStruct result = new TextAlignStruct(txtlocation, size);


			if(text_align  == ContentAlignment.TopLeft) {
				// Here the size shrinks by the location so that the rectangle ends at size:
				// location (4,2) and size 100x30 give the rectangle (4,2,96,28). The right and
				// bottom wrap cases keep the full size.
				if(wrap) {
					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Near;
					result.size.Height -= result.location.Y;
					result.size.Width -= result.location.X;
				}
				else {
					result.location.Y += 0.0f;
					result.location.X += 0.0f;
					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Near;
				}
			}
			else if(text_align == ContentAlignment.TopCenter) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Near;
					result.size.Height -= result.location.Y;
					result.size.Width -= result.location.X;
				}
				else {
					result.location.Y += 0.0f;
					result.location.X += (float)size.Width/2;
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Near;
				}
			}
			else if(text_align == ContentAlignment.TopRight) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Near;
				}
				else {
					result.location.Y += 0.0f;
					result.location.X += size.Width;
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Near;
				}
			}
			else if(text_align == ContentAlignment.MiddleCenter) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Center;
				}
				else {
					result.location.Y += (float)size.Height/2;
					result.location.X += (float)size.Width/2;
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Center;
				}
			}
			else if(text_align == ContentAlignment.MiddleLeft) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Center;
					result.size.Height -= result.location.Y;
					result.size.Width -= result.location.X;
				}
				else {
					result.location.Y += (float)size.Height/2;
					result.location.X += 0.0f;
					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Center;
				}

			}
			else if(text_align == ContentAlignment.MiddleRight) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Center;
				}
				else {
					result.location.Y += (float)size.Height/2;
					result.location.X += size.Width;
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Center;
				}

			}
			else if(text_align == ContentAlignment.BottomLeft) {
				if(wrap) {

					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Far;

				}
				else {
					result.location.Y += size.Height;
					result.location.X += 0.0f;

					result.sf.Alignment = StringAlignment.Near;
					result.sf.LineAlignment = StringAlignment.Far;
				}

			}
			else if(text_align == ContentAlignment.BottomCenter) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Far;
				}
				else {
					result.location.Y += size.Height;
					result.location.X += (float)size.Width/2;
					result.sf.Alignment = StringAlignment.Center;
					result.sf.LineAlignment = StringAlignment.Far;
				}

			}
			else if(text_align == ContentAlignment.BottomRight) {
				if(wrap) {
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Far;
				}
				else {
					result.location.Y += size.Height;
					result.location.X += size.Width;
					result.sf.Alignment = StringAlignment.Far;
					result.sf.LineAlignment = StringAlignment.Far;
				}
			}

			return result;

		}
		//=================================================================

		#region ww_enabled

		bool _UseWWEnabled;
		/// <summary>
		/// When _UseWWEnabled is on, disables nest. Each false increments the count and disables
		/// the control, and each true decrements it. For example, false, false, true leaves a count
		/// of 1 and the control stays disabled; a second true re-enables it.
		/// </summary>
		public bool Enabled {
			get {
				if(!_UseWWEnabled) { return base.Enabled; }
				return _DisableCount == 0;
			}
			set {
				if(!_UseWWEnabled){
					base.Enabled = value;
					return;
				}
				if(value) {
					if(!decDisable()) {
						base.Enabled = value;
					}
				}
				else {
					_DisableCount++;
					base.Enabled = value;
				}
			}
		}

		public bool UseWWEnabled {
			get { return _UseWWEnabled; }
			set { 
				_UseWWEnabled = value;
				ResetEnabled();
			}
		}

		/// <summary>
		/// Reapplies the base state through the counting setter: an enabled control keeps count 0,
		/// and a disabled one gets count 1.
		/// </summary>
		public void ResetEnabled() {
			_DisableCount = 0;
			Enabled = base.Enabled;
		}
		int _DisableCount;

		/// <summary>
		/// Clamps at zero and returns true while disables are still outstanding.
		/// </summary>
		bool decDisable() {
			_DisableCount--;
			if(_DisableCount < 0) {
				_DisableCount = 0;
			}
			return _DisableCount != 0;
		}


		#endregion ww_enabled

	}
}
