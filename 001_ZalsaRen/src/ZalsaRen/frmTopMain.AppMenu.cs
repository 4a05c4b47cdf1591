/*
 * Builds the main window's menu bar, opens the setup dialogs, and reconfigures the interface when
 * the connection setup chooses a transceiver. setup_AppMenu creates the File, Setup and Help
 * menus, styles them and places them in the title bar. The Setup items open modal dialogs.
 * Committing the connection dialog calls ConnectionSetup_RadioChange, which picks one of three
 * radio models and sets visibility, layout and flags across both channel windows. setup_AudioSetup
 * builds the audio form and binds its sliders and speaker icons to _AudioParam, mapping slider
 * positions through _volumeList. ConnectionSetup_RadioChange dereferences _frmAudioSetup, so
 * setup_AudioSetup must have run before any commit.
 */
using System;
using System.Collections.Generic;
using System.Media;
using System.Threading;
using System.Windows.Forms;
using System.Drawing;
using NAudio.Wave;
using NAudio.CoreAudioApi;
using NAudio.Wave.SampleProviders;
using System.IO;
using System.Diagnostics;
using System.Management;

namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        /// <summary>
        /// Creates every menu item, nests the items under their top-level menus, and wires the
        /// click handlers at the end. The fields are assigned inside the AddRange initializers, so
        /// they are non-null only after this method has run.
        /// </summary>
        void setup_AppMenu()
        {
            menu0_ground = new MenuStripF() { Name = "menu0_ground" };

            menu1_File = new ToolStripMenuItemF() { Name = "menu1_File", Text = "f" };
            menu1_File.DropDownItems.AddRange(new ToolStripItem[]
            {
                menu1_3_Exit = new ToolStripMenuItemF(){
                    Name = "menu1_3_Exit",
                    Text = "Exit",
                },
            });
            menu2_Setup = new ToolStripMenuItemF() { Name = "menu2_Setup", Text = "s" };
            menu2_Setup.DropDownItems.AddRange(new ToolStripItem[]
            {
                menu2_1_ConnectionSetup = new ToolStripMenuItemF(){
                    Name = "menu2_1_ConnectionSetup",
                    Text = "Connection Setup",
                },
                    menu2_2_AudioSetup = new ToolStripMenuItemF(){
                    Name = "menu2_2_AudioSetup",
                    Text = "Audio Setup",
                },
            });

            menu3_Help = new ToolStripMenuItemF() { Name = "menu3_Help", Text = "h" };
            menu3_Help.DropDownItems.AddRange(new ToolStripItem[]
            {
                menu3_1_ImJp = new ToolStripMenuItemF(){
                    Name = "menu3_1_ImJp",
                    Text = "Installation Manual (Japanese)",
                },
                menu3_2_OmJp = new ToolStripMenuItemF(){
                    Name = "menu3_2_OmJp",
                    Text = "Operation Manual (Japanese)",
                },
                menu3_3_ImEn = new ToolStripMenuItemF(){
                 Name = "menu3_3_ImEn",
                    Text = "Installation Manual (English)",
                },

                menu3_4_OmEn = new ToolStripMenuItemF(){
                    Name = "menu3_4_OmEn",
                    Text = "Operation Manual (English)",
                },
                menu3_5_About = new ToolStripMenuItemF()
                {
                    Name = "menu3_5_About",
                    Text = "About",
                },
            });

            menu0_ground.Items.AddRange(new ToolStripItem[] { menu1_File, menu2_Setup, menu3_Help });
            // The bar keeps the family of FontStore.Table.font015Text at 18 pixels. AutoSize is
            // off, so the fixed 17 by 256 size below holds whatever the text measures.
            menu0_ground.Font = new Font(FontStore.Table.font015Text.FontFamily, 18, FontStyle.Regular, GraphicsUnit.Pixel);
            menu0_ground.AutoSize = false;
            menu0_ground.Height = 17;
            menu0_ground.Width = 256;
            // Drawing goes through MenuRenderer with MenuColortable, and the bar colours come from
            // the same table's static members so the bar and the renderer match.
            menu0_ground.Renderer = new MenuRenderer(new MenuColortable());
            menu0_ground.BackColor = MenuColortable.MenuBar_BackColor;
            menu0_ground.ForeColor = MenuColortable.MenuText_ForeColor;

            var cItemFont = new Font("Segoe UI", 15, FontStyle.Regular, GraphicsUnit.Pixel);

            // The foreach variables are typed, so every top-level item and every dropdown entry is
            // cast to ToolStripMenuItem. Adding a separator or any other ToolStripItem kind to
            // these menus would throw InvalidCastException here.
            foreach (ToolStripMenuItem menu in menu0_ground.Items)
            {
                ((ToolStripDropDownMenu)menu.DropDown).ShowImageMargin = false;
                // Dropdown entries get the darker text colour and a 15 pixel Segoe UI font, while
                // the bar itself keeps the 18 pixel font set above.
                foreach (ToolStripMenuItem menu2 in menu.DropDownItems)
                {
                    menu2.ForeColor = MenuColortable.MenuText_ForeColorDark;
                    menu2.Font = cItemFont;
                }
            }

            // Dock must be None for the explicit Location to take effect. The point is relative to
            // AppTitleBar_G1, and the -3 pulls the bar slightly left of the title bar's edge.
            menu0_ground.Dock = DockStyle.None;
            menu0_ground.Location = new Point(-3, 17);
            AppTitleBar_G1.Controls.Add(menu0_ground);

            menu1_3_Exit.Click += new EventHandler(menu1_3_Exit_Click);
            menu2_1_ConnectionSetup.Click += new EventHandler(menu2_1_ConnectionSetup_Click);
            menu2_2_AudioSetup.Click += new EventHandler(menu2_2_AudioSetup_Click);

            // Each Help entry passes a fixed PDF file name to openManual. The Japanese and English
            // manuals differ only in the JPN or ENG suffix.
            menu3_1_ImJp.Click += (so, ea) => { openManual("SCU-LAN10_Installation_Manual_JPN.pdf"); };
            menu3_2_OmJp.Click += (so, ea) => { openManual("SCU-LAN10_Operation_Manual_JPN.pdf"); };
            menu3_3_ImEn.Click += (so, ea) => { openManual("SCU-LAN10_Installation_Manual_ENG.pdf"); };
            menu3_4_OmEn.Click += (so, ea) => { openManual("SCU-LAN10_Operation_Manual_ENG.pdf"); };
            menu3_5_About.Click += new EventHandler(menu3_5_About_Click);
        }

        /// <summary>
        /// Builds the path as application folder, then the manual subfolder, then the file name,
        /// joined with backslashes. It hands that path to Process.Start, which opens it through the
        /// shell's file association.
        /// </summary>
        void openManual(string file)
        {
            // Any exception from Process.Start is swallowed, for example a missing file or no PDF
            // viewer registered. The menu click then simply does nothing.
            try
            {
                Process.Start(VBX.App.Path + "\\DALTEZO SCU-LAN10 Manual\\" + file);
            }
            catch { }
        }

        /// <summary>
        /// Reads memch.bin from the application folder, parses it as AH068H_MemCatData and checks
        /// the user-memory part with DataValidation. The result is only written to the console.
        /// File.ReadAllBytes is outside any try, so a missing file throws out of this handler.
        /// </summary>
        void menu3_load_memchbin_Click(object sender, EventArgs e)
        {
            Console.WriteLine("MEMCH FILE LOAD");
            var bin = File.ReadAllBytes(VBX.App.Path + "\\" + "memch.bin");
            var cat_mem = new AH068H_MemCatData(bin);
            var user_mem = cat_mem.m_MemUserData;
            if (user_mem.DataValidation())
            {
                Console.WriteLine("SUM OK");
            }
            else
            {
                Console.WriteLine("SUM NG");
            }
        }

        void memch_test(CatDataMemoryCh cat_mem)
        {
        }

        void menu2_1_ConnectionSetup_Click(object sender, EventArgs e)
        {
            OpenConnectionSetup();
        }

        void menu2_2_AudioSetup_Click(object sender, EventArgs e)
        {
            OpenAudioSetup();
        }

        void menu1_3_Exit_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        void menu3_5_About_Click(object sender, EventArgs e)
        {
            ShowVersion();
        }

        /// <summary>
        /// Shows the connection dialog modally, centred on this form and hidden from the taskbar.
        /// CommitEvent is set so a commit inside the dialog runs ConnectionSetup_RadioChange. The
        /// using block disposes the dialog once ShowDialog returns.
        /// </summary>
        void OpenConnectionSetup()
        {
            using (frmConnectSetup dlg = new frmConnectSetup(this))
            {
                dlg.CommitEvent = new Action(ConnectionSetup_RadioChange);
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowInTaskbar = false;
                // The dialog receives the current _RemoteRunning value before it is shown, so it
                // sees whether remote operation is active.
                dlg.RemoteRunning = _RemoteRunning;
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Reapplies the whole model-specific UI after a connection commit. It does four things in
        /// order: it prepares the layout change, clears stale drawings when not running remotely,
        /// applies one of three model branches, and then resets both channels to VFO with split
        /// off. Finally it recalculates layouts and filters.
        /// </summary>
        void ConnectionSetup_RadioChange()
        {
            // LayoutChangePrepare runs first, before any visibility or position below is changed.
            LayoutChangePrepare();

            // Scopes and filter areas are cleared only while remote operation is stopped. While it
            // runs, the current traces are left in place.
            if (_RemoteRunning == false)
            {
                MUST_FAST2.ClearData();

                // Channels are fixed at two, indexes 0 and 1. Each channel's band scope, AF
                // oscilloscope, AF FFT and filter area are cleared, and the graph layers are
                // invalidated to repaint.
                for (int ch = 0; ch < 2; ch++)
                {
                    ChWindow_G2_3[ch].ChScope_G4_1.ClearDraw();
                    ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer.Invalidate();
                    ChWindow_G2_3[ch].ChScope_AF_OSC.GraphLayer.ClearDraw();
                    ChWindow_G2_3[ch].ChScope_AF_OSC.GraphLayer.Invalidate();
                    ChWindow_G2_3[ch].ChScope_AF_FFT.GraphLayer.ClearDraw();
                    ChWindow_G2_3[ch].ChScope_AF_FFT.GraphLayer.Invalidate();
                    ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ClearDraw();
                }
            }

            // The transceiver string is compared exactly. "FTDX10" and "FT-710" (with the hyphen)
            // select their branches. Any other value, including null, falls through to the FTDX101
            // branch.
            if (Global.theConnectionSetup.Transceiver == "FTDX10")
            {
                modelParam.radio = RadioType.FTDX10;
                ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                // Each branch sets its own CatDataEx.IdIndex: 2 here, 3 for FT-710 and 1 for
                // FTDX101. Each branch also selects its own TopHeaderIcon entry: 1, 2 and 0
                // respectively.
                CatDataEx.IdIndex = 2;
                AppLogoBar_G1_1.BackgroundImage = AppToolButtons.TopHeaderIcon[1];
                _frmAudioSetup.IsAH076H = true;

                SmenuPopup[0].IsAH076H = true;
                SmenuPopup[1].IsAH076H = true;

                // MeterSelectionChange is called only in the FTDX10 and FT-710 branches. The
                // FTDX101 branch does not call it.
                MeterSelectionChange(modelParam.radio);

                // On channel 0 the plain title is swapped for the VFO-button title, and the
                // frequency underline leaves its default style. The underline is invalidated so
                // the change is repainted.
                ChWindow_G2_3[0].ChTilte_G3_1_1.Visible = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1.PrimVisible = false;
                ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.Visible = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.PrimVisible = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.IsDefault = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.Invalidate();

                ChWindow_G2_3[0].ChScope_AF_OSC.SetTitleID(1);
                ChWindow_G2_3[0].ChScope_AF_FFT.SetTitleID(1);

                AppToolButtons.SYNC_Button.Visible = false;
                AppToolButtons.TXW_Button.Visible = true;

                // FTDX10 shows the function popup bars and enables RFIL on both channels, like
                // FTDX101. FT-710 hides the bars and disables RFIL.
                FuncPopup[0].BarsVisible = FuncPopup[1].BarsVisible = true;
                OpeButtons[0].RFIL_Button.MyEnabled = OpeButtons[1].RFIL_Button.MyEnabled = true;

                var idx = 0;
                // Positions toolbar controls by their order in AppToolBar_G1_4.Controls, using idx
                // into FT710_ToolCtrlLeft. That array needs at least as many entries as the
                // toolbar has controls. For FTDX10, SPLIT and SYNC keep the table position and
                // every other control moves 56 pixels right; a table value of 100 becomes 156.
                foreach (Control ct in AppToolBar_G1_4.Controls)
                {
                    if (!ct.Equals(AppToolButtons.SPLIT_Button) && !ct.Equals(AppToolButtons.SYNC_Button))
                        ct.Left = FT710_ToolCtrlLeft[idx] + 56;
                    else
                        ct.Left = FT710_ToolCtrlLeft[idx];
                    idx++;
                }

                LvlTimePopup[0].IsFT710 = false;
                LvlTimePopup[1].IsFT710 = false;

                // FTDX10 and FT-710 hide TX, Mono and RecMsg on both channels. Only the FTDX101
                // branch shows them.
                ButtonStore.GetChButtons(0).TX_Button.Visible = false;
                ButtonStore.GetChButtons(1).TX_Button.Visible = false;
                ButtonStore.GetChButtons(0).Mono_Button.Visible = false;
                ButtonStore.GetChButtons(1).Mono_Button.Visible = false;
                ButtonStore.GetOpeModeButtons(0).RecMsg_Button.PrimVisible = false;
                ButtonStore.GetOpeModeButtons(1).RecMsg_Button.PrimVisible = false;

                // Both channel button layouts use VSize.Custom1 for FTDX10. The mode buttons
                // below, however, use VSize.Normal, whereas the FT-710 branch uses Custom1 for
                // both.
                ChWindow_G2_3[0].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Custom1, modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Custom1, modelParam.radio);

                ModeButtonChange(VSize.Normal);
                VCT_Button_Visible(false);

                MicAmcPopup.SetAmcTitleID(1);

                {
                    // RfPower is forced enabled only on channel 0's function buttons. AESS and
                    // AESS-CF stay hidden on both channels for this model.
                    var fbtn0 = ButtonStore.GetFuncButtons(0);
                    fbtn0.RfPower_Button.MyEnabledOption = EnableOption.ForceEnable;
                    ButtonStore.GetFuncButtons(0).Aess_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aess_Button.Visible = false;
                    ButtonStore.GetFuncButtons(0).Aesscf_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aesscf_Button.Visible = false;
                }

                // The memory channel buttons take the Custom1 size. The panel layout button is
                // then reselected from _PanelLayout, and both clarifier offsets are redrawn with
                // the flag true.
                MemoryChannelButtons_Change(VSize.Custom1);
                LayoutButton_Selected(_PanelLayout);
                DrawClarOffset(0, true);
                DrawClarOffset(1, true);
            }
            else if (Global.theConnectionSetup.Transceiver == "FT-710")
            {
                // FT-710 branch. It follows the FTDX10 steps with IdIndex 3 and header icon 2, and
                // differs in SYNC being visible, the function bars and RFIL being off, and AESS
                // shown.
                modelParam.radio = RadioType.FT710;
                ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                CatDataEx.IdIndex = 3;
                AppLogoBar_G1_1.BackgroundImage = AppToolButtons.TopHeaderIcon[2];
                _frmAudioSetup.IsAH076H = true;

                SmenuPopup[0].IsAH076H = true;
                SmenuPopup[1].IsAH076H = true;

                MeterSelectionChange(modelParam.radio);

                ChWindow_G2_3[0].ChTilte_G3_1_1.Visible = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1.PrimVisible = false;
                ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.Visible = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.PrimVisible = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.IsDefault = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.Invalidate();

                ChWindow_G2_3[0].ChScope_AF_OSC.SetTitleID(1);
                ChWindow_G2_3[0].ChScope_AF_FFT.SetTitleID(1);

                AppToolButtons.SYNC_Button.Visible = true;
                AppToolButtons.TXW_Button.Visible = true;

                FuncPopup[0].BarsVisible = FuncPopup[1].BarsVisible = false;
                OpeButtons[0].RFIL_Button.MyEnabled = OpeButtons[1].RFIL_Button.MyEnabled = false;

                // For FT-710 every toolbar control takes its FT710_ToolCtrlLeft entry unchanged,
                // with no 56 pixel offset.
                var idx = 0;
                foreach (Control ct in AppToolBar_G1_4.Controls)
                {
                    ct.Left = FT710_ToolCtrlLeft[idx];
                    idx++;
                }

                // IsFT710 is true on both level-time popups only in this branch. The other two
                // branches clear it.
                LvlTimePopup[0].IsFT710 = true;
                LvlTimePopup[1].IsFT710 = true;

                ButtonStore.GetChButtons(0).TX_Button.Visible = false;
                ButtonStore.GetChButtons(1).TX_Button.Visible = false;
                ButtonStore.GetChButtons(0).Mono_Button.Visible = false;
                ButtonStore.GetChButtons(1).Mono_Button.Visible = false;
                ButtonStore.GetOpeModeButtons(0).RecMsg_Button.PrimVisible = false;
                ButtonStore.GetOpeModeButtons(1).RecMsg_Button.PrimVisible = false;

                ChWindow_G2_3[0].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Custom1, modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Custom1, modelParam.radio);

                ModeButtonChange(VSize.Custom1);
                VCT_Button_Visible(false);

                MicAmcPopup.SetAmcTitleID(1);

                {
                    // As in the FTDX10 branch, RfPower is forced enabled on channel 0. Here AESS
                    // and AESS-CF are shown on both channels.
                    var fbtn0 = ButtonStore.GetFuncButtons(0);
                    fbtn0.RfPower_Button.MyEnabledOption = EnableOption.ForceEnable;
                    ButtonStore.GetFuncButtons(0).Aess_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aess_Button.Visible = true;
                    ButtonStore.GetFuncButtons(0).Aesscf_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aesscf_Button.Visible = true;
                }

                MemoryChannelButtons_Change(VSize.Custom1);
                LayoutButton_Selected(_PanelLayout);
                DrawClarOffset(0, true);
                DrawClarOffset(1, true);
            }
            else
            {
                // Fallback branch for FTDX101. It reverses the FTDX10 and FT-710 changes: IsAH076H
                // is false, the plain channel 0 title and default frequency underline return, and
                // TXW is hidden while SYNC shows.
                modelParam.radio = RadioType.FTDX101;
                ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SetRadioType(modelParam.radio);
                CatDataEx.IdIndex = 1;
                AppLogoBar_G1_1.BackgroundImage = AppToolButtons.TopHeaderIcon[0];
                _frmAudioSetup.IsAH076H = false;

                SmenuPopup[0].IsAH076H = false;
                SmenuPopup[1].IsAH076H = false;

                ChWindow_G2_3[0].ChTilte_G3_1_1.Visible = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1.PrimVisible = true;
                ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.Visible = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.PrimVisible = false;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.IsDefault = true;
                ChWindow_G2_3[0].ChOpeWindow_G1.FreqUnderline.Invalidate();

                ChWindow_G2_3[0].ChScope_AF_OSC.SetTitleID(0);
                ChWindow_G2_3[0].ChScope_AF_FFT.SetTitleID(0);

                AppToolButtons.SYNC_Button.Visible = true;
                AppToolButtons.TXW_Button.Visible = false;

                FuncPopup[0].BarsVisible = FuncPopup[1].BarsVisible = true;
                OpeButtons[0].RFIL_Button.MyEnabled = OpeButtons[1].RFIL_Button.MyEnabled = true;

                // For FTDX101, SPLIT, SYNC and TXW keep their table positions, and every other
                // toolbar control is shifted 56 pixels right.
                var idx = 0;
                foreach (Control ct in AppToolBar_G1_4.Controls)
                {
                    if (!ct.Equals(AppToolButtons.SPLIT_Button)
                        && !ct.Equals(AppToolButtons.SYNC_Button)
                        && !ct.Equals(AppToolButtons.TXW_Button))
                        ct.Left = FT710_ToolCtrlLeft[idx] + 56;
                    else
                        ct.Left = FT710_ToolCtrlLeft[idx];
                    idx++;
                }

                LvlTimePopup[0].IsFT710 = false;
                LvlTimePopup[1].IsFT710 = false;

                ButtonStore.GetChButtons(0).TX_Button.Visible = true;
                ButtonStore.GetChButtons(1).TX_Button.Visible = true;
                ButtonStore.GetChButtons(0).Mono_Button.Visible = true;
                ButtonStore.GetChButtons(1).Mono_Button.Visible = true;
                ButtonStore.GetOpeModeButtons(0).RecMsg_Button.PrimVisible = true;
                ButtonStore.GetOpeModeButtons(1).RecMsg_Button.PrimVisible = true;

                // FTDX101 uses VSize.Normal for the channel button layouts, the mode buttons and
                // the memory channel buttons, and it shows the VCT button.
                ChWindow_G2_3[0].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Normal, modelParam.radio);
                ChWindow_G2_3[1].ChOpeWindow_G1.Change_ButtonsLayout(VSize.Normal, modelParam.radio);

                ModeButtonChange(VSize.Normal);
                VCT_Button_Visible(true);

                MicAmcPopup.SetAmcTitleID(0);

                {
                    var fbtn0 = ButtonStore.GetFuncButtons(0);
                    // EnableOption.None removes the forced enable that the other two branches put
                    // on channel 0's RfPower button.
                    fbtn0.RfPower_Button.MyEnabledOption = EnableOption.None;
                    ButtonStore.GetFuncButtons(0).Aess_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aess_Button.Visible = false;
                    ButtonStore.GetFuncButtons(0).Aesscf_Button.Visible =
                        ButtonStore.GetFuncButtons(1).Aesscf_Button.Visible = false;
                }

                MemoryChannelButtons_Change(VSize.Normal);
                LayoutButton_Selected(_PanelLayout);
                // Splitter_PosRefresh runs only in this branch, between the layout button
                // selection and the clarifier redraws.
                Splitter_PosRefresh();
                DrawClarOffset(0, true);
                DrawClarOffset(1, true);
            }

            // Whatever model was chosen, both channels return to VFO mode. SetMode gets an empty
            // string and -1, so each channel starts with no memory selection carried over from the
            // previous radio.
            mode[0] = OperationMode.Vfo;
            ChWindow_G2_3[0].ChOpeWindow_G1.SetMode(mode[0], "", -1);
            mode[1] = OperationMode.Vfo;
            ChWindow_G2_3[1].ChOpeWindow_G1.SetMode(mode[1], "", -1);

            // Split is turned off, so the main operation buttons show VFO and hide RX, and the sub
            // operation buttons show VFO and hide TX.
            AppToolButtons.SPLIT_Button.ON = false;
            {
                var optn = ButtonStore.GetOpeButtons(0);
                optn.VFO_Button.Visible = true;
                optn.RX_Button.Visible = false;
                var soptn = ButtonStore.GetSubOpeButtons();
                soptn.VFO_Button.Visible = true;
                soptn.TX_Button.Visible = false;
            }

            // Layouts are recalculated only after all visibility changes above, so the final
            // arrangement reflects them. The current _WindowLayout is passed for each channel
            // index.
            ChWindow_G2_3[0].ChOpeWindow_G1.RecalcLayout(0, _WindowLayout);
            ChWindow_G2_3[1].ChOpeWindow_G1.RecalcLayout(1, _WindowLayout);

            Func_RfilButtons_Change();
            Filter_Refresh();

            // ResetVS is the last step of the reconfiguration.
            ResetVS();
        }

        /// <summary>
        /// Setting UseTxMoni writes the new value to the console before storing it in _UseTxMoni.
        /// Reading it just returns the field.
        /// </summary>
        bool UseTxMoni
        {
            get { return _UseTxMoni; }
            set
            {
                Console.WriteLine("TXMONI={0}", value);
                _UseTxMoni = value;
            }
        }

        /// <summary>
        /// Creates the audio setup form once and keeps it in _frmAudioSetup. It hooks the OK, Apply
        /// and close events, then binds each slider and speaker icon to the matching _AudioParam
        /// entry.
        /// </summary>
        void setup_AudioSetup()
        {
            _frmAudioSetup = new frmAudioSetup();
            _frmAudioSetup.btnOK.Click += new EventHandler(frmAudioSetup_OK);
            _frmAudioSetup.btnApply.Click += new EventHandler(frmAudioSetup_Apply);
            _frmAudioSetup.FormClosed += new FormClosedEventHandler(frmAudioSetup_FormClosed);

            _AudioSetupWindow = _frmAudioSetup.audioSetupWindow1;

            // Moving the TX slider unmutes TX. The slider position is stored as GainVolume and
            // used as an index into _volumeList for the float Volume, so slider positions must
            // stay within _volumeList's range. The label shows the position, not the looked-up
            // volume.
            _AudioSetupWindow.TX_Slider.CurrentChanged = (so, val) =>
            {
                _AudioParam.TxVolume.Mute = false;
                _AudioParam.TxVolume.GainVolume = val;
                _AudioParam.TxVolume.Volume = (float)_volumeList[_AudioParam.TxVolume.GainVolume];
                _frmAudioSetup.TX_Value.Text = _AudioParam.TxVolume.GainVolume.ToString();
            };

            // Each receive channel gets its own handlers through setup_RxCh, for channel indexes 0
            // and 1.
            setup_RxCh(0);
            setup_RxCh(1);

            _AudioSetupWindow.AMP_Slider.CurrentChanged = (so, val) =>
            {
                _AudioParam.AmpSetting = val;
                // AmpSetting is a gain in dB, converted to a linear factor as 10^(dB/20). For
                // example, 0 gives 1.0, 6 gives about 1.995 and -20 gives 0.1. The divisor 20.0
                // keeps the division in floating point.
                _AudioParam.AmpGain = Math.Pow(10, _AudioParam.AmpSetting / 20.0);

                _frmAudioSetup.AMP_Value.Text = _AudioParam.AmpSetting.ToString();
            };

            _AudioSetupWindow.TXMONI_Slider.CurrentChanged = (so, val) =>
            {
                _AudioParam.TxMoniVolume.Mute = false;
                _AudioParam.TxMoniVolume.GainVolume = val;
                _AudioParam.TxMoniVolume.Volume = (float)_volumeList[_AudioParam.TxMoniVolume.GainVolume];
                _frmAudioSetup.TXMONI_Value.Text = _AudioParam.TxMoniVolume.GainVolume.ToString();
            };
            {
                // One-shot debounce for the beep preview. Every beep slider change restarts this
                // 200 ms timer, so a single beep plays 200 ms after the slider stops moving rather
                // than once per step.
                var local_beep_timer = new System.Windows.Forms.Timer()
                {
                    Interval = 200,
                };
                local_beep_timer.Tick += (so, ea) =>
                {
                    // Stopping inside Tick makes the timer fire once per restart.
                    local_beep_timer.Stop();
                    PlaySoundAsync(Beep.Normal);
                };

                _AudioSetupWindow.BEEP_Slider.CurrentChanged = (so, val) =>
                {
                    _AudioParam.BeepVolume.Mute = false;
                    _AudioParam.BeepVolume.GainVolume = val;
                    _AudioParam.BeepVolume.Volume = (float)_volumeList[_AudioParam.BeepVolume.GainVolume];

                    // BeepPlayer receives the raw slider position through DirectGainVolume,
                    // alongside the _volumeList lookup stored in _AudioParam.
                    BeepPlayer.Instance.DirectGainVolume = _AudioParam.BeepVolume.GainVolume;

                    _frmAudioSetup.BEEP_Value.Text = _AudioParam.BeepVolume.GainVolume.ToString();

                    speakerIconChange(_AudioSetupWindow.BEEP_Icon, _AudioParam.BeepVolume.GainVolume, _AudioParam.BeepVolume.Mute);

                    local_beep_timer.Stop();
                    local_beep_timer.Start();
                };

                // The beep icon uses the same 500 ms interval, long-press and click-mask settings
                // as the receive channel icons in setup_RxCh.
                _AudioSetupWindow.BEEP_Icon.Interval = 500;
                _AudioSetupWindow.BEEP_Icon.LongPressEnable = true;
                _AudioSetupWindow.BEEP_Icon.ClickMaskAfterLongPress = true;
                // The long-press handler mutes the beep outright. It stops the press timer so it
                // fires only once, zeroes gain and volume in both _AudioParam and BeepPlayer, and
                // moves the slider to 0 and redraws it.
                _AudioSetupWindow.BEEP_Icon.PressTimerTickEvent = (APaintCtrl so) =>
                {
                    var ctrl = so as Y6ImageListButton;
                    ctrl.StopTimer();

                    _AudioParam.BeepVolume.Mute = true;
                    _AudioParam.BeepVolume.GainVolume = 0;
                    _AudioParam.BeepVolume.Volume = 0;

                    BeepPlayer.Instance.DirectGainVolume = 0;

                    _AudioSetupWindow.BEEP_Slider.Current = 0;
                    _AudioSetupWindow.BEEP_Slider.DoDraw();

                    _frmAudioSetup.BEEP_Value.Text = _AudioParam.BeepVolume.GainVolume.ToString();
                    speakerIconChange(_AudioSetupWindow.BEEP_Icon, _AudioParam.BeepVolume.GainVolume, _AudioParam.BeepVolume.Mute);
                };
                // A left click toggles mute but leaves GainVolume alone. Unmuting restores Volume
                // from _volumeList at the kept gain and plays a beep at that level. After a long
                // press the gain is 0, so unmuting restores _volumeList[0].
                _AudioSetupWindow.BEEP_Icon.MouseClick += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left)
                        return;

                    var ctrl = so as Y6ImageListButton;

                    _AudioParam.BeepVolume.Mute = !_AudioParam.BeepVolume.Mute;
                    _frmAudioSetup.BEEP_Value.Text = _AudioParam.BeepVolume.GainVolume.ToString();
                    speakerIconChange(_AudioSetupWindow.BEEP_Icon, _AudioParam.BeepVolume.GainVolume, _AudioParam.BeepVolume.Mute);
                    if (_AudioParam.BeepVolume.Mute == false)
                    {
                        _AudioParam.BeepVolume.Volume = (float)_volumeList[_AudioParam.BeepVolume.GainVolume];
                    }
                    else
                    {
                        _AudioParam.BeepVolume.Volume = 0;
                    }

                    if (_AudioParam.BeepVolume.Mute == false)
                    {
                        BeepPlayer.Instance.DirectGainVolume = _AudioParam.BeepVolume.GainVolume;
                        PlaySoundAsync(Beep.Normal);
                    }
                    else
                    {
                        BeepPlayer.Instance.DirectGainVolume = 0;
                    }
                };
            }
        }

        /// <summary>
        /// Binds one receive channel's slider and speaker icon. The lambdas capture the ch
        /// parameter of this call, so channel 0 and channel 1 each keep their own index. Unlike the
        /// beep icon, nothing here plays a sound or touches BeepPlayer.
        /// </summary>
        void setup_RxCh(int ch)
        {
            // Slider movement unmutes the channel and maps the position through _volumeList. It
            // also refreshes the speaker icon, which the TX slider handler does not.
            _AudioSetupWindow.RxCh_Slider[ch].CurrentChanged = (so, val) =>
            {
                _AudioParam.RxChVolume[ch].Mute = false;
                _AudioParam.RxChVolume[ch].GainVolume = val;
                _AudioParam.RxChVolume[ch].Volume = (float)_volumeList[_AudioParam.RxChVolume[ch].GainVolume];
                _frmAudioSetup.RxCh_Value[ch].Text = _AudioParam.RxChVolume[ch].GainVolume.ToString();
                speakerIconChange(_AudioSetupWindow.RxCh_Icon[ch], _AudioParam.RxChVolume[ch].GainVolume, _AudioParam.RxChVolume[ch].Mute);
            };

            _AudioSetupWindow.RxCh_Icon[ch].Interval = 500;
            _AudioSetupWindow.RxCh_Icon[ch].LongPressEnable = true;
            _AudioSetupWindow.RxCh_Icon[ch].ClickMaskAfterLongPress = true;
            // Long press on a channel icon stops the press timer, mutes the channel, sets gain and
            // volume to 0, and returns the slider to 0 with a redraw.
            _AudioSetupWindow.RxCh_Icon[ch].PressTimerTickEvent = (APaintCtrl so) =>
            {
                var ctrl = so as Y6ImageListButton;
                ctrl.StopTimer();

                _AudioParam.RxChVolume[ch].Mute = true;
                _AudioParam.RxChVolume[ch].GainVolume = 0;
                _AudioParam.RxChVolume[ch].Volume = 0;

                _AudioSetupWindow.RxCh_Slider[ch].Current = 0;
                _AudioSetupWindow.RxCh_Slider[ch].DoDraw();

                _frmAudioSetup.RxCh_Value[ch].Text = _AudioParam.RxChVolume[ch].GainVolume.ToString();
                speakerIconChange(_AudioSetupWindow.RxCh_Icon[ch], _AudioParam.RxChVolume[ch].GainVolume, _AudioParam.RxChVolume[ch].Mute);
            };
            // A left click toggles the channel's mute while keeping its gain. Unmuting reloads
            // Volume from _volumeList at that gain, and muting sets Volume to 0, so a later unmute
            // restores the previous level.
            _AudioSetupWindow.RxCh_Icon[ch].MouseClick += (so, ea) =>
                {
                    if (ea.Button != MouseButtons.Left)
                        return;

                    var ctrl = so as Y6ImageListButton;

                    _AudioParam.RxChVolume[ch].Mute = !_AudioParam.RxChVolume[ch].Mute;
                    _frmAudioSetup.RxCh_Value[ch].Text = _AudioParam.RxChVolume[ch].GainVolume.ToString();
                    speakerIconChange(_AudioSetupWindow.RxCh_Icon[ch], _AudioParam.RxChVolume[ch].GainVolume, _AudioParam.RxChVolume[ch].Mute);

                    if (_AudioParam.RxChVolume[ch].Mute == false)
                    {
                        _AudioParam.RxChVolume[ch].Volume = (float)_volumeList[_AudioParam.RxChVolume[ch].GainVolume];
                    }
                    else
                    {
                        _AudioParam.RxChVolume[ch].Volume = 0;
                    }
                };
        }
    }
}
