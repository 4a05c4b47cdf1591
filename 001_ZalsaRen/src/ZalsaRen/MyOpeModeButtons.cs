/*
 * Fills five status buttons with state images. Each image is a small black bitmap with one glyph
 * drawn at a fixed spot in an app font. An instance created with share set to null renders the
 * images itself. Other instances receive that instance and reuse its image lists instead of
 * rendering again. Each list holds a blank image at index 0 and two glyph images after it, and
 * each button is left on index 0 and sized to fit it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class MyOpeModeButtons
    {
        public Y6ImageListButton RecMsg_Button = new Y6ImageListButton("RecMsg_Button");
        public Y6ImageListButton RptShift_Button = new Y6ImageListButton("RptShift_Button");
        public Y6ImageListButton TsqEnc_Button = new Y6ImageListButton("TsqEnc_Button");
        public Y6ImageListButton TxBusy_Button = new Y6ImageListButton("TxBusy_Button");
        public Y6ImageListButton HISWR_Button = new Y6ImageListButton("HISWR_Button");

        /// <summary>
        /// When share is null, each block renders three state images onto a black base of that
        /// button's size. Otherwise the block takes share's list as it is.
        /// </summary>
        public void cre(MyOpeModeButtons share)
        {
            // RecMsg_Button
            if (share == null)
            {
                // cre_Image copies this 31x12 base for each state, so disposing the base at the
                // end of the block leaves the images in the list intact.
                using (var empty_bmp = new Bitmap(31, 12))
                using (var g = Graphics.FromImage(empty_bmp))
                {
                    g.Clear(ColorStore.AreaBlack);

                    int x = 0;
                    int y = 1;
                    int size = 10;

                    // Index 0 draws an empty string, so this state is the plain black base.
                    RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "", x, y, size)));
                    RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextRed, "l", x, y, size)));
                    RecMsg_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "m", x, y, size)));
                }
            }
            else
            {
                // This assigns share's list itself, so the buttons of both instances show the same
                // image objects.
                RecMsg_Button.ImageList = share.RecMsg_Button.ImageList;
            }
            RecMsg_Button.ImageIndex = 0;
            // The size is reset after choosing index 0, so it follows that image.
            RecMsg_Button.ResetSize();

            // RptShift_Button
            if (share == null)
            {
                using (var empty_bmp = new Bitmap(12, 12))
                using (var g = Graphics.FromImage(empty_bmp))
                {
                    g.Clear(ColorStore.AreaBlack);

                    int x = 0;
                    int y = 0;
                    int size = 12;

                    RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "", x, y, size)));
                    RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "n", x, y, size)));
                    RptShift_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "o", x, y, size)));
                }
            }
            else
            {
                RptShift_Button.ImageList = share.RptShift_Button.ImageList;
            }
            RptShift_Button.ImageIndex = 0;
            RptShift_Button.ResetSize();

            // TsqEnc_Button
            if (share == null)
            {
                using (var empty_bmp = new Bitmap(31, 12))
                using (var g = Graphics.FromImage(empty_bmp))
                {
                    g.Clear(ColorStore.AreaBlack);

                    int x = 0;
                    int y = 1;
                    int size = 10;

                    var text = new string[] { "", "p", "q" };

                    TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "", x, y, size)));
                    TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "p", x, y, size)));
                    TsqEnc_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "q", x, y, size)));
                }
            }
            else
            {
                TsqEnc_Button.ImageList = share.TsqEnc_Button.ImageList;
            }
            TsqEnc_Button.ImageIndex = 0;
            TsqEnc_Button.ResetSize();

            // TxBusy_Button
            if (share == null)
            {
                using (var empty_bmp = new Bitmap(51, 12))
                using (var g = Graphics.FromImage(empty_bmp))
                {
                    g.Clear(ColorStore.AreaBlack);

                    int x = 0;
                    // x indexes color in step with s: the empty string gets Color.Empty, "t" gets
                    // red and "r" gets green.
                    var color = new Color[] { Color.Empty, ColorStore.TextRed, ColorStore.TextGreen };

                    var s = new string[] { "", "t", "r" };

                    foreach (var str in s)
                    {
                        TxBusy_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, color[x], str, 0, 0, 12)));
                        x++;
                    }
                }
            }
            else
            {
                TxBusy_Button.ImageList = share.TxBusy_Button.ImageList;
            }
            TxBusy_Button.ImageIndex = 0;
            TxBusy_Button.ResetSize();

            // HISWR_Button
            if (share == null)
            {
                int HISIMETER_Width = 42;
                int SWR_Width = 16;

                // The base is 42 + 16 = 58 pixels wide.
                using (var empty_bmp = new Bitmap(HISIMETER_Width + SWR_Width, 12))
                using (var g = Graphics.FromImage(empty_bmp))
                {
                    g.Clear(ColorStore.AreaBlack);

                    int y = 0;
                    int font_size = 12;

                    HISWR_Button.ImageList.Add(new Y6_Images(cre_Image(empty_bmp, ColorStore.TextWhite, "", 0, y, font_size)));

                    var his = new Y6_Images(cre_Image(empty_bmp, ColorStore.TextRed, "u", 0, y, font_size));
                    HISWR_Button.ImageList.Add(his);

                    // This state is built on the OffNormal image of the previous state instead of
                    // the blank base. So "s" is drawn at x 0 on top of what that state holds.
                    var swr = new Y6_Images(cre_Image(his.OffNormal, ColorStore.TextWhite, "s", 0, y, font_size));
                    HISWR_Button.ImageList.Add(swr);
                }
            }
            else
            {
                HISWR_Button.ImageList = share.HISWR_Button.ImageList;
            }
            HISWR_Button.ImageIndex = 0;
            HISWR_Button.ResetSize();
        }

        /// <summary>
        /// Returns a copy of base_bmp with text drawn at (x, y) in a font of size pixels from the
        /// font03Text family. NoPrefix keeps "&amp;" as a literal character, and NoPadding removes
        /// the side padding so that x is the real left edge. An empty text leaves the copy
        /// unchanged.
        /// </summary>
        static Image cre_Image(Image base_bmp, Color fore_color, string text, int x, int y, int size)
        {
            var composition_bmp = new Bitmap(base_bmp);
            using (var g = Graphics.FromImage(composition_bmp))
            using (var font = new Font(FontStore.Table.font03Text.FontFamily, size, FontStyle.Regular, GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                TextRenderer.DrawText(g, text, font, new Point(x, y), fore_color, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            }

            return composition_bmp;
        }
    }
}
