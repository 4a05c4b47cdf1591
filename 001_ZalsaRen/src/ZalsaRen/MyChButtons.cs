/*
 * Renders button faces for a set of buttons and assigns them, either from scratch or by taking
 * them from another MyChButtons instance. Each public cre_ method works the same way. With share
 * null it renders image sets through the static overload of the same name and stores them on its
 * button. With share set it takes share's images. Either way it then sets the button's starting
 * index, size, step or on state. The static overloads load a blank PNG from a size-specific folder
 * under \Button, draw characters on it with a 28-pixel font, and return it. Because the share
 * branch renders nothing, share must already have run the same method with null.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaRen
{
    /// <summary>
    /// Holds the buttons as public fields, created by their initializers, so the cre_ methods only
    /// fill in images and starting state.
    /// </summary>
    class MyChButtons
    {
        //-------------------------
        // CENTER
        //-------------------------
        public void cre_Center(MyChButtons share)
        {
            // With share null, one image set is rendered per character. Otherwise this button
            // takes share.Center_Button's list as is, so share must already have run cre_Center
            // with null.
            if (share == null)
            {
                string[] text = { "C", "D", "E" };
                foreach (string tx in text)
                {
                    // A Y6_Images holds six faces: on and off, each for normal, hover and pressed.
                    // Here on and off get the same image, so the on state does not change the
                    // look. Pressed faces switch the text to TextBlack.
                    Y6_Images Images = new Y6_Images();
                    // This call resolves to the static overload below by its (string, Color,
                    // string) arguments, not to this method.
                    Images.On_Normal = Images.OffNormal = cre_Center("BN58x24_BkoG204_Nor", ColorStore.TextWhite, tx);
                    Images.On_Hover = Images.OffHover = cre_Center("BN58x24_Gr77oWh_Hov", ColorStore.TextWhite, tx);
                    Images.On_Pressed = Images.OffPressed = cre_Center("BN58x24_Gr204oWh_Prs", ColorStore.TextBlack, tx);
                    // Sets are added in the order of text, so index 0 is the "C" set, 1 is "D" and
                    // 2 is "E".
                    Center_Button.ImageList.Add(Images);
                }
            }
            else
            {
                Center_Button.ImageList = share.Center_Button.ImageList;
            }
            // This is set on both branches, so a button with a shared list still starts on the
            // first entry.
            Center_Button.ImageIndex = 0;
            Center_Button.ResetSize();
        }
        /// <summary>
        /// Loads a PNG from the 58x24 folder and draws text centred on it. At three calls per
        /// character, cre_Center(null) renders nine images in all.
        /// </summary>
        static Image cre_Center(string png, Color fore_color, string text)
        {
            string path1 = "\\Button\\s58x24\\" + png + ".png";
            Image base_image = ResourceData.Load(path1);
            // The rectangle is the whole image moved up one pixel, so centred text sits one pixel
            // high. On a 24-pixel-high image the vertical centre moves from 12 to 11.
            Rectangle rect = new Rectangle(new Point(0, -1), base_image.Size);
            StringFormat format1 = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            // Drawing goes straight onto the image returned by ResourceData.Load, and that same
            // image is returned. The font takes only the family of font015Text. Its size is fixed
            // at 28 in pixel units, so it does not follow that font's own size.
            using (Graphics g = Graphics.FromImage(base_image))
            using (SolidBrush Brush_fore = new SolidBrush(fore_color))
            using (Font font30 = new Font(FontStore.Table.font015Text.FontFamily, 28, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                // AntiAlias gives the glyphs smoothed grayscale edges. SmoothingMode on the
                // previous line affects shapes, not text.
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font30, Brush_fore, rect, format1);
            }
            return base_image;
        }

        //-------------------------
        // SPEED
        //-------------------------
        public void cre_Speed(MyChButtons share)
        {
            // This is the same pattern as cre_Center, with five characters and the 62x24 folder. A
            // null share renders fifteen images, and index 0 is the ":" set.
            if (share == null)
            {
                string[] text = { ":", ";", "<", "=", ">" };
                foreach (string tx in text)
                {
                    Y6_Images Images = new Y6_Images();
                    Images.On_Normal = Images.OffNormal = cre_Speed("BN62x24_BkoG204_Nor", ColorStore.TextWhite, tx);
                    Images.On_Hover = Images.OffHover = cre_Speed("BN62x24_Gr77oWh_Hov", ColorStore.TextWhite, tx);
                    Images.On_Pressed = Images.OffPressed = cre_Speed("BN62x24_Gr204oWh_Prs", ColorStore.TextBlack, tx);
                    Speed_Button.ImageList.Add(Images);
                }
            }
            else
            {
                Speed_Button.ImageList = share.Speed_Button.ImageList;
            }
            Speed_Button.ImageIndex = 0;
            Speed_Button.ResetSize();
        }
        /// <summary>
        /// Draws two strings with the same 28-pixel font: text centred in fore_color, then text2
        /// right-aligned in TextGray128.
        /// </summary>
        static Image cre_Speed(string png, Color fore_color, string text)
        {
            string path1 = "\\Button\\s62x24\\" + png + ".png";
            Image base_image = ResourceData.Load(path1);
            string text2 = "V";
            // rect is moved three pixels left, pulling the centred text away from the
            // right-aligned text2. For a 62-pixel-wide image it spans x -3 to 59, so the text
            // centre falls at 28 instead of 31.
            Rectangle rect = new Rectangle(new Point(-3, -1), base_image.Size);
            // rect2 keeps the image's position and width, so text2 ends at the image's right edge.
            Rectangle rect2 = new Rectangle(new Point(0, -1), base_image.Size);
            StringFormat format1 = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            StringFormat format2 = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            using (Graphics g = Graphics.FromImage(base_image))
            using (SolidBrush Brush_fore = new SolidBrush(fore_color))
            using (SolidBrush Brush2 = new SolidBrush(ColorStore.TextGray128))
            using (Font font30 = new Font(FontStore.Table.font015Text.FontFamily, 28, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font30, Brush_fore, rect, format1);
                // text2 is drawn after text, so where the two overlap the gray glyph lies on top.
                g.DrawString(text2, font30, Brush2, rect2, format2);
            }
            return base_image;
        }


        //-------------------------
        // SPAN
        //-------------------------
        public void cre_Span(MyChButtons share)
        {
            // One image set is rendered per entry of SpanClass.TextList, so the number of indices
            // comes from that list. If the list is empty, nothing is added here before ImageIndex
            // is set to 0.
            if (share == null)
            {
                string[] text = SpanClass.TextList;
                foreach (string tx in text)
                {
                    Y6_Images Images = new Y6_Images();
                    Images.On_Normal = Images.OffNormal = cre_Span("BN104x24_BkoGr204_Nor", ColorStore.TextWhite, tx);
                    Images.On_Hover = Images.OffHover = cre_Span("BN104x24_Gr77oWh_Hov", ColorStore.TextWhite, tx);
                    Images.On_Pressed = Images.OffPressed = cre_Span("BN104x24_Gr204oWh_Prs", ColorStore.TextBlack, tx);
                    Span_Button.ImageList.Add(Images);
                }
            }
            else
            {
                Span_Button.ImageList = share.Span_Button.ImageList;
            }
            Span_Button.ImageIndex = 0;
            Span_Button.ResetSize();
        }
        /// <summary>
        /// Draws four strings on a 104x24 background: "?" at the left, text right-aligned well
        /// short of the right edge, "@" right-aligned inside rect, and text2 in gray at the far
        /// right.
        /// </summary>
        static Image cre_Span(string png, Color fore_color, string text)
        {
            string path1 = "\\Button\\s104x24\\" + png + ".png";
            Image base_image = ResourceData.Load(path1);
            string text2 = "V";
            // For a 104-pixel-wide image, rect starts at x -3 and, after losing six pixels of
            // width, ends at 95. "?" is near-aligned to its left edge and "@" far-aligned to its
            // right edge at 95.
            Rectangle rect = new Rectangle(new Point(-3, -1), base_image.Size);
            rect.Width = rect.Width - 6;
            Rectangle rect2 = new Rectangle(new Point(0, -1), base_image.Size);
            // rect3 is moved 33 pixels left, so text right-aligned in it ends at x 71 on a
            // 104-pixel-wide image. That leaves the space to its right for "@" and text2.
            Rectangle rect3 = new Rectangle(new Point(-33, -1), base_image.Size);
            StringFormat format1 = new StringFormat { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Center };
            StringFormat format2 = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            // format2 and format3 both right-align and centre vertically, so text, "@" and text2
            // each end at their own rectangle's right edge.
            StringFormat format3 = new StringFormat { Alignment = StringAlignment.Far, LineAlignment = StringAlignment.Center };
            using (Graphics g = Graphics.FromImage(base_image))
            using (SolidBrush Brush_fore = new SolidBrush(fore_color))
            using (SolidBrush Brush2 = new SolidBrush(ColorStore.TextGray128))
            using (Font font30 = new Font(FontStore.Table.font015Text.FontFamily, 28, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                // The draw order is "?", text, "@", then text2, so later strings paint over
                // earlier ones where they overlap. Only text2 uses the gray brush.
                g.DrawString("?", font30, Brush_fore, rect, format1);
                g.DrawString(text, font30, Brush_fore, rect3, format2);
                g.DrawString("@", font30, Brush_fore, rect, format3);
                g.DrawString(text2, font30, Brush2, rect2, format3);
            }
            return base_image;
        }


        /// <summary>
        /// Builds six buttons, each with one image set on the 47x24 backgrounds. Each block repeats
        /// the null-or-share choice, then sizes the button from OffNormal, so every set, shared
        /// ones included, must have OffNormal filled. A null share renders 32 images: 6 + 7 + 6 + 7
        /// + 3 + 3.
        /// </summary>
        public void cre_3DSS_etc(MyChButtons share)
        {
            //---- 3DSS
            if (share == null)
            {
                string text1 = "A";
                Y6_Images ON_Image = new Y6_Images();
                // Here the on faces use TextBlue1 (TextBlue4 when pressed) and the off faces white
                // or black. That makes Scope3DSS show its on state through the text colour.
                ON_Image.On_Normal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextBlue1, text1);
                ON_Image.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextWhite, text1);
                ON_Image.On_Hover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextBlue1, text1);
                ON_Image.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextWhite, text1);
                ON_Image.On_Pressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlue4, text1);
                ON_Image.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlack, text1);
                Scope3DSS_Button.ButtonImages = ON_Image;
            }
            else
            {
                Scope3DSS_Button.ButtonImages = share.Scope3DSS_Button.ButtonImages;
            }
            Scope3DSS_Button.Size = Scope3DSS_Button.ButtonImages.OffNormal.Size;
            // Scope3DSS starts on after every call, whether its images were rendered or shared.
            Scope3DSS_Button.ON = true;

            //---- Mono
            if (share == null)
            {
                string text1 = "B";
                // Y6Act_Images adds an active set on top of the six faces. The Act faces use the
                // red-named PNGs with TextRed or white text, while the plain on and off faces are
                // identical.
                Y6Act_Images Images = new Y6Act_Images();
                Images.On_Normal = Images.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextWhite, text1);
                Images.On_Hover = Images.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextWhite, text1);
                Images.On_Pressed = Images.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlack, text1);
                Images.Act_On_Normal = cre_3DSS_etc("BN47x24_BkoR255_Act", ColorStore.TextRed, text1);
                Images.Act_OffNormal = cre_3DSS_etc("BN47x24_R255oGr204_Act", ColorStore.TextWhite, text1);
                Images.Act_On_Hover = cre_3DSS_etc("BN47x24_Gr51oR255_ActHov", ColorStore.TextRed, text1);
                Images.Act_OffHover = cre_3DSS_etc("BN47x24_R25577oWh_ActHov", ColorStore.TextWhite, text1);
                // Pressing in the active state reuses the plain OffPressed face, and Dis_Image
                // reuses OffNormal. So the active set costs four extra renders, seven in all.
                Images.Act_On_Pressed = Images.Act_OffPressed = Images.OffPressed;
                Images.Dis_Image = Images.OffNormal;
                Mono_Button.ButtonImages = Images;
            }
            else
            {
                Mono_Button.ButtonImages = share.Mono_Button.ButtonImages;
            }
            // Size comes from OffNormal of the set just assigned, which for Mono is the plain,
            // non-active face.
            Mono_Button.Size = Mono_Button.ButtonImages.OffNormal.Size;

            //---- Multi
            if (share == null)
            {
                // Multi uses the same blue-on, white-off scheme as Scope3DSS, giving six distinct
                // renders, but its ON state is not set here.
                string text1 = "G";
                Y6_Images Images = new Y6_Images();
                Images.On_Normal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextBlue1, text1);
                Images.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextWhite, text1);
                Images.On_Hover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextBlue1, text1);
                Images.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextWhite, text1);
                Images.On_Pressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlue4, text1);
                Images.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlack, text1);
                Multi_Button.ButtonImages = Images;
            }
            else
            {
                Multi_Button.ButtonImages = share.Multi_Button.ButtonImages;
            }
            Multi_Button.Size = Multi_Button.ButtonImages.OffNormal.Size;

            //---- Hold
            if (share == null)
            {
                string text1 = "H";
                // Hold is built exactly like Mono except for the letter "H". Changing PNG names in
                // one block does not change the other.
                Y6Act_Images Images = new Y6Act_Images();
                Images.On_Normal = Images.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextWhite, text1);
                Images.On_Hover = Images.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextWhite, text1);
                Images.On_Pressed = Images.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlack, text1);
                Images.Act_On_Normal = cre_3DSS_etc("BN47x24_BkoR255_Act", ColorStore.TextRed, text1);
                Images.Act_OffNormal = cre_3DSS_etc("BN47x24_R255oGr204_Act", ColorStore.TextWhite, text1);
                Images.Act_On_Hover = cre_3DSS_etc("BN47x24_Gr51oR255_ActHov", ColorStore.TextRed, text1);
                Images.Act_OffHover = cre_3DSS_etc("BN47x24_R25577oWh_ActHov", ColorStore.TextWhite, text1);
                Images.Act_On_Pressed = Images.Act_OffPressed = Images.OffPressed;
                Images.Dis_Image = Images.OffNormal;
                Hold_Button.ButtonImages = Images;
            }
            else
            {
                Hold_Button.ButtonImages = share.Hold_Button.ButtonImages;
            }
            Hold_Button.Size = Hold_Button.ButtonImages.OffNormal.Size;

            //---- Zin
            if (share == null)
            {
                string text1 = "Z";
                // Zin uses the plain scheme: on and off identical, white text, black when pressed,
                // three renders.
                Y6_Images Images = new Y6_Images();
                Images.On_Normal = Images.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextWhite, text1);
                Images.On_Hover = Images.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextWhite, text1);
                Images.On_Pressed = Images.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlack, text1);
                Zin_Button.ButtonImages = Images;
            }
            else
            {
                Zin_Button.ButtonImages = share.Zin_Button.ButtonImages;
            }
            Zin_Button.Size = Zin_Button.ButtonImages.OffNormal.Size;

            //---- FUNC
            if (share == null)
            {
                string text1 = "F";
                Y6_Images Images = new Y6_Images();
                // FUNC uses TextBlue1 for both on and off and TextBlue4 when pressed, so its state
                // never shows in the text colour.
                Images.On_Normal = Images.OffNormal = cre_3DSS_etc("BN47x24_BkoGr204_Nor", ColorStore.TextBlue1, text1);
                Images.On_Hover = Images.OffHover = cre_3DSS_etc("BN47x24_Gr77oWh_Hov", ColorStore.TextBlue1, text1);
                Images.On_Pressed = Images.OffPressed = cre_3DSS_etc("BN47x24_Gr204oWh_Prs", ColorStore.TextBlue4, text1);
                FUNC_Button.ButtonImages = Images;
            }
            else
            {
                FUNC_Button.ButtonImages = share.FUNC_Button.ButtonImages;
            }
            FUNC_Button.Size = FUNC_Button.ButtonImages.OffNormal.Size;
        }
        /// <summary>
        /// Renders like cre_Center, but from the 47x24 folder and with the rectangle moved one
        /// pixel right as well as one up.
        /// </summary>
        static Image cre_3DSS_etc(string png, Color fore_color, string text)
        {
            string path1 = "\\Button\\s47x24\\" + png + ".png";
            Image base_image = ResourceData.Load(path1);
            // On a 47-pixel-wide image this rectangle spans x 1 to 48, so the text centre lands at
            // 24.5 instead of 23.5.
            Rectangle rect = new Rectangle(new Point(1, -1), base_image.Size);
            StringFormat format1 = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using (Graphics g = Graphics.FromImage(base_image))
            using (SolidBrush Brush_fore = new SolidBrush(fore_color))
            using (Font font30 = new Font(FontStore.Table.font015Text.FontFamily, 28, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font30, Brush_fore, rect, format1);
            }
            return base_image;
        }


        //-------------------------
        // MENU
        //-------------------------
        public void cre_Smenu(MyChButtons share)
        {
            // Assigns a new Y6_Images to Smenu_Button.ButtonImages first, then fills its faces
            // through that property, all rendered from "S" on the 58x24 backgrounds.
            if (share == null)
            {
                string text = "S";
                Smenu_Button.ButtonImages = new Y6_Images();
                Smenu_Button.ButtonImages.On_Normal = Smenu_Button.ButtonImages.OffNormal = cre_Smenu("BN58x24_BkoG204_Nor", ColorStore.TextWhite, text);
                Smenu_Button.ButtonImages.On_Hover  = Smenu_Button.ButtonImages.OffHover  = cre_Smenu("BN58x24_Gr77oWh_Hov", ColorStore.TextWhite, text);
                Smenu_Button.ButtonImages.On_Pressed = Smenu_Button.ButtonImages.OffPressed = cre_Smenu("BN58x24_Gr204oWh_Prs", ColorStore.TextBlack, text);
            }
            else
            {
                Smenu_Button.ButtonImages = share.Smenu_Button.ButtonImages;
            }
            Smenu_Button.Size = Smenu_Button.ButtonImages.OffNormal.Size;
        }
        /// <summary>
        /// Renders exactly as cre_Center does, with the same folder, rectangle and alignment. The
        /// two are separate methods, so a change to one does not reach the other.
        /// </summary>
        static Image cre_Smenu(string png, Color fore_color, string text)
        {
            string path1 = "\\Button\\s58x24\\" + png + ".png";
            Image base_image = ResourceData.Load(path1);
            Rectangle rect = new Rectangle(new Point(0, -1), base_image.Size);
            StringFormat format1 = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
            using (Graphics g = Graphics.FromImage(base_image))
            using (SolidBrush Brush_fore = new SolidBrush(fore_color))
            using (Font font30 = new Font(FontStore.Table.font015Text.FontFamily, 28, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                g.DrawString(text, font30, Brush_fore, rect, format1);
            }
            return base_image;
        }

        //-------------------------
        // RX_TX
        //-------------------------
        public void cre_RXTX(MyChButtons share)
        {
            // RX gets three ready-made image sets loaded from PNGs, with no text drawn. They are
            // added in folder order 60x30, 60x24, 60x18, which fixes their order in StepImages.
            if (share == null)
            {
                ////---- RX ------------
                Y6_Images Image;
                Image = new Y6_Images();
                // Off and on faces load different PNGs here, so unlike most rendered buttons, the
                // on state changes the look.
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_BkoG130_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_Gr64oG255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_Gr204oG255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_BkoG255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_Gr77oG255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x30r4\BCRX60x30r4_Gr204oG255_OnPrs.png");
                RX_Button.StepImages.Add(Image);
    
                Image = new Y6_Images();
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_BkoG130_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_Gr64oG255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_Gr204oG255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_BkoG255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_Gr77oG255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x24r4\BCRX60x24r4_Gr204oG255_OnPrs.png");
                RX_Button.StepImages.Add(Image);

                Image = new Y6_Images();
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_BkoG130_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_Gr64oG255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_Gr204oG255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_BkoG255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_Gr77oG255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x18r4\BCRX60x18r4_Gr204oG255_OnPrs.png");
                RX_Button.StepImages.Add(Image);
            }
            else
            {
                RX_Button.StepImages = share.RX_Button.StepImages;
            }
            // StepSize and ON are set on both branches, so a button with shared images also starts
            // at step 0 and off.
            RX_Button.StepSize = 0;
            RX_Button.ON = false;

            ////---- TX ------------
            if (share == null)
            {
                // TX mirrors RX with the BCTX files in the same three-size order, so one step
                // value picks the same folder size for both buttons.
                Y6_Images Image;
                Image = new Y6_Images();
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_BkoR150_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_Gr64oR255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_Gr204oR255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_BkoR255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_Gr77oR255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x30r4\BCTX60x30r4_Gr204oR255_OnPrs.png");
                TX_Button.StepImages.Add(Image);
    
                Image = new Y6_Images();
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_BkoR150_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_Gr64oR255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_Gr204oR255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_BkoR255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_Gr77oR255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x24r4\BCTX60x24r4_Gr204oR255_OnPrs.png");
                TX_Button.StepImages.Add(Image);

                Image = new Y6_Images();
                Image.OffNormal  = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_BkoR150_OfNor.png");
                Image.OffHover   = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_Gr64oR255_OfHov.png");
                Image.OffPressed = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_Gr204oR255_OfPrs.png");
                Image.On_Normal  = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_BkoR255_OnNor.png");
                Image.On_Hover   = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_Gr77oR255_OnHov.png");
                Image.On_Pressed = ResourceData.Load(@"\Button\s60x18r4\BCTX60x18r4_Gr204oR255_OnPrs.png");
                TX_Button.StepImages.Add(Image);
            }
            else
            {
                TX_Button.StepImages = share.TX_Button.StepImages;
            }
            // Like RX, TX starts at step 0 and off after every call, shared or not.
            TX_Button.StepSize = 0;
            TX_Button.ON = false;
        }


        //-------------------
        // Members
        //-------------------
        public ImageDebug debug_image = new ImageDebug();

        /// <summary>
        /// Each button is created with its field name as a string. These three take a list of image
        /// sets, one per selectable ImageIndex.
        /// </summary>
        public Y6ImageListButton Center_Button = new Y6ImageListButton("Center_Button");
        public Y6ImageListButton Speed_Button = new Y6ImageListButton("Speed_Button");
        public Y6ImageListButton Span_Button = new Y6ImageListButton("Span_Button");

        /// <summary>
        /// Y6Button takes a single Y6_Images set through ButtonImages, and Y6ActButton takes a
        /// Y6Act_Images set that includes the active faces.
        /// </summary>
        public Y6Button Scope3DSS_Button = new Y6Button("Scope3DSS_Button");
        public Y6ActButton Mono_Button = new Y6ActButton("Mono_Button");
        public Y6Button Multi_Button = new Y6Button("Multi_Button");
        public Y6ActButton Hold_Button = new Y6ActButton("Hold_Button");
        public Y6Button Zin_Button = new Y6Button("Zin_Button");

        public Y6Button Smenu_Button = new Y6Button("Smenu_Button");
        
        /// <summary>
        /// RX and TX keep their image sets in StepImages, one set per size step, selected through
        /// StepSize.
        /// </summary>
        public Y6TxRxButton RX_Button = new Y6TxRxButton("RX_Button");
        public Y6TxRxButton TX_Button = new Y6TxRxButton("TX_Button");

        public Y6Button FUNC_Button = new Y6Button("FUNC_Button");
    }
}
