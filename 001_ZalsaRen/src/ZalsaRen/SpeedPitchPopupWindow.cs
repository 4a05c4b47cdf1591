/*
 * Builds a fixed-size popup with two stacked sections, CW speed and CW pitch, each made of a
 * title-bar panel over a content box that holds a slider. Each title bar is a copy of a shared
 * title-bar image with text images drawn onto it, and a black value panel is placed on the right
 * of the bar. Each slider is given a prepared background bitmap with a scale image already drawn
 * on it. The constructor does all layout, and each section's position is derived from the one
 * above it, so the order of steps matters. The sliders, value panels and close button are public
 * for other code to drive.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class SpeedPitchPopupWindow : WellavioBasicBox
    {
        // ★幅は固定 
        // 必要なボタンパーツ
        private MySpeedPitchPopupButtons SpeedPitchPopupButtons;
        //------------------------------
        // CwSpeed
        public WellavioPanel CwSpeedTitle;

        // CwSpeedの下地
        private WellavioBasicBox CwSpeedContent;

        // CwPitchControl
        private WellavioPanel CwPitchTitle;

        // CwPitchの下地
        private WellavioBasicBox CwPitchContent;

        public CustomSlider CwSpeedSlider;//CWスピード
        public WellavioPanel CwSpeedValue;
        public CustomSlider CwPitchSlider; //CWピッチ
        public WellavioPanel CwPitchValue;
        public Y6Button Close_Button;

        public SpeedPitchPopupWindow(string name) : base(name)
        {
            // The title-bar image and the close button both come from this store object, so it
            // must be fetched before anything else is built.
            SpeedPitchPopupButtons = ButtonStore.GetSpeedPitchPopupButtons();

            this.BackColor = ColorStore.DefaultBackColor;

            //*** CWスピード
            // CwSpeedのタイトルバー生成とボタンなどのパーツはめ込み
            Image ss5 = new Bitmap(SpeedPitchPopupButtons.TitleBar_Gray77_276x16_R3);
            using (Graphics g = Graphics.FromImage(ss5))
            {
                // CW SPEED
                using (Image imgH = ResourceData.Load(@"\AppToolPopup\Text\T_CW_SPEED_69x10.png"))
                {
                    g.DrawImage(imgH, (5 - 2) + 100, (5 - 2));
                }

                //wpmテキスト
                using (Image imgA = ResourceData.Load(@"\AppToolPopup\Text\T_CW_wpm_23x7.png"))
                {
                    g.DrawImage(imgA, 232, 6);
                }
            }

            CwSpeedTitle = new WellavioPanel("CwSpeedTitle");
            // A 4-pixel inset from the window's top-left corner; the pitch title below reuses the
            // same x.
            CwSpeedTitle.Location = new Point((5 - 1), (5 - 1));
            CwSpeedTitle.Size = ss5.Size;
            CwSpeedTitle.BackgroundImage = ss5;

            // The close button is exposed through this field as well as being placed on the speed
            // title bar.
            this.Close_Button = SpeedPitchPopupButtons.Close_Button;
            // Right-aligns the button inside the title bar with a 1-pixel gap on the right and at
            // the top.
            SpeedPitchPopupButtons.Close_Button.Location = new Point((CwSpeedTitle.Width - SpeedPitchPopupButtons.Close_Button.Width) - 1, 1);
            SpeedPitchPopupButtons.Close_Button.DoDraw();
            CwSpeedTitle.Controls.Add(SpeedPitchPopupButtons.Close_Button);

            //★高さに余裕がない
            // CwSpeedの下地の生成
            CwSpeedContent = new WellavioBasicBox("CwSpeedContent");
            CwSpeedContent.Location = new Point(CwSpeedTitle.Left, CwSpeedTitle.Bottom);
            // With a title bar h pixels tall, the height is 65 - (5 + h) = 60 - h, so the content
            // ends at y = 4 + h + (60 - h) = 64 whatever h is.
            CwSpeedContent.Size = new Size(CwSpeedTitle.Width, 65 - (5 + CwSpeedTitle.Height));
            CwSpeedContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(CwSpeedTitle);
            this.Controls.Add(CwSpeedContent);


            // 全面用のグラフィック
            Image imgFull = new Bitmap(CwSpeedContent.Width, CwSpeedContent.Height);

            // CwSpeedの下地にスピードメモリを描いておく
            using (Graphics gr = Graphics.FromImage(imgFull))
            {
                using (Image imgOrg = ResourceData.Load(@"\AppToolPopup\Text\Memori_CW_SPEED_235x14.png"))
                {
                    // Clearing to the window's back colour first keeps the parts of the bitmap
                    // outside the scale image from showing as transparent or blank.
                    gr.Clear(ColorStore.DefaultBackColor);
                    gr.DrawImage(imgOrg, new Point(22, 26));
                }
            }

            // CwSpeedの下地にスライドボタンなどのパーツはめ込み。
            CwSpeedSlider = new CustomSlider("CwSpeedSlider", 240);
            CwSpeedSlider.BackImage = imgFull;
            CwSpeedSlider.SliderLocation = new Point(18, 6);
            // The slider covers the whole content box, so its background bitmap and the box line
            // up pixel for pixel.
            CwSpeedSlider.Size = CwSpeedContent.Size;
            CwSpeedSlider.MaxValue = 56;
            CwSpeedSlider.Current = 0;
            CwSpeedSlider.DoDraw();
            CwSpeedContent.Controls.Add(CwSpeedSlider);

            // ★ 56wpmといった文字列をタイトルバーにはめ込んだ
            Image imgCwSpeedValue = TextImages.SpeedValue.GetTextImage(CwSpeedSlider.MaxValue, 0);
            CwSpeedValue = new WellavioPanel("CwSpeedValue");
            CwSpeedValue.BackColor = ColorStore.AreaBlack;
            CwSpeedValue.Location = new Point(214, 3);
            CwSpeedValue.Size = imgCwSpeedValue.Size;
            CwSpeedTitle.Controls.Add(CwSpeedValue);

            //*** CWピッチ
            // CwPitchのタイトルバー生成とボタンなどのパーツはめ込み
            Image ss7 = new Bitmap(SpeedPitchPopupButtons.TitleBar_Gray77_276x16_R3);
            using (Graphics g = Graphics.FromImage(ss7))
            {
                // CW Pitch
                using (Image imgH = ResourceData.Load(@"\AppToolPopup\Text\T_CW_PITCH_63x10.png"))
                {
                    g.DrawImage(imgH, (5 - 2) + 103, (5 - 2));
                }

                //Hzテキスト
                using (Image imgA = ResourceData.Load(@"\AppToolPopup\Text\T_CW_Hz_15x10.png"))
                {
                    g.DrawImage(imgA, 232, 3);
                }
            }

            // CwPitchのタイトルバー
            CwPitchTitle = new WellavioPanel("CwPitchTitle");
            // Starts directly under the speed content box, which ends at y = 64 as worked out
            // above.
            CwPitchTitle.Location = new Point((5 - 1), (CwSpeedContent.Bottom));
            CwPitchTitle.Size = ss7.Size;
            CwPitchTitle.BackgroundImage = ss7;

            // CwPitchの下地の生成
            CwPitchContent = new WellavioBasicBox("CwPitchContent");
            CwPitchContent.Location = new Point(CwPitchTitle.Left, CwPitchTitle.Bottom);
            // The height is 125 - (64 + h), so the content box's bottom edge always lands at y =
            // 125 whatever the title-bar height h is.
            CwPitchContent.Size = new Size(CwPitchTitle.Width, 125 - (CwPitchTitle.Top + CwPitchTitle.Height));
            CwPitchContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(CwPitchTitle);
            this.Controls.Add(CwPitchContent);

            // CwPitchの下地にピッチメモリを描いておく
            // 全面用のグラフィック
            Image ppp = new Bitmap(CwPitchContent.Width, CwPitchContent.Height);

            using (Graphics gr = Graphics.FromImage(ppp))
            {
                using (Image imgOrg = ResourceData.Load(@"\AppToolPopup\Text\Memori_CW_PITCH_253x14.png"))
                {
                    gr.Clear(ColorStore.DefaultBackColor);
                    gr.DrawImage(imgOrg, new Point(13, 26));
                }
            }

            // CwPitchの下地にスライドボタンなどのパーツはめ込み
            CwPitchSlider = new CustomSlider("CwPitchSlider", 241);
            CwPitchSlider.BackImage = ppp;
            CwPitchSlider.SliderLocation = new Point(17, 6);
            CwPitchSlider.Size = CwPitchContent.Size;
            CwPitchSlider.MaxValue = 75;
            CwPitchSlider.Current = 0;
            CwPitchSlider.DoDraw();
            CwPitchContent.Controls.Add(CwPitchSlider);

            // ☆ 1050Hzといった文字列をタイトルバーにはめ込んだ
            Image imgCwPitchValue = TextImages.PitchValue.GetTextImage(1050, 0);
            CwPitchValue = new WellavioPanel("CwPitchValue");
            CwPitchValue.BackColor = ColorStore.AreaBlack;
            CwPitchValue.Location = new Point(196, 3);
            CwPitchValue.Size = imgCwPitchValue.Size;
            CwPitchTitle.Controls.Add(CwPitchValue);

            // Fixing MaximumSize and then copying it to Size gives the popup its fixed width and
            // height.
            this.MaximumSize = new Size(284, 124);
            this.Size = this.MaximumSize;
        }

    }
}
