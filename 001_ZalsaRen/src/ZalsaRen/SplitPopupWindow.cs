/*
 * Builds a popup with two titled sections: a quick-split frequency slider, and a
 * split-frequency-display area that holds two buttons. It follows the same pattern as the other
 * popups. A shared title-bar image is copied and labelled with a text image. A content box is then
 * placed directly below each title. The slider gets a background bitmap with a scale drawn on it,
 * and a black value panel sits in the first title bar. The second section is positioned from the
 * first section's bottom edge, so the first must be laid out first.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class SplitPopupWindow : WellavioBasicBox
    {
        public WellavioPanel QSFreqTitle; //QS >>Split FREQ<<
        private WellavioBasicBox QSFreqContent;

        public WellavioPanel SplitFreqDispTitle; //Split FREQ DISPLAY
        private WellavioBasicBox SplitFreqDispContent;

        public CustomSlider QSFreqSlider;
        public WellavioPanel QSFreqValue;

        public Y6Button Close_Button;

        // 必要なボタンパーツ
        private MySplitPopupButtons SplitPopupButtons = new MySplitPopupButtons();

        public SplitPopupWindow(string name) : base(name)
        {
            SplitPopupButtons = ButtonStore.GetSplitPopupButtons();

            this.BackColor = ColorStore.DefaultBackColor;

            // タイトルバー
            Image ss3 = new Bitmap(SplitPopupButtons.TitleBar_Gray77_276x16_R3);
            using (Graphics g = Graphics.FromImage(ss3))
            {
                //QS “SPLIT” FREQ
                using (Image imgH = ResourceData.Load(@"\AppToolPopup\Text\T_QUICK_SPLIT_FREQ_131x10.png"))
                {
                    g.DrawImage(imgH, (5 - 2) + 52, (5 - 2));
                }

            }

            QSFreqTitle = new WellavioPanel("QSFreqTitle");
            QSFreqTitle.Location = new Point((5 - 1), (5 - 1));
            QSFreqTitle.Size = ss3.Size;
            QSFreqTitle.BackgroundImage = ss3;

            this.Close_Button = SplitPopupButtons.Close_Button;
            // Places the close button 1 pixel in from the title bar's right edge and 1 pixel down.
            SplitPopupButtons.Close_Button.Location = new Point((QSFreqTitle.Width - SplitPopupButtons.Close_Button.Width) - 1, 1);
            SplitPopupButtons.Close_Button.DoDraw();
            QSFreqTitle.Controls.Add(SplitPopupButtons.Close_Button);

            QSFreqContent = new WellavioBasicBox("QSFreqContent");
            QSFreqContent.Location = new Point(QSFreqTitle.Left, QSFreqTitle.Bottom);
            // With the title at y = 4 and h pixels tall, this fixed 44-pixel height puts the
            // content's bottom at 48 + h.
            QSFreqContent.Size = new Size(QSFreqTitle.Width, 44);
            QSFreqContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(QSFreqTitle);
            this.Controls.Add(QSFreqContent);

            // QS FREQの下地を作る
            Image imgFull = new Bitmap(QSFreqContent.Width, QSFreqContent.Height);

            using (Graphics gr = Graphics.FromImage(imgFull))
            {
                using (Image imgOrg = ResourceData.Load(@"\AppToolPopup\Text\Memori_QS_FREQ_220x14.png"))
                {
                    gr.Clear(ColorStore.DefaultBackColor);
                    gr.DrawImage(imgOrg, new Point(25, 26));
                }
            }

            // QS FREQのボタンをはめ込んだ
            QSFreqSlider = new CustomSlider("QSFreqSlider", 216);
            QSFreqSlider.BackImage = imgFull;
            QSFreqSlider.SliderLocation = new Point(29, 6);
            // The slider fills the content box, so the scale drawn at (25, 26) sits at the same
            // place in the slider.
            QSFreqSlider.Size = QSFreqContent.Size;
            QSFreqSlider.MaxValue = 40;
            QSFreqSlider.Current = 0;
            QSFreqSlider.DoDraw();
            QSFreqContent.Controls.Add(QSFreqSlider);

            // -20kHzといった文字列をタイトルバーにはめ込んだ
            Image imgQsFreqValue = TextImages.QSFreqValue.GetTextImage(-20, 0);
            QSFreqValue = new WellavioPanel("QSFreqValue");
            QSFreqValue.BackColor = ColorStore.AreaBlack;
            QSFreqValue.Location = new Point(199, 3);
            QSFreqValue.Size = imgQsFreqValue.Size;
            QSFreqTitle.Controls.Add(QSFreqValue);


            // SPLIT FREQ DISPLAYのタイトルバー
            Image ss4 = new Bitmap(SplitPopupButtons.TitleBar_Gray77_276x16_R3);
            using (Graphics g = Graphics.FromImage(ss4))
            {
                // 148, 10
                using (Image imgH = ResourceData.Load(@"\AppToolPopup\Text\T_SPLIT_FREQ_DISPLAY_148x10.png"))
                {
                    g.DrawImage(imgH, (5 - 1) + 61, (5 - 2));
                }

            }

            SplitFreqDispTitle = new WellavioPanel("SplitFreqDispTitle");
            // Starts at the first content box's bottom, which is 48 + h for a title bar h pixels
            // tall.
            SplitFreqDispTitle.Location = new Point((5 - 1), (QSFreqContent.Bottom));
            SplitFreqDispTitle.Size = ss4.Size;
            SplitFreqDispTitle.BackgroundImage = ss4;

            SplitFreqDispContent = new WellavioBasicBox("SplitFreqDispContent");
            SplitFreqDispContent.Location = new Point(SplitFreqDispTitle.Left, SplitFreqDispTitle.Bottom);
            // The height is 240 - (top + h); for example, a 16-pixel title bar gives a top of 64
            // and a height of 240 - 80 = 160.
            SplitFreqDispContent.Size = new Size(SplitFreqDispTitle.Width, 240 - (SplitFreqDispTitle.Top + SplitFreqDispTitle.Height));
            SplitFreqDispContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(SplitFreqDispTitle);
            this.Controls.Add(SplitFreqDispContent);

            this.SplitPopupButtons.SplitFreqDisp_Buttons[0].Location = new Point(42 + 6, 5);
            this.SplitPopupButtons.SplitFreqDisp_Buttons[0].DoDraw();
            this.SplitFreqDispContent.Controls.Add(this.SplitPopupButtons.SplitFreqDisp_Buttons[0]);

            // The second button goes 6 pixels to the right of the first button's right edge, so
            // the first must already be placed.
            this.SplitPopupButtons.SplitFreqDisp_Buttons[1].Location = new Point(this.SplitPopupButtons.SplitFreqDisp_Buttons[0].Left + this.SplitPopupButtons.SplitFreqDisp_Buttons[0].Width + 6, 5);
            this.SplitPopupButtons.SplitFreqDisp_Buttons[1].DoDraw();
            this.SplitFreqDispContent.Controls.Add(this.SplitPopupButtons.SplitFreqDisp_Buttons[1]);

            // The popup is fixed to this size by setting MaximumSize and then copying it into
            // Size.
            this.MaximumSize = new Size(284, 64);
            this.Size = this.MaximumSize;
        }
    }
}
