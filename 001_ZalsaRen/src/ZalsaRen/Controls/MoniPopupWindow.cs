/*
 * Builds a one-section popup: a title bar carrying a close button and a value panel, above a
 * content box holding one slider with maximum 100 and current value 0. The constructor does all
 * the layout, and the window is fixed at 284 x 64, which is where the content box ends.
 */
using System.Drawing;

namespace ZalsaRen
{
    class MoniPopupWindow:WellavioBasicBox
    {
        /// <summary>
        /// This initializer runs before the constructor body, which replaces the instance with the
        /// one from ButtonStore, so the controls actually used are ButtonStore's.
        /// </summary>
        private MyMoniPopupButtons MoniPopupButtons = new MyMoniPopupButtons();
        private WellavioPanel MoniLevelTitle;
        /// <summary>
        /// Public, so callers can reach the content box and the slider inside it.
        /// </summary>
        public WellavioBasicBox MoniLevelContent;

        public CustomSlider MoniLevelSlider;
        public WellavioPanel MoniLevelValue;
        public Y6Button Close_Button;

        public MoniPopupWindow(string name)
            : base(name)
        {

            this.MoniPopupButtons = ButtonStore.GetMoniPopupButtons();
            this.BackColor = ColorStore.DefaultBackColor;

            //-------------------------------//
            //      モニターレベルタイトル      //
            //-------------------------------//
            Image backImg = new Bitmap(MoniPopupButtons.TitleBar_Gray77_276x16_R3);
            // Caption drawn at (96, 3) on a copy of the template, leaving the template unchanged.
            using (Graphics g = Graphics.FromImage(backImg)) {
                using (Image img = ResourceData.Load("\\AppToolPopup\\Text\\T_MONI_LEVEL_83x10.png")) {
                    g.DrawImage(img,
                        new Point(96, 3)
                        );
                }
            }

            this.MoniLevelTitle = new WellavioPanel("MoniLevelTitle");
            this.MoniLevelTitle.Location = new Point(4, 4);
            this.MoniLevelTitle.Size = backImg.Size;
            this.MoniLevelTitle.BackgroundImage = backImg;

            //-------------------------------//
            //            Ｘボタン            //
            //-------------------------------//
            Close_Button = MoniPopupButtons.Close_Button;
            // Close button at the right end of the title, one pixel in and one pixel down.
            this.MoniPopupButtons.Close_Button.Location = new Point(MoniLevelTitle.Width - this.MoniPopupButtons.Close_Button.Width - 1, 1);
            this.MoniPopupButtons.Close_Button.DoDraw();
            this.MoniLevelTitle.Controls.Add(this.MoniPopupButtons.Close_Button);

            this.MoniLevelContent = new WellavioBasicBox("MoniLevelContent");
            // Unlike the title at x 4, the content box starts at x 0, with the same width as the
            // title.
            this.MoniLevelContent.Location = new Point(0, this.MoniLevelTitle.Bottom);
            // A height of 60 minus the title height puts the box's bottom at y 64 (4 + H + 60 -
            // H), equal to the window height set at the end.
            this.MoniLevelContent.Size = new Size(this.MoniLevelTitle.Width,
                (65 - 5) - (this.MoniLevelTitle.Height));
            this.MoniLevelContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(this.MoniLevelTitle);
            this.Controls.Add(this.MoniLevelContent);

            //-------------------------------//
            //         モニターレベルスライダー    //
            //-------------------------------//
            Image gaugeImg =
                new Bitmap(this.MoniLevelContent.Width, this.MoniLevelContent.Height);

            // Background bitmap matches the content box size, is cleared to the default color, and
            // has the scale drawn at (38, 26).
            using (Graphics g = Graphics.FromImage(gaugeImg)) {
                using (Image img =
                    ResourceData.Load("\\AppToolPopup\\Text\\Memori_MONI_LEVEL_214x14.png")) {
                    g.Clear(ColorStore.DefaultBackColor);

                    g.DrawImage(img,
                        new Point(38, 26)
                    );
                }
            }

            this.MoniLevelSlider = new CustomSlider("MoniLevelSlider", 216);
            this.MoniLevelSlider.BackImage = gaugeImg;
            this.MoniLevelSlider.SliderLocation = new Point(34, 6);
            this.MoniLevelSlider.Size = this.MoniLevelContent.Size;
            this.MoniLevelSlider.MaxValue = 100;
            this.MoniLevelSlider.Current = 0;
            // Drawn only after every property is set, so the first paint uses them.
            this.MoniLevelSlider.DoDraw();

            this.MoniLevelContent.Controls.Add(this.MoniLevelSlider);

            //-------------------------------//
            //          モニターレベル値        //
            //-------------------------------//
            {
                // Only the size of the text image for the maximum value (100) is used, so the
                // panel at (204, 3) on the title bar fits that text.
                Image img = TextImages.NumValue.GetTextImage(this.MoniLevelSlider.MaxValue, 0);

                this.MoniLevelValue = new WellavioPanel("MoniLevelValue");
                this.MoniLevelValue.BackColor = ColorStore.AreaBlack;
                this.MoniLevelValue.Location = new Point(204, 3);
                this.MoniLevelValue.Size = img.Size;

                this.MoniLevelTitle.Controls.Add(this.MoniLevelValue);
            }

            // Setting MaximumSize and then Size fixes the window at 284 x 64.
            this.MaximumSize = new Size(284, 64);
            this.Size = this.MaximumSize;
        }
    }
}
