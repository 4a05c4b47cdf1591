/*
 * Builds a fixed-size popup holding three Att_Buttons for one channel, laid out like the width
 * popup. The title bar is a copy of the set's title image with caption text drawn on it, with a
 * close button at its right end. A content box below the title holds the buttons. The buttons sit
 * edge to edge with no gap, and the window is capped at 182x53.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class AttPopupWindow : WellavioBasicBox
    {
        /// <summary>
        /// Per-channel button set from ButtonStore. Its close button and first three Att_Buttons
        /// are moved into this window's panels.
        /// </summary>
        private MySelect_Att_Buttons AttPopupButtons;

        public WellavioPanel AttTitle;
        private WellavioBasicBox AttContent;

        public Y6Button Close_Button;

        public AttPopupWindow(string name, int ch)
            :
            base(name)
        {
            this.AttPopupButtons = ButtonStore.GetSelect_AttButtons(ch);

            this.BackColor = ColorStore.AreaGray128;

            // 「AttTitle」パネル 
            Image orgAttTitle = new Bitmap(AttPopupButtons.TitleBar_Gray77_174x16_R3);
            using (Graphics g = Graphics.FromImage(orgAttTitle))
            {
                using (Image f = ResourceData.Load(@"\Graph\Text\T_AFFFT_ATT_28x10.png"))
                {
                    g.DrawImage(f, 73, 3);
                }
            }
            //タイトル部分 
            AttTitle = new WellavioPanel("AttTitle");
            this.AttTitle.Location = new Point(4, 4);
            this.AttTitle.Size = orgAttTitle.Size;
            this.AttTitle.BackgroundImage = orgAttTitle;

            // ユーザ制御ボタンのセット
            this.Close_Button = this.AttPopupButtons.Close_Button;
            // 閉じるボタンを乗せて、再描画
            this.AttPopupButtons.Close_Button.Location = new Point(this.AttTitle.Width - this.AttPopupButtons.Close_Button.Width - 1, 1);
            this.AttPopupButtons.Close_Button.DoDraw();
            this.AttTitle.Controls.Add(AttPopupButtons.Close_Button);

            // コンテンツ部分
            this.AttContent = new WellavioBasicBox("AttContent");
            this.AttContent.Location = new Point(1, this.AttTitle.Bottom);
            // The width is a fixed 180 pixels, whatever the title's width. With a 16-pixel title
            // the height is 55-(5+16)=34.
            this.AttContent.Size = new Size(180, 55 - (5 + this.AttTitle.Height));
            this.AttContent.BackColor = ColorStore.AreaGray128;

            this.Controls.Add(AttTitle);
            this.Controls.Add(AttContent);

            // ボタンを乗せて、再描画 
            this.AttPopupButtons.Att_Buttons[0].Location = new Point(0, 2);
            this.AttPopupButtons.Att_Buttons[0].DoDraw();
            this.AttContent.Controls.Add(this.AttPopupButtons.Att_Buttons[0]);

            // ボタンを乗せて、再描画 
            this.AttPopupButtons.Att_Buttons[1].Location = new Point(this.AttPopupButtons.Att_Buttons[0].Left + this.AttPopupButtons.Att_Buttons[0].Width , 2);
            this.AttPopupButtons.Att_Buttons[1].DoDraw();
            this.AttContent.Controls.Add(this.AttPopupButtons.Att_Buttons[1]);

            // ボタンを乗せて、再描画 
            this.AttPopupButtons.Att_Buttons[2].Location = new Point(this.AttPopupButtons.Att_Buttons[1].Left + this.AttPopupButtons.Att_Buttons[1].Width , 2);
            this.AttPopupButtons.Att_Buttons[2].DoDraw();
            this.AttContent.Controls.Add(this.AttPopupButtons.Att_Buttons[2]);

            this.MaximumSize = new Size(182, 53);
           

            this.Size = this.MaximumSize;
        }

    }
}
