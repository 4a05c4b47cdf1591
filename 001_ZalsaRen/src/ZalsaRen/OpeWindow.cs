/*
 * Builds and rearranges the operation panel for one radio channel, chosen by ch as 0 or 1. The
 * constructor nests the panels and places the per-channel buttons from ButtonStore into them.
 * Change_OpeWindowLayout moves the PTT and scope areas between the inner column and the outer
 * grounds. Change_ButtonsLayout switches the frequency and toolbar rows between the compact
 * Custom1 size and the normal size. RecalcLayout picks step sizes and the filter height from the
 * current window height, and it reads SubFreqArea_G2.Visible, which Change_ButtonsLayout sets, so
 * the size change should come first. SetMode, SetShowFreq and SetSmokeRX only update what is
 * drawn.
 */
namespace ZalsaRen
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// オペレーションウィンドウのGUI使用クラス
    /// </summary>
    internal class OpeWindow : KameFrame
    {
        #region フィールド
        /// <summary>
        /// Left-docked column that stacks, top to bottom, the meter, frequency, sub-frequency,
        /// toolbar, filter and PTT rows, and fills the rest with the scope ground. Its width is
        /// fixed in the constructor.
        /// </summary>
        public KamePanelNoDraw OpeBody_Ground;
        /// <summary>
        /// Top strip, 118 high, inside the column; it hosts PttArea_G5 in the Horizon layout and
        /// the dummy frame otherwise.
        /// </summary>
        KamePanelNoDraw PttBody_Ground1;
        KamePanelNoDraw PttBody_Ground2;
        /// <summary>
        /// Fill grounds for the scope: ground 1 sits inside the column and ground 2 fills the
        /// window beside it. Change_OpeWindowLayout decides which one holds Scope_Area_G6 and which
        /// holds its dummy.
        /// </summary>
        KamePanelNoDraw Scope_AF_Ground1;
        KamePanelNoDraw Scope_AF_Ground2;

        #region ーーーー　 メーター領域

        // メーター（表示のみ・クリックなし）
        public KameMutiImageL1 MeterArea_G1;
        #endregion

        #region ーーーー　 周波数領域

        /// <summary>
        /// Frequency row: holds the VFO, MODE, RX, CLAR, SUB/MAIN, QMB and BAND buttons, the
        /// frequency controls and the mode indicator strip. It is 81 high, or 78 in Custom1.
        /// </summary>
        KameBasicBox FreqArea_G2;

        KameBasicBox ClarArea_G2_1;

        // CLARの入力値表示
        public KameBasicBox ClarValue_G2_1_1;

        KameBasicBox OpeModeArea_G2_2;

        // 周波数表示
        public AFreqCtrl FreqCaption;

        /// <summary>
        /// Edit control stacked over FreqCaption at the same location. It starts hidden, and
        /// FreqCaption.Tag points to it.
        /// </summary>
        public AFreqCtrl FreqInput;

        /// <summary>
        /// Underline image under the frequency; it holds one image per channel and shows the one
        /// indexed by ch.
        /// </summary>
        public KameImageListBox FreqUnderline;

        // SUB周波数時表示用
        public KameBasicBox SubFreqArea_G2;

        #endregion
        #region ーーーー　 ツールバー領域

        /// <summary>
        /// Toolbar row, 36 high, with the ANT, ATT, IPO, RFIL, AGC and memory buttons.
        /// Change_ButtonsLayout repositions these buttons.
        /// </summary>
        KameFrame ToolBarArea_G3;

        #endregion
        #region ーーーー　 フィルター領域

        /// <summary>
        /// Two toolbar separators used one at a time: sepa1 in the normal layout, sepa2 in Custom1.
        /// </summary>
        KameFillImageBox sepa1;
        KameFillImageBox sepa2;

        public FilterWindow FilterArea_G4;
        #endregion
        #region ーーーー　 PTT領域

        /// <summary>
        /// PTT frame and its placeholder. The frame holds the channel title, the PTT and the TX/RX
        /// buttons, and the dummy takes the ground the frame leaves.
        /// </summary>
        public KameFrame PttArea_G5;
        KameFrame PttArea_G5_Dmy;

        #endregion
        #region ーーーー　 スコープ領域

        /// <summary>
        /// Scope frame and its placeholder, swapped between the two scope grounds just as the PTT
        /// pair is.
        /// </summary>
        public KameFrame Scope_Area_G6;
        KameFrame Scope_Area_G6_Dmy;
        /// <summary>
        /// AF scope docked at the bottom of the scope frame, 180 high, created hidden.
        /// </summary>
        public ScopeWindow_AF_Frame ChScope_AF_Frame;

        #endregion
        #region ーーーー　 VFOチャンネル表示

        /// <summary>
        /// Two overlapping channel titles at (2,2): a static image box and a two-image button for
        /// CH1/CH2. Change_OpeWindowLayout toggles only their SecondVisible flags.
        /// </summary>
        public KameBasicBox ChTilte_G5_1;
        public Y6ImageListButton ChTilte_G5_1_VFO_Button;

        #endregion
        #region ボタンコントロール

        /// <summary>
        /// Per-channel button sets from ButtonStore, kept so that later layout and mode calls can
        /// move and redraw them.
        /// </summary>
        MyOpeButtons OpeButtons;
        MyClarButtons ClarButtons;
        #endregion

        #endregion
        #region コンストラクタ

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public OpeWindow(int ch, String name)
            : base(name)
        {
            // Outer frame styling for the window; these paddings are separate from
            // Control.Padding, which the column width below subtracts.
            this.FramePadding = new Padding(2, 2, 2, 1);
            this.FrameColor = ColorStore.AreaGray64;
            this.MarginPadding = new Padding(1);
            this.MarginColor = ColorStore.FrameBlack;


            #region 各種グラウンドパネル
            // Five ground panels. Two sit inside the column (PttBody_Ground1 and
            // Scope_AF_Ground1), and two sit at window level (PttBody_Ground2 docked left, 186
            // wide, and Scope_AF_Ground2 filling the rest).
            this.OpeBody_Ground = new KamePanelNoDraw("OpeBody_Ground");
            this.OpeBody_Ground.BackColor = ColorStore.AreaGray64;
            this.OpeBody_Ground.Dock = DockStyle.Left;

            PttBody_Ground1 = new KamePanelNoDraw("PttBody_Ground1");
            PttBody_Ground1.BackColor = ColorStore.AreaGray64;
            PttBody_Ground1.Height = 118;
            PttBody_Ground1.Dock = DockStyle.Top;

            Scope_AF_Ground1 = new KamePanelNoDraw("Scope_AF_Ground1");
            Scope_AF_Ground1.BackColor = ColorStore.AreaGray64;
            Scope_AF_Ground1.Dock = DockStyle.Fill;

            PttBody_Ground2 = new KamePanelNoDraw("PttBody_Ground2");
            PttBody_Ground2.BackColor = ColorStore.AreaGray64;
            PttBody_Ground2.Width = 186;
            PttBody_Ground2.Dock = DockStyle.Left;


            Scope_AF_Ground2 = new KamePanelNoDraw("Scope_AF_Ground2");
            Scope_AF_Ground2.BackColor = ColorStore.AreaGray64;
            Scope_AF_Ground2.Dock = DockStyle.Fill;


            #endregion

            #region ーーーーー メータ部 　

            this.MeterArea_G1 = new KameMutiImageL1("MeterArea_G1");
            this.MeterArea_G1.Dock = DockStyle.Top;
            this.MeterArea_G1.Height = 42;
            this.MeterArea_G1.BackColor = ColorStore.AreaBlack;

            #endregion
            #region ーーーーー 周波数部
            #region ーーーー　 OpeModeArea

            // Mode indicator strip placed at (77,0) inside the frequency row, above the frequency
            // text, 321 by 12.
            OpeModeArea_G2_2 = new KameBasicBox("OpeModeArea_G2_2");
            OpeModeArea_G2_2.Location = new Point(77, 0);
            OpeModeArea_G2_2.Size = new Size(321, 12);
            OpeModeArea_G2_2.BackColor = ColorStore.AreaBlack;


            // WinForms docks the control added last first, so with Dock=Left the order of the Adds
            // below runs right to left. The CW indicator is added first and ends up rightmost, and
            // RecMsg is added last and ends up leftmost, with spacer widths between them.
            MyOpeModeButtons opemode_buttons = ButtonStore.GetOpeModeButtons(ch);

            opemode_buttons.RecMsg_Button.Dock = DockStyle.Left;
            opemode_buttons.RptShift_Button.Dock = DockStyle.Left;
            opemode_buttons.TsqEnc_Button.Dock = DockStyle.Left;
            opemode_buttons.TxBusy_Button.Dock = DockStyle.Left;
            opemode_buttons.HISWR_Button.Dock = DockStyle.Left;

            MyCwIndicator cw_ind = ButtonStore.GetCwIndicator(ch);

            cw_ind.CwIndicatorControl.Dock = DockStyle.Left;
            OpeModeArea_G2_2.Controls.Add(cw_ind.CwIndicatorControl);

            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(2));
            OpeModeArea_G2_2.Controls.Add(opemode_buttons.HISWR_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(5));

            OpeModeArea_G2_2.Controls.Add(opemode_buttons.TxBusy_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(5));

            OpeModeArea_G2_2.Controls.Add(opemode_buttons.TsqEnc_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(6));

            OpeModeArea_G2_2.Controls.Add(opemode_buttons.RptShift_Button);
            OpeModeArea_G2_2.Controls.Add(SpaceGen.NewSpace(6));

            OpeModeArea_G2_2.Controls.Add(opemode_buttons.RecMsg_Button);

            // DockFree is applied to each indicator only after all of them are added and docked,
            // with an argument of 0 for each.
            KamePanel.DockFree(cw_ind.CwIndicatorControl, 0);
            KamePanel.DockFree(opemode_buttons.HISWR_Button, 0);
            KamePanel.DockFree(opemode_buttons.TxBusy_Button, 0);
            KamePanel.DockFree(opemode_buttons.TsqEnc_Button, 0);
            KamePanel.DockFree(opemode_buttons.RptShift_Button, 0);
            KamePanel.DockFree(opemode_buttons.RecMsg_Button, 0);
            #endregion

            #region ーーーー　 周波数部

            // Frequency row; its height of 81 is the value Change_ButtonsLayout restores in the
            // normal size and reduces by 3 in Custom1.
            this.FreqArea_G2 = new KameBasicBox("FreqArea_G2");
            this.FreqArea_G2.Dock = DockStyle.Top;
            this.FreqArea_G2.Height = 81;
            this.FreqArea_G2.BackColor = ColorStore.AreaBlack;

            // Display caption for the frequency at (66,12), 330 wide. It uses a frequency font for
            // digits and an italic tag font that SetMode enables in MChTag mode.
            this.FreqCaption = new AFreqCtrl("FreqCaption", 34);
            this.FreqCaption.Width = 330;
            this.FreqCaption.Location = new Point(66, 12);
            this.FreqCaption.SetupFreqFont(FontStore.Table.fontFreq, 32, new Point(0, 0));
            this.FreqCaption.SetupTagFont(FontStore.Table.fontMemTagItalic_Sla0, 32, 17);

            // Two underline images are added, so ImageList[ch] and ImageIndex = ch only hold for
            // ch of 0 or 1. The size is reset from the default image before the box is placed.
            this.FreqUnderline = new KameImageListBox("FreqUnderline");
            this.FreqUnderline.ImageList.Add(OpeWindowImageStore.FreqUnderLine1);
            this.FreqUnderline.ImageList.Add(OpeWindowImageStore.FreqUnderLine2);
            this.FreqUnderline.DefaultImage = this.FreqUnderline.ImageList[ch];
            this.FreqUnderline.ResetSize();
            this.FreqUnderline.ImageIndex = ch;
            this.FreqUnderline.IsDefault = true;
            // Placed from FreqCaption.Bottom, so FreqCaption's location and size must already be
            // set; the underline overlaps the caption by 2 pixels.
            this.FreqUnderline.Location = new Point(60, FreqCaption.Bottom - 2);
            this.FreqUnderline.BackColor = ColorStore.AreaBlack;

            // Same size, font and location as FreqCaption, so when it is shown it covers the
            // caption exactly; highlighting is disabled.
            this.FreqInput = new AFreqCtrl("FreqInput", 34);
            this.FreqInput.Width = 330;
            this.FreqInput.Location = new Point(66, 12);
            this.FreqInput.SetupFreqFont(FontStore.Table.fontFreq, 32, new Point(0, 0));
            this.FreqInput.HilightEnable = false;
            this.FreqInput.Visible = false;

            // The caption carries a reference to its edit twin in Tag, for code that works from
            // the caption to reach the input.
            this.FreqCaption.Tag = this.FreqInput;

            this.FreqArea_G2.Controls.Add(this.FreqCaption);
            this.FreqArea_G2.Controls.Add(this.FreqInput);

            this.FreqArea_G2.Controls.Add(this.OpeModeArea_G2_2);


            #endregion
            #region ーーーー　 周波数表示領域（SUB周波数時表示用）

            // Strip 10 high under the frequency row, hidden until Change_ButtonsLayout selects
            // Custom1. RecalcLayout adds its height to every threshold while it is visible.
            this.SubFreqArea_G2 = new KameBasicBox("SubFreqArea_G2");
            this.SubFreqArea_G2.Dock = DockStyle.Top;
            this.SubFreqArea_G2.Height = 10;
            this.SubFreqArea_G2.BackColor = ColorStore.AreaBlack;
            this.SubFreqArea_G2.Visible = false;

            #endregion
            #endregion
            #region ーーーー　 ツールバー部

            this.ToolBarArea_G3 = new KameFrame("ToolBarArea_G3");
            this.ToolBarArea_G3.Dock = DockStyle.Top;
            this.ToolBarArea_G3.Fill = true;
            this.ToolBarArea_G3.Height = 36;
            this.ToolBarArea_G3.BackColor = ColorStore.AreaGray64;
            #endregion
            #region ーーーー　 フィルター部

            // Filter panel for this channel, docked under the toolbar; RecalcLayout later sets its
            // SizeMode and Height.
            FilterArea_G4 = new FilterWindow(ch, "FilterArea_G4");

            FilterArea_G4.Dock = DockStyle.Top;

            #endregion
            #region ーーーー　 PTT部

            // PTT frame with a 1-pixel top frame; the dummy copy has no frame and only fills
            // whichever ground the real frame is not in.
            PttArea_G5 = new KameFrame("PttArea_G5");
            this.PttArea_G5.Dock = DockStyle.Fill;
            this.PttArea_G5.Fill = true;
            this.PttArea_G5.BackColor = ColorStore.AreaGray64;
            this.PttArea_G5.FramePadding = new Padding(0, 1, 0, 0);
            this.PttArea_G5.FrameColor = ColorStore.FrameBlack;

            PttArea_G5_Dmy = new KameFrame("PttArea_G5_Dmy");
            PttArea_G5_Dmy.Dock = DockStyle.Fill;
            PttArea_G5_Dmy.Fill = true;
            PttArea_G5_Dmy.BackColor = ColorStore.AreaGray64;
            PttArea_G5_Dmy.FramePadding = new Padding(0, 0, 0, 0);
            PttArea_G5_Dmy.FrameColor = ColorStore.FrameBlack;


            ChTilte_G5_1 = new KameBasicBox("ChTilte_G5_1");
            ChTilte_G5_1.BackColor = ColorStore.AreaGray64;

            // Title text is CH1 for ch 0 and CH2 for any other value, drawn into an image; the box
            // is sized to that image.
            ChTilte_G5_1.BackgroundImage = ChWindow.DrawTtile(FontStore.Table.font015Text, ch == 0 ? YfcString.CH1 + "" : YfcString.CH2 + "");
            ChTilte_G5_1.Location = new Point(0 + 2, 0 + 2);
            ChTilte_G5_1.Size = ChTilte_G5_1.BackgroundImage.Size;

            PttArea_G5.Controls.Add(ChTilte_G5_1);


            ChTilte_G5_1.PrimVisible = true;
            ChTilte_G5_1.SecondVisible = false;

            // The button gets both titles as images, index 0 for CH1 and 1 for CH2, in a slightly
            // different font from the static title, and starts with both visibility flags off.
            this.ChTilte_G5_1_VFO_Button = new Y6ImageListButton("ChTilte_G5_1_VFO_BUtton");
            string[] str = { YfcString.CH1 + "", YfcString.CH2 + "" };
            foreach (string msg in str)
            {
                Y6_Images items = new Y6_Images(ChWindow.DrawTtile(FontStore.Table.font016Text, msg));
                this.ChTilte_G5_1_VFO_Button.ImageList.Add(items);
            }

            this.ChTilte_G5_1_VFO_Button.ImageIndex = 0;
            this.ChTilte_G5_1_VFO_Button.ResetSize();
            this.ChTilte_G5_1_VFO_Button.Location =
                new Point(0 + 2, 0 + 2);
            ChTilte_G5_1_VFO_Button.PrimVisible = false;
            ChTilte_G5_1_VFO_Button.SecondVisible = false;
            PttArea_G5.Controls.Add(ChTilte_G5_1_VFO_Button);

            // PTT at (120,5) and TX/RX at (334,5) are the Horizon positions;
            // Change_OpeWindowLayout restores these numbers in Horizon and moves both buttons
            // otherwise.
            MyPttButtons pttbuttons = ButtonStore.GetPttButtons(ch);
            pttbuttons.PTT_Button.Location = new Point(0 + 120, 5);
            pttbuttons.PTT_Button.DIS = false;
            PttArea_G5.Controls.Add(pttbuttons.PTT_Button);

            pttbuttons.PTT_Button.StepSize = 0;


            Y6TxRxButton txrxbutton = ButtonStore.GetChButtons(ch).TX_Button;
            txrxbutton.Location = new Point(0 + 334, 5);
            txrxbutton.DoDraw();

            PttArea_G5.Controls.Add(txrxbutton);

            // The PTT frame starts in the column's top strip, which matches the Horizon
            // arrangement.
            this.PttBody_Ground1.Controls.Add(this.PttArea_G5);


            #endregion
            #region ーーーー　 スコープ部

            // Scope frame with a minimum size of 250 by 140 and a 2-pixel top margin; it starts
            // inside the column's fill ground.
            Scope_Area_G6 = new KameFrame("Scope_Area_G6");
            this.Scope_Area_G6.Dock = DockStyle.Fill;
            this.Scope_Area_G6.Fill = true;
            this.Scope_Area_G6.BackColor = ColorStore.AreaGray64;
            this.Scope_Area_G6.FramePadding = new Padding(0, 0, 0, 0);
            this.Scope_Area_G6.Margin = new Padding(0, 2, 0, 0);
            this.Scope_Area_G6.FrameColor = ColorStore.FrameBlack;

            this.Scope_Area_G6.MinimumSize = new Size(250, 140);

            Scope_Area_G6_Dmy = new KameFrame("Scope_Area_G6_Dmy");
            Scope_Area_G6_Dmy.Dock = DockStyle.Fill;
            Scope_Area_G6_Dmy.Fill = true;
            Scope_Area_G6_Dmy.BackColor = ColorStore.AreaGray64;
            Scope_Area_G6_Dmy.FramePadding = new Padding(0, 0, 0, 0);
            Scope_Area_G6_Dmy.FrameColor = ColorStore.FrameBlack;


            this.ChScope_AF_Frame = new ScopeWindow_AF_Frame("ChScope_AF_Frame");
            this.ChScope_AF_Frame.Dock = DockStyle.Bottom;
            this.ChScope_AF_Frame.Height = 180;
            this.ChScope_AF_Frame.Visible = false;

            this.Scope_Area_G6.Controls.Add(this.ChScope_AF_Frame);

            this.Scope_AF_Ground1.Controls.Add(this.Scope_Area_G6);


            #endregion

            // Fill is added first and Top docks after it, so the last-added meter is docked first
            // and sits at the top. The column then reads meter, frequency, sub-frequency, toolbar,
            // filter, PTT strip and the scope filling the rest.
            this.OpeBody_Ground.Controls.Add(this.Scope_AF_Ground1);
            this.OpeBody_Ground.Controls.Add(this.PttBody_Ground1);
            this.OpeBody_Ground.Controls.Add(this.FilterArea_G4);
            this.OpeBody_Ground.Controls.Add(this.ToolBarArea_G3);
            this.OpeBody_Ground.Controls.Add(this.SubFreqArea_G2);
            this.OpeBody_Ground.Controls.Add(this.FreqArea_G2);
            this.OpeBody_Ground.Controls.Add(this.MeterArea_G1);

            // Column width is 370 + 34 = 404 minus the window's own left and right
            // Control.Padding; with zero padding it is 404.
            this.OpeBody_Ground.Width = 370 + 34 -
                this.Padding.Left - this.Padding.Right;

            // The window-level Fill ground is added first, so the left PTT ground and then the
            // column take their widths before it fills the remainder; the column ends up leftmost.
            this.Controls.Add(this.Scope_AF_Ground2);
            this.Controls.Add(this.PttBody_Ground2);
            this.Controls.Add(this.OpeBody_Ground);
            // Both separators are made here, and sepa2 starts hidden because the initial layout is
            // the normal one.
            this.sepa1 = ButtonStore.cre_Separator(1, DockStyle.Left);
            this.sepa2 = ButtonStore.cre_Separator(0, DockStyle.Left);
            sepa2.Visible = false;
            #region ーーーーーーーー 周波数部

            // The buttons are drawn once before being placed, so they have their images before any
            // size or layout work.
            OpeButtons = ButtonStore.GetOpeButtons(ch);

            OpeButtons.RX_Button.DoDraw();
            OpeButtons.VFO_Button.Invalidate();
            OpeButtons.MODE_Button.DoDraw();


            // Added RX, VFO, MODE; with Dock=Left the last one, MODE, ends up leftmost. VFO is
            // placed at (0,0) and brought to the front so that it overlaps the other controls.
            OpeButtons.RX_Button.Dock = DockStyle.Left;
            OpeButtons.MODE_Button.Dock = DockStyle.Left;
            OpeButtons.VFO_Button.Location = new Point(0, 0);


            this.FreqArea_G2.Controls.Add(OpeButtons.RX_Button);
            this.FreqArea_G2.Controls.Add(OpeButtons.VFO_Button);
            this.FreqArea_G2.Controls.Add(OpeButtons.MODE_Button);

            this.FreqArea_G2.Controls.Add(SpaceGen.NewSpace(3));
            this.FreqArea_G2.Controls.Add(this.FreqUnderline);
            OpeButtons.VFO_Button.BringToFront();

            // MODE gets an offset of 22 from DockFree while VFO and RX get 0. RX is then hidden,
            // so its place in the row stays empty.
            int W = 22;
            KamePanel.DockFree(OpeButtons.MODE_Button, W);
            KamePanel.DockFree(OpeButtons.VFO_Button, 0);
            KamePanel.DockFree(OpeButtons.RX_Button, 0);
            OpeButtons.RX_Button.Visible = false;

            OpeButtons.BAND_Button.DoDraw();
            OpeButtons.QMB_Button.DoDraw();
            // SUB/MAIN is on only for ch 1, so channel 2 starts marked as the sub side.
            OpeButtons.SUB_MAIN_Button.ON = ch == 1;
            OpeButtons.SUB_MAIN_Button.DoDraw();

            // CLAR

            ClarButtons = ButtonStore.GetClarButtons(ch);

            // CLAR group box sized to its group image. The value box starts with the text image
            // for (0,0,0), and the RX/TX buttons are docked left inside it.
            this.ClarArea_G2_1 = new KameBasicBox("ClarArea_G2_1");
            this.ClarArea_G2_1.BackColor = ColorStore.AreaBlack;
            this.ClarArea_G2_1.BackgroundImage = ClarButtons.ClarGroupImage;
            this.ClarArea_G2_1.Size = ClarButtons.ClarGroupImage.Size;

            this.ClarValue_G2_1_1 = new KameBasicBox("ClarValue_G2_1_1");
            this.ClarValue_G2_1_1.BackColor = ColorStore.AreaBlack;

            Image img = TextImages.ClarValue.GetTextImage(0, 0, 0);
            this.ClarValue_G2_1_1.BackgroundImage = img;
            this.ClarValue_G2_1_1.Size = img.Size;
            ClarButtons.Clar_RX_Button.DoDraw();
            ClarButtons.Clar_TX_Button.DoDraw();


            ClarButtons.Clar_RX_Button.Dock = DockStyle.Left;
            ClarButtons.Clar_TX_Button.Dock = DockStyle.Left;
            this.ClarValue_G2_1_1.Dock = DockStyle.Left;

            // Added value, TX, RX with spacers, so RX ends up leftmost and the value rightmost in
            // the group. DockFree then gives the value an offset of 4 and each button an offset of
            // 7.
            this.ClarArea_G2_1.Controls.Add(this.ClarValue_G2_1_1);
            this.ClarArea_G2_1.Controls.Add(SpaceGen.NewSpace(3));
            this.ClarArea_G2_1.Controls.Add(ClarButtons.Clar_TX_Button);
            this.ClarArea_G2_1.Controls.Add(SpaceGen.NewSpace(5));
            this.ClarArea_G2_1.Controls.Add(ClarButtons.Clar_RX_Button);
            this.ClarArea_G2_1.Controls.Add(SpaceGen.NewSpace(3));

            W = 7;
            KamePanel.DockFree(ClarValue_G2_1_1, 4);
            KamePanel.DockFree(ClarButtons.Clar_TX_Button, W);
            KamePanel.DockFree(ClarButtons.Clar_RX_Button, W);

            // Second group in the frequency row, added after the first, so it docks in front of it
            // on the left: BAND, QMB, SUB/MAIN, then the CLAR box, each with spacers and a
            // DockFree offset of 53.
            OpeButtons.BAND_Button.Dock = DockStyle.Left;
            OpeButtons.QMB_Button.Dock = DockStyle.Left;
            OpeButtons.SUB_MAIN_Button.Dock = DockStyle.Left;
            ClarArea_G2_1.Dock = DockStyle.Left;

            this.FreqArea_G2.Controls.Add(this.ClarArea_G2_1);

            this.FreqArea_G2.Controls.Add(SpaceGen.NewSpace(6));
            this.FreqArea_G2.Controls.Add(OpeButtons.SUB_MAIN_Button);
            this.FreqArea_G2.Controls.Add(SpaceGen.NewSpace(6));
            this.FreqArea_G2.Controls.Add(OpeButtons.QMB_Button);
            this.FreqArea_G2.Controls.Add(SpaceGen.NewSpace(6));
            this.FreqArea_G2.Controls.Add(OpeButtons.BAND_Button);
            this.FreqArea_G2.Controls.Add(SpaceGen.NewSpace(3));
            W = 53;
            KamePanel.DockFree(ClarArea_G2_1, W);
            KamePanel.DockFree(OpeButtons.SUB_MAIN_Button, W);
            KamePanel.DockFree(OpeButtons.QMB_Button, W);
            KamePanel.DockFree(OpeButtons.BAND_Button, W);

            #endregion
            #region ーーーーーーーー ツールバー部ボタン（ANT,ATT,IPO,RFIL,AGC,V/M）

            // Toolbar buttons are drawn, docked left and added in reverse, so the left-to-right
            // order is ANT, ATT, IPO, RFIL, AGC, separator, V/M, M>V, V>M, and the FT710 variant.
            // Change_ButtonsLayout later sets explicit locations that override this order.
            OpeButtons.ANT_Button.DoDraw();
            OpeButtons.ATT_Button.DoDraw();
            OpeButtons.IPO_Button.DoDraw();
            OpeButtons.RFIL_Button.DoDraw();
            OpeButtons.AGC_Button.DoDraw();

            OpeButtons.VM_Button.DoDraw();
            OpeButtons.M_V_Button.DoDraw();
            OpeButtons.V_M_Button.DoDraw();
            OpeButtons.M_V_FT710_Button.DoDraw();

            OpeButtons.ANT_Button.Dock = DockStyle.Left;
            OpeButtons.ATT_Button.Dock = DockStyle.Left;
            OpeButtons.IPO_Button.Dock = DockStyle.Left;
            OpeButtons.RFIL_Button.Dock = DockStyle.Left;
            OpeButtons.AGC_Button.Dock = DockStyle.Left;

            OpeButtons.VM_Button.Dock = DockStyle.Left;
            OpeButtons.M_V_Button.Dock = DockStyle.Left;
            OpeButtons.V_M_Button.Dock = DockStyle.Left;
            OpeButtons.M_V_FT710_Button.Dock = DockStyle.Left;

            this.ToolBarArea_G3.Controls.Add(OpeButtons.M_V_FT710_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(5));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.V_M_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(5));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.M_V_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(5));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.VM_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(this.sepa1);
            this.ToolBarArea_G3.Controls.Add(this.sepa2);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.AGC_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.RFIL_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.IPO_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.ATT_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(3));
            this.ToolBarArea_G3.Controls.Add(OpeButtons.ANT_Button);
            this.ToolBarArea_G3.Controls.Add(SpaceGen.NewSpace(4));

            // Offset 3 for each toolbar button; the separators get 6 and 7.
            W = 3;
            KamePanel.DockFree(OpeButtons.M_V_FT710_Button, W);
            KamePanel.DockFree(OpeButtons.V_M_Button, W);
            KamePanel.DockFree(OpeButtons.M_V_Button, W);
            KamePanel.DockFree(OpeButtons.VM_Button, W);
            KamePanel.DockFree(sepa1, W + 3);
            KamePanel.DockFree(sepa2, W + 4);
            KamePanel.DockFree(OpeButtons.AGC_Button, W);
            KamePanel.DockFree(OpeButtons.RFIL_Button, W);
            KamePanel.DockFree(OpeButtons.IPO_Button, W);
            KamePanel.DockFree(OpeButtons.ATT_Button, W);
            KamePanel.DockFree(OpeButtons.ANT_Button, W);

            SpaceGen.Clear();


            #endregion


        }
        #endregion
        #region 描画系

        /// <summary>
        /// オペレーションウィンドウ内のボタンレイアウトを変更する
        /// </summary>
        public void Change_ButtonsLayout(VSize vs, RadioType radio)
        {
            // Custom1 is the compact size: it shows the 10-high sub-frequency strip and takes 3
            // from the frequency row, so the column grows by 7 overall. Every other VSize is
            // treated as the normal layout.
            if (vs == VSize.Custom1)
            {
                this.SubFreqArea_G2.Visible = true;
                this.FreqArea_G2.Height = 81 - 3;
                OpeButtons.SUB_MAIN_Button.VS = VSize.Custom1;
                OpeButtons.ATT_Button.VS = VSize.Custom1;
                OpeButtons.IPO_Button.VS = VSize.Custom1;
                OpeButtons.RFIL_Button.VS = VSize.Custom1;
                OpeButtons.AGC_Button.VS = VSize.Custom1;
                OpeButtons.VM_Button.VS = VSize.Custom1;
                OpeButtons.V_M_Button.VS = VSize.Custom1;

                // Compact rows start at y 1 with 2-pixel gaps. Each button is placed from the
                // Right edge of the one before, so sizes set through VS above must already be in
                // effect.
                int LY = 1;
                int w = 2;

                // ANT is hidden here, so ATT starts at x 2 instead of after ANT.
                OpeButtons.ANT_Button.Visible = false;

                OpeButtons.ATT_Button.Location = new Point(2, LY);
                OpeButtons.IPO_Button.Location = new Point(OpeButtons.ATT_Button.Right + w, LY);
                OpeButtons.RFIL_Button.Location = new Point(OpeButtons.IPO_Button.Right + w, LY);
                OpeButtons.AGC_Button.Location = new Point(OpeButtons.RFIL_Button.Right + w, LY);

                // sepa2 replaces sepa1 and sits 1 pixel after AGC, 4 lower; the memory buttons are
                // then chained from sepa2's Right.
                sepa1.Visible = false;
                sepa2.Visible = true;
                sepa2.Location = new Point(OpeButtons.AGC_Button.Right + 1, LY + 4);


                OpeButtons.M_V_Button.Visible = false;

                // For the FT710 the M>V slot uses its own button and V>M is hidden; for other
                // radios V>M is shown. In both cases V/M follows the shown button 1 pixel to its
                // right.
                if (radio == RadioType.FT710)
                {
                    OpeButtons.V_M_Button.Visible = false;
                    OpeButtons.M_V_FT710_Button.Visible = true;
                    OpeButtons.M_V_FT710_Button.Location = new Point(sepa2.Right + 1, LY);
                    OpeButtons.VM_Button.Location = new Point(OpeButtons.M_V_FT710_Button.Right + 1, LY);

                }
                else
                {
                    OpeButtons.M_V_FT710_Button.Visible = false;
                    OpeButtons.V_M_Button.Visible = true;
                    OpeButtons.V_M_Button.Location = new Point(sepa2.Right + 1, LY);
                    OpeButtons.VM_Button.Location = new Point(OpeButtons.V_M_Button.Right + 1, LY);

                }

            }
            else
            {
                // The normal size restores a frequency row height of 81 and hides the sub strip,
                // so RecalcLayout stops adding its height.
                this.SubFreqArea_G2.Visible = false;
                this.FreqArea_G2.Height = 81;
                OpeButtons.SUB_MAIN_Button.VS = VSize.Normal;
                OpeButtons.ATT_Button.VS = VSize.Normal;
                OpeButtons.IPO_Button.VS = VSize.Normal;
                OpeButtons.RFIL_Button.VS = VSize.Normal;
                OpeButtons.AGC_Button.VS = VSize.Normal;
                OpeButtons.VM_Button.VS = VSize.Normal;
                OpeButtons.V_M_Button.VS = VSize.Normal;


                // Normal rows start at y 3 with 3-pixel gaps, and ATT is chained from ANT's Right
                // edge. For example, if ANT's Right edge is 40, ATT's Left is 43.
                int LY = 3;
                int w = 3;

                OpeButtons.ANT_Button.Visible = true;

                OpeButtons.ATT_Button.Location = new Point(OpeButtons.ANT_Button.Right + w, LY);
                OpeButtons.IPO_Button.Location = new Point(OpeButtons.ATT_Button.Right + w, LY);
                OpeButtons.RFIL_Button.Location = new Point(OpeButtons.IPO_Button.Right + w, LY);
                OpeButtons.AGC_Button.Location = new Point(OpeButtons.RFIL_Button.Right + w, LY);

                // sepa1 sits 3 pixels after AGC. V/M follows it, and then M>V and V>M each follow
                // with a gap of 5 (w + 2).
                sepa1.Visible = true;
                sepa1.Location = new Point(OpeButtons.AGC_Button.Right + w, LY + 3);
                sepa2.Visible = false;

                OpeButtons.VM_Button.Location = new Point(this.sepa1.Right + w, LY);

                OpeButtons.M_V_FT710_Button.Visible = false;
                OpeButtons.M_V_Button.Visible = true;

                OpeButtons.M_V_Button.Location = new Point(OpeButtons.VM_Button.Right + w + 2, LY);
                OpeButtons.V_M_Button.Location = new Point(OpeButtons.M_V_Button.Right + w + 2, LY);

            }

        }


        /// <summary>
        /// smoke is passed with the store's smoke colour to the meter, both frequency controls, the
        /// underline, the VFO/MODE/RX buttons and the filter shape area; the toolbar, CLAR and PTT
        /// controls are not included.
        /// </summary>
        public void SetSmokeRX(bool smoke)
        {
            Color smokeAlpha = ColorStore.MySmokeAlpha;


            this.MeterArea_G1.SetBlendChildlen(smoke, smokeAlpha);

            this.FreqCaption.SetBlendChildlen(smoke, smokeAlpha);
            this.FreqInput.SetBlendChildlen(smoke, smokeAlpha);
            this.FreqUnderline.SetBlendChildlen(smoke, smokeAlpha);
            OpeButtons.VFO_Button.SetBlendChildlen(smoke, smokeAlpha);
            OpeButtons.MODE_Button.SetBlendChildlen(smoke, smokeAlpha);
            OpeButtons.RX_Button.SetBlendChildlen(smoke, smokeAlpha);

            this.FilterArea_G4.ShapeArea_G2_1_2.SetBlendChildlen(smoke, smokeAlpha);

        }


        /// <summary>
        /// Only returns at once, so that layout leaves the dock, visibility and parents unchanged.
        /// </summary>
        public void Change_OpeWindowLayout(WindowLayout layout, OpeLayout ope_layout)
        {
            if (ope_layout == OpeLayout.Only)
                return;

            Y6ActPttButton pttbutton = null;
            Y6TxRxButton txrxbutton = null;

            // Finds the PTT and TX/RX buttons by type among the PTT frame's children; if more than
            // one matches, the last one wins.
            for (int i = 0; i < this.PttArea_G5.Controls.Count; i++)
            {
                if (this.PttArea_G5.Controls[i] is Y6ActPttButton)
                    pttbutton = this.PttArea_G5.Controls[i] as Y6ActPttButton;
                if (this.PttArea_G5.Controls[i] is Y6TxRxButton)
                    txrxbutton = this.PttArea_G5.Controls[i] as Y6TxRxButton;
            }

            // Visibility is reset first so that only the Non case hides the window. In Horizon
            // only Left and Right change the dock; in other layouts only Top and Bottom do.
            this.Visible = true;
            if (layout == WindowLayout.Horizon)
            {
                switch (ope_layout)
                {
                    case OpeLayout.Non:
                        this.Visible = false;
                        break;
                    case OpeLayout.Left:
                        this.Dock = DockStyle.Left;
                        break;
                    case OpeLayout.Right:
                        this.Dock = DockStyle.Right;
                        break;
                    case OpeLayout.Top:
                        break;
                    case OpeLayout.Bottom:
                        break;
                }

                // Horizon keeps the PTT frame in the column's top strip and the scope in the
                // column's fill ground, and hides the outer PTT ground. Assigning Parent moves a
                // control out of its old parent, so the dummies are moved first into the grounds
                // that the real frames leave.
                this.ChTilte_G5_1.SecondVisible = false;
                this.ChTilte_G5_1_VFO_Button.SecondVisible = false;

                if (pttbutton != null)
                    pttbutton.Location = new Point(0 + 120, 5);
                this.PttArea_G5.FramePadding = new Padding(0, 1, 0, 0);

                this.PttArea_G5_Dmy.FramePadding = new Padding(0, 0, 0, 0);

                this.PttArea_G5_Dmy.Parent = this.PttBody_Ground2;
                this.PttArea_G5.Parent = this.PttBody_Ground1;

                this.PttBody_Ground1.Visible = true;
                this.PttBody_Ground2.Visible = false;

                this.Scope_Area_G6.FramePadding = new Padding(0, 1, 0, 0);
                this.Scope_Area_G6.MarginPadding = new Padding(0, 0, 2, 1);

                // Same positions the constructor uses.
                txrxbutton.Location = new Point(0 + 334, 5);

                this.Scope_Area_G6_Dmy.Parent = this.Scope_AF_Ground2;
                this.Scope_Area_G6.Parent = this.Scope_AF_Ground1;
            }
            else
            {
                switch (ope_layout)
                {
                    case OpeLayout.Non:
                        this.Visible = false;
                        break;
                    case OpeLayout.Top:
                        this.Dock = DockStyle.Top;
                        break;
                    case OpeLayout.Bottom:
                        this.Dock = DockStyle.Bottom;
                        break;
                    case OpeLayout.Left:
                        break;
                    case OpeLayout.Right:
                        break;
                    case OpeLayout.Only:
                        break;
                }

                // Other layouts move the PTT frame to the outer left ground, which is 186 wide,
                // and the scope to the outer fill ground. The PTT button is moved down to (16,118)
                // and TX/RX to x 6, which stacks them vertically in the narrow column.
                this.ChTilte_G5_1.SecondVisible = true;
                this.ChTilte_G5_1_VFO_Button.SecondVisible = true;


                this.PttArea_G5.FramePadding = new Padding(2, 0, 0, 0);
                this.PttArea_G5_Dmy.FramePadding = new Padding(0, 0, 0, 0);

                this.PttArea_G5_Dmy.Parent = this.PttBody_Ground1;
                this.PttArea_G5.Parent = this.PttBody_Ground2;

                this.PttBody_Ground1.Visible = false;
                this.PttBody_Ground2.Visible = true;

                if (pttbutton != null)
                    pttbutton.Location = new Point(0 + 16, 118);

                this.Scope_Area_G6.FramePadding = new Padding(1, 0, 0, 0);
                this.Scope_Area_G6.MarginPadding = new Padding(0, 0, 2, 2);

                txrxbutton.Left = 6;

                this.Scope_Area_G6_Dmy.Parent = this.Scope_AF_Ground1;
                this.Scope_Area_G6.Parent = this.Scope_AF_Ground2;

            }


        }

        /// <summary>
        /// Both layouts work the same way: first the filter SizeMode is set from the height, then
        /// one height band picks the step sizes, tops, the VC tune layout index and the filter
        /// height. PlusHei shifts every threshold by the sub strip's height when it is visible; for
        /// example, with the strip shown (10), the 428 band edge becomes 438.
        /// </summary>
        public void RecalcLayout(int ch, WindowLayout windowlayout)
        {
            // Buttons are fetched from ButtonStore by ch, as in the constructor, instead of from
            // this window's fields.
            Y6ActVariableButton vctButton = ButtonStore.GetVctButtons(ch).VCTUNE_Button;
            Y6TxRxButton txButton = ButtonStore.GetChButtons(ch).TX_Button;
            Y6TxRxButton rxButton = ButtonStore.GetChButtons(ch).RX_Button;
            Y6ActPttButton pttButton = ButtonStore.GetPttButtons(ch).PTT_Button;

            int FreqAreaHeight = 34;

            int PlusHei = 0;
            if (this.SubFreqArea_G2.Visible)
                PlusHei = this.SubFreqArea_G2.Height;

            // Read again after SizeMode is set below, so the filter height uses the body area's
            // bottom after any change the mode switch makes.
            int BodyAreaBottom = FilterArea_G4.BodyArea_G2.Top + FilterArea_G4.BodyArea_G2.Height;

            // Layout is suspended so that the many position and size changes below trigger a
            // single layout pass at ResumeLayout.
            this.SuspendLayout();

            if (windowlayout == WindowLayout.Horizon)
            {
                // In Horizon the large filter needs more than 416 + PlusHei of height. For
                // example, a height of 420 with no sub strip gives Large.
                if ((416 + PlusHei) < this.Height)
                    FilterArea_G4.SizeMode = FilterSizeMode.Large;
                else
                    FilterArea_G4.SizeMode = FilterSizeMode.Small;


                BodyAreaBottom = FilterArea_G4.BodyArea_G2.Top + FilterArea_G4.BodyArea_G2.Height;

                // Top band: above 428 + PlusHei everything uses step 0 and the filter is 77 +
                // BodyAreaBottom. The PTT step then depends on the room left under the filter.
                if ((428 + PlusHei) < this.Height)
                {
                    vctButton.StepSize = 0;
                    vctButton.Top = FreqAreaHeight + 9 - 2;
                    rxButton.StepSize = 0;
                    rxButton.Top = FreqAreaHeight + 9;
                    txButton.StepSize = 0;

                    vctButton.Left = 2;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top + 2;

                    FilterArea_G4.Height = 77 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(0, ch);

                    // PTTAreaTop is 4 below the filter. Needing 92, 70 or 48 pixels below it gives
                    // PTT step 0, 1 or 2, otherwise 3. For example, with PTTAreaTop 300 and height
                    // 380, 392 does not fit but 370 does, so the step is 1.
                    int PTTAreaTop = FilterArea_G4.Top + FilterArea_G4.Height + 4;
                    if ((PTTAreaTop + 88 + 4) <= this.Height)
                        pttButton.StepSize = 0;
                    else if ((PTTAreaTop + 66 + 4) <= this.Height && this.Height < (PTTAreaTop + 88 + 4))
                        pttButton.StepSize = 1;
                    else if ((PTTAreaTop + 44 + 4) <= this.Height && this.Height < (PTTAreaTop + 66 + 4))
                        pttButton.StepSize = 2;
                    else
                        pttButton.StepSize = 3;

                }
                // This if is separate from the one above and starts the exclusive chain of lower
                // bands; heights above 428 + PlusHei match none of these, so the values set above
                // stay. 393 to 428 keeps step 0 except for PTT, which is fixed at 3.
                if ((393 + PlusHei) < this.Height && this.Height <= (428 + PlusHei))
                {
                    vctButton.StepSize = 0;
                    vctButton.Top = FreqAreaHeight + 9 - 2;

                    rxButton.StepSize = 0;
                    rxButton.Top = FreqAreaHeight + 9;

                    txButton.StepSize = 0;

                    pttButton.StepSize = 3;

                    vctButton.Left = 2;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top + 2;

                    FilterArea_G4.Height = 77 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(0, ch);
                }
                else if ((385 + PlusHei) < this.Height && this.Height <= (393 + PlusHei))
                {
                    // 385 to 393: TX shrinks to step 1 and PTT to 4, and the VC tune window still
                    // uses layout 0.
                    vctButton.StepSize = 0;
                    vctButton.Top = FreqAreaHeight + 9 - 2;

                    rxButton.StepSize = 0;
                    rxButton.Top = FreqAreaHeight + 9;

                    txButton.StepSize = 1;

                    pttButton.StepSize = 4;

                    vctButton.Left = 2;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top + 2;

                    FilterArea_G4.Height = 77 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(0, ch);
                }
                else if ((375 + PlusHei) < this.Height && this.Height <= (385 + PlusHei))
                {
                    // 375 to 385: VC tune and RX move to step 1 at top 41, VC tune moves to left
                    // 4, and the filter drops to 67 + BodyAreaBottom with layout index 1.
                    vctButton.StepSize = 1;
                    vctButton.Top = FreqAreaHeight + 7;

                    rxButton.StepSize = 1;
                    rxButton.Top = FreqAreaHeight + 7;

                    txButton.StepSize = 1;

                    pttButton.StepSize = 4;

                    vctButton.Left = 4;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top;

                    FilterArea_G4.Height = 67 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(1, ch);
                }
                else if ((369 + PlusHei) < this.Height && this.Height <= (375 + PlusHei))
                {
                    vctButton.StepSize = 1;
                    vctButton.Top = FreqAreaHeight + 7;


                    rxButton.StepSize = 1;
                    rxButton.Top = FreqAreaHeight + 7;

                    txButton.StepSize = 2;

                    pttButton.StepSize = 5;

                    vctButton.Left = 4;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top;

                    FilterArea_G4.Height = 67 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(1, ch);
                }
                else if (this.Height <= (369 + PlusHei))
                {
                    // 369 + PlusHei and below is the smallest band: step 2 for VC tune, RX and TX,
                    // PTT at 5, and the filter at 59 + BodyAreaBottom with layout 2.
                    vctButton.StepSize = 2;
                    vctButton.Top = FreqAreaHeight + 5;

                    rxButton.StepSize = 2;
                    rxButton.Top = FreqAreaHeight + 5;

                    txButton.StepSize = 2;

                    pttButton.StepSize = 5;

                    vctButton.Left = 4;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top - 2;

                    FilterArea_G4.Height = 59 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(2, ch);
                }

            }
            else
            {
                // Outside Horizon the PTT sits in its own outer column, so its step stays 0. The
                // large filter needs more than 382 + PlusHei.
                pttButton.StepSize = 0;
                if ((382 + PlusHei) < this.Height)
                    FilterArea_G4.SizeMode = FilterSizeMode.Large;
                else
                    FilterArea_G4.SizeMode = FilterSizeMode.Small;


                BodyAreaBottom = FilterArea_G4.BodyArea_G2.Top + FilterArea_G4.BodyArea_G2.Height;

                // Vertical bands: above 353, 343 to 353, and 343 or less (each plus PlusHei). TX
                // is placed below the filter body at FreqAreaHeight + BodyAreaBottom +
                // FilterArea_G4.Top plus 9, 7 or 5. For example, a height of 350 with no strip
                // falls in the middle band and gives a filter height of 67 + BodyAreaBottom.
                if ((353 + PlusHei) < this.Height)
                {
                    vctButton.StepSize = 0;
                    vctButton.Top = FreqAreaHeight + 9 - 2;
                    rxButton.StepSize = 0;
                    rxButton.Top = FreqAreaHeight + 9;
                    txButton.StepSize = 0;
                    txButton.Top = FreqAreaHeight + BodyAreaBottom + 9 + FilterArea_G4.Top;

                    vctButton.Left = 2;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top + 2;

                    FilterArea_G4.Height = 77 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(0, ch);
                }
                else if ((343 + PlusHei) < this.Height && this.Height <= (353 + PlusHei))
                {
                    vctButton.StepSize = 1;
                    vctButton.Top = FreqAreaHeight + 7;

                    rxButton.StepSize = 1;
                    rxButton.Top = FreqAreaHeight + 7;

                    txButton.StepSize = 1;
                    txButton.Top = FreqAreaHeight + BodyAreaBottom + 7 + FilterArea_G4.Top;

                    vctButton.Left = 4;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top;

                    FilterArea_G4.Height = 67 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(1, ch);
                }
                else if (this.Height <= (343 + PlusHei))
                {
                    vctButton.StepSize = 2;
                    vctButton.Top = FreqAreaHeight + 5;

                    rxButton.StepSize = 2;
                    rxButton.Top = FreqAreaHeight + 5;

                    txButton.StepSize = 2;
                    txButton.Top = FreqAreaHeight + BodyAreaBottom + 5 + FilterArea_G4.Top;

                    vctButton.Left = 4;
                    FilterArea_G4.VCTuneWnd.Top = vctButton.Top - 2;

                    FilterArea_G4.Height = 59 + BodyAreaBottom;
                    FilterArea_G4.VCTuneWnd.SetLayoutIndex(2, ch);
                }
            }

            this.ResumeLayout();
        }

        #endregion
        #region 関数

        /// <summary>
        /// オペレーションモードのタグと現在入力されている周波数を表示する
        /// </summary>
        /// <param name="mode"> 現在のオペレーションモード</param>
        /// <param name="tag">表示しようとしているタグの値</param>
        public void SetMode(OperationMode mode, String tag, int index = -1)
        {
            // The VFO button always receives the mode and index (default -1) and is redrawn. The
            // caption shows tag text only for MChTag; any other mode turns tag mode off and
            // ignores tag.
            OpeButtons.VFO_Button.OpeMode = mode;
            OpeButtons.VFO_Button.OpeIndex = index;
            OpeButtons.VFO_Button.Invalidate();

            switch (mode)
            {
                default:
                    this.FreqCaption.IsTagMode = false;
                    break;
                case OperationMode.MChTag:
                    this.FreqCaption.IsTagMode = true;
                    this.FreqCaption.TagText = tag;
                    break;
            }

            // The caption is invalidated after its tag state changes so that the next paint shows
            // the tag or the frequency.
            FreqCaption.Invalidate();
        }

        /// <summary>
        /// 周波数表示にする
        /// </summary>
        public void SetShowFreq()
        {
            // Turns tag mode off without changing the VFO button's mode or index, so the caption
            // shows the frequency again while the button keeps its state.
            this.FreqCaption.IsTagMode = false;
            this.FreqCaption.Invalidate();
        }
        #endregion
    }
}
