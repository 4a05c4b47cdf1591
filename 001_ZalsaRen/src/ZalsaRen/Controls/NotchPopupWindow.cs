/*
 * Builds a small popup for the channel passed in: one title bar with a close button, above a
 * content box holding two width buttons in a row. It uses a narrower title template than the other
 * popups. The constructor creates everything and fixes the window at 190 x 59.
 */
using System;
using System.Drawing;

namespace ZalsaRen
{
    class NotchPopupWindow:WellavioBasicBox
    {
        private MyNotchPopupButtons NotchPopupButtons;
        private WellavioPanel NotchWidthTitle;
        private WellavioBasicBox NotchWidthContent;
        public Y6Button Close_Button;

        public NotchPopupWindow(String name, int ch) : base(name)
        {
            // The channel only picks the button set returned by ButtonStore; this class does not
            // check it.
            this.NotchPopupButtons = ButtonStore.GetNotchPopupButtons(ch);
            int ofsX = 6;
            this.BackColor = ColorStore.DefaultBackColor;




            //-------------------------------//
            //         ノッチワイズタイトル     //
            //-------------------------------//
            Image img = new Bitmap(NotchPopupButtons.TitleBar_Gray77_182x16_R3);
            // Caption drawn at (35, 3) on a copy of the narrower template.
            using (Graphics g = Graphics.FromImage(img)) {
                using (Image img2 = ResourceData.Load("\\FilterPopup\\Text\\T_IF_NOTCH_WIDTH_112x10.png")) {
                    g.DrawImage(img2,
                        new Point(35, 3)
                        );
                }
            }

            NotchWidthTitle = new WellavioPanel("NotchWidthTitle");
            NotchWidthTitle.Location = new Point(4, 4);
            NotchWidthTitle.Size = img.Size;
            NotchWidthTitle.BackgroundImage = img;

            //-------------------------------//
            //            Ｘボタン            //
            //-------------------------------//
            Close_Button = NotchPopupButtons.Close_Button;
            // Right end of the title, one pixel in and one pixel down.
            NotchPopupButtons.Close_Button.Location =
                new Point(NotchWidthTitle.Width - this.NotchPopupButtons.Close_Button.Width - 1, 1);
            NotchPopupButtons.Close_Button.DoDraw();
            NotchWidthTitle.Controls.Add(this.NotchPopupButtons.Close_Button);

            NotchWidthContent = new WellavioBasicBox("NotchWidthContent");
            NotchWidthContent.Location = new Point(NotchWidthTitle.Left, NotchWidthTitle.Bottom);
            // A height of 56 minus the title height places the box's bottom at y 60 (4 + H + 56 -
            // H).
            NotchWidthContent.Size = new Size(NotchWidthTitle.Width,
                (61 - 5) - (NotchWidthTitle.Height));
            NotchWidthContent.BackColor = ColorStore.DefaultBackColor;

            this.Controls.Add(NotchWidthTitle);
            this.Controls.Add(NotchWidthContent);

            // Two buttons at y 5, the second starting ofsX (6) pixels after the first one's right
            // edge; NotchWidth_Buttons needs at least two entries.
            NotchPopupButtons.NotchWidth_Buttons[0].Location = new Point(0, 5);
            NotchPopupButtons.NotchWidth_Buttons[0].DoDraw();
            NotchWidthContent.Controls.Add(NotchPopupButtons.NotchWidth_Buttons[0]);

            NotchPopupButtons.NotchWidth_Buttons[1].Location =
                new Point(NotchPopupButtons.NotchWidth_Buttons[0].Left + NotchPopupButtons.NotchWidth_Buttons[0].Width + ofsX, 5);
            NotchPopupButtons.NotchWidth_Buttons[1].DoDraw();
            NotchWidthContent.Controls.Add(NotchPopupButtons.NotchWidth_Buttons[1]);

            // Setting MaximumSize and then Size fixes the window at 190 x 59.
            this.MaximumSize = new Size(190, 59);
            this.Size = this.MaximumSize;


        }
    }
}
