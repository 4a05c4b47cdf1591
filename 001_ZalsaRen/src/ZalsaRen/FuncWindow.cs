/*
 * Builds a fixed-layout function panel for one channel. The constructor fetches that channel's
 * button set from ButtonStore.GetFuncButtons, then places the buttons into a header box and three
 * stacked content rows. Each button is drawn with DoDraw before it is shown. Rows sit one under
 * another because each box's Location is chained to the previous box's Bottom, and buttons within
 * a row step 101 pixels per slot. The header's title bar is a copy of a shared bitmap with a
 * caption painted on it. Owners reach single buttons through FuncButtons and Close_Button, and
 * show or hide the coloured underline bars through BarsVisible.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class FuncWindow : WellavioBasicBox
    {
        /// <summary>
        /// Per-channel button set from ButtonStore. Every button and bar below comes from it, so
        /// this window only positions and parents those controls and never creates them.
        /// </summary>
        public MyFuncButtons FuncButtons;
        public WellavioPanel FuncTtile;
        public WellavioBasicBox HeaderContent;

        public WellavioBasicBox FuncContent1;
        public WellavioBasicBox FuncContent2;
        public WellavioBasicBox FuncContent3;

        /// <summary>
        /// Same instance as FuncButtons.Close_Button, exposed so owners can attach handlers without
        /// going through FuncButtons.
        /// </summary>
        public Y6Button Close_Button;

        /// <summary>
        /// ch selects which channel's button set is used; name is passed on to the base box.
        /// </summary>
        public FuncWindow(String name,int ch) : base(name)
        {
            // Fetched before anything else because every later step reads controls and bitmaps
            // from this set.
            FuncButtons = ButtonStore.GetFuncButtons(ch);
            BackColor = ColorStore.DefaultBackColor;

            // Header
            HeaderContent = new WellavioBasicBox("HeaderContent");
            HeaderContent.Location = new Point(4, 0);
            HeaderContent.Size = new Size(704, 35);
            HeaderContent.BackColor = ColorStore.DefaultBackColor;
            Controls.Add(HeaderContent);

            FuncButtons.SMenuTitle_Button.Location = new Point(0, 5);
            // DoDraw runs after Location is set and before the button gets a parent. Every button
            // in this window follows the same order.
            FuncButtons.SMenuTitle_Button.DoDraw();
			HeaderContent.Controls.Add(FuncButtons.SMenuTitle_Button);
			FuncButtons.SMenuTitle_Button.Cursor = Cursors.Hand;

            // new Bitmap copies the shared title-bar image, so painting the caption onto bg leaves
            // the original in FuncButtons unchanged. bg is kept undisposed because it becomes
            // FuncTtile's background.
            Image bg = new Bitmap(FuncButtons.TitleBar_Gray77_604x16_R2);
            using (Graphics g = Graphics.FromImage(bg))
            {
                // The loaded caption image is disposed as soon as it has been drawn into bg.
                using (Image fncImage = ResourceData.Load("\\FUNC\\Text\\T_FUNCTION_123x10.png"))
                {
                    g.DrawImage(fncImage, 190, 3);
                }
            }
            FuncTtile = new WellavioPanel("FuncTtile");
            // Starts 2 px right of the menu title button, on the same 5 px baseline.
            FuncTtile.Location = new Point(FuncButtons.SMenuTitle_Button.Right + 2, 5);
            // The panel takes exactly the bitmap's size, so the background is shown at its natural
            // size.
            FuncTtile.Size = bg.Size;
            FuncTtile.BackgroundImage = bg;
            HeaderContent.Controls.Add(FuncTtile);

            Close_Button = FuncButtons.Close_Button;
            // Right-aligns the close button 1 px inside the title bar: x = title width minus
            // button width minus 1. It is added to FuncTtile, so the coordinates are relative to
            // the title bar, not the header.
            FuncButtons.Close_Button.Location = new Point(FuncTtile.Width - FuncButtons.Close_Button.Width - 1, 1);
            FuncButtons.Close_Button.DoDraw();
            FuncTtile.Controls.Add(FuncButtons.Close_Button);

            // The orange bar sits 2 px below the menu title button, inside the header box.
            FuncButtons.Function_bar_Orange.Location = new Point(0, FuncButtons.SMenuTitle_Button.Bottom + 2);
            HeaderContent.Controls.Add(FuncButtons.Function_bar_Orange);


            // 各コンテンツ
            FuncContent1 = new WellavioBasicBox("FuncContent1");
            // Rows chain vertically. The header spans y 0 to 35, so row 1 starts at 35, row 2 at
            // 95 and row 3 at 155, each 60 px tall.
            FuncContent1.Location = new Point(4, HeaderContent.Bottom);
            FuncContent1.Size = new Size(705, 60);
            FuncContent1.BackColor = ColorStore.DefaultBackColor;
            Controls.Add(FuncContent1);

            FuncContent2 = new WellavioBasicBox("FuncContent1");
            FuncContent2.Location = new Point(4, FuncContent1.Bottom);
            FuncContent2.Size = new Size(705, 60);
            FuncContent2.BackColor = ColorStore.DefaultBackColor;
            Controls.Add(FuncContent2);

            FuncContent3 = new WellavioBasicBox("FuncContent1");
            FuncContent3.Location = new Point(4, FuncContent2.Bottom);
            FuncContent3.Size = new Size(705, 60);
            FuncContent3.BackColor = ColorStore.DefaultBackColor;
            Controls.Add(FuncContent3);

            // x is the slot index and each button goes to 101*x, so slots 0 to 6 land at 0, 101,
            // 202 … 606 px. Each button is drawn, added to the row, then has its ValueText
            // cleared.
            int x = 0;
            FuncButtons.RfPower_Button.Location = new Point(101 * x, 0);
            FuncButtons.RfPower_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.RfPower_Button);
            FuncButtons.RfPower_Button.ValueText = String.Empty;
            x++;
            FuncButtons.MoniLevel_Button.Location = new Point(101 * x, 0);
            FuncButtons.MoniLevel_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.MoniLevel_Button);
            FuncButtons.MoniLevel_Button.ValueText = String.Empty;
            x++;
            FuncButtons.DnrLevel_Button.Location = new Point(101 * x, 0);
            FuncButtons.DnrLevel_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.DnrLevel_Button);
            FuncButtons.DnrLevel_Button.ValueText = String.Empty;
            x++;
            FuncButtons.NbLevel_Button.Location = new Point(101 * x, 0);
            FuncButtons.NbLevel_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.NbLevel_Button);
            FuncButtons.NbLevel_Button.ValueText = String.Empty;
            x++;
            FuncButtons.VoxGain_Button.Location = new Point(101 * x, 0);
            FuncButtons.VoxGain_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.VoxGain_Button);
            FuncButtons.VoxGain_Button.ValueText = String.Empty;
            x++;
            FuncButtons.VoxDelay_Button.Location = new Point(101 * x, 0);
            FuncButtons.VoxDelay_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.VoxDelay_Button);
            FuncButtons.VoxDelay_Button.ValueText = String.Empty;
            x++;
            FuncButtons.AntiVox_Button.Location = new Point(101 * x, 0);
            FuncButtons.AntiVox_Button.DoDraw();
            FuncContent1.Controls.Add(FuncButtons.AntiVox_Button);
            FuncButtons.AntiVox_Button.ValueText = String.Empty;
            x++;

            // The bar goes 2 px below the row, using the first button's Bottom as the row's lower
            // edge.
            FuncButtons.Function_bar_Blue_l.Location = new Point(0, FuncButtons.RfPower_Button.Bottom + 2);
            FuncContent1.Controls.Add(FuncButtons.Function_bar_Blue_l);

            // The slot index restarts at 0 for row 2.
            x = 0;
            FuncButtons.MemCh_Button.Location = new Point(101 * x, 0);
            FuncButtons.MemCh_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.MemCh_Button);
            FuncButtons.MemCh_Button.ValueText = String.Empty;
            x++;
            FuncButtons.Group_Button.Location = new Point(101 * x, 0);
            FuncButtons.Group_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.Group_Button);
            FuncButtons.Group_Button.ValueText = String.Empty;
            x++;
            FuncButtons.RFil_Button.Location = new Point(101 * x, 0);
            FuncButtons.RFil_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.RFil_Button);
            FuncButtons.RFil_Button.ValueText = String.Empty;
            x++;
            FuncButtons.Rpt_Button.Location = new Point(101 * x, 0);
            FuncButtons.Rpt_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.Rpt_Button);
            FuncButtons.Rpt_Button.ValueText = String.Empty;
            x++;
            FuncButtons.MicEq_Button.Location = new Point(101 * x, 0);
            FuncButtons.MicEq_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.MicEq_Button);
            FuncButtons.MicEq_Button.ValueText = String.Empty;
            x++;
            FuncButtons.EncDec_Button.Location = new Point(101 * x, 0);
            FuncButtons.EncDec_Button.DoDraw();
            FuncContent2.Controls.Add(FuncButtons.EncDec_Button);
            FuncButtons.EncDec_Button.ValueText = String.Empty;
            x++;

            FuncButtons.Function_bar_Blue_s.Location = new Point(0, FuncButtons.MemCh_Button.Bottom + 2);
            FuncContent2.Controls.Add(FuncButtons.Function_bar_Blue_s);

            // The red and short cyan bars start under the Rpt and EncDec slots, so they underline
            // from those slots rightward.
            FuncButtons.Function_bar_Red.Location = new Point(FuncButtons.Rpt_Button.Left, FuncButtons.Rpt_Button.Bottom + 2);
            FuncContent2.Controls.Add(FuncButtons.Function_bar_Red);

            FuncButtons.Function_bar_Cyan_s.Location = new Point(FuncButtons.EncDec_Button.Left, FuncButtons.EncDec_Button.Bottom + 2);
            FuncContent2.Controls.Add(FuncButtons.Function_bar_Cyan_s);

            // The slot index restarts at 0 for row 3.
            x = 0;
            FuncButtons.ToneFreq_Button.Location = new Point(101 * x, 0);
            FuncButtons.ToneFreq_Button.DoDraw();
            FuncContent3.Controls.Add(FuncButtons.ToneFreq_Button);
            FuncButtons.ToneFreq_Button.ValueText = String.Empty;
            x++;
            FuncButtons.QmbList_Button.Location = new Point(101 * x, 0);
            FuncButtons.QmbList_Button.DoDraw();
            FuncContent3.Controls.Add(FuncButtons.QmbList_Button);
            x++;
            FuncButtons.RadioSetting_Button.Location = new Point(101 * x, 0);
            FuncButtons.RadioSetting_Button.DoDraw();
            x++;
            FuncButtons.CwSetting_Button.Location = new Point(101 * x, 0);
            FuncButtons.CwSetting_Button.DoDraw();
            x++;
            FuncButtons.OpeSetting_Button.Location = new Point(101 * x, 0);
            FuncButtons.OpeSetting_Button.DoDraw();
            x++;
            FuncButtons.DspSetting_Button.Location = new Point(101 * x, 0);
            FuncButtons.DspSetting_Button.DoDraw();
            FuncButtons.Aess_Button.Location = new Point(101 * x, 0);
            FuncButtons.Aess_Button.DoDraw();
            FuncContent3.Controls.Add(FuncButtons.Aess_Button);
            FuncButtons.Aess_Button.ValueText = String.Empty;
            x++;
            FuncButtons.Aesscf_Button.Location = new Point(101 * x, 0);
            FuncButtons.Aesscf_Button.DoDraw();
            FuncContent3.Controls.Add(FuncButtons.Aesscf_Button);
            FuncButtons.Aesscf_Button.ValueText = String.Empty;
            x++;

            // The long cyan bar starts under the first slot of row 3.
            FuncButtons.Function_bar_Cyan_l.Location = new Point(FuncButtons.ToneFreq_Button.Left, FuncButtons.ToneFreq_Button.Bottom + 2);
            FuncContent3.Controls.Add(FuncButtons.Function_bar_Cyan_l);

            FuncButtons.Function_bar_Gold.Location = new Point(FuncButtons.RadioSetting_Button.Left, FuncButtons.RadioSetting_Button.Bottom + 2);

            // Size copies MaximumSize, so the window opens at its largest allowed size and cannot
            // be enlarged past it.
            MaximumSize = new Size(713, 205);
            Size = MaximumSize;
        }

        /// <summary>
        /// Write-only. A single chained assignment gives the same visibility to the six bars added
        /// to the header and rows. There is no getter to read the state back.
        /// </summary>
        public bool BarsVisible
        {
            set
            {
                FuncButtons.Function_bar_Cyan_s.Visible = FuncButtons.Function_bar_Cyan_l.Visible = 
                FuncButtons.Function_bar_Red.Visible = 
                FuncButtons.Function_bar_Blue_s.Visible = 
                FuncButtons.Function_bar_Blue_l.Visible = 
                FuncButtons.Function_bar_Orange.Visible = value;
            }
        }
    }
}
