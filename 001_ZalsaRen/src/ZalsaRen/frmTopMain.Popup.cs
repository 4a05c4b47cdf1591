/*
 * Builds and wires the main form's callout popups: a mic gain and AMC popup, a mode selector per
 * channel, a monitor level popup and a noise blanker popup per channel. Each popup is wrapped in a
 * box from CalloutHelper.GenNew and opened by adding that box to the top-level layer just below
 * its owner button. Setting the box's Parent to null closes it, and its ParentChanged handler then
 * sets the owner button's AllowFocus back to true, which the open path had set to false. User
 * input on sliders and buttons redraws the controls and queues CAT requests through
 * _catWriteParam, while the Change* methods range-check values coming from the radio and apply
 * them through the *_Local setters without writing anything back. The Change* methods dereference
 * the popups that the setup_* methods create, so setup has to run first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    partial class frmTopMain
    {
        /// <summary>
        /// Creates the mic gain and AMC popup and its callout box, and hooks the right press on
        /// MICGAIN_Button that opens it. The pin flag MicAmcPopup_Pin stops focus loss and Escape
        /// from closing the popup, but the Close button closes it whatever the pin state.
        /// </summary>
        void setup_MicAmcPopup()
        {
            MicAmcPopup = new MicAmcPopupWindow("MicAmcPopup");
            // With MinimumSize equal to the designed size, the popup can grow but cannot shrink
            // below its initial layout.
            MicAmcPopup.MinimumSize = MicAmcPopup.Size;
            
            // The arrow offset centres the arrow on the popup; for example, a width of 300 gives
            // (302 / 2) - 5 = 146.
            KameBasicBox calloutWindow = CalloutHelper.GenNew(MicAmcPopup, (MicAmcPopup.Width + 2) / 2 - 5, ArrowDirection.Up);
            // Removal from the layer is the only close signal. Re-enabling AllowFocus here lets
            // the next right press open the popup again instead of closing it.
            calloutWindow.ParentChanged += (so, ea) =>
            {
                if (calloutWindow.Parent == null)
                    AppToolButtons.MICGAIN_Button.AllowFocus = true;
            };
            calloutWindow.LostFocus += (so, ea) =>
            {
                if (!MicAmcPopup_Pin)
                    calloutWindow.Parent = null;
            };
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape && !MicAmcPopup_Pin)
                    calloutWindow.Parent = null;
            };

            MicAmcPopup.Close_Button.MouseClick += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            // Toggles the pin, shows the new state on the button and gives focus back to the
            // callout, so later focus loss and Escape still reach the callout's own handlers.
            MicAmcPopup.Pin_Button.MouseClick += (so, ea) =>
            {
                MicAmcPopup_Pin = !MicAmcPopup_Pin;
                MicAmcPopup.Pin_Button.ON = MicAmcPopup_Pin;
                calloutWindow.Focus();
                Console.WriteLine("PIN:" + (MicAmcPopup_Pin ? "ON" : "OFF"));
            };

            // Only a right press opens the popup. AllowFocus is false exactly while the popup is
            // shown, so a second right press closes it.
            AppToolButtons.MICGAIN_Button.MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Right) return;
                Y6Button btn = so as Y6Button;
                if (btn.AllowFocus == false)
                {
                    calloutWindow.Parent = null;
                    return;
                }

                Console.WriteLine("MICGAIN_Button_MouseDown");

                // On every size change, resizes the callout to the popup size plus 8 pixels on
                // each axis and rebuilds its arrow shape with the same centred offset.
                MicAmcPopup.SizeChanged += (s, e) =>
                {
                    var v_ofs = new Size(8, 8);
                    var newsize = MicAmcPopup.Size;
                    calloutWindow.ClientSize = Size.Add(newsize, v_ofs);
                    CalloutHelper.GenChange(calloutWindow, MicAmcPopup, (MicAmcPopup.Width + 2) / 2 - 5, ArrowDirection.Up);
                };

                if (calloutWindow.Parent == null)
                {
                    // Converts the button's position into top-level layer coordinates. With the
                    // layer at screen (100,50) and the button at screen (300,200),
                    // PointToScreen((-100,-50)) gives (200,150).
                    var top_level = TopLevel_Ground.GetTopLevelLayer();
                    var abs_point = top_level.PointToScreen(Point.Empty);
                    var rel_point = btn.PointToScreen(new Point(-abs_point.X, -abs_point.Y));
                    var btn_size = btn.Size;

                    top_level.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();

                    Global.MicGainPopup = calloutWindow;
                    // Centres the callout under the button. With the button at (200,150) sized
                    // 60x30 and a callout 300 wide, the callout lands at (200 + 30 - 150, 150 +
                    // 30) = (80,180).
                    calloutWindow.Location = new Point(rel_point.X + btn_size.Width / 2
                        - calloutWindow.Width / 2, rel_point.Y + btn_size.Height);
                    calloutWindow.Focus();

                    MicAmcPopup.Pin_Button.ON = MicAmcPopup_Pin;
                    btn.AllowFocus = false;
                    // Shows the mode of the first channel that has is_function_tx set, with
                    // channel 0 taking priority. If neither channel has it set, Mode keeps its
                    // previous value.
                    if (chParam[0].is_function_tx)
                        MicAmcPopup.Mode = chParam[0].select_mode;
                    else if (chParam[1].is_function_tx)
                        MicAmcPopup.Mode = chParam[1].select_mode;
                    MicAmcPopup.ProcFlg = ButtonStore.GetAppToolButtons().MICGAIN_Button.ON;
                    // Asks the radio for the current AMC release time, AMC output and processor
                    // level each time the popup opens.
                    _catWriteParam.Request(CatDataEx_AMC_RELEASE_TIME.CreateRead());
                    _catWriteParam.Request(CatDataAmcOut.CreateRead());
                    _catWriteParam.Request(CatDataProcLevel.CreateRead());
                    PlaySoundAsync(Beep.Normal);
                }
            };

            // Any mouse press inside the callout or its children raises the callout and gives it
            // focus again.
            Action bring_front_focus = (() =>
            {
                calloutWindow.BringToFront();
                calloutWindow.Focus();
            });

            setup_MicAmcPopupMouseEvent(calloutWindow, bring_front_focus);
            setup_MicAmcPopupEvent();
        }
        /// <summary>
        /// Walks the control tree recursively and hooks MouseDown on every control that exists at
        /// call time. Controls added later are not hooked.
        /// </summary>
        void setup_MicAmcPopupMouseEvent(Control target, Action action)
        {
            target.MouseDown += ((so, ea) =>
            {
                action();
            });
            foreach (Control it in target.Controls)
            {
                setup_MicAmcPopupMouseEvent(it, action);
            }
        }
        /// <summary>
        /// Hooks the sliders and release time buttons and sets the starting display. The AMC and
        /// processor sliders are zero-based while the radio levels are one-based.
        /// </summary>
        void setup_MicAmcPopupEvent()
        {
            MyMicAmcPopupButtons bs = ButtonStore.GetMicAmcPopupButtons();

            // Mic gain only changes the local recording volume; no CAT request is sent.
            MicAmcPopup.MicGainSlider.CurrentChanged = ((so, val) =>
            {
                SetMicGainVolume(val);
            });

            // Starts both level displays at radio level 1, which puts each slider at position 0,
            // before any value arrives from the radio.
            int amc_out_lv = 1;
            SetAmcOut_Local(amc_out_lv); 
            MicAmcPopup.AmcOutSlider.CurrentChanged = ((so, val) =>
            {
                SetAmcOut_Remote(val);
            });

            int proc_level_lv = 1;
            SetProcLevel_Local(proc_level_lv);
            MicAmcPopup.ProcLevelSlider.CurrentChanged = ((so, val) =>
            {
                SetProcLevel_Remote(val);
            });

            for (int ch = 0; ch < bs.AmcReleaseTime_Buttons.Length; ++ch)
            {
                var ch_btn = bs.AmcReleaseTime_Buttons[ch];
                ch_btn.MouseDown += ((so, ea) =>
                {
                    AmcReleaseTime_Buttons_MouseDown(so, ea);
                });
            }
        }

        /// <summary>
        /// val is used as an index into _volumeList, so it must lie inside that list's range. It
        /// updates the slider, Rec_GainVolume, Rec_Volume and the number shown.
        /// </summary>
        void SetMicGainVolume(int val)
        {
            MicAmcPopup.MicGainSlider.Current = val;
            MicAmcPopup.MicGainSlider.DoDraw();

            Rec_GainVolume = val;
            Rec_Volume = (float)_volumeList[Rec_GainVolume];
            MicAmcPopup.MicGainValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
        }

        void SetAmcOut_Remote(int val)
        {
            // Converts the slider position to a radio level; for example, slider position 49 sends
            // level 50, and 50 is also the number shown.
            int amc_out_lv = val + 1;
            _catWriteParam.Request(CatDataAmcOut.CreateVal(amc_out_lv));
            MicAmcPopup.AmcOutValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(amc_out_lv, 0);
        }
        void SetAmcOut_Local(int val)
        {
            // Takes a radio level and moves the slider one position lower; for example, level 50
            // puts the slider at 49.
            MicAmcPopup.AmcOutSlider.Current = val - 1;
            MicAmcPopup.AmcOutSlider.DoDraw();
            MicAmcPopup.AmcOutValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
        }

        void SetProcLevel_Remote(int val)
        {
            // Uses the same +1 conversion as the AMC output: slider position 0 sends processor
            // level 1.
            int proc_level_lv = val + 1;
            _catWriteParam.Request(CatDataProcLevel.CreateVal(proc_level_lv));
            MicAmcPopup.ProcLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(proc_level_lv, 0);
        }
        void SetProcLevel_Local(int val)
        {
            MicAmcPopup.ProcLevelSlider.Current = val - 1;
            MicAmcPopup.ProcLevelSlider.DoDraw();
            MicAmcPopup.ProcLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
        }
        /// <summary>
        /// Makes the release time buttons act as a radio group. The pressed button turns on, every
        /// other button turns off, and the pressed button's array index is sent. If the sender is
        /// not in the array, every button is switched off and nothing is sent.
        /// </summary>
        void AmcReleaseTime_Buttons_MouseDown(object sender, MouseEventArgs e)
        {
            int amc_time_idx = -1;
            if (e.Button != MouseButtons.Left) return;

            MyMicAmcPopupButtons bs = ButtonStore.GetMicAmcPopupButtons();
            Y6Button btn = sender as Y6Button;
            btn.ON = true;
            PlaySoundAsync(Beep.Normal);

            for (int ch = 0; ch < bs.AmcReleaseTime_Buttons.Length; ++ch)
            {
                var ch_btn = bs.AmcReleaseTime_Buttons[ch];
                if ((btn.Equals(ch_btn)) == false)
                {
                    ch_btn.ON = false;
                    continue;
                }

                amc_time_idx = ch;
            }

            if (amc_time_idx < 0) return;

            _catWriteParam.Request(CatDataEx_AMC_RELEASE_TIME.CreateVal(amc_time_idx));
        }
        void ChangeMicGain(CatDataMicGain cat_mg)
        {
        }
        /// <summary>
        /// Accepts levels 1 to 100 and ignores anything outside that range.
        /// </summary>
        void ChangeAmcOut(CatDataAmcOut cat_amc)
        {
            int amc_out_lv = cat_amc.Level;
            if (amc_out_lv < 1 || amc_out_lv > 100) return;
            SetAmcOut_Local(amc_out_lv);
        }
        void ChangeProcLevel(CatDataProcLevel cat_proc_level)
        {
            int proc_level_lv = cat_proc_level.Level;
            if (proc_level_lv < 1 || proc_level_lv > 100) return;
            SetProcLevel_Local(proc_level_lv);
        }
        /// <summary>
        /// Accepts indices 0 to 2 and turns on only the button at that index.
        /// </summary>
        void ChangeAmcReleaseTime(CatDataEx_AMC_RELEASE_TIME cat_amc_time)
        {
            int amc_time_idx = cat_amc_time.time_index;
            if (amc_time_idx < 0 || amc_time_idx > 2) return;

            MyMicAmcPopupButtons bs = ButtonStore.GetMicAmcPopupButtons();
            for (int ch = 0; ch < bs.AmcReleaseTime_Buttons.Length; ++ch)
            {
                Y6Button ch_btn = bs.AmcReleaseTime_Buttons[ch];
                ch_btn.ON = (ch == amc_time_idx);
            }
        }
        /// <summary>
        /// Uses the same channel priority as opening the popup; the incoming data is not read.
        /// </summary>
        void ChangeFuncTX_MicAmcPopup(CatDataFuncTx cat_tx)
        {
            if (chParam[0].is_function_tx)
                MicAmcPopup.Mode = chParam[0].select_mode;
            else if(chParam[1].is_function_tx)
                MicAmcPopup.Mode = chParam[1].select_mode;
        }
        /// <summary>
        /// Updates the processor flag only when MicEq is 0; other MicEq values leave it unchanged.
        /// </summary>
        void ChangeProc_MicAmcPopup(CatDataProc cat_proc)
        {
            if (cat_proc.MicEq == 0)
            {
                MicAmcPopup.ProcFlg = (cat_proc.On != 0);
            }
        }
        void ChangeMode_MicAmcPopup(CatDataMode cat_md)
        {
            // Converts the CAT mode to an index with ModeConverter.Table; a negative result means
            // the mode is not in the table, and the call is ignored.
            int new_mode = ModeConverter.Table.FindIndex(cat_md.Mode);
            if (new_mode < 0) return;
            // Maps Sub onto channel 0 or 1; for example, Sub 3 gives channel 1.
            int ch = cat_md.Sub % 2;
            if (chParam[ch].is_function_tx)
            {
                MicAmcPopup.Mode = new_mode;
            }
        }

        /// <summary>
        /// Sets up the mode selector for channel ch. A right press on the mode button flips the
        /// mode directly, and a left press opens a grid of mode buttons that closes itself shortly
        /// after the pointer leaves it. For channel 1, the sub-panel's MODE_Button gets the same
        /// handlers.
        /// </summary>
        void setup_modePopup(int ch)
        {
            MyOpeButtons OpeButtons = ButtonStore.GetOpeButtons(ch);
            SetupMouseDownBeep(OpeButtons.MODE_Button, Beep.Normal);
            MySubOpeButtons SubOpeButtons = ButtonStore.GetSubOpeButtons();
            if (ch == 1)
            {
                SetupMouseDownBeep(SubOpeButtons.MODE_Button, Beep.Normal);
            }

            // Swaps the image index with its pair (0 and 1, 2 and 3, up to 12 and 13). Index 14
            // and any index outside the table are left as they are, and the request is still sent.
            Action<object, MouseEventArgs> MODE_Button_RightMouseDown = ((so, ea) =>
            {
                Y6ImageListButton btn = so as Y6ImageListButton;
                if (ea.Button == MouseButtons.Right)
                {
                    PlaySoundAsync(Beep.Normal);
                    int old_mode_idx = btn.ImageIndex;
                    int new_mode_idx = old_mode_idx;
                    switch(old_mode_idx)
                    {
                        case 0: new_mode_idx = 1; break;
                        case 1: new_mode_idx = 0; break;
                        case 2: new_mode_idx = 3; break;
                        case 3: new_mode_idx = 2; break;
                        case 4: new_mode_idx = 5; break;
                        case 5: new_mode_idx = 4; break;
                        case 6: new_mode_idx = 7; break;
                        case 7: new_mode_idx = 6; break;
                        case 8: new_mode_idx = 9; break;
                        case 9: new_mode_idx = 8; break;
                        case 10: new_mode_idx = 11; break;
                        case 11: new_mode_idx = 10; break;
                        case 12: new_mode_idx = 13; break;
                        case 13: new_mode_idx = 12; break;
                        case 14: break;
                    }
                    Mode_Selected_Local(ch, new_mode_idx);
                }
            });

            // Both this handler and the left-press handler below are attached to the same button,
            // and each one filters on the mouse button.
            OpeButtons.MODE_Button.MouseDown += ((so, ea) =>
            {
                MODE_Button_RightMouseDown(so, ea);
            });

            if (ch == 1)
            {
                SubOpeButtons.MODE_Button.MouseDown += ((so, ea) =>
                {
                    MODE_Button_RightMouseDown(so, ea);
                });
            }

            // A button's position in Mode_Buttons is the mode index passed to Mode_Selected_Local.
            Y6Button[] buttons = ButtonStore.Get_Select_ModeBandButtons(ch).Mode_Buttons;
            
            // A left press on a grid button sends its index. The popup is not closed here; it
            // stays open until the timer, focus loss or Escape closes it.
            MouseEventHandler mouse_DOWN = ((so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6Button btn = so as Y6Button;

                PlaySoundAsync(Beep.Normal);
                for (int i = 0; i < buttons.Length; ++i)
                {
                    Y6Button ch_btn = buttons[i];
                    if (btn.Equals(ch_btn))
                        Mode_Selected_Local(ch, i);
                }
            });

            // Auto-close timer: leaving the grid or any of its buttons restarts the 500 ms
            // countdown, entering one stops it, and a tick closes the popup.
            System.Windows.Forms.Timer local_Timer = new System.Windows.Forms.Timer();
            local_Timer = new System.Windows.Forms.Timer();
            local_Timer.Interval = 500;
            
            EventHandler ea_stop = ((so, ea) =>
            {
                local_Timer.Stop();
            });

            EventHandler ea_continue = ((so, ea) =>
            {
                local_Timer.Stop();
                local_Timer.Start();
            });

            KameBasicBox layoutBox = null;
            layoutBox = new KameBasicBox("layout_box");
            layoutBox.BackColor = ColorStore.AreaGray77;
            layoutBox.Size = new Size(266, 131);

            // Lays the buttons out four per row with 2 pixels between rows; for example, i = 5
            // gives column 1 and row 1, so the button goes at (Width + 1, Height + 3).
            int layout_offset_x = 1, layout_offset_y = 1, ofs_row = 0, ofs_flm = 0;
            for (int i = 0; i < buttons.Length; ++i)
            {
                Y6Button ch_btn = buttons[i];
                Point btnLocation = new Point(ofs_flm * ch_btn.Width + layout_offset_x, ofs_row * (ch_btn.Height + 2) + layout_offset_y);
                ch_btn.Location = btnLocation;
                // Every grid button starts off; Mode_Selected_Remote is what turns one on.
                ch_btn.ON = false;
                ch_btn.DoDraw();

                layoutBox.Controls.Add(ch_btn);

                if (++ofs_flm == 4)
                {
                    ++ofs_row;
                    ofs_flm = 0;
                }

                ch_btn.MouseDown += mouse_DOWN;
                ch_btn.MouseEnter += ea_stop;
                ch_btn.MouseLeave += ea_continue;
            }

            layoutBox.MouseEnter += ea_stop;
            layoutBox.MouseLeave += ea_continue;

            KameBasicBox calloutWindow = CalloutHelper.GenNew(layoutBox, 30, ArrowDirection.Up);
            // Stores the box per channel in modePopupWindow.
            modePopupWindow[ch] = calloutWindow;

            local_Timer.Tick += ((so, ea) =>
            {
                calloutWindow.Parent = null;
            });

            //コントロールの削除が完了した時
            calloutWindow.ParentChanged += (so, ea) =>
            {
                // On close, re-enables the mode buttons and stops the timer so a pending tick does
                // not fire after the popup is gone.
                if (calloutWindow.Parent == null)
                {
                    OpeButtons.MODE_Button.AllowFocus = true;
                    if (ch == 1)
                    {
                        SubOpeButtons.MODE_Button.AllowFocus = true;
                    }
                    local_Timer.Stop();
                }
            };

            //ポップアップがフォーカスを失ったときに閉じる
            calloutWindow.LostFocus += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            //ポップアップ上でキーダウンしたら閉じる
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape)
                    calloutWindow.Parent = null;
            };

            // The AllowFocus check comes before the mouse button check, so while the popup is
            // open, a press with any mouse button on its owner closes it.
            Action<object, MouseEventArgs> MODE_Button_LeftMouseDown = ((so, ea) =>
            {
                Y6Button btn = so as Y6Button;
                if (btn.AllowFocus == false)
                {
                    calloutWindow.Parent = null;
                    return;
                }

                if (ea.Button != MouseButtons.Left) return;

                Console.WriteLine("MODE_Button_MouseDown");

                if (calloutWindow.Parent == null)
                {
                    var top_level = TopLevel_Ground.GetTopLevelLayer();
                    var abs_point = top_level.PointToScreen(Point.Empty);
                    var rel_point = btn.PointToScreen(new Point(-abs_point.X, -abs_point.Y));
                    var btn_size = btn.Size;

                    top_level.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    // Puts the callout's left edge 5 pixels left of the button and its top at the
                    // button's bottom edge.
                    calloutWindow.Location = new Point(rel_point.X - 5, rel_point.Y + btn_size.Height);
                    calloutWindow.Focus();
                    btn.AllowFocus = false;
                    // Stops the timer on open, so the popup stays until the pointer has left it
                    // once.
                    local_Timer.Stop();
                }
            });

            OpeButtons.MODE_Button.MouseDown += ((so, ea) =>
            {
                MODE_Button_LeftMouseDown(so, ea);
            });

            if (ch == 1)
            {
                SubOpeButtons.MODE_Button.MouseDown += ((so, ea) =>
                {
                    MODE_Button_LeftMouseDown(so, ea);
                });
            }
        }
        /// <summary>
        /// Records the mode and sends it as a CAT value converted by the table. Button highlighting
        /// is left to Mode_Selected_Remote, which ChangeMode calls.
        /// </summary>
        void Mode_Selected_Local(int ch, int mode)
        {
            chParam[ch].select_mode = mode;

            byte[] req_data = CatDataMode.CreateVal(ch, ModeConverter.Table.IndexToCatValue(mode));
            _catWriteParam.Request(req_data);

            ResetQmbSelectMode(ch);
        }
        /// <summary>
        /// mode must be a valid index into Mode_Buttons; this method does no range check. It turns
        /// that button on and every other one off.
        /// </summary>
        void Mode_Selected_Remote(int ch, int mode)
        {
            Y6Button[] mode_buttons = ButtonStore.Get_Select_ModeBandButtons(ch).Mode_Buttons;
            Y6Button btn = mode_buttons[mode];
            btn.ON = true;
            for (int i = 0; i < mode_buttons.Length; ++i)
            {
                Y6Button ch_btn = mode_buttons[i];
                if (btn.Equals(ch_btn) == false)
                {
                    ch_btn.ON = false;
                }
            }
        }

        /// <summary>
        /// Applies a mode reported by the radio: it updates chParam, the mode button image, the
        /// grid highlight and the filter, repeater, encoder, transmit frequency, mic and RF filter
        /// views.
        /// </summary>
        void ChangeMode(CatDataMode cat_mode)
        {
            int mode_index = ModeConverter.Table.FindIndex(cat_mode.Mode);
            if (mode_index < 0) return;

            int ch = cat_mode.Sub % 2;
            chParam[ch].select_mode = mode_index;
            OpeButtons[ch].MODE_Button.ImageIndex = chParam[ch].select_mode;
            OpeButtons[ch].MODE_Button.DoDraw();

            // Channel 1 is mirrored on the sub-panel's mode button and also calls
            // SetRestoreBandItemChangeMode.
            if (ch == 1)
            {
                MySubOpeButtons SubOpeButtons = ButtonStore.GetSubOpeButtons();
                SubOpeButtons.MODE_Button.ImageIndex = chParam[ch].select_mode;
                SubOpeButtons.MODE_Button.DoDraw();
                SetRestoreBandItemChangeMode(ch);
            }

            Mode_Selected_Remote(ch, mode_index);
            ChangeModeForFilter(ch, mode_index);
            ChangeModeForRpt(ch, mode_index);
            ChangeModeForEnc(ch, mode_index);
            ChangeTxFreq_FuncSubPopup(ch);

            UpdateMicGainProc();
            ChangeModeForRfil(ch, mode_index);
        }

        /// <summary>
        /// Applies one VSize to all three mode buttons through a chained assignment.
        /// </summary>
        void ModeButtonChange(VSize vs)
        {
            MySubOpeButtons SubOpeButtons = ButtonStore.GetSubOpeButtons();

            Y6ImageListButton_VS ButtonA = OpeButtons[0].MODE_Button;
            VSize mode_size_class = OpeButtons[1].MODE_Button.VS = SubOpeButtons.MODE_Button.VS = vs;
            ButtonA.VS = mode_size_class;
        }

        /// <summary>
        /// Sets up the monitor popup, opened by a right press on MONI_Button. It has no pin, so
        /// focus loss and Escape always close it.
        /// </summary>
        void setup_moniPopup()
        {
            MoniPopup = new MoniPopupWindow("MoniPopup");
            MoniPopup.MinimumSize = MoniPopup.Size;

            KameBasicBox calloutWindow = CalloutHelper.GenNew(MoniPopup, (MoniPopup.Width + 2) / 2 - 5, ArrowDirection.Up);
            calloutWindow.ParentChanged += (so, ea) =>
            {
                if (calloutWindow.Parent == null)
                    AppToolButtons.MONI_Button.AllowFocus = true;
            };

            //ポップアップがフォーカスを失ったときに閉じる
            calloutWindow.LostFocus += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            //ポップアップ上でキーダウンしたら閉じる
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape)
                    calloutWindow.Parent = null;
            };

            MoniPopup.Close_Button.MouseClick += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            AppToolButtons.MONI_Button.MouseDown += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Right) return;
                Y6Button btn = so as Y6Button;
                if (btn.AllowFocus == false)
                {
                    calloutWindow.Parent = null;
                    return;
                }

                Console.WriteLine("MONI_Button_MouseDown");

                if (calloutWindow.Parent == null)
                {
                    var top_level = TopLevel_Ground.GetTopLevelLayer();
                    var abs_point = top_level.PointToScreen(Point.Empty);
                    // Uses MONI_Button directly rather than the sender, which gives the same
                    // result because only that button's handler runs here.
                    var rel_point = AppToolButtons.MONI_Button.PointToScreen(new Point(-abs_point.X, -abs_point.Y));
                    var btn_size = AppToolButtons.MONI_Button.Size;

                    top_level.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    calloutWindow.Location = new Point(rel_point.X + btn_size.Width / 2
                        - calloutWindow.Width / 2, rel_point.Y + btn_size.Height);
                    calloutWindow.Focus();
                    btn.AllowFocus = false;
                    PlaySoundAsync(Beep.Normal);
                }
            };

            setup_MoniPopupEvent();
        }
        /// <summary>
        /// Starts at DEF_MONI_LEVEL_VAL. Slider changes only set the local monitor volume and send
        /// no CAT request.
        /// </summary>
        void setup_MoniPopupEvent()
        {
            MyMoniPopupButtons bs = ButtonStore.GetMoniPopupButtons();

            int moni_level = DEF_MONI_LEVEL_VAL;
            SetMoniLevelGainVolume(moni_level);
            MoniPopup.MoniLevelSlider.CurrentChanged = ((so, level) =>
            {
                SetMoniLevelGainVolume(level);
            });
        }
        /// <summary>
        /// val indexes _volumeList like the mic gain does. The value text is mirrored on both
        /// function popups only when both of them exist.
        /// </summary>
        void SetMoniLevelGainVolume(int val)
        {
            MoniPopup.MoniLevelSlider.Current = val;
            MoniPopup.MoniLevelSlider.DoDraw();

            TxMoni_GainVolume = val;
            TxMoni_Volume = (float)_volumeList[TxMoni_GainVolume];
            MoniPopup.MoniLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
            if (FuncPopup[0] != null && FuncPopup[1] != null)
            {
                FuncPopup[1].FuncButtons.MoniLevel_Button.ValueText =
                 FuncPopup[0].FuncButtons.MoniLevel_Button.ValueText = val.ToString();
            }
        }
        /// <summary>
        /// Sets up the noise blanker popup for channel ch, opened by a right press on that
        /// channel's NB button when the button is not disabled.
        /// </summary>
        void setup_NbPopup(int ch)
        {
            NbPopup[ch] = new NbPopupWindow("NbPopup", ch);
            NbPopup[ch].MinimumSize = NbPopup[ch].Size;

            KameBasicBox calloutWindow = CalloutHelper.GenNew(NbPopup[ch], 27, ArrowDirection.Up);
            calloutWindow.ParentChanged += (so, ea) =>
            {
                if (calloutWindow.Parent == null)
                    FilterButtons[ch].NB_Button.AllowFocus = true;
            };

            //ポップアップがフォーカスを失ったときに閉じる
            calloutWindow.LostFocus += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            //ポップアップ上でキーダウンしたら閉じる
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape)
                    calloutWindow.Parent = null;
            };

            NbPopup[ch].Close_Button.MouseClick += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            // The AllowFocus check runs before the mouse button filter, so any press on the owner
            // closes an open popup. A right press on a disabled (DIS) button plays the error beep
            // instead.
            FilterButtons[ch].NB_Button.MouseDown += (so, ea) =>
            {
                Y6ActButton btn = so as Y6ActButton;
                if (btn.AllowFocus == false)
                {
                    calloutWindow.Parent = null;
                    return;
                }
                if (ea.Button != MouseButtons.Right) return;

                if (btn.DIS)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                Console.WriteLine("NB_Button_MouseDown");

                // On every right press, even before the open check, resets the image index of all
                // width and rejection buttons to 1 for one radio type and to 0 for the others.
                int resetImageIndex = (modelParam.radio == RadioType.FT710 ? 1 : 0);
                foreach(var byPassBtn in ButtonStore.GetNbPopupButtons(ch).NbWidth_Buttons)
                    byPassBtn.ImageIndex = resetImageIndex;

                foreach (var autoBtn in ButtonStore.GetNbPopupButtons(ch).NbRejection_Buttons)
                    autoBtn.ImageIndex = resetImageIndex;

                if (calloutWindow.Parent == null)
                {
                    var top_level = TopLevel_Ground.GetTopLevelLayer();
                    var abs_point = top_level.PointToScreen(Point.Empty);
                    var rel_point = btn.PointToScreen(new Point(-abs_point.X, -abs_point.Y));
                    var btn_size = btn.Size;

                    top_level.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    calloutWindow.Location = new Point(rel_point.X,
                        rel_point.Y + btn_size.Height);
                    calloutWindow.Focus();
                    btn.AllowFocus = false;
                    // Asks the radio for the current level, width and rejection values each time
                    // the popup opens.
                    _catWriteParam.Request(CatDataNL.CreateRead());
                    _catWriteParam.Request(CatDataEx_NB_WIDTH.CreateRead());
                    _catWriteParam.Request(CatDataEx_NB_REJECTION.CreateRead());
                    PlaySoundAsync(Beep.Normal);

                }
            };

            setup_NbPopupEvent(ch);
        }
        /// <summary>
        /// Starts the level display at 0 and hooks the slider and both button groups for this
        /// channel.
        /// </summary>
        void setup_NbPopupEvent(int ch)
        {
            MyNbPopupButtons bs = ButtonStore.GetNbPopupButtons(ch);

            int defLevel = 0;
            SetNBLevel_Local(ch, defLevel);
            NbPopup[ch].NbLevelSlider.CurrentChanged = ((so, level) =>
            {
                SetNBLevel_Remote(ch, level);
            });
            for (int i = 0; i < bs.NbWidth_Buttons.Length; ++i)
            {
                var NbWidth_Button = bs.NbWidth_Buttons[i];
                NbWidth_Button.MouseDown += ((so, ea) =>
                {
                    NbWidth_Buttons_MouseDown(ch, so, ea);
                });
            }

            for (int i = 0; i < bs.NbRejection_Buttons.Length; ++i)
            {
                var NbRejection_Button = bs.NbRejection_Buttons[i];
                NbRejection_Button.MouseDown += ((so, ea) =>
                {
                    NbRejection_Buttons_MouseDown(ch, so, ea);
                });
            }
        }
        void SetNBLevel_Remote(int ch, int level)
        {
            // Sends the slider value as the level without any offset, unlike the AMC and processor
            // sliders, and mirrors it on this channel's function popup if that popup exists.
            _catWriteParam.Request(CatDataNL.CreateVal(level));
            NbPopup[ch].NbLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(level, 0);
            if(FuncPopup[ch] != null)
                FuncPopup[ch].FuncButtons.NbLevel_Button.ValueText = level.ToString();
        }
        void SetNBLevel_Local(int ch, int level)
        {
            NbPopup[ch].NbLevelSlider.Current = level;
            NbPopup[ch].NbLevelSlider.DoDraw();
            NbPopup[ch].NbLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(level, 0);
            if (FuncPopup[ch] != null)
                FuncPopup[ch].FuncButtons.NbLevel_Button.ValueText = level.ToString();
        }
        /// <summary>
        /// Radio-group behaviour like the release time buttons: the pressed button turns on, the
        /// others turn off, and its index is sent. If the sender is not found, nothing is sent.
        /// </summary>
        void NbWidth_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
        {
            int imageIndex = -1;
            if (e.Button != MouseButtons.Left) return;

            MyNbPopupButtons bs = ButtonStore.GetNbPopupButtons(ch);
            Y6Button btn = sender as Y6Button;
            btn.ON = true;
            PlaySoundAsync(Beep.Normal);

            for (int i = 0; i < bs.NbWidth_Buttons.Length; ++i)
            {
                var NbWidth_Button = bs.NbWidth_Buttons[i];
                if ((btn.Equals(NbWidth_Button)) == false)
                {
                    NbWidth_Button.ON = false;
                    continue;
                }

                imageIndex = i;
            }

            if (imageIndex < 0) return;

            _catWriteParam.Request(CatDataEx_NB_WIDTH.CreateVal(imageIndex));
        }

        void NbRejection_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
        {
            int imageIndex = -1;
            if (e.Button != MouseButtons.Left) return;

            MyNbPopupButtons bs = ButtonStore.GetNbPopupButtons(ch);
            Y6Button btn = sender as Y6Button;
            btn.ON = true;
            PlaySoundAsync(Beep.Normal);

            for (int i = 0; i < bs.NbRejection_Buttons.Length; ++i)
            {
                var NbRejection_Button = bs.NbRejection_Buttons[i];
                if ((btn.Equals(NbRejection_Button)) == false)
                {
                    NbRejection_Button.ON = false;
                    continue;
                }

                imageIndex = i;
            }

            if (imageIndex < 0) return;

            _catWriteParam.Request(CatDataEx_NB_REJECTION.CreateVal(imageIndex));

            // A read request follows the write, asking the radio to report the rejection value
            // again.
            _catWriteParam.Request(CatDataEx_NB_REJECTION.CreateRead());
        }
        /// <summary>
        /// Accepts levels 0 to 10 and applies the level to the popups of both channels.
        /// </summary>
        void ChangeNBLevel(CatDataNL cat_nl)
        {
            int level = cat_nl.Level;
            if (level < 0 || level > 10) return;
            SetNBLevel_Local(0, level);
            SetNBLevel_Local(1, level);
        }
        /// <summary>
        /// Accepts indices 0 to 2 and applies the width selection to the button groups of both
        /// channels.
        /// </summary>
        void ChangeNBWidth(CatDataEx_NB_WIDTH cat_ex)
        {
            int idx = cat_ex.Width_index;
            if (idx < 0 || idx > 2) return;
            
            MyNbPopupButtons bs = ButtonStore.GetNbPopupButtons(0);
            for (int i = 0; i < bs.NbWidth_Buttons.Length; ++i)
            {
                var NbWidth_Button = bs.NbWidth_Buttons[i];
                NbWidth_Button.ON = (i == idx);
            }

            bs = ButtonStore.GetNbPopupButtons(1);
            for (int i = 0; i < bs.NbWidth_Buttons.Length; ++i)
            {
                var NbWidth_Button = bs.NbWidth_Buttons[i];
                NbWidth_Button.ON = (i == idx);
            }
        }
    }
}
