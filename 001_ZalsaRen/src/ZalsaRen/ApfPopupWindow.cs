/*
 * Builds a fixed-size popup with a title bar and a row of three width buttons for one channel. The
 * constructor takes a button set from ButtonStore for channel ch and draws caption text onto a
 * copy of the set's title-bar image. It hangs the set's close button on that title. A content box
 * sits directly under the title and holds ApfWidth_Buttons[0..2], laid out left to right.
 * Close_Button is public so the owner can react to it, and the window is capped at 284x59.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class ApfPopupWindow : WellavioBasicBox
    {
        /// <summary>
        /// Button set for the channel passed in. Its close button and first three ApfWidth_Buttons
        /// become children of this window's panels, so the set must provide all of them.
        /// </summary>
        private MyApfPopupButtons ApfPopupButtons;

        public WellavioPanel ApfWidthTitle;
        private WellavioBasicBox ApfWidthContent;

        public Y6Button Close_Button;

        public ApfPopupWindow(string name, int ch)
            :
            base(name)
        {
            this.ApfPopupButtons = ButtonStore.GetApfPopupButtons(ch);

            int GapCommon = 6;

            this.BackColor = ColorStore.DefaultBackColor;

            // 「ApfWidthTitle」パネル 
            Image orgApfWidthTitle = new Bitmap(ApfPopupButtons.TitleBar_Gray77_276x16_R3);
            // new Bitmap makes a copy, so drawing the caption here leaves the set's title-bar
            // image unchanged.
            using (Graphics g = Graphics.FromImage(orgApfWidthTitle))
            {
                using (Image f = ResourceData.Load(@"\FilterPopup\Text\T_APF_WIDTH_74x10.png"))
                {
                    g.DrawImage(f, 101, 3);
                }
            }
            //タイトル部分 
            ApfWidthTitle = new WellavioPanel("ApfWidthTitle");
            this.ApfWidthTitle.Location = new Point(4, 4);
            this.ApfWidthTitle.Size = orgApfWidthTitle.Size;
            this.ApfWidthTitle.BackgroundImage = orgApfWidthTitle;

            // ユーザ制御ボタンのセット
            this.Close_Button = this.ApfPopupButtons.Close_Button;
            // 閉じるボタンを乗せて、再描画
            this.ApfPopupButtons.Close_Button.Location = new Point(this.ApfWidthTitle.Width - this.ApfPopupButtons.Close_Button.Width - 1, 1);
            this.ApfPopupButtons.Close_Button.DoDraw();
            this.ApfWidthTitle.Controls.Add(ApfPopupButtons.Close_Button);

            // コンテンツ部分
            this.ApfWidthContent = new WellavioBasicBox("ApfWidthContent");
            this.ApfWidthContent.Location = new Point(this.ApfWidthTitle.Left, this.ApfWidthTitle.Bottom);
            // The box starts at the title's bottom edge. With a 16-pixel title its height is
            // 61-(5+16)=40.
            this.ApfWidthContent.Size = new Size(this.ApfWidthTitle.Width, 61 - (5 + this.ApfWidthTitle.Height));
            this.ApfWidthContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(ApfWidthTitle);
            this.Controls.Add(ApfWidthContent);

            // ボタンを乗せて、再描画 
            this.ApfPopupButtons.ApfWidth_Buttons[0].Location = new Point(0, 5);
            this.ApfPopupButtons.ApfWidth_Buttons[0].DoDraw();
            this.ApfWidthContent.Controls.Add(this.ApfPopupButtons.ApfWidth_Buttons[0]);

            // ボタンを乗せて、再描画 
            this.ApfPopupButtons.ApfWidth_Buttons[1].Location = new Point(this.ApfPopupButtons.ApfWidth_Buttons[0].Left + this.ApfPopupButtons.ApfWidth_Buttons[0].Width + GapCommon, 5);
            this.ApfPopupButtons.ApfWidth_Buttons[1].DoDraw();
            this.ApfWidthContent.Controls.Add(this.ApfPopupButtons.ApfWidth_Buttons[1]);

            // ボタンを乗せて、再描画 
            this.ApfPopupButtons.ApfWidth_Buttons[2].Location = new Point(this.ApfPopupButtons.ApfWidth_Buttons[1].Left + this.ApfPopupButtons.ApfWidth_Buttons[1].Width + GapCommon, 5);
            this.ApfPopupButtons.ApfWidth_Buttons[2].DoDraw();
            this.ApfWidthContent.Controls.Add(this.ApfPopupButtons.ApfWidth_Buttons[2]);


            this.MaximumSize = new Size(284, 59);
            this.Size = this.MaximumSize;
        }

    }
}
