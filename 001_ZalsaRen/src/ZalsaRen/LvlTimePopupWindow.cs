/*
 * Builds a small popup for one channel that holds level and time selection buttons, all fetched
 * from ButtonStore.GetSelect_LvlTimeButtons. Each column is a title panel above a content box that
 * buttons are stacked into. The title panel is a copied title-bar bitmap with a caption painted on
 * it. The constructor creates both the TX/RX level columns and a single level column. The IsFT710
 * setter then picks which titles are visible, moves the level and time columns to follow them, and
 * pins the window size. Close_Button is exposed so owners can react to it.
 */
using System;
using System.Drawing;

namespace ZalsaRen
{
    class LvlTimePopupWindow : WellavioBasicBox
    {
        /// <summary>
        /// Per-channel button set. All buttons and title-bar bitmaps used here come from it.
        /// </summary>
        MySelect_Level_Time_Buttons LevTimePopupButtons;
        WellavioPanel lvlTitle;
        WellavioBasicBox lvlContent;
        WellavioPanel timeTitle;
        WellavioBasicBox timeContent;

        WellavioPanel txlvlTitle;
        WellavioBasicBox txlvlContent;
        WellavioPanel rxlvlTitle;

        public Y6Button Close_Button;

        /// <summary>
        /// The backing field starts true, but the constructor never runs the setter, so the layout
        /// below is applied only once IsFT710 is assigned.
        /// </summary>
        private bool _IsFT710 = true;
        public bool IsFT710
        {
            get { return _IsFT710; }
            set
            {
                _IsFT710 = value;
                // Two-column level layout: txlvlContent is the first column, lvlContent moves
                // beside it under rxlvlTitle, and the time column goes to the right.
                if(_IsFT710){
                    lvlTitle.Visible = false;
                    txlvlTitle.Visible = txlvlContent.Visible = true;
                    rxlvlTitle.Visible = true;

                    // Worked example: txlvlContent spans x 1 to 61, so lvlContent starts at 61 and
                    // timeContent at 61 + 60 + 2 = 123. With width 120 it ends at 243, inside the
                    // 244 px window.
                    lvlContent.Location = new Point(txlvlContent.Left + txlvlContent.Width, rxlvlTitle.Bottom);
                    timeTitle.Location = new Point(rxlvlTitle.Left + rxlvlTitle.Width + 8, 4);
                    timeContent.Location = new Point(lvlContent.Left + lvlContent.Width + 2, timeTitle.Bottom);
                    // Setting MaximumSize, MinimumSize and Size to one value pins the window so it
                    // cannot be resized in this mode.
                    this.MaximumSize = this.MinimumSize = this.Size = new Size(244, 119);
                }
                else
                {
                    // Single level column: lvlTitle shows and the TX/RX titles and TX content are
                    // hidden. lvlContent stays visible and moves back to x 1.
                    lvlTitle.Visible = true;
                    txlvlTitle.Visible = txlvlContent.Visible = false;
                    rxlvlTitle.Visible = false;

                    // Here timeContent starts at 1 + 60 + 2 = 63 and ends at 183, inside the 184
                    // px window.
                    lvlContent.Location = new Point(1, lvlTitle.Bottom);
                    timeTitle.Location = new Point(lvlTitle.Left + lvlTitle.Width + 8, 4);
                    timeContent.Location = new Point(lvlContent.Left + lvlContent.Width + 2, timeTitle.Bottom);
                    this.MaximumSize = this.MinimumSize = this.Size = new Size(184, 119);
                }
            }
        }

        public LvlTimePopupWindow(String name, int ch) : base(name)
        {
            LevTimePopupButtons = ButtonStore.GetSelect_LvlTimeButtons(ch);
            BackColor = ColorStore.AreaGray128;

            // FT-710
            Image bg = new Bitmap(LevTimePopupButtons.TitleBar_Gray77_54x16_R3);
            using (Graphics g = Graphics.FromImage(bg))
            {
                using (Image levTitleImage = ResourceData.Load("\\Graph\\Text\\T_OSC_TX_LEVEL_51x10.png"))
                {
                    g.DrawImage(levTitleImage, 2, 3);
                }
            }
            txlvlTitle = new WellavioPanel("txlvlTitle");
            txlvlTitle.Location = new Point(4, 4);
            txlvlTitle.Size = bg.Size;
            txlvlTitle.BackgroundImage = bg;

            txlvlContent = new WellavioBasicBox("txlvlContent");
            txlvlContent.Location = new Point(1, txlvlTitle.Bottom);
            // Height fills the rest of the 119 px window below the title: 119 minus the title's
            // top of 4 minus the title's height.
            txlvlContent.Size = new Size(60, 119 - txlvlTitle.Top - txlvlTitle.Height);
            txlvlContent.BackColor = ColorStore.AreaGray128;

            Controls.Add(txlvlTitle);
            Controls.Add(txlvlContent);

            // FT-710
            Image bgr = new Bitmap(LevTimePopupButtons.TitleBar_Gray77_54x16_R3);
            using (Graphics g = Graphics.FromImage(bgr))
            {
                using (Image levTitleImage = ResourceData.Load("\\Graph\\Text\\T_OSC_RX_LEVEL_51x10.png"))
                {
                    g.DrawImage(levTitleImage, 2, 3);
                }
            }
            rxlvlTitle = new WellavioPanel("rxlvlTitle");
            // The RX title sits 6 px right of the TX title, on the same row.
            rxlvlTitle.Location = new Point(txlvlTitle.Left + txlvlTitle.Width + 6, 4);
            rxlvlTitle.Size = bgr.Size;
            rxlvlTitle.BackgroundImage = bgr;
            Controls.Add(rxlvlTitle);


            // その他
            Image bg2 = new Bitmap(LevTimePopupButtons.TitleBar_Gray77_54x16_R3);
            using (Graphics g = Graphics.FromImage(bg2))
            {
                using (Image levTitleImage = ResourceData.Load("\\Graph\\Text\\T_OSC_LEVEL_43x10.png"))
                {
                    g.DrawImage(levTitleImage, 6, 3);
                }
            }
            lvlTitle = new WellavioPanel("lvlTitle");
            lvlTitle.Location = new Point(txlvlTitle.Left + txlvlTitle.Width + 6, 4);
            lvlTitle.Location = new Point(4, 4);
            lvlTitle.Size = bg2.Size;
            lvlTitle.BackgroundImage = bg2;

            lvlContent = new WellavioBasicBox("lvlContent");
            // The starting position matches the two-column layout, under the RX title and right of
            // txlvlContent.
            lvlContent.Location = new Point(txlvlContent.Left + txlvlContent.Width, rxlvlTitle.Bottom);
            lvlContent.Size = new Size(60, 119 - lvlTitle.Top - lvlTitle.Height);
            lvlContent.BackColor = ColorStore.AreaGray128;

            Controls.Add(lvlTitle);
            Controls.Add(lvlContent);

            Image bg3 = new Bitmap(LevTimePopupButtons.TitleBar_Gray77_114x16_R3);
            using (Graphics g = Graphics.FromImage(bg3))
            {
                using (Image timeImage = ResourceData.Load("\\Graph\\Text\\T_OSC_TIME_30x10.png"))
                {
                    g.DrawImage(timeImage, 42, 3);
                }
            }
            timeTitle = new WellavioPanel("timeTitle");
            // The time title follows the RX title with an 8 px gap.
            timeTitle.Location = new Point(rxlvlTitle.Left + rxlvlTitle.Width + 8, 4);
            timeTitle.Size = bg3.Size;
            timeTitle.BackgroundImage = bg3;


            Close_Button = LevTimePopupButtons.Close_Button;
            // Right-aligns the close button 1 px inside the time title bar, in the title's own
            // coordinates.
            LevTimePopupButtons.Close_Button.Location = new Point(timeTitle.Width - LevTimePopupButtons.Close_Button.Width-1, 1);
            LevTimePopupButtons.Close_Button.DoDraw();
            timeTitle.Controls.Add(LevTimePopupButtons.Close_Button);

            timeContent = new WellavioBasicBox("timeContent");
            timeContent.Location = new Point(lvlContent.Left + lvlContent.Width + 2, timeTitle.Bottom);
            // Height uses lvlTitle's top and height, the same formula as the level boxes, so all
            // content boxes reach the window bottom together.
            timeContent.Size = new Size(120, 119 - lvlTitle.Top - lvlTitle.Height);
            timeContent.BackColor = ColorStore.AreaGray128;


            Controls.Add(timeTitle);
            Controls.Add(timeContent);

            // Each level column holds three buttons stacked from y 2 with 3 px gaps. Each one is
            // placed at the previous button's Top plus Height plus 3, so the arrays must have at
            // least three entries.
            LevTimePopupButtons.txLevel_Buttons[0].Location = new Point(0, 2);
            LevTimePopupButtons.txLevel_Buttons[0].DoDraw();
            txlvlContent.Controls.Add(LevTimePopupButtons.txLevel_Buttons[0]);

            LevTimePopupButtons.txLevel_Buttons[1].Location = new Point(0, LevTimePopupButtons.txLevel_Buttons[0].Top + LevTimePopupButtons.txLevel_Buttons[0].Height + 3);
            LevTimePopupButtons.txLevel_Buttons[1].DoDraw();
            txlvlContent.Controls.Add(LevTimePopupButtons.txLevel_Buttons[1]);

            LevTimePopupButtons.txLevel_Buttons[2].Location = new Point(0, LevTimePopupButtons.txLevel_Buttons[1].Top + LevTimePopupButtons.txLevel_Buttons[1].Height + 3);
            LevTimePopupButtons.txLevel_Buttons[2].DoDraw();
            txlvlContent.Controls.Add(LevTimePopupButtons.txLevel_Buttons[2]);

            LevTimePopupButtons.Level_Buttons[0].Location = new Point(0, 2);
            LevTimePopupButtons.Level_Buttons[0].DoDraw();
            lvlContent.Controls.Add(LevTimePopupButtons.Level_Buttons[0]);

            LevTimePopupButtons.Level_Buttons[1].Location = new Point(0, LevTimePopupButtons.Level_Buttons[0].Top + LevTimePopupButtons.Level_Buttons[0].Height + 3);
            LevTimePopupButtons.Level_Buttons[1].DoDraw();
            lvlContent.Controls.Add(LevTimePopupButtons.Level_Buttons[1]);

            LevTimePopupButtons.Level_Buttons[2].Location = new Point(0, LevTimePopupButtons.Level_Buttons[1].Top + LevTimePopupButtons.Level_Buttons[1].Height + 3);
            LevTimePopupButtons.Level_Buttons[2].DoDraw();
            lvlContent.Controls.Add(LevTimePopupButtons.Level_Buttons[2]);

            // Time buttons form a 2-by-3 grid. Even indices start a row at x 0, and odd indices
            // sit directly right of the previous button on the same Top. Rows are 3 px apart, so
            // at least six entries are required.
            LevTimePopupButtons.Time_Buttons[0].Location = new Point(0, 2);
            LevTimePopupButtons.Time_Buttons[0].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[0]);

            LevTimePopupButtons.Time_Buttons[1].Location = new Point(LevTimePopupButtons.Time_Buttons[0].Left + LevTimePopupButtons.Time_Buttons[0].Width, 2);
            LevTimePopupButtons.Time_Buttons[1].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[1]);

            LevTimePopupButtons.Time_Buttons[2].Location = new Point(0, LevTimePopupButtons.Time_Buttons[0].Top + LevTimePopupButtons.Time_Buttons[0].Height + 3);
            LevTimePopupButtons.Time_Buttons[2].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[2]);

            LevTimePopupButtons.Time_Buttons[3].Location = new Point(LevTimePopupButtons.Time_Buttons[2].Left + LevTimePopupButtons.Time_Buttons[2].Width, LevTimePopupButtons.Time_Buttons[2].Top);
            LevTimePopupButtons.Time_Buttons[3].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[3]);

            LevTimePopupButtons.Time_Buttons[4].Location = new Point(0, LevTimePopupButtons.Time_Buttons[2].Top + LevTimePopupButtons.Time_Buttons[2].Height + 3);
            LevTimePopupButtons.Time_Buttons[4].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[4]);

            LevTimePopupButtons.Time_Buttons[5].Location = new Point(LevTimePopupButtons.Time_Buttons[4].Left + LevTimePopupButtons.Time_Buttons[4].Width, LevTimePopupButtons.Time_Buttons[4].Top);
            LevTimePopupButtons.Time_Buttons[5].DoDraw();
            timeContent.Controls.Add(LevTimePopupButtons.Time_Buttons[5]);

            // The starting size is the 184 px width also used by the single-column mode. Assigning
            // IsFT710 replaces it and also pins MinimumSize.
            MaximumSize = new Size(184, 119);
            Size = MaximumSize;
        }
    }
}
