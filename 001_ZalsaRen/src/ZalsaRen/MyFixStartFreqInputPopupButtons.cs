/*
 * Builds the controls of a frequency input popup: a stretched title bar, a close button taken from
 * ButtonStore, and a value box. The value box background is a loaded window image with two dots
 * drawn on it. The value image and its font are each made once per instance and cached in public
 * fields.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen {
    class MyFixStartFreqInputPopupButtons {
        public Image TitleBar_Gray26_276x16_R2;

        public Y6Button Close_Button;

        public WellavioBasicBox Value_Area;

        public Image ValueArea_Image = null;
        public Font Value_Font = null;

        /// <summary>
        /// Stretches the rounded 9-patch to 180 pixels wide, then to 16 high, keeping 4 pixel
        /// edges. The field ends up holding a 180x16 image, and the intermediate image is disposed.
        /// </summary>
        public void cre_TitleBar() {
            using (var bmp = ResourceData.Load("\\etc\\9-patch_Gray26_R2.png")) {
                using (var center_stretch = ImageUtil.CreateStretchWidthImage(bmp, 4, 180)) {
                    TitleBar_Gray26_276x16_R2 = ImageUtil.CreateStretchHeightImage(center_stretch, 4, 16);
                }
            }
        }

        public void cre_Close_Gray26_51_20x16R2() {
            Close_Button = ButtonStore.cre_Close_Gray26_51_20x16R2("MySpeedPitchPopupButtons.Close_Button");
        }

        public void cre_ValueArea() {
            var img = cre_ValueAreaImage();

            Value_Area = new WellavioBasicBox("Value_Area");
            Value_Area.Size = img.Size;
            Value_Area.BackgroundImage = img;
            Value_Area.BackColor = ColorStore.AreaGray26;
        }

        /// <summary>
        /// The first call renders the image and caches it. Every call returns a clone, so each
        /// caller gets its own copy and the cached image is never handed out.
        /// </summary>
        public Image cre_ValueAreaImage() {

            int[] dot_x = new int[] { 30, 72 };

            if (ValueArea_Image == null) {
                var blank = ResourceData.Load("\\KeyBoard\\BackGround\\KEYBOARD_WINDOW_132x24.png");

                var font = cre_ValueFont();

                using (var g = Graphics.FromImage(blank)) {
                    g.SmoothingMode = SmoothingMode.None;
                    // The dots are drawn with single-bit pixels and no antialiasing.
                    g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                    using (var brush = new SolidBrush(ColorStore.TextWhite)) {
                        foreach (var x in dot_x) {
                            g.DrawString(".", font, brush, new Point(x, -5));
                        }
                    }
                }

                ValueArea_Image = blank;
            }

            return (Image)ValueArea_Image.Clone();
        }

        /// <summary>
        /// The font is made once and kept, so later calls return the same Font object.
        /// </summary>
        public Font cre_ValueFont() {
            if (Value_Font == null) {
                Value_Font = new Font(FontStore.Table.font025Text.FontFamily, 28, FontStyle.Regular, GraphicsUnit.Pixel);
            }

            return Value_Font;
        }
    }
}
