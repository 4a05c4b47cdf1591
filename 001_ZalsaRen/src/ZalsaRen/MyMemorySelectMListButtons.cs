/*
 * Builds the button sets for the memory-list selection panels: a row of mode buttons whose
 * captions are text rendered at run time, and fixed pairs of Scan/Skip and Freq/Name buttons whose
 * captions come from image files. Each cre_ method takes a share instance. When share is null,
 * images are composed from resources; otherwise the new Y6Button objects reuse share's Y6_Images
 * objects at the same index, so share must have been built first with at least as many buttons.
 * Every button's Size is taken from its OffNormal image once the images are assigned.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class MySelect_MListModeButtons
    {
        /// <summary>
        /// One button per entry of ModeConverter.Table.FontTextList, in the same order as that
        /// list.
        /// </summary>
        public Y6Button[] Mode_Buttons;

        public void cre_Mode(MySelect_MListModeButtons share)
        {
            string[] font_texts = ModeConverter.Table.FontTextList;
            // share.Mode_Buttons is read only when share exists, so a null share never
            // dereferences it. The text list is read again here, so share's array must be at least
            // as long as the current list, or cre_Buttons indexes past its end.
            Mode_Buttons = cre_Buttons(font_texts, share != null, share != null ? share.Mode_Buttons : null);
        }

        /// <summary>
        /// Makes one new Y6Button named Mode per text. Each button gets freshly rendered images
        /// when is_share is false, or the Y6_Images at the same index in share_buttons otherwise.
        /// An empty text list yields an empty array.
        /// </summary>
        private static Y6Button[] cre_Buttons(string[] font_text, bool is_share, Y6Button[] share_buttons)
        {
            Y6Button[] buttons = new Y6Button[font_text.Length];
            for (int i = 0; i < font_text.Length; i ++)
            {
                string s = font_text[i];
                Y6Button b = new Y6Button("Mode");
                if (!is_share)
                {
                    b.ButtonImages = cre_ButtonImages(s);
                }
                else
                {
                    b.ButtonImages = share_buttons[i].ButtonImages;
                }
                // OffNormal is always set in both branches, so every button takes the size of its
                // off-normal background.
                b.Size = b.ButtonImages.OffNormal.Size;
                buttons[i] = b;
            }
            return buttons;
        }

        /// <summary>
        /// Each state pairs a text color with a shadow. The On normal and hover states use white
        /// text with a black shadow, On pressed uses TextGray128 with a white shadow, Off normal
        /// and hover use black text with no shadow, and Off pressed uses white with no shadow.
        /// Color.Empty is what switches the shadow off in cre_Button.
        /// </summary>
        private static Y6_Images cre_ButtonImages(string s)
        {

            // The six backgrounds are disposed when this block ends. cre_Button draws on a new
            // Bitmap copy of each background, so the returned images do not depend on them.
            using (Image onNormalBase =  ResourceData.Load(@"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnNor.png"))
            using (Image offNormalBase = ResourceData.Load(@"\Button\s60x24\BG60x24+3_GroGr_OfNor.png"))
            using (Image onHoverBase =   ResourceData.Load(@"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnHov.png"))
            using (Image offHoverBase =  ResourceData.Load(@"\Button\s60x24\BG60x24+3_GroGr_OfHov.png"))
            using (Image onPressedBase = ResourceData.Load(@"\Button\s60x24\BG60x24r3+3_Bl2oGr_OnPrs.png"))
            using (Image offPressedBase =ResourceData.Load(@"\Button\s60x24\BG60x24+3_GroGr_OfPrs.png"))
            {

                Y6_Images bi = new Y6_Images();
                bi.On_Normal = cre_Button(  onNormalBase, ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
                bi.OffNormal = cre_Button( offNormalBase, ColorStore.TextBlack, s, Color.Empty);
                bi.On_Hover = cre_Button(    onHoverBase, ColorStore.TextWhite, s, ColorStore.TextShadowBlack);
                bi.OffHover = cre_Button(   offHoverBase, ColorStore.TextBlack, s, Color.Empty);
                bi.On_Pressed = cre_Button(onPressedBase, ColorStore.TextGray128, s, ColorStore.TextShadowWhite);
                bi.OffPressed = cre_Button(offPressedBase,ColorStore.TextWhite, s, Color.Empty);
                return bi;
            }
        }

        /// <summary>
        /// Copies back, then draws text centered both ways in a rectangle the size of the image,
        /// using a 32-pixel font of the font045Text family with anti-aliasing. The copy is
        /// returned, and back is left unchanged.
        /// </summary>
        private static Image cre_Button(Image back, Color fore_color, string text, Color shadow)
        {
            Image img = new Bitmap(back);
            // An origin of (0,-2) moves the centered text 2 pixels above the true middle of the
            // background.
            Rectangle rect = new Rectangle(new Point(0, -2), img.Size);
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            using (Graphics g = Graphics.FromImage(img))
            using (SolidBrush sb_sh = new SolidBrush(shadow))
            using (SolidBrush sb_fo = new SolidBrush(fore_color))
            using (Font font = new Font(FontStore.Table.font045Text.FontFamily,  32, FontStyle.Regular, GraphicsUnit.Pixel))
            {

                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The shadow is drawn first, 1 pixel right and down. The translation is undone
                // before the main text, so the main text lands at the unshifted position on top of
                // the shadow.
                if (shadow != Color.Empty)
                {
                    g.TranslateTransform(1, 1);
                    g.DrawString(text, font, sb_sh, rect, sf);
                    g.TranslateTransform(-1, -1);
                }
                g.DrawString(text, font, sb_fo, rect, sf);
            }
            return img;
        }
    }

    class MySelect_MListScanMemoryButtons
    {
        /// <summary>
        /// Index 0 is the Scan button and index 1 is the Skip button; the share branch copies
        /// images by the same indices.
        /// </summary>
        public Y6Button[] ScanMemory_Buttons;
        public void cre_ScanMemory(MySelect_MListScanMemoryButtons share)
        {
            ScanMemory_Buttons = new Y6Button[2];
            ScanMemory_Buttons[0] = new Y6Button("Scan_Button");
            ScanMemory_Buttons[1] = new Y6Button("Skip_Button");
            if (share == null)
            {
                ScanMemory_Buttons[0].ButtonImages = new Y6_Images();
                ScanMemory_Buttons[1].ButtonImages = new Y6_Images();

                // Six backgrounds: an On set and an Off set, each with normal, hover and pressed.
                // The caption is drawn straight into these loaded images, which then become the
                // stored state images.
                Image on_Nor =  ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnNor.png");
                Image of_Nor =  ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
                Image on_Hov =  ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnHov.png");
                Image of_Hov =  ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
                Image on_Prs =  ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnPrs.png");
                Image of_Prs =  ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");

                using (Image top = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SCAN_80x12.png"))
                using (Graphics g1 = Graphics.FromImage(on_Nor))
                using (Graphics g2 = Graphics.FromImage(of_Nor))
                using (Graphics g3 = Graphics.FromImage(on_Hov))
                using (Graphics g4 = Graphics.FromImage(of_Hov))
                using (Graphics g5 = Graphics.FromImage(on_Prs))
                using (Graphics g6 = Graphics.FromImage(of_Prs))
                {
                    // The same caption goes at (4,9) on all six states, so each button's On and
                    // Off looks differ only by background.
                    g1.DrawImage(top, 4, 9);
                    g2.DrawImage(top, 4, 9);
                    g3.DrawImage(top, 4, 9);
                    g4.DrawImage(top, 4, 9);
                    g5.DrawImage(top, 4, 9);
                    g6.DrawImage(top, 4, 9);
                }

                ScanMemory_Buttons[0].ButtonImages.On_Normal = on_Nor;
                ScanMemory_Buttons[0].ButtonImages.OffNormal = of_Nor;
                ScanMemory_Buttons[0].ButtonImages.On_Hover = on_Hov;
                ScanMemory_Buttons[0].ButtonImages.OffHover = of_Hov;
                ScanMemory_Buttons[0].ButtonImages.On_Pressed = on_Prs;
                ScanMemory_Buttons[0].ButtonImages.OffPressed = of_Prs;

                // Backgrounds are loaded again rather than reused. The first set now carries the
                // Scan caption and belongs to button 0, so drawing Skip on it would change button
                // 0 as well.
                on_Nor = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnNor.png");
                of_Nor = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
                on_Hov = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnHov.png");
                of_Hov = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
                on_Prs = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnPrs.png");
                of_Prs = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");
                using (Image top = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SKIP_80x12.png"))
                using (Graphics g1 = Graphics.FromImage(on_Nor))
                using (Graphics g2 = Graphics.FromImage(of_Nor))
                using (Graphics g3 = Graphics.FromImage(on_Hov))
                using (Graphics g4 = Graphics.FromImage(of_Hov))
                using (Graphics g5 = Graphics.FromImage(on_Prs))
                using (Graphics g6 = Graphics.FromImage(of_Prs))
                {
                    g1.DrawImage(top, 4, 9);
                    g2.DrawImage(top, 4, 9);
                    g3.DrawImage(top, 4, 9);
                    g4.DrawImage(top, 4, 9);
                    g5.DrawImage(top, 4, 9);
                    g6.DrawImage(top, 4, 9);
                }


                ScanMemory_Buttons[1].ButtonImages.On_Normal = on_Nor;
                ScanMemory_Buttons[1].ButtonImages.OffNormal = of_Nor;
                ScanMemory_Buttons[1].ButtonImages.On_Hover = on_Hov;
                ScanMemory_Buttons[1].ButtonImages.OffHover = of_Hov;
                ScanMemory_Buttons[1].ButtonImages.On_Pressed = on_Prs;
                ScanMemory_Buttons[1].ButtonImages.OffPressed = of_Prs;
            }
            else
            {
                // The Y6_Images objects are shared by reference, so share.ScanMemory_Buttons must
                // already hold both buttons with images.
                ScanMemory_Buttons[0].ButtonImages = share.ScanMemory_Buttons[0].ButtonImages;
                ScanMemory_Buttons[1].ButtonImages = share.ScanMemory_Buttons[1].ButtonImages;
            }

            // OffNormal exists in both branches, so each button's size is its off-state
            // background's size.
            ScanMemory_Buttons[0].Size = ScanMemory_Buttons[0].ButtonImages.OffNormal.Size;
            ScanMemory_Buttons[1].Size = ScanMemory_Buttons[1].ButtonImages.OffNormal.Size;
        }
    }

    /// <summary>
    /// Built the same way as the Scan/Skip pair, with Freq at index 0 and Name at index 1 of
    /// DisplayType_Buttons.
    /// </summary>
    class MySelect_MListDisplayTypeButtons
    {
        public Y6Button[] DisplayType_Buttons;
        public void cre_DisplayType(MySelect_MListDisplayTypeButtons share)
        {
            DisplayType_Buttons = new Y6Button[2];
            DisplayType_Buttons[0] = new Y6Button("Freq_Button");
            DisplayType_Buttons[1] = new Y6Button("Name_Button");
            if (share == null)
            {
                DisplayType_Buttons[0].ButtonImages = new Y6_Images();
                DisplayType_Buttons[1].ButtonImages = new Y6_Images();

                Image on_Nor = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnNor.png");
                Image of_Nor = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
                Image on_Hov = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnHov.png");
                Image of_Hov = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
                Image on_Prs = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnPrs.png");
                Image of_Prs = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");

                using (Image top = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_FREQ_80x12.png"))
                using (Graphics g1 = Graphics.FromImage(on_Nor))
                using (Graphics g2 = Graphics.FromImage(of_Nor))
                using (Graphics g3 = Graphics.FromImage(on_Hov))
                using (Graphics g4 = Graphics.FromImage(of_Hov))
                using (Graphics g5 = Graphics.FromImage(on_Prs))
                using (Graphics g6 = Graphics.FromImage(of_Prs))
                {
                    // The Freq caption is painted at (4,9) into all six loaded backgrounds, which
                    // are then stored directly as button 0's state images.
                    g1.DrawImage(top, 4, 9);
                    g2.DrawImage(top, 4, 9);
                    g3.DrawImage(top, 4, 9);
                    g4.DrawImage(top, 4, 9);
                    g5.DrawImage(top, 4, 9);
                    g6.DrawImage(top, 4, 9);
                }
                DisplayType_Buttons[0].ButtonImages.On_Normal = on_Nor;
                DisplayType_Buttons[0].ButtonImages.OffNormal = of_Nor;
                DisplayType_Buttons[0].ButtonImages.On_Hover = on_Hov;
                DisplayType_Buttons[0].ButtonImages.OffHover = of_Hov;
                DisplayType_Buttons[0].ButtonImages.On_Pressed = on_Prs;
                DisplayType_Buttons[0].ButtonImages.OffPressed = of_Prs;

                // A fresh set of backgrounds is needed because the previous six are now button 0's
                // images with the Freq caption drawn on them.
                on_Nor = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnNor.png");
                of_Nor = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr77oBk_OfNor.png");
                on_Hov = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnHov.png");
                of_Hov = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr102oBk_OfHov.png");
                on_Prs = ResourceData.Load(@"\Button\s88x30\BG88x30r3_Bl2oBk_OnPrs.png");
                of_Prs = ResourceData.Load(@"\Button\s88x30\BN88x30_Gr51oBk_OfPrs.png");
                using (Image top = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_NAME_80x12.png"))
                using (Graphics g1 = Graphics.FromImage(on_Nor))
                using (Graphics g2 = Graphics.FromImage(of_Nor))
                using (Graphics g3 = Graphics.FromImage(on_Hov))
                using (Graphics g4 = Graphics.FromImage(of_Hov))
                using (Graphics g5 = Graphics.FromImage(on_Prs))
                using (Graphics g6 = Graphics.FromImage(of_Prs))
                {
                    g1.DrawImage(top, 4, 9);
                    g2.DrawImage(top, 4, 9);
                    g3.DrawImage(top, 4, 9);
                    g4.DrawImage(top, 4, 9);
                    g5.DrawImage(top, 4, 9);
                    g6.DrawImage(top, 4, 9);
                }
                DisplayType_Buttons[1].ButtonImages.On_Normal = on_Nor;
                DisplayType_Buttons[1].ButtonImages.OffNormal = of_Nor;
                DisplayType_Buttons[1].ButtonImages.On_Hover = on_Hov;
                DisplayType_Buttons[1].ButtonImages.OffHover = of_Hov;
                DisplayType_Buttons[1].ButtonImages.On_Pressed = on_Prs;
                DisplayType_Buttons[1].ButtonImages.OffPressed = of_Prs;
            }
            else
            {
                // This reuses share's image sets by index, so share must have run cre_DisplayType
                // first, or its array is null.
                DisplayType_Buttons[0].ButtonImages = share.DisplayType_Buttons[0].ButtonImages;
                DisplayType_Buttons[1].ButtonImages = share.DisplayType_Buttons[1].ButtonImages;
            }
            // Each size comes from the OffNormal background of that button, whichever branch
            // supplied the images.
            DisplayType_Buttons[0].Size = DisplayType_Buttons[0].ButtonImages.OffNormal.Size;
            DisplayType_Buttons[1].Size = DisplayType_Buttons[1].ButtonImages.OffNormal.Size;
        }
    }
}
