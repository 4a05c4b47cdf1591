/*
 * Builds the images for a set of custom-drawn window buttons and fills them in by compositing text
 * and indicator bitmaps onto background artwork loaded through ResourceData. Each public cre_
 * method fills one group of public fields, and the caller must run it before using those fields:
 * the system buttons and header icons stay null until then. The Y6 buttons exist from construction
 * but have no images yet. The private helpers always copy their base image or draw into a new
 * bitmap, so the sources loaded in using blocks can be disposed while the buttons keep their own
 * bitmaps. All text is drawn in fonts sized in pixels, taken from FontStore.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    /// <summary>
    /// Holds the built controls as public fields, so the code that places them on a form reads them
    /// after the matching cre_ method has run.
    /// </summary>
    class AppToolButtonsClass
    {
        /// <summary>
        /// Null until cre_TopHeaderIcon runs; after that it always holds three images, in the order
        /// they are loaded.
        /// </summary>
        public Image[] TopHeaderIcon;

        /// <summary>
        /// Each call replaces the array with newly loaded images and does not dispose the earlier
        /// ones.
        /// </summary>
        public void cre_TopHeaderIcon()
        {

            TopHeaderIcon = new Image[]{
            ResourceData.Load(@"\Top-Header_Left_264x18.png")
            ,ResourceData.Load(@"\076_Top-Header_Left_264x18.png")
            ,ResourceData.Load(@"\080_Top-Header_Left_264x18.png")};
        }

        /// <summary>
        /// These four panels stay null until cre_SysButton creates them.
        /// </summary>
        public KamePanel CloseButton;
        public KamePanel MinimizeButton;
        public KamePanel MaximizeButton;
        public KamePanel NormalizeButton;

        /// <summary>
        /// Each button is 45x29 with its icon centred and a gray resting color. Moving the mouse
        /// over a button sets a hover color, and leaving it restores the gray. The minimize,
        /// maximize and normalize buttons also reset to gray on click. No window action is wired
        /// here; whoever places the panels attaches that.
        /// </summary>
        public void cre_SysButton()
        {

            Image closebutton_image = ResourceData.Load(@"\Button\SysControl\SysClose.png");

            CloseButton = new KamePanel("CloseButton");
            CloseButton.BackColor = ColorStore.ButtonGray51;
            CloseButton.BackgroundImage = closebutton_image;
            CloseButton.BackgroundImageLayout = ImageLayout.Center;
            CloseButton.Size = new Size(45, 29);
            // MouseMove sets the hover color on every move, so MouseLeave is the only place the
            // gray comes back.
            CloseButton.MouseLeave += (so, ea) =>
            {
                CloseButton.BackColor = ColorStore.ButtonGray51;
            };
            CloseButton.MouseMove += (so, ea) =>
            {
                // Keeps the red's RGB and lowers only its alpha: 255.0 * 0.10 = 25.5, truncated to
                // 25, gives alpha 230, about 90% opaque over the gray background.
                CloseButton.BackColor = Color.FromArgb(255 - (int)(255.0*0.10)
                                            , ColorStore.ButtonRed);
            };

            Image minimizebutton_image = ResourceData.Load(@"\Button\SysControl\SysMinimize.png");

            MinimizeButton = new KamePanel("MinimizeButton");
            MinimizeButton.BackColor = ColorStore.ButtonGray51;

            MinimizeButton.BackgroundImage = minimizebutton_image;
            MinimizeButton.BackgroundImageLayout = ImageLayout.Center;
            MinimizeButton.Size = new Size(45, 29);
            MinimizeButton.MouseLeave += (so, ea) =>
            {
                MinimizeButton.BackColor = ColorStore.ButtonGray51;
            };
            MinimizeButton.MouseMove += (so, ea) =>
            {
                MinimizeButton.BackColor = ColorStore.MySelectedColor;
            };
            // Resets the hover color as soon as the button is clicked. Invalidate marks the panel
            // dirty and Update repaints it at once, instead of waiting for the next paint message.
            MinimizeButton.Click += (so, ea) =>
            {
                MinimizeButton.BackColor = ColorStore.ButtonGray51;
                MinimizeButton.Invalidate();
                MinimizeButton.Update();
            };

            Image maximizebutton_image = ResourceData.Load(@"\Button\SysControl\SysMaximize.png");
            MaximizeButton = new KamePanel("MaximizeButton");
            MaximizeButton.BackColor = ColorStore.ButtonGray51;
            MaximizeButton.BackgroundImage = maximizebutton_image;
            MaximizeButton.BackgroundImageLayout = ImageLayout.Center;
            MaximizeButton.Size = new Size(45, 29);
            MaximizeButton.MouseLeave += (so, ea) =>
            {
                MaximizeButton.BackColor = ColorStore.ButtonGray51;
            };
            MaximizeButton.MouseMove += (so, ea) =>
            {
                MaximizeButton.BackColor = ColorStore.MySelectedColor;
            };
            MaximizeButton.Click += (so, ea) =>
            {
                MaximizeButton.BackColor = ColorStore.ButtonGray51;
                MaximizeButton.Invalidate();
                MaximizeButton.Update();
            };



            Image normalizebutton_image = ResourceData.Load(@"\Button\SysControl\SysNormal.png");

            NormalizeButton = new KamePanel("NormalizeButton");
            NormalizeButton.BackColor = ColorStore.ButtonGray51;
            NormalizeButton.BackgroundImage = normalizebutton_image;
            NormalizeButton.BackgroundImageLayout = ImageLayout.Center;
            NormalizeButton.Size = new Size(45, 29);
            NormalizeButton.MouseLeave += (so, ea) =>
            {
                NormalizeButton.BackColor = ColorStore.ButtonGray51;
            };
            NormalizeButton.MouseMove += (so, ea) =>
            {
                NormalizeButton.BackColor = ColorStore.MySelectedColor;
            };
            NormalizeButton.Click += (so, ea) =>
            {
                NormalizeButton.BackColor = ColorStore.ButtonGray51;
                NormalizeButton.Invalidate();
                NormalizeButton.Update();
            };
        }


        /// <summary>
        /// Created with the class, but it has no images until cre_Alert assigns them.
        /// </summary>
        public Y6Button Alert_Button = new Y6Button("Alert_Button");
        /// <summary>
        /// Composites two icons onto the area gray background. The Off slots get the first icon and
        /// the On slots the second.
        /// </summary>
        public void cre_Alert()
        {
            // Both source icons are disposed when this block ends. That is fine because cre_icon
            // draws each one into a new bitmap.
            using (Image image = ResourceData.Load(@"\Icon\EXCL-TRI_36x34White.png")) 
            using (Image image2 = ResourceData.Load(@"\Icon\EXCL-TRI_36x34Red.png"))
            {

                Y6_Images yimages = new Y6_Images();

                // The three Off slots share one bitmap reference, so hovering or pressing shows no
                // change. The same holds for the three On slots on the next line.
                yimages.OffNormal = yimages.OffHover = yimages.OffPressed = cre_icon(ColorStore.AreaGray51, image);
                yimages.On_Normal = yimages.On_Hover = yimages.On_Pressed = cre_icon(ColorStore.AreaGray51, image2);

                Alert_Button.ButtonImages = yimages;
                // The button takes the size of its off-state image, which is the icon's size
                // because cre_icon keeps the source dimensions.
                Alert_Button.Size = yimages.OffNormal.Size;

            }
        }
        /// <summary>
        /// Returns a new bitmap the same size as the icon. It is filled with back_color first, so
        /// the icon's transparent pixels show that color instead of staying transparent. The caller
        /// owns the result; the source is not kept.
        /// </summary>
        private static Image cre_icon(Color back_color, Image bmp) 
        {
            Image bitmap = new Bitmap(bmp.Width, bmp.Height);

            using (Graphics g2 = Graphics.FromImage(bitmap))
            {
                g2.Clear(back_color);
                g2.DrawImage(bmp, new Point(0, 0));
            }

            return bitmap;
        }

        /// <summary>
        /// Both buttons get their images from cre_Remote.
        /// </summary>
        public Y6Button Remote_Button = new Y6Button("Remote_Button");
        public Y6Button Power_Button = new Y6Button("Power_Button");
        /// <summary>
        /// Each state image is a background loaded by name, with text drawn on it. Normal and hover
        /// use white when off and red when on; pressed uses darker text. Each button is then sized
        /// from its off-state image.
        /// </summary>
        public void cre_Remote()
        {


            Remote_Button.ButtonImages = new Y6_Images();
            Remote_Button.ButtonImages.OffNormal = cre_Remote2(@"BG67x34_GroGr_OfNor", ColorStore.TextWhite);
            Remote_Button.ButtonImages.OffHover = cre_Remote2(@"BG67x34_GroGr_OfHov", ColorStore.TextWhite);
            Remote_Button.ButtonImages.OffPressed = cre_Remote2(@"BG67x34_GroGr_OfPrs", ColorStore.TextGray102);

            Remote_Button.ButtonImages.On_Normal = cre_Remote2(@"BG67x34_GroG255_OnNor", ColorStore.TextRed);
            Remote_Button.ButtonImages.On_Hover = cre_Remote2(@"BG67x34_GroG255_OnHov", ColorStore.TextRed);
            Remote_Button.ButtonImages.On_Pressed = cre_Remote2(@"BG67x34_GroG255_OnPrs", ColorStore.TextRed179);

            // The size comes from the 67x34 artwork that cre_Remote2 loads.
            Remote_Button.Size = Remote_Button.ButtonImages.OffNormal.Size;

            Power_Button.ButtonImages = new Y6_Images();
            Power_Button.ButtonImages.OffNormal = cre_Power(@"BG56x34_GroGr_OfNor", ColorStore.TextWhite);
            Power_Button.ButtonImages.OffHover = cre_Power(@"BG56x34_GroGr_OfHov", ColorStore.TextWhite);
            Power_Button.ButtonImages.OffPressed = cre_Power(@"BG56x34_GroGr_OfPrs", ColorStore.TextGray102);

            Power_Button.ButtonImages.On_Normal = cre_Power(@"BG56x34_GroG255_OnNor", ColorStore.TextRed);
            Power_Button.ButtonImages.On_Hover = cre_Power(@"BG56x34_GroG255_OnHov", ColorStore.TextRed);
            Power_Button.ButtonImages.On_Pressed = cre_Power(@"BG56x34_GroG255_OnPrs", ColorStore.TextRed179);

            Power_Button.Size = Power_Button.ButtonImages.OffNormal.Size;
        }

        /// <summary>
        /// Draws two strings on a loaded 88x34 background: an 18px string through TextRenderer at
        /// (10,8), then a 12px string through GDI+ at (30,11). The loaded bitmap itself is drawn on
        /// and returned.
        /// </summary>
        private static Image cre_Remote(string png, Color fore_color)
        {
            Image bitmap = ResourceData.Load(@"\Button\s88x34\" + png + @".png");

            using (Graphics g2 = Graphics.FromImage(bitmap))
            using (Font font71 = new Font(FontStore.Table.font03Text.FontFamily
                                               , 18f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Font font81 = new Font(FontStore.Table.font03Text.FontFamily
                                        , 12f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush brush101 = new SolidBrush(fore_color))
            {
                //影用
                g2.SmoothingMode = SmoothingMode.AntiAlias;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;


                // NoPadding removes the extra margin TextRenderer adds around text, so (10,8) is
                // close to where the glyph starts. NoPrefix keeps an ampersand from being treated
                // as a mnemonic marker.
                TextRenderer.DrawText(g2, "!",
                                             font71,
                                             new Point(10, 8),
                                             fore_color,
                                             TextFormatFlags.NoPrefix
                                            | TextFormatFlags.NoPadding);

                // Switches off smoothing before the second string, so the 12px text is drawn with
                // each pixel fully on or off rather than antialiased.
                g2.SmoothingMode = SmoothingMode.None;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                // GenericTypographic drops the padding GDI+ adds by default, so the point given is
                // close to the glyph's left edge.
                g2.DrawString("\"",
                                             font81,
                                             brush101,
                                             new Point(30, 11),
                                             StringFormat.GenericTypographic);
            }

            return bitmap;
        }
        /// <summary>
        /// Loads a 67x34 background and draws one 12px string centred on it with hard-edged pixels.
        /// The loaded bitmap is drawn on directly and returned to the caller.
        /// </summary>
        private static Image cre_Remote2(string png, Color fore_color)
        {
            Image bitmap = ResourceData.Load(@"\Button\s67x34\" + png + @".png");

            // The layout rectangle starts at (1,1) but keeps the full bitmap size, so the centre
            // point moves one pixel right and down. For 67x34 it becomes (34.5,18) instead of
            // (33.5,17).
            Rectangle rect = new Rectangle(new Point(1, 1), bitmap.Size);
            var format = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            using (Graphics g2 = Graphics.FromImage(bitmap))
            using (Font font81 = new Font(FontStore.Table.font03Text.FontFamily
                                        , 12f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush brush101 = new SolidBrush(fore_color))
            {


                g2.SmoothingMode = SmoothingMode.None;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                g2.DrawString("\"",
                                             font81,
                                             brush101,
                                             rect,
                                             format);
            }

            return bitmap;
        }
        /// <summary>
        /// Loads a 56x34 background and draws one 18px antialiased string at (21,8) with
        /// TextRenderer. Power_Button uses this for all six of its states.
        /// </summary>
        private static Image cre_Power(string png, Color fore_color)
        {
            Image bitmap = ResourceData.Load(@"\Button\s56x34\" + png + @".png");

            using (Graphics g2 = Graphics.FromImage(bitmap))
            using (Font font71 = new Font(FontStore.Table.font03Text.FontFamily
                                               ,18f, FontStyle.Regular, GraphicsUnit.Pixel))
            using (Brush brush101 = new SolidBrush(fore_color))
            {
                //影用
                g2.SmoothingMode = SmoothingMode.AntiAlias;
                g2.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

                TextRenderer.DrawText(g2, "!",
                                              font71,
                                              new Point(21, 8),
                                              fore_color,
                                              TextFormatFlags.NoPrefix
                                             |TextFormatFlags.NoPadding);

            }
            return bitmap;
        }

        /// <summary>
        /// These buttons are created with the class but get their images only in cre_ButtonStat3.
        /// TUNE_Button and TXW_Button are different button types and get image sets with more
        /// slots.
        /// </summary>
        public Y6ActBlinkButton TUNE_Button = new Y6ActBlinkButton("TUNE_Button");
        public Y6Button VOX_Button = new Y6Button("VOX_Button");
        public Y6Button MICGAIN_Button = new Y6Button("MICGAIN_Button");
        public Y6Button BKIN_Button = new Y6Button("BKIN_Button");
        public Y6Button MONI_Button = new Y6Button("MONI_Button");
        public Y6Button SPOT_Button = new Y6Button("SPOT_Button");
        public Y6Button PITCH_Button = new Y6Button("PITCH_Button");
        public Y6Button SYNC_Button = new Y6Button("SYNC_Button");
        public Y6Button SPLIT_Button = new Y6Button("SPLIT_Button");
        public Y6ActButton TXW_Button = new Y6ActButton("TXW_Button");
        /// <summary>
        /// Builds the images for every button declared above. Each background is loaded once and
        /// reused. An indicator is overlaid to make an "on" copy, and then each button's text is
        /// drawn on that copy. Intermediate images live in nested using blocks and are disposed
        /// when they end, while the images assigned to buttons are new copies that the buttons
        /// keep.
        /// </summary>
        public void cre_ButtonStat3()
        {
            using (Image indimage3 = ResourceData.Load(@"\Indi\Indi26x8_R255.png"))
            using (Image image41 = ResourceData.Load(@"\Button\s50x28\BG50x28S_GroGr128_Nor.png"))
            using (Image image51 = ResourceData.Load(@"\Button\s50x28\BG50x28S_GroGr179_Hov.png"))
            using (Image image61 = ResourceData.Load(@"\Button\s50x28\BG50x28S_GroGr179_Prs.png"))
            using (Image image43 = cre_ButtonStat3Indi(image41, indimage3))
            using (Image image53 = cre_ButtonStat3Indi(image51, indimage3))
            using (Image image63 = cre_ButtonStat3Indi(image61, indimage3))
            using (Image image42 = ResourceData.Load(@"\Button\s50x28\BG50x28S_RedoWh_Act.png"))
            using (Image image52 = ResourceData.Load(@"\Button\s50x28\BG50x28S_RedoWh_ActHov.png"))
            using (Image image62 = ResourceData.Load(@"\Button\s50x28\BG50x28S_GroR255_Act.png"))
            using (Image image72 = ResourceData.Load(@"\Button\s50x28\BG50x28S_GroR255_ActHov.png"))
            using (Image image44 = cre_ButtonStat3Indi(image42, indimage3))
            using (Image image54 = cre_ButtonStat3Indi(image52, indimage3))
            using (Image image64 = cre_ButtonStat3Indi(image62, indimage3))
            using (Image image74 = cre_ButtonStat3Indi(image72, indimage3))
            {

                // In each pair, index 0 is the plain background and index 1 is the copy with the
                // indicator. Below, [1] fills the On_ slots and [0] fills the Off slots.
                Image[] img = { image41, image43 };
                Image[] img2 = { image51, image53 };
                Image[] img3 = { image61, image63 };
                Image[] img4 = { image42, image44 };
                Image[] img5 = { image52, image54 };
                Image[] img6 = { image62, image64 };
                Image[] img7 = { image72, image74 };

                // Fills eighteen slots: a plain on/off group, an ActOn group on the act
                // backgrounds with white text, and an ActOff group on the red-accent backgrounds
                // with red text. In all three groups the pressed slots use the plain pressed
                // backgrounds from img3. Every image has the same 12px text at (4,13).
                TUNE_Button.ButtonImages = new Y6ActBlink_Images()
                {
                    On_Normal = cre_ButtonStat3(img[1], ColorStore.TextWhite, "#", 12, 4, 13),
                    OffNormal = cre_ButtonStat3(img[0], ColorStore.TextWhite, "#", 12, 4, 13),
                    On_Hover = cre_ButtonStat3(img2[1], ColorStore.TextWhite, "#", 12, 4, 13),
                    OffHover = cre_ButtonStat3(img2[0], ColorStore.TextWhite, "#", 12, 4, 13),
                    On_Pressed = cre_ButtonStat3(img3[1], ColorStore.TextGray153, "#", 12, 4, 13),
                    OffPressed = cre_ButtonStat3(img3[0], ColorStore.TextGray153, "#", 12, 4, 13),

                    ActOn_On_Normal = cre_ButtonStat3(img4[1], ColorStore.TextWhite, "#", 12, 4, 13),
                    ActOn_OffNormal = cre_ButtonStat3(img4[0], ColorStore.TextWhite, "#", 12, 4, 13),
                    ActOn_On_Hover = cre_ButtonStat3(img5[1], ColorStore.TextWhite, "#", 12, 4, 13),
                    ActOn_OffHover = cre_ButtonStat3(img5[0], ColorStore.TextWhite, "#", 12, 4, 13),
                    ActOn_On_Pressed = cre_ButtonStat3(img3[1], ColorStore.TextGray153, "#", 12, 4, 13),
                    ActOn_OffPressed = cre_ButtonStat3(img3[0], ColorStore.TextGray153, "#", 12, 4, 13),

                    ActOff_On_Normal = cre_ButtonStat3(img6[1], ColorStore.TextRed, "#", 12, 4, 13),
                    ActOff_OffNormal = cre_ButtonStat3(img6[0], ColorStore.TextRed, "#", 12, 4, 13),
                    ActOff_On_Hover = cre_ButtonStat3(img7[1], ColorStore.TextRed, "#", 12, 4, 13),
                    ActOff_OffHover = cre_ButtonStat3(img7[0], ColorStore.TextRed, "#", 12, 4, 13),
                    ActOff_On_Pressed = cre_ButtonStat3(img3[1], ColorStore.TextGray153, "#", 12, 4, 13),
                    ActOff_OffPressed = cre_ButtonStat3(img3[0], ColorStore.TextGray153, "#", 12, 4, 13),
                };
                // Every button here is sized from its OffNormal image, which has the dimensions of
                // its 50x28 background artwork.
                TUNE_Button.Size = TUNE_Button.ButtonImages.OffNormal.Size;

                // Same backgrounds and states as the plain TUNE group, but with different text
                // drawn at x = 9.
                VOX_Button.ButtonImages = new Y6_Images()
                {
                    On_Normal = cre_ButtonStat3(img[1], ColorStore.TextWhite, "v", 12, 9, 13),
                    OffNormal = cre_ButtonStat3(img[0], ColorStore.TextWhite, "v", 12, 9, 13),
                    On_Hover = cre_ButtonStat3(img2[1], ColorStore.TextWhite, "v", 12, 9, 13),
                    OffHover = cre_ButtonStat3(img2[0], ColorStore.TextWhite, "v", 12, 9, 13),
                    On_Pressed = cre_ButtonStat3(img3[1], ColorStore.TextGray153, "v", 12, 9, 13),
                    OffPressed = cre_ButtonStat3(img3[0], ColorStore.TextGray153, "v", 12, 9, 13)
                };
                VOX_Button.Size = VOX_Button.ButtonImages.OffNormal.Size;

                // The rounded backgrounds use a different indicator, placed at (2,13) by
                // cre_ButtonStat3Indi_Round instead of at the top.
                using (Image indiimage2 = ResourceData.Load(@"\Indi\IndiD14_R255.png"))
                using (Image image31 = ResourceData.Load(@"\Button\s50x28\BG50x28R_GroGr128_Nor.png"))
                using (Image image32 = ResourceData.Load(@"\Button\s50x28\BG50x28R_GroGr179_Hov.png"))
                using (Image image33 = ResourceData.Load(@"\Button\s50x28\BG50x28R_GroGr179_Prs.png"))
                using (Image image34 = cre_ButtonStat3Indi_Round(image31, indiimage2))
                using (Image image35 = cre_ButtonStat3Indi_Round(image32, indiimage2))
                using (Image image36 = cre_ButtonStat3Indi_Round(image33, indiimage2))
                {

                    // Pairs follow the same rule as above: index 0 is plain and index 1 has the
                    // indicator.
                    Image[] img8 = { image31, image34 };
                    Image[] img9 = { image32, image35 };
                    Image[] img10 = { image33, image36 };

                    debug_image.DEBUG_COPY(image31, String.Format("1 bmp_nor_round"));
                    debug_image.DEBUG_COPY(image34, String.Format("2 bmp_nor_indi_round"));

                    // MICGAIN is drawn in two passes. s8 at (16,15) first goes into image81 to
                    // image86, then s7 at (3,2) is drawn over those copies. Both passes use 10px
                    // text.
                    string s7 = "(", s8 = ")";
                    int s10 = 10, s11 = 3, s12 = 16, s13 = 2, s14 = 15;
                    // These six intermediates are disposed when the block ends; only the
                    // second-pass copies assigned below are kept.
                    using (Image image81 = cre_ButtonStat3(img8[1], ColorStore.TextWhite, s8, s10, s12, s14))
                    using (Image image82 = cre_ButtonStat3(img8[0], ColorStore.TextWhite, s8, s10, s12, s14))
                    using (Image image83 = cre_ButtonStat3(img9[1], ColorStore.TextWhite, s8, s10, s12, s14))
                    using (Image image84 = cre_ButtonStat3(img9[0], ColorStore.TextWhite, s8, s10, s12, s14))
                    using (Image image85 = cre_ButtonStat3(img10[1], ColorStore.TextGray153, s8, s10, s12, s14))
                    using (Image image86 = cre_ButtonStat3(img10[0], ColorStore.TextGray153, s8, s10, s12, s14))
                    {
                        MICGAIN_Button.ButtonImages = new Y6_Images()
                        {
                            On_Normal = cre_ButtonStat3(image81, ColorStore.TextWhite, s7, s10, s11, s13),
                            OffNormal = cre_ButtonStat3(image82, ColorStore.TextWhite, s7, s10, s11, s13),
                            On_Hover = cre_ButtonStat3(image83, ColorStore.TextWhite, s7, s10, s11, s13),
                            OffHover = cre_ButtonStat3(image84, ColorStore.TextWhite, s7, s10, s11, s13),
                            On_Pressed = cre_ButtonStat3(image85, ColorStore.TextGray153, s7, s10, s11, s13),
                            OffPressed = cre_ButtonStat3(image86, ColorStore.TextGray153, s7, s10, s11, s13)
                        };
                        MICGAIN_Button.Size = MICGAIN_Button.ButtonImages.OffNormal.Size;
                    }
                }


                // Shared texts and offsets for BKIN, MONI, SPOT and PITCH: s23 = 3 is the x offset
                // used by the first three buttons, and s24 = 5 with s25 = 2 place PITCH's first
                // string.
                string s20 = "$", s21 = "%", s22 = "&";
                int s23 = 3, s24 = 5, s25 = 2;


                Image y1, y3, y5, y7, y9, y11, y13, y15;

                // One gray-text image per on/off state fills the Normal, Hover and Pressed slots
                // alike, so hovering or pressing shows no change. The y variables only hold those
                // shared references.
                BKIN_Button.ButtonImages = new Y6_Images()
                {
                    On_Pressed = y1 = cre_ButtonStat3(img[1], ColorStore.TextGray128, s20, 12, s23, 13),
                    On_Hover = y3 = y1,
                    On_Normal = y1,
                    OffPressed = y5 = cre_ButtonStat3(img[0], ColorStore.TextGray128, s20, 12, s23, 13),
                    OffHover = y7 = y5,
                    OffNormal = y5
                };
                BKIN_Button.Size = BKIN_Button.ButtonImages.OffNormal.Size;

                // Unlike BKIN and SPOT, MONI has separate hover and pressed images, with white
                // text and gray153 when pressed.
                MONI_Button.ButtonImages = new Y6_Images()
                {
                    On_Normal = cre_ButtonStat3(img[1], ColorStore.TextWhite, s21, 12, s23, 13),
                    OffNormal = cre_ButtonStat3(img[0], ColorStore.TextWhite, s21, 12, s23, 13),
                    On_Hover = cre_ButtonStat3(img2[1], ColorStore.TextWhite, s21, 12, s23, 13),
                    OffHover = cre_ButtonStat3(img2[0], ColorStore.TextWhite, s21, 12, s23, 13),
                    On_Pressed = cre_ButtonStat3(img3[1], ColorStore.TextGray153, s21, 12, s23, 13),
                    OffPressed = cre_ButtonStat3(img3[0], ColorStore.TextGray153, s21, 12, s23, 13)
                };
                MONI_Button.Size = MONI_Button.ButtonImages.OffNormal.Size;

                // Built the same way as BKIN: one gray-text image per on/off state is shared
                // across all three slots.
                SPOT_Button.ButtonImages = new Y6_Images()
                {
                    On_Pressed = y9 = cre_ButtonStat3(img[1], ColorStore.TextGray128, s22, 12, s23, 13),
                    On_Hover = y11 = y9,
                    On_Normal = y9,
                    OffPressed = y13 = cre_ButtonStat3(img[0], ColorStore.TextGray128, s22, 12, s23, 13),
                    OffHover = y15 = y13,
                    OffNormal = y13
                };
                SPOT_Button.Size = SPOT_Button.ButtonImages.OffNormal.Size;

                string s26 = "'", s27 = ",", s28 = ";";

                // Plain backgrounds with no indicator. The first pass draws "-" at 10px at (5,2),
                // and the intermediates are disposed once the pass below has copied them.
                using (Image image91 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr128_Nor.png"))
                using (Image image92 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr179_Hov.png"))
                using (Image image93 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr179_Prs.png"))
                using (Image image94 = cre_ButtonStat3(image91, ColorStore.TextWhite, "-", 10, s24, s25))
                using (Image image95 = cre_ButtonStat3(image92, ColorStore.TextWhite, "-", 10, s24, s25))
                using (Image image96 = cre_ButtonStat3(image93, ColorStore.TextGray153, "-", 10, s24, s25))
                {
                    Image p1, p2, p3;

                    // The second pass adds "+" at (5,15). Each On slot shares its Off image, so
                    // PITCH looks the same in both states.
                    PITCH_Button.ButtonImages = new Y6_Images()
                    {
                        OffNormal = p1 = cre_ButtonStat3(image94, ColorStore.TextWhite, "+", 10, s24, 15),
                        On_Normal = p1,
                        OffHover = p2 = cre_ButtonStat3(image95, ColorStore.TextWhite, "+", 10, s24, 15),
                        On_Hover = p2,
                        OffPressed = p3 = cre_ButtonStat3(image96, ColorStore.TextGray153, "+", 10, s24, 15),
                        On_Pressed = p3
                    };
                    PITCH_Button.Size = PITCH_Button.ButtonImages.OffNormal.Size;
                }


                // image101 to image103 are the plain off-state backgrounds. image104 to image106
                // are the on-state backgrounds used by SYNC and SPLIT.
                using (Image image101 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr128_Nor.png"))
                using (Image image102 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr179_Hov.png"))
                using (Image image103 = ResourceData.Load(@"\Button\s50x28\BG50x28_GroGr179_Prs.png"))
                using (Image image104 = ResourceData.Load(@"\Button\s50x28\BG50x28_RedoGr128_Nor.png"))
                using (Image image105 = ResourceData.Load(@"\Button\s50x28\BG50x28_RedoGr179_Hov.png"))
                using (Image image106 = ResourceData.Load(@"\Button\s50x28\BG50x28_RedGr179_Prs.png"))
                {
                    // cre_ButtonStat3_C centres the text, so no coordinates are passed; only the
                    // background and color change between states.
                    SYNC_Button.ButtonImages = new Y6_Images()
                    {
                        On_Normal = cre_ButtonStat3_C(image104, ColorStore.TextWhite, s26),
                        OffNormal = cre_ButtonStat3_C(image101, ColorStore.TextWhite, s26),
                        On_Hover = cre_ButtonStat3_C(image105, ColorStore.TextWhite, s26),
                        OffHover = cre_ButtonStat3_C(image102, ColorStore.TextWhite, s26),
                        On_Pressed = cre_ButtonStat3_C(image106, ColorStore.TextGray153, s26),
                        OffPressed = cre_ButtonStat3_C(image103, ColorStore.TextGray153, s26)
                    };
                    SYNC_Button.Size = SYNC_Button.ButtonImages.OffNormal.Size;

                    SPLIT_Button.ButtonImages = new Y6_Images()
                    {
                        On_Normal = cre_ButtonStat3_C(image104, ColorStore.TextWhite, s27),
                        OffNormal = cre_ButtonStat3_C(image101, ColorStore.TextWhite, s27),
                        On_Hover = cre_ButtonStat3_C(image105, ColorStore.TextWhite, s27),
                        OffHover = cre_ButtonStat3_C(image102, ColorStore.TextWhite, s27),
                        On_Pressed = cre_ButtonStat3_C(image106, ColorStore.TextGray153, s27),
                        OffPressed = cre_ButtonStat3_C(image103, ColorStore.TextGray153, s27)
                    };
                    SPLIT_Button.Size = SPLIT_Button.ButtonImages.OffNormal.Size;

                    Y6Act_Images yy1;
                    Image t1, t2, t3;

                    // yy1 keeps a typed reference so the Act_ slots can be set after the
                    // initializer, while the act backgrounds are loaded in the inner using.
                    // Dis_Image uses the plain background with gray77 text, and each On slot
                    // shares its Off image.
                    TXW_Button.ButtonImages = yy1 = new Y6Act_Images()
                    {
                        Dis_Image = cre_ButtonStat3_C(image101, ColorStore.TextGray77, s28),
                        OffNormal = t1 = cre_ButtonStat3_C(image101, ColorStore.TextWhite, s28),
                        On_Normal = t1,
                        OffHover = t2 = cre_ButtonStat3_C(image102, ColorStore.TextWhite, s28),
                        On_Hover = t2,
                        OffPressed = t3 = cre_ButtonStat3_C(image103, ColorStore.TextGray153, s28),
                        On_Pressed = t3
                    };

                    using (Image image1 = ResourceData.Load(@"\Button\s50x28\BG50x28_RedoWh_Act.png"))
                    using (Image image2 = ResourceData.Load(@"\Button\s50x28\BG50x28_GryoR255_Act.png"))
                    using (Image image3 = ResourceData.Load(@"\Button\s50x28\BG50x28_RedoWh_ActHov.png"))
                    using (Image image4 = ResourceData.Load(@"\Button\s50x28\BG50x28_GryoR255_ActHov.png"))
                    {

                        yy1.Act_On_Normal = cre_ButtonStat3_C(image1, ColorStore.TextWhite, s28);
                        yy1.Act_OffNormal = cre_ButtonStat3_C(image2, ColorStore.TextRed, s28);
                        yy1.Act_On_Hover = cre_ButtonStat3_C(image3, ColorStore.TextWhite, s28);
                        yy1.Act_OffHover = cre_ButtonStat3_C(image4, ColorStore.TextRed, s28);
                        // Reads back the pressed images set in the initializer above, so this must
                        // run after it; the act states reuse the normal pressed look.
                        yy1.Act_On_Pressed = yy1.On_Pressed;
                        yy1.Act_OffPressed = yy1.OffPressed;

                    }
                    TXW_Button.Size = TXW_Button.ButtonImages.OffNormal.Size;
                }
            }

        }
        /// <summary>
        /// Passed the plain and indicator rounded backgrounds in cre_ButtonStat3 together with
        /// labels; the ImageDebug code is not shown here.
        /// </summary>
        public ImageDebug debug_image = new ImageDebug();

        /// <summary>
        /// Copies the base image and draws the indicator at (12,3). The result keeps the base's
        /// size, and the caller owns and disposes it.
        /// </summary>
        private Image cre_ButtonStat3Indi(Image base_bmp, Image up_indi)
        {
            Image bitmap = new Bitmap(base_bmp);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(up_indi, new Point(12, 3));
            }
            return bitmap;
        }
        
        /// <summary>
        /// Same as cre_ButtonStat3Indi but places the indicator at (2,13), for the rounded
        /// backgrounds.
        /// </summary>
        private Image cre_ButtonStat3Indi_Round(Image base_bmp, Image up_indi)
        {
            Image bitmap = new Bitmap(base_bmp);

            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.DrawImage(up_indi, new Point(2, 13));
            }
            return bitmap;
        }

        /// <summary>
        /// Copies base_bmp and draws text with its top-left near (x,y) at size pixels, as
        /// single-bit glyphs. The copy is returned, so base_bmp can be disposed afterward. Calling
        /// it twice on its own output stacks two strings, as MICGAIN and PITCH do.
        /// </summary>
        private Image cre_ButtonStat3(Image base_bmp, Color fore_color
                                    , string text, int size = 12, int x = 0, int y = 13)
        {
            Image bitmap = new Bitmap(base_bmp);

            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush brush = new SolidBrush(fore_color))
            using (Font font71 = new Font(FontStore.Table.font03Text.FontFamily, (float)size
                                         ,FontStyle.Regular, GraphicsUnit.Pixel))
            {
                //文字用
                g.SmoothingMode = SmoothingMode.None;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                // With GenericTypographic, x = 4 means the glyph begins about four pixels from the
                // left edge, with no extra leading gap from GDI+.
                g.DrawString(text, font71
                           , brush, new Point(x, y)
                           , StringFormat.GenericTypographic);
            }
            return bitmap;
        }
        /// <summary>
        /// Copies base_bmp and draws antialiased text in the font11 family through TextRenderer,
        /// right-aligned inside a rectangle placed at (x,y) with the bitmap's full size.
        /// </summary>
        private Image cre_ButtonStat3_R(Image base_bmp, Color fore_color, string text
                                      , int size = 11, int x = 0, int y=14)
        {
            Image bitmap = new Bitmap(base_bmp);

            // Because the rectangle keeps the full bitmap width, the text's right edge sits at x
            // plus that width. With x = 0 it lines up with the bitmap's right edge, and a positive
            // x pushes it further right.
            Rectangle rect = new Rectangle(new Point(x, y), bitmap.Size);

            using (Graphics g = Graphics.FromImage(bitmap))
            using (Brush brush = new SolidBrush(fore_color))
            using (Font font11_s = new Font(FontStore.Table.font11.FontFamily, (float)size
                                            , FontStyle.Regular, GraphicsUnit.Pixel))
            {

                //影用
                g.SmoothingMode    = SmoothingMode.AntiAlias;
                g.TextRenderingHint= System.Drawing.Text.TextRenderingHint.AntiAlias;

                TextRenderer.DrawText(g, text
                                        , font11_s
                                        , rect
                                        , fore_color
                                        , TextFormatFlags.NoPrefix
                                        | TextFormatFlags.Right
                                        | TextFormatFlags.NoPadding);
            }
            return bitmap;
        }

        /// <summary>
        /// Copies base_bmp and draws text centred both ways at font_size pixels with hard-edged
        /// glyphs. SYNC, SPLIT and TXW use it for every state.
        /// </summary>
        private static Image cre_ButtonStat3_C(Image base_bmp, Color fore_color
                                             , string text, int font_size=12)
        {
            Image bitmap = new Bitmap(base_bmp);

            // The rectangle starts at (1,1) with the full bitmap size, so the centre moves one
            // pixel right and down. On a 50x28 background the text centres at (26,15) instead of
            // (25,14).
            Rectangle rect = new Rectangle(new Point(1, 1), bitmap.Size);
            var format = new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };

            using (Graphics g = Graphics.FromImage(bitmap))
            using (SolidBrush brush = new SolidBrush(fore_color))
            using (Font font81 = new Font(FontStore.Table.font03Text.FontFamily, (float)font_size
                            , FontStyle.Regular, GraphicsUnit.Pixel))
            {

                // Smoothing is off and glyphs use single bit per pixel, so the centred text has
                // crisp, non-antialiased edges.
                g.SmoothingMode = SmoothingMode.None;
                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixel;

                g.DrawString(text
                           , font81
                           , brush
                           , rect
                           , format);
            }
            return bitmap;
        }
    }
}
