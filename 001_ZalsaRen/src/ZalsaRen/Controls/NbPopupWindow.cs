/*
 * Builds a three-section popup for the channel passed in. The first section is a level title bar,
 * with a close button and a value panel, above a slider whose maximum is 10. Below it come a width
 * row and a rejection row, each a title bar over three buttons. The channel only selects which
 * button set ButtonStore returns, and all layout is done once in the constructor. Sections stack
 * by each content box's Bottom, the first two boxes are sized to end at y 65 and y 123, and the
 * window is fixed at 284 x 179.
 */
using System;
using System.Drawing;

namespace ZalsaRen {
    class NbPopupWindow:WellavioBasicBox {
        /// <summary>
        /// Button set for the given channel; the close button and the width and rejection button
        /// arrays all come from it.
        /// </summary>
        private MyNbPopupButtons NbPopupButtons; 
        private WellavioPanel NbLevelTitle;
        /// <summary>
        /// Public, so callers can reach the level slider's container.
        /// </summary>
        public WellavioBasicBox NbLevelContent;

        private WellavioPanel NbWidthTitle;
        private WellavioBasicBox NbWidthContent;

        private WellavioPanel NbRejectionTitle;
        private WellavioBasicBox NbRejectionContent;

        public CustomSlider NbLevelSlider;
        public WellavioPanel NbLevelValue;
        /// <summary>
        /// Same object as NbPopupButtons.Close_Button, exposed to callers.
        /// </summary>
        public Y6Button Close_Button;

        public NbPopupWindow(String name, int ch) : base(name) {
            // ch is passed straight to ButtonStore; this class does not check its range.
            NbPopupButtons = ButtonStore.GetNbPopupButtons(ch);
            // Pixel gap between neighbouring buttons in the width and rejection rows.
            int ofsX = 6;
            this.BackColor = ColorStore.DefaultBackColor;

            //-------------------------------//
            //         ＮＢレベルタイトル       //
            //-------------------------------//
            Image backImg = new Bitmap(NbPopupButtons.TitleBar_Gray77_276x16_R3);
            // Caption drawn at (102, 3) on a copy of the template bitmap.
            using (Graphics g = Graphics.FromImage(backImg)) {
                using (Image img = ResourceData.Load("\\FilterPopup\\Text\\T_NB_LEVEL_69x10.png")) {
                    g.DrawImage(img,
                        new Point(102, 3)
                        );
                }
            }

            NbLevelTitle = new WellavioPanel("NBLevelTitle");
            NbLevelTitle.Location = new Point(4, 4);
            NbLevelTitle.Size = backImg.Size;
            NbLevelTitle.BackgroundImage = backImg;

            //-------------------------------//
            //            Ｘボタン            //
            //-------------------------------//
            Close_Button = NbPopupButtons.Close_Button;
            // Right end of the title, one pixel in and one pixel down.
            NbPopupButtons.Close_Button.Location =
                new Point(NbLevelTitle.Width - NbPopupButtons.Close_Button.Width - 1, 1);
            NbPopupButtons.Close_Button.DoDraw();
            NbLevelTitle.Controls.Add(NbPopupButtons.Close_Button);

            NbLevelContent = new WellavioBasicBox("NbLevelContent");
            // Starts at x 0, not at the title's left of 4.
            NbLevelContent.Location = new Point(0, NbLevelTitle.Bottom);
            // A height of 61 minus the title height gives a bottom at y 65 (4 + H + 61 - H),
            // whatever the title height is.
            NbLevelContent.Size = new Size(NbLevelTitle.Width,
                (65 - 4) - (NbLevelTitle.Height));
            NbLevelContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(NbLevelTitle);
            this.Controls.Add(NbLevelContent);

            //-------------------------------//
            //         ＮＢレベルスライダー      //
            //-------------------------------//
            Image gaugeImg =
                new Bitmap(NbLevelContent.Width, NbLevelContent.Height);

            // Wider scale image drawn at (16, 26); the slider is placed at (12, 6) below.
            using (Graphics g = Graphics.FromImage(gaugeImg)) {
                using (Image img =
                    ResourceData.Load("\\FilterPopup\\Text\\Memori_NB_LEVEL_250x14.png")) {
                    g.Clear(ColorStore.DefaultBackColor);

                    g.DrawImage(img,
                        new Point(16, 26)
                    );
                }
            }

            NbLevelSlider = new CustomSlider("NbLevelSlider", 256);
            NbLevelSlider.BackImage = gaugeImg;
            NbLevelSlider.SliderLocation = new Point(12, 6);
            NbLevelSlider.Size = NbLevelContent.Size;
            // Maximum is 10, so the value panel below is sized from the text image for 10.
            NbLevelSlider.MaxValue = 10;
            NbLevelSlider.Current = 0;
            NbLevelSlider.DoDraw();

            NbLevelContent.Controls.Add(NbLevelSlider);

            //-------------------------------//
            //            レベル値           //
            //-------------------------------//
            {
                // Only the image's size is used; the panel sits on the title bar at (204, 3).
                Image img = TextImages.NumValue.GetTextImage(NbLevelSlider.MaxValue, 0);

                NbLevelValue = new WellavioPanel("NbLevelValue");
                NbLevelValue.BackColor = ColorStore.AreaBlack;
                NbLevelValue.Location = new Point(204, 3);
                NbLevelValue.Size = img.Size;

                NbLevelTitle.Controls.Add(NbLevelValue);
            }



            {
                //-------------------------------//
                //         ＮＢワイズタイトル       //
                //-------------------------------//
                Image img = new Bitmap(NbPopupButtons.TitleBar_Gray77_276x16_R3);
                using (Graphics g = Graphics.FromImage(img)) {
                    // Caption drawn at (104, 3) on its own copy of the template.
                    using (Image img2 = ResourceData.Load("\\FilterPopup\\Text\\T_NB_WIDTH_65x10.png")) {
                        g.DrawImage(img2,
                            new Point(104, 3)
                            );
                    }
                }

                NbWidthTitle = new WellavioPanel("NBWidthTitle");
                // Starts at y 65, the level box's bottom.
                NbWidthTitle.Location = new Point(4, NbLevelContent.Bottom);
                NbWidthTitle.Size = img.Size;
                NbWidthTitle.BackgroundImage = img;

                NbWidthContent = new WellavioBasicBox("NBWidthContent");
                NbWidthContent.Location = new Point(NbWidthTitle.Left, NbWidthTitle.Bottom);
                // Height is 123 minus the title's bottom, so the box ends at y 123 whatever the
                // title height is.
                NbWidthContent.Size = new Size(NbWidthTitle.Width,
                    (125 - 2) - (NbWidthTitle.Top + NbWidthTitle.Height));
                NbWidthContent.BackColor = ColorStore.DefaultBackColor;

                this.Controls.Add(NbWidthTitle);
                this.Controls.Add(NbWidthContent);

                // Three width buttons form a row at y 5, each ofsX (6) pixels right of the
                // previous one; a first button 50 wide puts the second at x 56. NbWidth_Buttons
                // needs at least three entries.
                NbPopupButtons.NbWidth_Buttons[0].Location = new Point(0, 5);
                NbPopupButtons.NbWidth_Buttons[0].DoDraw();
                NbWidthContent.Controls.Add(NbPopupButtons.NbWidth_Buttons[0]);

                NbPopupButtons.NbWidth_Buttons[1].Location =
                    new Point(NbPopupButtons.NbWidth_Buttons[0].Left + NbPopupButtons.NbWidth_Buttons[0].Width
                        + ofsX, 5);
                NbPopupButtons.NbWidth_Buttons[1].DoDraw();
                NbWidthContent.Controls.Add(NbPopupButtons.NbWidth_Buttons[1]);

                NbPopupButtons.NbWidth_Buttons[2].Location
                    = new Point(NbPopupButtons.NbWidth_Buttons[1].Left + NbPopupButtons.NbWidth_Buttons[1].Width + ofsX, 5);
                NbPopupButtons.NbWidth_Buttons[2].DoDraw();
                NbWidthContent.Controls.Add(NbPopupButtons.NbWidth_Buttons[2]);


                {
                    //-------------------------------//
                    //         ＮＢリジェクトタイトル   //
                    //-------------------------------//
                    Image img2 = new Bitmap(NbPopupButtons.TitleBar_Gray77_276x16_R3);
                    // Longer caption, drawn at (86, 3).
                    using (Graphics g = Graphics.FromImage(img2)) {
                        using (Image img3 = ResourceData.Load("\\FilterPopup\\Text\\T_NB_REJECTION_101x10.png")) {
                            g.DrawImage(img3,
                                new Point(86, 3)
                                );
                        }
                    }

                    NbRejectionTitle = new WellavioPanel("NBRejectionTitle");
                    // Starts at y 123, the width box's bottom.
                    NbRejectionTitle.Location = new Point(4, NbWidthContent.Bottom);
                    NbRejectionTitle.Size = img2.Size;
                    NbRejectionTitle.BackgroundImage = img2;

                    NbRejectionContent = new WellavioBasicBox("NBRejectionContent");
                    NbRejectionContent.Location = new Point(NbRejectionTitle.Left, NbRejectionTitle.Bottom);
                    // Unlike the boxes above, the height is a fixed 43, so this box ends at 123
                    // plus the title height plus 43 and moves if the title height changes.
                    NbRejectionContent.Size = new Size(NbRejectionTitle.Width, 48 - 5);
                    NbRejectionContent.BackColor = ColorStore.DefaultBackColor;

                    // Uses the inherited Controls collection, the same one as this.Controls above.
                    Controls.Add(NbRejectionTitle);
                    Controls.Add(NbRejectionContent);

                    // Rejection buttons follow the same row layout as the width buttons, and
                    // NbRejection_Buttons needs three entries.
                    NbPopupButtons.NbRejection_Buttons[0].Location = new Point(0, 5);
                    NbPopupButtons.NbRejection_Buttons[0].DoDraw();
                    NbRejectionContent.Controls.Add(NbPopupButtons.NbRejection_Buttons[0]);

                    NbPopupButtons.NbRejection_Buttons[1].Location =
                        new Point(NbPopupButtons.NbRejection_Buttons[0].Left + NbPopupButtons.NbRejection_Buttons[0].Width
                            + ofsX, 5);
                    NbPopupButtons.NbRejection_Buttons[1].DoDraw();
                    NbRejectionContent.Controls.Add(NbPopupButtons.NbRejection_Buttons[1]);

                    NbPopupButtons.NbRejection_Buttons[2].Location
                        = new Point(NbPopupButtons.NbRejection_Buttons[1].Left + NbPopupButtons.NbRejection_Buttons[1].Width + ofsX, 5);
                    NbPopupButtons.NbRejection_Buttons[2].DoDraw();
                    NbRejectionContent.Controls.Add(NbPopupButtons.NbRejection_Buttons[2]);

                    // Window fixed at 284 x 179; Size is set after MaximumSize, so it cannot
                    // exceed it.
                    this.MaximumSize = new Size(284, 179);
                    this.Size = this.MaximumSize;
                }
            }
        }
    }
}
