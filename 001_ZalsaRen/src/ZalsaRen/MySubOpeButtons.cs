/*
 * Builds the images and shapes for a row of small operation buttons and exposes the buttons as
 * public fields. cre draws short texts onto black bitmaps through cre_Image and adds the results
 * to each button's image list. cre_Mode draws every mode text onto colored PNG backgrounds through
 * its image-loading overload. cre_Vfo creates VFO_Button and gives it a slanted outline, and
 * cre_Tx gives TX_Button one image for every state. Each method fills only the fields it names,
 * and VFO_Button stays null until cre_Vfo runs.
 */
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZalsaRen {
	/// <summary>
	/// Holds the sub-operation buttons; all but VFO_Button are constructed with the instance and
	/// get their images later from the cre methods.
	/// </summary>
	class MySubOpeButtons {
		/// <summary>
		/// 受信時 メッセージ作成切替 ボタン
		/// </summary>
		public Y6ImageListButton RecMsg_Button = new Y6ImageListButton("RecMsg_Button");
		/// <summary>
		/// レピートシフト (DUP-) ボタン
		/// </summary>
		public Y6ImageListButton RptShift_Button = new Y6ImageListButton("RptShift_Button");
		/// <summary>
		/// トーンエンコード+ボタン
		/// </summary>
		public Y6ImageListButton TsqEnc_Button = new Y6ImageListButton("TsqEnc_Button");
		/// <summary>
		/// モード Y6ImageListButton
		/// </summary>
		public Y6ImageListButton_VS MODE_Button = new Y6ImageListButton_VS("MODE_Button");
		/// <summary>
		/// 送信状態
		/// </summary>
		public Y6ImageListButton TxBusy_Button = new Y6ImageListButton("TxBusy_Button");
		/// <summary>
		/// 送信
		/// </summary>
		public Y6Button TX_Button = new Y6Button("TX_Button");
		/// <summary>
		/// VFO コントロール
		/// </summary>
		public VfoControl VFO_Button;
		/// <summary>
		/// 高SWR表示
		/// </summary>
		public Y6ImageListButton HISWR_Button = new Y6ImageListButton("HISWR_Button");
		/// <summary>
		/// 作成
		/// </summary>
		public void cre() {
			// -------------------------------------------------
			// 受信時 メッセージ作成切替 
			// -------------------------------------------------
			using(Image img = new Bitmap(31, 10))
			using(Graphics g = Graphics.FromImage(img)) {
				// Every icon is copied from this black canvas, so the area around the glyph
				// matches the black area color.
				g.Clear(ColorStore.AreaBlack);
				// y = +1 moves the 7 px glyphs down one pixel inside the 10 px high canvas.
				int x = 0, y = +1, size = 7;
				// Entry 0 has empty text, so it is the plain black canvas; the button starts on
				// this image and shows nothing.
				RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "", x, y, size)));
				// The glyphs are drawn in the sub-text font family, so which symbol appears
				// depends on that font.
				RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextRed, "l", x, y, size)));
				RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "m", x, y, size)));
			}
			// The index is set and ResetSize is called only after the list is filled, so the
			// button takes its size from an image that exists.
			RecMsg_Button.ImageIndex = 0;
			RecMsg_Button.ResetSize();
			// -------------------------------------------------
			// レピートシフト
			// -------------------------------------------------
			using(Image img = new Bitmap(12, 10))
			using(Graphics g = Graphics.FromImage(img)) {
				g.Clear(ColorStore.AreaBlack);
				// Here the glyph is 10 px, filling the full 12x10 canvas height, so it is drawn at
				// y = 0.
				int x = 0, y = 0, size = 10;
				RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "", x, y, size)));
				RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "n", x, y, size)));
				RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "o", x, y, size)));
			}
			RptShift_Button.ImageIndex = 0;
			RptShift_Button.ResetSize();
			// -------------------------------------------------
			// トーンエンコード+
			// -------------------------------------------------
			using(Image img = new Bitmap(31, 10))
			using(Graphics g = Graphics.FromImage(img)) {
				g.Clear(ColorStore.AreaBlack);
				// Same 31x10 canvas and 7 px, one-pixel-lowered layout as the receive-message
				// icons.
				int x = 0, y = 1, size = 7;
				TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "", x, y, size)));
				TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "p", x, y, size)));
				TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(img, ColorStore.TextWhite, "q", x, y, size)));
				// Unlike the other buttons, the index and size are set inside the using block; the
				// images in the list are separate copies, so disposing the canvas afterwards does
				// not affect them.
				TsqEnc_Button.ImageIndex = 0;
				TsqEnc_Button.ResetSize();
			}
			// --------------------------------------------------
			// 送信状態
			// --------------------------------------------------
			using(Image img = new Bitmap(51, 10))
			using(Graphics g = Graphics.FromImage(img)) {
				g.Clear(ColorStore.AreaBlack);
				// i walks col in step with texts, so both arrays must stay the same length and
				// order: entry 1 is red, entry 2 is green.
				int i = 0;
				// Color.Empty only pairs with the empty text, so nothing is drawn in that color.
				Color[] col = { Color.Empty, ColorStore.TextRed, ColorStore.TextGreen };
				string[] texts = { "", "t", "r" };
				foreach(string set in texts) {
					// cre_Image copies the canvas on every pass, so each of the three list entries
					// is its own bitmap.
					Image img2 = cre_Image(img, col[i], set, 0, 0, 9);
					TxBusy_Button.ImageList.Add(new Y6_Images(img2));
					i++;
				}
			}
			TxBusy_Button.ImageIndex = 0;
			TxBusy_Button.ResetSize();
			// --------------------------------------------------
			// 高SWR表示
			// --------------------------------------------------
			using(Image img = new Bitmap(58, 10))
			using(Graphics g = Graphics.FromImage(img)) {
				g.Clear(ColorStore.AreaBlack);
				// ""
				Image img2 = cre_Image(img, ColorStore.TextWhite, "", 0, 0, 9);
				HISWR_Button.ImageList.Add(new Y6_Images(img2));
				// "u"
				Y6_Images img3 = new Y6_Images(cre_Image(img, ColorStore.TextRed, "u", 0, 0, 9));
				HISWR_Button.ImageList.Add(img3);
				// "s"
				Y6_Images img4 = new Y6_Images(cre_Image(img3.OffNormal, ColorStore.TextWhite, "s", 0, 0, 9));
				HISWR_Button.ImageList.Add(img4);
			}
			HISWR_Button.ImageIndex = 0;
			HISWR_Button.ResetSize();
		}
		/// <summary>
		/// 画像作成
		/// </summary>
		/// <param name="base_bmp">元画像</param>
		/// <param name="fore_color">文字色</param>
		/// <param name="text">文章</param>
		/// <param name="x">横座標</param>
		/// <param name="y">縦座標</param>
		/// <param name="size">文字の大きさ</param>
		static private Image cre_Image(Image base_bmp, Color fore_color, string text, int x, int y, int size) {
			// new Bitmap(base_bmp) draws on a copy, so the shared canvas stays black and can be
			// reused for every icon.
			Image ret = new Bitmap(base_bmp);
			using(Graphics g = Graphics.FromImage(ret))
			using(Font font = new Font(FontStore.Table.font03SubText.FontFamily, size, FontStyle.Regular, GraphicsUnit.Pixel)) {
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				// NoPrefix draws '&' as a literal character, and NoPadding drops the side padding,
				// so x is where the glyph starts.
				TextRenderer.DrawText(g, text, font, new Point(x, y), fore_color, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
			}
			return ret;
		}

		public void cre_Mode() {
			// ImageList gets one entry per mode text, while ImageList_C1 reads indices 0 to 14
			// directly, so this list needs at least 15 entries or an IndexOutOfRangeException is
			// thrown.
			string[] modeTextList = ModeConverter.Table.FontTextList;
			Image img;
			foreach(string mode_text in modeTextList) {
				var all = new Y6_Images();
				// Each state is rendered once and shared by its On and Off slots through the
				// chained img assignment, so on and off look the same.
				all.OffNormal = img = cre_Mode(@"BC60x18_OrR255G51_Nor", ColorStore.TextBlack, mode_text);
				all.On_Normal = img;
				all.OffHover = img = cre_Mode(@"BC60x18_OrR255G102_Hov", ColorStore.TextBlack, mode_text);
				all.On_Hover = img;
				all.OffPressed = img = cre_Mode(@"BC60x18_OrR204_Prs", ColorStore.TextBlack, mode_text);
				all.On_Pressed = img;
				// Every entry in this list uses the orange-red backgrounds with black text,
				// whatever the mode.
				MODE_Button.ImageList.Add(all);
			}
			// Each ImageList_C1 entry at index n is for modeTextList[n] and has its own
			// background: 0 and 1 light blue, 2 and 3 red, 4 and 5 light green, 6 and 7 white with
			// black text, 8 to 14 orange.
			string png_name;
			png_name = modeTextList[0];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_LightBlue_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_LightBlue_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_LightBlue_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[1];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_LightBlue_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_LightBlue_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_LightBlue_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[2];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Red_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Red_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Red_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[3];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Red_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Red_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Red_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[4];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_LightGreen_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_LightGreen_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_LightGreen_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[5];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_LightGreen_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_LightGreen_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_LightGreen_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[6];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_White_Nor", ColorStore.TextBlack, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_White_Hov", ColorStore.TextBlack, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_White_Prs", ColorStore.TextBlack, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[7];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_White_Nor", ColorStore.TextBlack, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_White_Hov", ColorStore.TextBlack, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_White_Prs", ColorStore.TextBlack, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[8];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[9];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[10];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[11];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[12];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[13];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			png_name = modeTextList[14];
			MODE_Button.ImageList_C1.Add(new Y6_Images() {
				OffNormal = img = cre_Mode(@"BC60x18_Orange_Nor", ColorStore.TextWhite, png_name),
				On_Normal = img,
				OffHover = img = cre_Mode(@"BC60x18_Orange_Hov", ColorStore.TextWhite, png_name),
				On_Hover = img,
				OffPressed = img = cre_Mode(@"BC60x18_Orange_Prs", ColorStore.TextWhite, png_name),
				On_Pressed = img,
			});
			// VS is set before ResetSize, so the size is computed for the Custom1 setting.
			MODE_Button.VS = VSize.Custom1;
			MODE_Button.ImageIndex = 0;
			MODE_Button.ResetSize();
		}

		/// <summary>
		/// モードボタン画像作成
		/// </summary>
		/// <param name="png">元画像名</param>
		/// <param name="fore_color">文字色</param>
		/// <param name="text">文章</param>
		static private Image cre_Mode(string png, Color fore_color, string text) {
			// The image loaded from the 60x18 button folder is drawn on directly and returned.
			Image ret = ResourceData.Load(@"\Button\s60x18\" + png + ".png");
			// The rectangle starts at y = -1, so the centered text sits one pixel higher than true
			// center.
			Rectangle rect = new Rectangle(new Point(0, -1), ret.Size);
			// Centering on both axes keeps each mode text in the middle of the button at any text
			// length.
			StringFormat sf = new StringFormat() { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
			using(Graphics g = Graphics.FromImage(ret))
			using(SolidBrush brush = new SolidBrush(fore_color))
			using(Font font = new Font(FontStore.Table.font045SubText.FontFamily, 24, FontStyle.Regular, GraphicsUnit.Pixel)) {
				g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
				g.TextRenderingHint = TextRenderingHint.AntiAlias;
				g.DrawString(text, font, brush, rect, sf);
			}
			return ret;
		}

		public void cre_Vfo() {
			// The font is built from the 055 sub-text family at 24 pixels and passed in when the
			// control is created.
			VFO_Button = new VfoControl("VFO_Button", new Font(FontStore.Table.font055SubText.FontFamily, 24, FontStyle.Regular, GraphicsUnit.Pixel), true);
			VFO_Button.BackColor = ColorStore.AreaBlack;
			// Size must be set before points is built, because the outline corners are read from
			// Width and Height.
			VFO_Button.Size = new Size(74, 16);
			VFO_Button.OpeMode = OperationMode.Vfo;
			// The four corners form a trapezoid: the bottom-right corner is pulled in 4 px, so
			// with the 74x16 size the right edge slants from (74,0) to (70,16).
			Point[] points = {
			new Point(0,0),
			new Point(VFO_Button.Width,0),
			new Point(VFO_Button.Width-4,VFO_Button.Height),
			new Point(0,VFO_Button.Height) };
			System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath(System.Drawing.Drawing2D.FillMode.Winding);
			gp.AddPolygon(points);
			Region rg = new Region(gp);
			// Control.Region clips the control to the polygon, so pixels outside the slant are not
			// painted and do not take mouse input.
			VFO_Button.Region = rg;
		}

		public void cre_Tx() {
			TX_Button.ButtonImages = new Y6_Images();
			// All six state slots point to one loaded image, so the TX button looks the same
			// whether on, off, hovered or pressed.
			TX_Button.ButtonImages.On_Normal
				= TX_Button.ButtonImages.OffNormal
				= TX_Button.ButtonImages.On_Hover
				= TX_Button.ButtonImages.OffHover
				= TX_Button.ButtonImages.On_Pressed
				= TX_Button.ButtonImages.OffPressed
				= ResourceData.Load(@"\Button\s60x15\BC60x15_Red_TX_Nor.png");
			// The button is sized from the image after it is assigned, so it always matches the
			// PNG's size.
			TX_Button.Size = TX_Button.ButtonImages.OffNormal.Size;
		}
	}
}
