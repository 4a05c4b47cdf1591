/*
 * Builds a fixed-size popup with four stacked sections, each a title bar panel over a content box:
 * a mic gain slider, an AMC output slider whose title can switch between two images, a process
 * level slider, and a row of three release-time buttons. The constructor creates and lays out
 * every control. Each section's top is the previous content box's Bottom, and each content height
 * is computed so the box ends at a fixed y (64, 124, 184, 238). The public slider, value panel and
 * button fields give callers access to those controls. SetAmcTitleID later swaps the AMC output
 * title image.
 */
using System;
using System.Drawing;

namespace ZalsaRen
{
    class MicAmcPopupWindow:WellavioBasicBox
    {
        /// <summary>
        /// Public title bar for the first section; on top of its composed background it holds the
        /// pin button, the close button and the mic gain value panel.
        /// </summary>
        public WellavioPanel MicGainTitle;
        private WellavioBasicBox MicGainContent;
        /// <summary>
        /// The constructor neither reads nor sets these properties, so a new window starts with
        /// false and 0.
        /// </summary>
        public bool ProcFlg { get; set; }
        public int Mode { get; set; }

        private WellavioPanel ProcLevelTitle;
        private WellavioBasicBox ProcLevelContent;

        private WellavioPanel AmcOutLevelTitle;
        private WellavioBasicBox AmcOutContent;
        /// <summary>
        /// Two prebuilt title backgrounds for the AMC output section, indexes 0 and 1; both stay
        /// referenced here so SetAmcTitleID can switch between them without redrawing.
        /// </summary>
        private Image[] AmcOutLevelImage = new Image[2];

        private WellavioPanel AmcReleaseTimeTitle;
        private WellavioBasicBox AmcReleaseTimeContent;

        /// <summary>
        /// Button set from ButtonStore; after construction the public Pin_Button and Close_Button
        /// fields refer to the same objects it holds.
        /// </summary>
        private MyMicAmcPopupButtons MicAmcPopupButtons;

        /// <summary>
        /// Each slider is paired with a value panel that sits on its section's title bar rather
        /// than in the content box.
        /// </summary>
        public CustomSlider MicGainSlider;
        public WellavioPanel MicGainValue;

        public CustomSlider AmcOutSlider;
        public WellavioPanel AmcOutValue;

        public CustomSlider ProcLevelSlider;
        public WellavioPanel ProcLevelValue;

        public Y6Button Close_Button;
        public Y6Button Pin_Button;

        public MicAmcPopupWindow(String name) :base(name)
        {
            // The button set has to be fetched first, because the title template bitmap and every
            // button used below come from it.
            MicAmcPopupButtons = ButtonStore.GetMicAmcPopupButtons();
            // Horizontal gap in pixels between neighbouring release-time buttons.
            int ofsX = 6;

            this.BackColor = ColorStore.DefaultBackColor;

            //-------------------------------//
            //        マイクゲインタイトル       //
            //-------------------------------//
            Image backImg = new Bitmap(MicAmcPopupButtons.TitleBar_Gray77_276x16_R3);
            // new Bitmap(image) makes a copy of the shared title template, and the caption is
            // drawn on that copy at (93, 3), leaving the template unchanged.
            using (Graphics g = Graphics.FromImage(backImg)) {
                using (Image img = ResourceData.Load("\\AppToolPopup\\Text\\T_MIC_GAIN_87x10.png")) {
                    g.DrawImage(img,
                        new Point(93, 3)
                        );
                }
            }

            MicGainTitle = new WellavioPanel("MicGainTitle");
            MicGainTitle.Location = new Point(4, 4);
            MicGainTitle.Size = backImg.Size;
            MicGainTitle.BackgroundImage = backImg;

            //-------------------------------//
            //            Ｘボタン            //
            //-------------------------------//
            Pin_Button = MicAmcPopupButtons.Pin_Button;
            // Puts the pin button left of the close button: its x is the title width minus both
            // button widths, so its right edge lands at the title width minus the close button's
            // width.
            MicAmcPopupButtons.Pin_Button.Location = new Point(MicGainTitle.Width - ( MicAmcPopupButtons.Close_Button.Width + MicAmcPopupButtons.Pin_Button.Width ) , 1);
            MicAmcPopupButtons.Pin_Button.DoDraw();
            MicGainTitle.Controls.Add(MicAmcPopupButtons.Pin_Button);

            Close_Button = MicAmcPopupButtons.Close_Button;
            // Close button at the right end of the title bar, one pixel in from the edge and one
            // pixel down.
            MicAmcPopupButtons.Close_Button.Location = new Point(MicGainTitle.Width - MicAmcPopupButtons.Close_Button.Width - 1, 1);
            MicAmcPopupButtons.Close_Button.DoDraw();
            MicGainTitle.Controls.Add(MicAmcPopupButtons.Close_Button);

            MicGainContent = new WellavioBasicBox("MicGainContent");
            MicGainContent.Location = new Point(MicGainTitle.Left, MicGainTitle.Bottom);
            // Height is 60 minus the title height, so with the title at y 4 the box always ends at
            // y 64 (4 + H + 60 - H), whatever the template height H is; the next section starts
            // there.
            MicGainContent.Size = new Size(MicGainTitle.Width, (65-5) - (MicGainTitle.Height));
            MicGainContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(MicGainTitle);
            this.Controls.Add(MicGainContent);

            //-------------------------------//
            //         マイクゲインスライダー      //
            //-------------------------------//
            Image gaugeImg =
                new Bitmap(MicGainContent.Width, MicGainContent.Height);

            // The slider background is a bitmap the size of the content box, cleared to the
            // default back color before the scale image is drawn at (34, 26).
            using (Graphics g = Graphics.FromImage(gaugeImg)) {
                using (Image img =
                    ResourceData.Load("\\AppToolPopup\\Text\\Memori_MIC_GAIN_214x14.png")) {
                    g.Clear(ColorStore.DefaultBackColor);

                    g.DrawImage(img,
                        new Point(34, 26)
                    );
                }
            }

            // All properties are set before DoDraw, so the first drawing already uses this
            // background, position, size, maximum of 100 and current value 0.
            MicGainSlider = new CustomSlider("MicGainSlider", 216);
            MicGainSlider.BackImage = gaugeImg;
            MicGainSlider.SliderLocation = new Point(30, 6);
            MicGainSlider.Size = MicGainContent.Size;
            MicGainSlider.MaxValue = 100;
            MicGainSlider.Current = 0;
            MicGainSlider.DoDraw();

            MicGainContent.Controls.Add(MicGainSlider);

            {
                // The text image for the maximum value (100 here) only sizes the panel and is not
                // assigned to it; the panel goes on the title bar at (205, 3), not in the content
                // box.
                Image img = TextImages.NumValue.GetTextImage(MicGainSlider.MaxValue, 0);

                MicGainValue = new WellavioPanel("MicGainValue");
                MicGainValue.BackColor = ColorStore.AreaBlack;
                MicGainValue.Location = new Point(205, 3);
                MicGainValue.Size = img.Size;

                MicGainTitle.Controls.Add(MicGainValue);
            }



            //-------------------------------//
            //        ＡＭＣ出力レベルタイトル     //
            //-------------------------------//
            
            AmcOutLevelImage[0] = new Bitmap(MicAmcPopupButtons.TitleBar_Gray77_276x16_R3);
            // Both AMC title variants are composed from the same template with a caption at (93,
            // 3); index 0 is the background shown first.
            using (Graphics g = Graphics.FromImage(AmcOutLevelImage[0])) {
                using (Image img = ResourceData.Load("\\AppToolPopup\\Text\\T_AMC_OUT_87x10.png")) {
                    g.DrawImage(img,
                        new Point(93, 3)
                        );
                }
            }

            AmcOutLevelImage[1] = new Bitmap(MicAmcPopupButtons.TitleBar_Gray77_276x16_R3);
            using (Graphics g = Graphics.FromImage(AmcOutLevelImage[1])) {
                using (Image img = ResourceData.Load("\\AppToolPopup\\Text\\T_AMC_LEVEL_87x10.png")) {
                    g.DrawImage(img,
                        new Point(93, 3)
                        );
                }
            }

            AmcOutLevelTitle = new WellavioPanel("AmcOutTitle");
            // Starts at y 64, the Bottom of the mic gain content box.
            AmcOutLevelTitle.Location = new Point(4, MicGainContent.Bottom);
            AmcOutLevelTitle.Size = AmcOutLevelImage[0].Size;
            AmcOutLevelTitle.BackgroundImage = AmcOutLevelImage[0];

            
            AmcOutContent = new WellavioBasicBox("AmcOutContent");
            AmcOutContent.Location = new Point(AmcOutLevelTitle.Left, AmcOutLevelTitle.Bottom);
            // Height is 124 minus the title's bottom, so the box ends at y 124; for example, a
            // 16-pixel title at y 64 leaves 44 pixels.
            AmcOutContent.Size = new Size(AmcOutLevelTitle.Width, 124 - (AmcOutLevelTitle.Top + AmcOutLevelTitle.Height));
            AmcOutContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(AmcOutLevelTitle);
            this.Controls.Add(AmcOutContent);

            {
                //-------------------------------//
                //         ＡＭＣ出力レベルスライダー     //
                //-------------------------------//
                gaugeImg =
                new Bitmap(AmcOutContent.Width, AmcOutContent.Height);

                // gaugeImg is reassigned to a new bitmap here; the mic gain slider keeps the image
                // it was given earlier.
                using (Graphics g = Graphics.FromImage(gaugeImg)) {
                    using (Image img =
                        ResourceData.Load("\\AppToolPopup\\Text\\Memori_AMC_PROC_LEVEL_210x14.png")) {
                        g.Clear(ColorStore.DefaultBackColor);

                        g.DrawImage(img,
                            new Point(38, 26)
                        );
                    }
                }

                AmcOutSlider = new CustomSlider("AmcOutSlider", 214);
                AmcOutSlider.BackImage = gaugeImg;
                AmcOutSlider.SliderLocation = new Point(32, 6);
                AmcOutSlider.Size = AmcOutContent.Size;
                // Maximum is 99 here, unlike the mic gain slider's 100, and the value panel below
                // is sized from the text image for 99.
                AmcOutSlider.MaxValue = 99;
                AmcOutSlider.Current = 0;
                AmcOutSlider.DoDraw();

                AmcOutContent.Controls.Add(AmcOutSlider);

                Image valueImg = TextImages.NumValue.GetTextImage(AmcOutSlider.MaxValue, 0);

                AmcOutValue = new WellavioPanel("AmcOutValue");
                AmcOutValue.BackColor = ColorStore.AreaBlack;
                AmcOutValue.Location = new Point(205, 3);
                AmcOutValue.Size = valueImg.Size;

                AmcOutLevelTitle.Controls.Add(AmcOutValue);
            }


            {
                //-------------------------------//
                //       ＡＭＣプロセスレベルタイトル   //
                //-------------------------------//
                Image img = new Bitmap(MicAmcPopupButtons.TitleBar_Gray77_276x16_R3);
                using (Graphics g = Graphics.FromImage(img)) {
                    using (Image img2 = ResourceData.Load("\\AppToolPopup\\Text\\T_PROC_LEVEL_87x10.png")) {
                        g.DrawImage(img2,
                            new Point(93, 3)
                            );
                    }
                }

                ProcLevelTitle = new WellavioPanel("ProcLevelTitle");
                // Follows the AMC output box, so it starts at y 124.
                ProcLevelTitle.Location = new Point(4, AmcOutContent.Bottom);
                ProcLevelTitle.Size = img.Size;
                ProcLevelTitle.BackgroundImage = img;

                ProcLevelContent = new WellavioBasicBox("ProcLevelContent");
                ProcLevelContent.Location = new Point(ProcLevelTitle.Left, ProcLevelTitle.Bottom);
                // Computed the same way as the section above, so this box ends at y 184.
                ProcLevelContent.Size = new Size(ProcLevelTitle.Width, 184 - (ProcLevelTitle.Top + ProcLevelTitle.Height));
                ProcLevelContent.BackColor = ColorStore.DefaultBackColor;

                this.Controls.Add(ProcLevelTitle);
                this.Controls.Add(ProcLevelContent);

                {
                    //-------------------------------//
                    //      ＡＭＣプロセスレベルスライダー   //
                    //-------------------------------//
                    gaugeImg =
                    new Bitmap(ProcLevelContent.Width, ProcLevelContent.Height);

                    using (Graphics g = Graphics.FromImage(gaugeImg)) {
                        using (Image img2 =
                            ResourceData.Load("\\AppToolPopup\\Text\\Memori_AMC_PROC_LEVEL_210x14.png")) {
                            g.Clear(ColorStore.DefaultBackColor);

                            g.DrawImage(img2,
                                new Point(38, 26)
                            );
                        }
                    }

                    ProcLevelSlider = new CustomSlider("ProcLevelSlider", 214);
                    ProcLevelSlider.BackImage = gaugeImg;
                    ProcLevelSlider.SliderLocation = new Point(32, 6);
                    ProcLevelSlider.Size = ProcLevelContent.Size;
                    ProcLevelSlider.MaxValue = 99;
                    ProcLevelSlider.Current = 0;
                    ProcLevelSlider.DoDraw();

                    ProcLevelContent.Controls.Add(ProcLevelSlider);

                    Image valueImg = TextImages.NumValue.GetTextImage(ProcLevelSlider.MaxValue, 0);

                    ProcLevelValue = new WellavioPanel("ProcLevelValue");
                    ProcLevelValue.BackColor = ColorStore.AreaBlack;
                    ProcLevelValue.Location = new Point(205, 3);
                    ProcLevelValue.Size = valueImg.Size;

                    ProcLevelTitle.Controls.Add(ProcLevelValue);
                }
            }

            // Both slider sections are explicitly made visible after being added.
            ProcLevelContent.Visible = ProcLevelTitle.Visible = true;
            AmcOutContent.Visible = AmcOutLevelTitle.Visible = true;




            {
                //-------------------------------//
                //       ＡＭＣリリースタイムタイトル  //
                //-------------------------------//
                Image img = new Bitmap(MicAmcPopupButtons.TitleBar_Gray77_276x16_R3);
                using (Graphics g = Graphics.FromImage(img)) {
                    // The caption image is longer, so it is drawn further left, at (70, 3).
                    using (Image img2 = ResourceData.Load("\\AppToolPopup\\Text\\T_AMC_RELEASE_TIME_136x10.png")) {
                        g.DrawImage(img2,
                            new Point(70, 3)
                            );
                    }
                }

                AmcReleaseTimeTitle = new WellavioPanel("AmcReleaseTimeTitle");
                AmcReleaseTimeTitle.Location = new Point(4, ProcLevelContent.Bottom);
                AmcReleaseTimeTitle.Size = img.Size;
                AmcReleaseTimeTitle.BackgroundImage = img;

                AmcReleaseTimeContent = new WellavioBasicBox("AmcReleaseTimeContent");
                AmcReleaseTimeContent.Location = new Point(AmcReleaseTimeTitle.Left, AmcReleaseTimeTitle.Bottom);
                // Ends at y 238, which matches the window height set below.
                AmcReleaseTimeContent.Size = new Size(AmcReleaseTimeTitle.Width, 238 - (AmcReleaseTimeTitle.Top + AmcReleaseTimeTitle.Height));
                AmcReleaseTimeContent.BackColor = ColorStore.DefaultBackColor;

                this.Controls.Add(AmcReleaseTimeTitle);
                this.Controls.Add(AmcReleaseTimeContent);

                // The three release-time buttons form a row at y 5, each starting ofsX (6) pixels
                // after the previous one's right edge; with a 40-pixel first button, the second
                // starts at x 46. AmcReleaseTime_Buttons needs at least three entries.
                MicAmcPopupButtons.AmcReleaseTime_Buttons[0].Location = new Point(0, 5);
                MicAmcPopupButtons.AmcReleaseTime_Buttons[0].DoDraw();
                AmcReleaseTimeContent.Controls.Add(MicAmcPopupButtons.AmcReleaseTime_Buttons[0]);

                MicAmcPopupButtons.AmcReleaseTime_Buttons[1].Location = new Point(MicAmcPopupButtons.AmcReleaseTime_Buttons[0].Left + MicAmcPopupButtons.AmcReleaseTime_Buttons[0].Width + ofsX, 5);
                MicAmcPopupButtons.AmcReleaseTime_Buttons[1].DoDraw();
                AmcReleaseTimeContent.Controls.Add(MicAmcPopupButtons.AmcReleaseTime_Buttons[1]);

                MicAmcPopupButtons.AmcReleaseTime_Buttons[2].Location = new Point(MicAmcPopupButtons.AmcReleaseTime_Buttons[1].Left + MicAmcPopupButtons.AmcReleaseTime_Buttons[1].Width + ofsX, 5);
                MicAmcPopupButtons.AmcReleaseTime_Buttons[2].DoDraw();
                AmcReleaseTimeContent.Controls.Add(MicAmcPopupButtons.AmcReleaseTime_Buttons[2]);

                // Setting MaximumSize and then Size to it gives a 284 x 238 window that cannot
                // grow past that size.
                this.MaximumSize = new Size(284, 238);
                this.Size = this.MaximumSize;
            }


        }

        /// <summary>
        /// Switches the AMC output title between the two prebuilt backgrounds; id must be 0 or 1,
        /// and any other value throws IndexOutOfRangeException. The slider and value panel are not
        /// changed.
        /// </summary>
        public void SetAmcTitleID(int id)
        {
            AmcOutLevelTitle.BackgroundImage = AmcOutLevelImage[id];
        }
    }
}
