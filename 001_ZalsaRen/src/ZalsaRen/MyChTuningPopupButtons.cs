/*
 * Builds the controls of a popup holding a title bar image, a close button, a row of channel
 * buttons, a row of tuning buttons and a separator. Button faces are made by copying PNG
 * backgrounds loaded through ResourceData and drawing one glyph on each copy with an app font
 * family. cre_TitleBar must run before cre_Close_Gray26_51_20x18, because the close button's
 * resting face is cut out of the title bar image. The close button's images live in a static
 * field, so they are built once and every later close button reuses them.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class MyChTuningPopupButtons
    {
        public Image TitleBar_122x18;

        public Y6Button Close_Button;

        /// <summary>
        /// This is filled on the first cre_Close_Gray26_51_20x18 call and reused after that, even
        /// across instances.
        /// </summary>
        static Y6_Images Close_Button_Images;

        /// <summary>
        /// cre_ChButton replaces this array with one sized from its string list. Until then it
        /// holds nulls.
        /// </summary>
        public Y6Button[] Ch_Button = new Y6Button[9];

        public Y6Button[] Tuning_Button = new Y6Button[6];

        public WellavioFillImageBox Separator;

        public void cre_TitleBar() {
            TitleBar_122x18 = ResourceData.Load("\\ChTuningPopup\\Title\\T-Bar_STEP_122x18_G26.png");
        }

        /// <summary>
        /// Returns a copy of back with close_image drawn 3 pixels from the right edge and 6 from
        /// the top. For example, a 10 pixel icon on a 20 pixel background lands at x 7. If the icon
        /// is null, the copy stays plain.
        /// </summary>
        static Image cre_Close(Image close_image, Image back)
        {
            var result = new Bitmap(back);
            using (var g = Graphics.FromImage(result))
            {
                if (close_image != null)
                {
                    g.DrawImage(close_image, new Point(back.Width - close_image.Width - 3, 6));
                }
            }

            return result;
        }

        public void cre_Close_Gray26_51_20x18()
        {
            if (Close_Button_Images == null) {
                using (var b = ResourceData.Load("\\ChTuningPopup\\Button\\s20x18\\T-Bar_STEP_Right20x18_G26-G51.png")) {
                    // This rectangle is the bottom-right corner of the title bar, the same size as
                    // the hover background, so the resting button matches the bar behind it.
                    Rectangle cp_rect = new Rectangle(TitleBar_122x18.Width - b.Width, TitleBar_122x18.Height - b.Height, b.Width, b.Height);
                    using (var close_bmp = ((Bitmap)TitleBar_122x18).Clone(cp_rect, TitleBar_122x18.PixelFormat)) {
                        using (var close_btn = ResourceData.Load("\\S_MENU\\Text\\X_10x10_White.png")) {
                            var images = new Y6_Images();
                            // The two normal states share one image. All hover and pressed states
                            // share the other image, which is built on the separate background.
                            images.On_Normal = images.OffNormal = cre_Close(close_btn, close_bmp);
                            images.On_Hover = images.On_Pressed = images.OffHover = images.OffPressed = cre_Close(close_btn, b);

                            Close_Button_Images = images;
                        }
                    }
                }
            }

            var btn = new Y6Button("ChTuningClose");
            btn.BackColor = ColorStore.AreaGray26;
            btn.ButtonImages = Close_Button_Images;
            // The button takes the size of its resting face.
            btn.Size = btn.ButtonImages.OffNormal.Size;

            Close_Button = btn;
        }

        public void cre_ChButton() {
            var s = new string[] { "I", "J", "K", "L", "M", "N", "O", "P", "Q" };
            // Each string becomes one button, in order, so this produces nine buttons.
            Ch_Button = cre_Buttons(s, "ChButton");
        }

        public void cre_TuningButton() {
            var s = new string[] { @"[", @"\", "]", "^", "_", "`" };
            Tuning_Button = cre_Buttons(s, "TuningButton");
        }

        /// <summary>
        /// Every button gets the same name, and its index in the result matches its index in
        /// font_text. Images are built separately for each button, so no two buttons share bitmaps.
        /// </summary>
        static Y6Button[] cre_Buttons(string[] font_text, string name) {
            var result = new Y6Button[font_text.Length];
            for (int i = 0; i < font_text.Length; i++) {
                var s = font_text[i];

                var btn = new Y6Button(name);
                btn.ButtonImages = cre_ButtonImages(s);
                btn.Size = btn.ButtonImages.OffNormal.Size;

                result[i] = btn;
            }

            return result;
        }

        /// <summary>
        /// Loads the six state backgrounds and draws s on each one. The using blocks dispose the
        /// loaded files once cre_Button has made its copies. On states get white text with a black
        /// shadow, or gray text with a white shadow when pressed. Off states get black text, or
        /// white when pressed, with no shadow.
        /// </summary>
        static Y6_Images cre_ButtonImages(string s) {
            using (var on_normal = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_Bl2oGr_OnNor.png")) {
                using (var off_normal = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_GroGr_OfNor.png")) {
                    using (var on_hover = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_Bl2oGr_OnHov.png")) {
                        using (var off_hover = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_GroGr_OfHov.png")) {
                            using (var on_pressed = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_Bl2oGr_OnPrs.png")) {
                                using (var off_pressed = ResourceData.Load("\\ChTuningPopup\\Button\\s88x24\\BG88x24r3+3_GroGr_OfPrs.png")) {
                                    var b = new Y6_Images();

                                    b.On_Normal  = cre_Button(on_normal,  ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
                                    // Color.Empty tells cre_Button to skip the shadow pass.
                                    b.OffNormal  = cre_Button(off_normal, ColorStore.TextBlack, s, Color.Empty);
                                    b.On_Hover   = cre_Button(on_hover,   ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
                                    b.OffHover   = cre_Button(off_hover,  ColorStore.TextBlack, s, Color.Empty);
                                    b.On_Pressed = cre_Button(on_pressed, ColorStore.TextGray128, s, ColorStore.TextShadowWhite);
                                    b.OffPressed = cre_Button(off_pressed,ColorStore.TextWhite, s, Color.Empty);

                                    return b;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws text centred both ways across the whole copy of back, using an 11 pixel font from
        /// the font14 family. Unless the shadow is Color.Empty, it is drawn first, one pixel right
        /// and down, so the main text covers all but its offset edge.
        /// </summary>
        static Image cre_Button(Image back, Color fore_color, string text, Color shadow) {
            var composition_bmp = new Bitmap(back);

            var text_rect = new Rectangle(new Point(0, 0), composition_bmp.Size);

            var sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;

            using (var g = Graphics.FromImage(composition_bmp))
            using (var shadow2 = new SolidBrush(shadow))
            using (var brush = new SolidBrush(fore_color))
            using (var font = new Font(FontStore.Table.font14.FontFamily, 11, FontStyle.Regular, GraphicsUnit.Pixel)) {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                if (shadow != Color.Empty) {
                    g.TranslateTransform(1, 1);
                    g.DrawString(text, font, shadow2, text_rect, sf);
                    // Removes the offset so the main text sits at the centred position.
                    g.TranslateTransform(-1, -1);
                }
                g.DrawString(text, font, brush, text_rect, sf);
            }

            return composition_bmp;
        }

        public void cre_Separator() {
            // This image is not disposed, because it stays in use as the separator's background.
            var blank = ResourceData.Load("\\ChTuningPopup\\Line\\Line_3x264_BkGr153.png");
            Separator = new WellavioFillImageBox("Separator");
            Separator.Size = blank.Size;
            Separator.BackgroundImage = blank;
            Separator.BackColor = ColorStore.AreaGray26;
        }
    }
}
