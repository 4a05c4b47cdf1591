/*
 * Wires up the main form's pop-up widgets for two channels, indexed 0 and 1. A function-button
 * sub-popup borrows a content panel from its owning popup, shows it in a callout placed beside the
 * pressed button, and hands it back when it closes. The sub-popup stays open while the pointer is
 * over it and restarts a timer when the pointer leaves. Button enable states follow each channel's
 * mode and its transmit state, and an open sub-popup is closed when its button's state changes.
 * The file also handles the gain, RF and squelch sliders, the speaker icon, and a layout-picker
 * callout. Layout switches are masked by a snapshot image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Management;
using NAudio.CoreAudioApi;

namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        #region FUNCTION SUB BUTTON
        /// <summary>
        /// Undoes the borrowing done by ShowFuncSubPopup. It takes the content panel now in this
        /// channel's layout box and puts it back into the popup that owns it, at the location saved
        /// in FuncSubPopup_UndoPoint. The monitor and VOX contents belong to shared popups, while
        /// the other contents belong to per-channel popups. The layout box must hold at least one
        /// control, or Controls[0] throws.
        /// </summary>
        private void ReturnFuncSubPopup(int ch)
        {
            Control control = FuncSubPopup_layout_box[ch].Controls[0];
            if (control.Equals(MoniPopup.MoniLevelContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = MoniPopup;
            }
            else if (control.Equals(DnrPopup[ch].DnrLevelContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = DnrPopup[ch];
            }
            else if (control.Equals(NbPopup[ch].NbLevelContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = NbPopup[ch];
            }
            else if (control.Equals(VoxPopup.VoxGainContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = VoxPopup;
            }
            else if (control.Equals(VoxPopup.VoxDelayContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = VoxPopup;
            }
            else if (control.Equals(VoxPopup.AntiVoxContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = VoxPopup;
            }
            else if (control.Equals(FuncSubPopup[ch].RptContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].EncDecContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].RFilContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].ToneFreqContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].RfPowerContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].GroupContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].AessContent))
            {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else if (control.Equals(FuncSubPopup[ch].AesscfContent)) {
                control.Location = FuncSubPopup_UndoPoint[ch];
                control.Parent = FuncSubPopup[ch];
            }
            else {
                // Content that matches no known owner is only logged by name and stays in the
                // layout box.
                Console.WriteLine(control.Name);
            }
        }

        /// <summary>
        /// Keeps the sub-popup alive while the pointer is anywhere over it. Entering the layout
        /// box, the content or a direct child of the content stops the channel's timer. Leaving any
        /// of them stops the timer and starts it again, so the countdown begins from zero at each
        /// exit.
        /// </summary>
        private void setup_MouseEvents(int ch, KameBasicBox Content)
        {
            EventHandler enter_handler = (so, ea) =>
            {
                FuncSubPopup_local_Timer[ch].Stop();
            };
            EventHandler leave_handler = (so, ea) =>
            {
                FuncSubPopup_local_Timer[ch].Stop();
                FuncSubPopup_local_Timer[ch].Start();
            };
            FuncSubPopup_layout_box[ch].MouseEnter += enter_handler;
            FuncSubPopup_layout_box[ch].MouseLeave += leave_handler;
            // Only direct children are hooked, so a control nested deeper inside the content does
            // not raise these events.
            foreach (Control c in Content.Controls)
            {
                c.MouseEnter += enter_handler;
                c.MouseLeave += leave_handler;
            }
            Content.MouseEnter += enter_handler;
            Content.MouseLeave += leave_handler;
        }

        /// <summary>
        /// Opens the channel's callout only when show_flg is set and the window is not already
        /// shown, so a repeat call while it is open does nothing. The chosen content is moved into
        /// the layout box after its old location is saved for ReturnFuncSubPopup. The arrow side
        /// and the window's position are then picked according to which function button was
        /// pressed.
        /// </summary>
        private void ShowFuncSubPopup(int ch, Y6Button btn, KameBasicBox Content, int offset_x, int offset_y, bool show_flg)
        {
            if (show_flg && FuncSubPopupWindow[ch].Parent == null)   //非表示->表示
            {
                int x = 0;
                int y = 0;
                KamePanel topLayer = TopLevel_Ground.GetTopLevelLayer();
                Point topPoint = topLayer.PointToScreen(Point.Empty);
                // Passing the negated screen origin of the top layer to PointToScreen gives the
                // button's position in the top layer's client coordinates. For example, a button
                // at screen (500,300) over a layer at (100,50) yields (400,250).
                Point btnPoint = btn.PointToScreen(new Point(-topPoint.X, -topPoint.Y));
                Size btnSize = btn.Size;
                if (Content != null)
                {
                    // The saved location is the only record of where the content belonged, so it
                    // must be stored before the content moves.
                    FuncSubPopup_UndoPoint[ch] = Content.Location;
                    Content.Location = new Point(offset_x, offset_y);
                    Content.Parent = FuncSubPopup_layout_box[ch];
                }
                MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);
                // With an Up arrow the window sits just below the button (y = button bottom). With
                // a Down arrow it sits above the button (y = button top minus window height).
                if (btn == fun_btns.RfPower_Button || btn == fun_btns.MemCh_Button) {
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], btnSize.Width / 2 - 13, ArrowDirection.Up);
                    x = btnPoint.X + 8;
                    y = btnPoint.Y + btnSize.Height;
                }
                else if (btn == fun_btns.ToneFreq_Button) {
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], btnSize.Width / 2 - 13, ArrowDirection.Down);
                    x = btnPoint.X + 8;
                    y = btnPoint.Y - FuncSubPopupWindow[ch].Height;
                }
                else if (btn == fun_btns.AntiVox_Button || btn == fun_btns.EncDec_Button) {
                    // This case aligns the window's right edge with the button's right edge,
                    // offset by a few pixels, and moves the arrow near the right end of the box
                    // toward the button's centre.
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], FuncSubPopup_layout_box[ch].Width + 2 - btnSize.Width + btnSize.Width / 2 + 2, ArrowDirection.Up);
                    x = btnPoint.X + btnSize.Width - FuncSubPopupWindow[ch].Width - 7;
                    y = btnPoint.Y + btnSize.Height;
                }
                else if (btn == fun_btns.ExtSetting_Button) {
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], FuncSubPopup_layout_box[ch].Width + 2 - btnSize.Width + btnSize.Width / 2 + 2, ArrowDirection.Down);
                    x = btnPoint.X + btnSize.Width - FuncSubPopupWindow[ch].Width - 7;
                    y = btnPoint.Y - FuncSubPopupWindow[ch].Height;
                }
                else if (btn == fun_btns.Aesscf_Button) {
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], FuncSubPopup_layout_box[ch].Width + 2 - btnSize.Width + btnSize.Width / 2 + 2 - 8, ArrowDirection.Down);
                    x = btnPoint.X + btnSize.Width - FuncSubPopupWindow[ch].Width - 7 + 8;
                    y = btnPoint.Y - FuncSubPopupWindow[ch].Height;
                }
                else if (btn == fun_btns.RecPlay_Button || btn == fun_btns.QmbList_Button || btn == fun_btns.RadioSetting_Button
                        || btn == fun_btns.CwSetting_Button || btn == fun_btns.OpeSetting_Button || btn == fun_btns.DspSetting_Button
                        || btn == fun_btns.Aess_Button) {
                    // Centred case: x = button centre minus half the window width. For example, a
                    // 100-wide button at x=200 and a 160-wide window give x = 250 - 80 = 170.
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], (FuncSubPopup_layout_box[ch].Width + 2) / 2 - 5, ArrowDirection.Down);
                    x = btnPoint.X + btnSize.Width / 2 - FuncSubPopupWindow[ch].Width / 2;
                    y = btnPoint.Y - FuncSubPopupWindow[ch].Height;
                }
                else if (btn == fun_btns.RFil_Button) {
                    // For this one layout pattern the window is left-aligned with the button and
                    // uses a fixed arrow offset, instead of being centred.
                    if (chParam[ch].RfilOption.LayoutPattern == 4) {
                        CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], 44, ArrowDirection.Up);
                        x = btnPoint.X + 1;
                        y = btnPoint.Y + btnSize.Height;
                    }
                    else {
                        CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], (FuncSubPopup_layout_box[ch].Width + 2) / 2 - 5, ArrowDirection.Up);
                        x = btnPoint.X + btnSize.Width / 2 - FuncSubPopupWindow[ch].Width / 2;
                        y = btnPoint.Y + btnSize.Height;
                    }
                } 
                else {
                    CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], (FuncSubPopup_layout_box[ch].Width + 2) / 2 - 5, ArrowDirection.Up);
                    x = btnPoint.X + btnSize.Width / 2 - FuncSubPopupWindow[ch].Width / 2;
                    y = btnPoint.Y + btnSize.Height;
                }

                // The window is attached to the top layer and brought to the front before it is
                // placed. The timer is stopped so that a countdown left from earlier cannot hide
                // the popup that just opened.
                topLayer.Controls.Add(FuncSubPopupWindow[ch]);
                FuncSubPopupWindow[ch].BringToFront();
                FuncSubPopupWindow[ch].Location = new Point(x, y);
                FuncSubPopup_local_Timer[ch].Stop();
                FuncSubPopupWindow[ch].StripFocusChildren();
            }
        }

        /// <summary>
        /// Hides the channel's callout. On a normal call it returns false when the open window
        /// already showed the given Content, so the caller can tell that the same button was
        /// pressed again. When the popup was closed or showed other content, it returns true.
        /// </summary>
        private bool CloseFuncSubPopup(int ch, KameBasicBox Content, bool wheel = false)
        {
            bool ret = true;
            if (wheel == false) {
                if (FuncSubPopupWindow[ch].Parent != null)   //表示->非表示
                {
                    if (Content != null && FuncSubPopup_layout_box[ch].Controls.Count > 0 && FuncSubPopup_layout_box[ch].Controls[0].Equals(Content)) {
                        ret = false;
                    }

                    FuncSubPopupWindow[ch].Parent = null;
                }
            }
            else {
                if (FuncSubPopupWindow[ch].Parent != null) {
                    if (Content != null) {
                        if (FuncSubPopup_layout_box[ch].Controls.Count > 0 && !FuncSubPopup_layout_box[ch].Controls[0].Equals(Content)) {
                            FuncSubPopupWindow[ch].Parent = null;
                        }
                    }
                    else {
                        FuncSubPopupWindow[ch].Parent = null;
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Recomputes which of four function buttons are enabled for a channel. It starts from a
        /// base state: the RF filter button is enabled unless the radio is of one type, and the
        /// repeater, encode/decode and tone buttons are disabled. The channel's select_mode then
        /// overrides this base. Modes not listed in the switch keep the base state.
        /// </summary>
        private void FuncPopupDispUpdate(int ch)
        {
            MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);
            fun_btns.RFil_Button.MyEnabled = modelParam.radio != RadioType.FT710;
            fun_btns.Rpt_Button.MyEnabled = fun_btns.EncDec_Button.MyEnabled = fun_btns.ToneFreq_Button.MyEnabled = false;
            switch (chParam[ch].select_mode)
            {
                case 4:
                case 5:
                    fun_btns.RFil_Button.MyEnabled = false;
                    break;
                case 6:
                case 7:
                    fun_btns.RFil_Button.MyEnabled = false;
                    fun_btns.Rpt_Button.MyEnabled = fun_btns.EncDec_Button.MyEnabled = fun_btns.ToneFreq_Button.MyEnabled = true;
                    break;
                case 10:
                case 11:
                    fun_btns.Rpt_Button.MyEnabled = fun_btns.EncDec_Button.MyEnabled = fun_btns.ToneFreq_Button.MyEnabled = true;
                    break;
            }


            // For the two radio types tested here, when split is on without TXW, channel 0's
            // repeater, encode/decode and tone buttons follow channel 1's mode instead of channel
            // 0's.
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                //送信側
                if (ch == 0 && _SplitTxwState.IsSplit && !_SplitTxwState.IsTxw) {
                    switch (chParam[1].select_mode) {
                        case 6:
                        case 7: 
                        case 10:
                        case 11:
                            fun_btns.Rpt_Button.MyEnabled = fun_btns.EncDec_Button.MyEnabled = fun_btns.ToneFreq_Button.MyEnabled = true;
                            break;
                        default:
                            fun_btns.Rpt_Button.MyEnabled = fun_btns.EncDec_Button.MyEnabled = fun_btns.ToneFreq_Button.MyEnabled = false;
                            break;
                    }
                }
            }
            // All four buttons are redrawn, because MyEnabled alone does not repaint them.
            fun_btns.RFil_Button.DoDraw();
            fun_btns.Rpt_Button.DoDraw();
            fun_btns.EncDec_Button.DoDraw();
            fun_btns.ToneFreq_Button.DoDraw();
        }

        /// <summary>
        /// Reacts to a change of mode. It records the four enable flags, recomputes them through
        /// FuncPopupDispUpdate, and compares the two sets. If the open sub-popup shows content
        /// whose own button changed state, the window is detached and its timer stopped.
        /// </summary>
        private void chgPopup_FuncPopup(int ch)
        {
            MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);
            bool rfil_ena = fun_btns.RFil_Button.MyEnabled;
            bool rpt_ena = fun_btns.Rpt_Button.MyEnabled;
            bool encdec_ena = fun_btns.EncDec_Button.MyEnabled;
            bool tone_ena = fun_btns.ToneFreq_Button.MyEnabled;

            // The MIC EQ state depends on the transmitting channel's mode, so it is refreshed on
            // every mode change, on both channels.
            FuncPopupMicEqDisp();
            FuncPopupDispUpdate(ch);

            //サブウィンドウが表示中の場合
            if (FuncSubPopupWindow[ch].Parent != null)
            {
                bool mod_flg = false;
                // Reached only while the window is shown, which implies ShowFuncSubPopup has
                // already put a content into the layout box.
                Control control = FuncSubPopup_layout_box[ch].Controls[0];
                if (control.Equals(FuncSubPopup[ch].RFilContent))
                {
                    if (rfil_ena != fun_btns.RFil_Button.MyEnabled) {
                        mod_flg = true;
                    }
                }
                else if (control.Equals(FuncSubPopup[ch].RptContent))
                {
                    if (rpt_ena != fun_btns.Rpt_Button.MyEnabled)
                    {
                        mod_flg = true;
                    }
                }
                else if (control.Equals(FuncSubPopup[ch].EncDecContent))
                {
                    if (encdec_ena != fun_btns.EncDec_Button.MyEnabled)
                    {
                        mod_flg = true;
                    }
                }
                else if (control.Equals(FuncSubPopup[ch].ToneFreqContent))
                {
                    if (tone_ena != fun_btns.ToneFreq_Button.MyEnabled)
                    {
                        mod_flg = true;
                    }
                }

                //表示中ボタンの有効状態が変わった時に表示を閉じる
                if (mod_flg) {
                    FuncSubPopupWindow[ch].Parent = null;
                    FuncSubPopup_local_Timer[ch].Stop();
                }
            }
        }

        /// <summary>
        /// Sets whether the RF power button is usable, using flg for the channel's
        /// transmit-function state. When flg turns off while the RF power content is open, that
        /// window is closed first and its timer stopped.
        /// </summary>
        private void chgFuncTX_FuncPopup(int ch, bool flg) {
            MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);

            //サブウィンドウが表示中の場合
            if (!flg && FuncSubPopupWindow[ch].Parent != null) {
                Control control = FuncSubPopup_layout_box[ch].Controls[0];
                if (control.Equals(FuncSubPopup[ch].RfPowerContent)) {
                    FuncSubPopupWindow[ch].Parent = null;
                    FuncSubPopup_local_Timer[ch].Stop();
                }
            }
            fun_btns.RfPower_Button.MyEnabled = flg;
            fun_btns.RfPower_Button.DoDraw();

            FuncPopupMicEqDisp();
        }

        /// <summary>
        /// Enables or disables the MIC EQ button on both channels together. The transmitting
        /// channel is found from is_function_tx, checking channel 0 first and falling back to
        /// channel 0 when neither channel is marked. The button is enabled when that channel's mode
        /// is 0, 1 or in 4 to 7. For example, mode 5 gives true and mode 10 gives false.
        /// </summary>
        private void FuncPopupMicEqDisp()
        {
            bool mic_eq_flg = false;
            int mic_num = 0;
            //送信側を調査
            if (chParam[0].is_function_tx) {
                mic_num = 0;
            }
            else if (chParam[1].is_function_tx) {
                mic_num = 1;
            }
            int mode = chParam[mic_num].select_mode;
            if (mode == 0 || mode == 1
                    || (mode >= 4 && mode <= 7)) {
                mic_eq_flg = true;
            }

            Console.WriteLine("FuncPopupMicEqDisp={0}", mic_eq_flg);
            ButtonStore.GetFuncButtons(0).MicEq_Button.MyEnabled = ButtonStore.GetFuncButtons(1).MicEq_Button.MyEnabled = mic_eq_flg;

            ButtonStore.GetFuncButtons(0).MicEq_Button.DoDraw();
            ButtonStore.GetFuncButtons(1).MicEq_Button.DoDraw();
        }

        /// <summary>
        /// Mirrors an incoming MIC EQ on/off report onto both channels' MIC EQ buttons. It shows
        /// "ON" or "OFF" as their value text. Reports with MicEq of 0 or less leave the buttons
        /// untouched.
        /// </summary>
        private void ChangeProc_FuncSubPopup(CatDataProc cat_proc)
        {
            //パラメータメニューの表示も変更
            Y6RValButton tx0_ctrl_but = ButtonStore.GetFuncButtons(0).MicEq_Button;
            Y6RValButton tx1_ctrl_but = ButtonStore.GetFuncButtons(1).MicEq_Button;
            if (cat_proc.MicEq > 0) {
                tx0_ctrl_but.ON = tx1_ctrl_but.ON = cat_proc.On != 0;
                tx0_ctrl_but.ValueText = tx1_ctrl_but.ValueText = (tx0_ctrl_but.ON ? "ON" : "OFF");
            }
        }

        /// <summary>
        /// Refreshes the function popup for the channel named in a mode report. The channel is the
        /// Sub value modulo 2, so 3 maps to channel 1. Reports whose mode is not in
        /// ModeConverter.Table, where FindIndex returns a negative value, are ignored.
        /// </summary>
        private void ChangeMode_FuncSubPopup(CatDataMode cat_md)
        {
            int mode = ModeConverter.Table.FindIndex(cat_md.Mode);
            if (mode >= 0)
            {
                int ch = cat_md.Sub % 2;
                chgPopup_FuncPopup(ch);
            }
        }
        #endregion

        #region FUNCTION MEMORY CHANNEL
        /// <summary>
        /// Updates both the group and the memory-channel value texts on the channel's buttons,
        /// using strings built by GetGroupStr and GetMemoryChannelStr.
        /// </summary>
        private void SetFunctionMemoryChannel(int ch)
        {
            SetGroupNo(ch, isGroup, GetGroupStr(ch));
            SetMemoryChannelNo(ch, GetMemoryChannelStr(ch));
        }

        /// <summary>
        /// Only the value text is set; the isGroup argument is not read here.
        /// </summary>
        private void SetGroupNo(int ch, bool isGroup, string str)
        {
            MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);
            fun_btns.Group_Button.ValueText = str;
        }

        /// <summary>
        /// Sets the memory-channel text for channels 0 and 1 from each channel's last remembered
        /// memory-channel item.
        /// </summary>
        private void InitMemoryChannel()
        {
            for (int ch = 0; ch < 2; ch++)
            {
                SetMemoryChannelNo(ch, GetMemoryChannelStr(lastMChItem[ch]));
            }
        }

        private void SetMemoryChannelNo(int ch, string str)
        {
            MyFuncButtons fun_btns = ButtonStore.GetFuncButtons(ch);
            fun_btns.MemCh_Button.ValueText = str;
        }
        #endregion


        #region SLIDER FUNCTION

        /// <summary>
        /// Connects one channel's gain, RF gain and squelch sliders and the speaker button to
        /// chParam, Audio_Volume and outgoing CAT write requests.
        /// </summary>
        private void setup_GainSlider(int ch)
        {
            //GAIN
            ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.CurrentChanged = (so, cur) =>
            {
                // Moving the gain slider always unmutes. The slider value indexes _volumeList, so
                // its range must stay within that list's bounds.
                chParam[ch].gain_mute = false;
                chParam[ch].gain_volume = cur;
                Audio_Volume[ch] = (float)_volumeList[cur];
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(cur, false);
                speakerIconChange(ch, cur, false);
            };

            //GAIN ON/OFF BUTTON
            Y6ImageListButton volume_btn = ButtonStore.GetVolumeButtons(ch).GainSpeaker_Button;
            SetupMouseDownBeep(volume_btn, Beep.Normal);
            // A press held for 500 ms counts as a long press, which fires PressTimerTickEvent.
            volume_btn.Interval = 500;
            volume_btn.LongPressEnable = true;
            volume_btn.ClickMaskAfterLongPress = true;
            volume_btn.PressTimerTickEvent = so =>
            {
                // Long press: sets mute and stores a zero level, moves the slider to 0 and redraws
                // it, silences the output and plays a notify beep. Because gain_volume is now 0, a
                // later unmute click restores _volumeList[0] rather than the earlier level.
                Y6ImageListButton sv_btn = so as Y6ImageListButton;
                sv_btn.StopTimer();
                chParam[ch].gain_mute = true;
                chParam[ch].gain_volume = 0;
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.Current = 0;
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.DoDraw();
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(chParam[ch].gain_volume, chParam[ch].gain_mute);
                speakerIconChange(ch, chParam[ch].gain_volume, chParam[ch].gain_mute);
                Audio_Volume[ch] = 0;
                PlaySoundAsync(Beep.Notify);
            };
            volume_btn.MouseClick += (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6ImageListButton sv_btn = so as Y6ImageListButton;
                // A left click toggles mute and leaves gain_volume unchanged, so unmuting restores
                // the level the slider last held.
                chParam[ch].gain_mute = !chParam[ch].gain_mute;
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(chParam[ch].gain_volume, chParam[ch].gain_mute);
                speakerIconChange(ch, chParam[ch].gain_volume, chParam[ch].gain_mute);
                if (chParam[ch].gain_mute)
                {
                    Audio_Volume[ch] = 0;
                }
                else
                {
                    Audio_Volume[ch] = (float)_volumeList[chParam[ch].gain_volume];
                }
            };

            //RFSQL
            Y6ImageListButton rfsql_btn = ButtonStore.GetVolumeButtons(ch).RFSQL_Button;
            // The slider value is shown as cur + 1 and scaled from 0 to 99 onto the 0 to 255 range
            // of the RF gain request. For example, 99 maps to 255, 50 maps to round(128.79) = 129,
            // and 0 maps to 0.
            ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RfSlider.CurrentChanged = (so, cur) =>
            {
                //制御情報表示
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RflLevel = cur + 1;
                int rfgain = (int)Math.Round(cur * 255.0 / 99.0);
                _catWriteParam.Request(CatDataRfGain.CreateVal(ch, rfgain));
            };
            // The squelch value is sent unchanged as a CAT write request and shown as is.
            ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.SqlSlider.CurrentChanged = (so, cur) =>
            {
                //制御情報表示
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.Sql = cur;
                _catWriteParam.Request(CatDataSql.CreateVal(ch, cur));
            };
        }

        //スピーカーBMPの変更
        private void speakerIconChange(int ch, int vol, bool mute)
        {
            Y6ImageListButton sv = ButtonStore.GetVolumeButtons(ch).GainSpeaker_Button;
            if (mute)
            {
                sv.ImageIndex = 4;
            }
            else if (vol > 65)
            {
                sv.ImageIndex = 0;
            }
            else if (vol > 32)
            {
                sv.ImageIndex = 1;
            }
            else if (vol > 0)
            {
                sv.ImageIndex = 2;
            }
            else
            {
                sv.ImageIndex = 3;
            }
            sv.DoDraw();
        }
        #endregion

        #region LAYOUT POPUP WIDGET

        /// <summary>
        /// Builds the layout-picker callout and connects the layout menu button to it. Up to six
        /// layout buttons are placed in a 3 by 2 grid inside a 103 by 58 box. A 500 ms timer closes
        /// the callout once the pointer has left it. Losing focus and pressing Escape also close
        /// it. The 1 ms finish timer is created here for LayoutChangePrepare.
        /// </summary>
        private void setup_LayoutPopup()
        {
            _LayoutFinishTimer = new Timer(){ Interval=1 };
            _LayoutFinishTimer.Tick += LayoutFinishTimer_Tick;

            MyLayoutPopupButtons lo_btns = ButtonStore.GetMyLayoutPopupButtons();
            Y6EnaButton[] LayoutPopup_buttons = ButtonStore.GetMyLayoutPopupButtons().Layout_Buttons;
            KamePanel LayoutPopup_split = ButtonStore.GetMyLayoutPopupButtons().Layout_Split;
            // Makes the layout buttons act as a radio group. The clicked button is turned on and
            // all others are turned off. The layout change runs only for the clicked button's
            // index, with the snapshot prepared first.
            MouseEventHandler mouseClick = (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6EnaButton btn = so as Y6EnaButton;
                btn.ON = true;
                for (int i = 0; i < LayoutPopup_buttons.Length; i++)
                {
                    Y6EnaButton otherBtn = LayoutPopup_buttons[i];
                    if (!btn.Equals(otherBtn))
                    {
                        otherBtn.ON = false;
                    }
                    else
                    {
                        LayoutChangePrepare();
                        LayoutButton_Selected(i);
                    }
                }
            };
            Timer local_Timer = new System.Windows.Forms.Timer();
            local_Timer = new System.Windows.Forms.Timer();
            local_Timer.Interval = 500;
            EventHandler enter_handler = (so, ea) =>
            {
                local_Timer.Stop();
            };
            EventHandler leave_handler = (so, ea) =>
            {
                local_Timer.Stop();
                local_Timer.Start();
            };
            KameBasicBox layout_box = new KameBasicBox("layout_box");
            layout_box.BackColor = ColorStore.AreaGray204;
            layout_box.Size = new Size(103, 58);
            Point new_location = new Point(4, 4);
            // Buttons are spaced 33 px apart, starting at (4,4) and (4,32). Indexes 0 to 2 go to
            // (4,4), (37,4) and (70,4). Indexes 3 to 5 go to (4,32), (37,32) and (70,32). Any
            // button past index 5 is not added.
            for (int j = 0; j < LayoutPopup_buttons.Length; j++)
            {
                if (j < 3)
                {
                    Y6EnaButton btn = LayoutPopup_buttons[j];
                    btn.Location = new_location;
                    btn.DoDraw();
                    layout_box.Controls.Add(btn);
                    new_location.Offset(33, 0);
                    btn.MouseClick += mouseClick;
                    btn.MouseEnter += enter_handler;
                    btn.MouseLeave += leave_handler;
                }
                else if (3 <= j && j < 6)
                {
                    if (j == 3)
                    {
                        new_location = new Point(4, 32);
                    }
                    Y6EnaButton btn = LayoutPopup_buttons[j];
                    btn.Location = new_location;
                    btn.DoDraw();
                    layout_box.Controls.Add(btn);
                    new_location.Offset(33, 0);
                    btn.MouseClick += mouseClick;
                    btn.MouseEnter += enter_handler;
                    btn.MouseLeave += leave_handler;
                }
            }
            layout_box.MouseEnter += enter_handler;
            layout_box.MouseLeave += leave_handler;

            KameBasicBox calloutWindow = CalloutHelper.GenNew(layout_box, AppLayoutMenuButton.Width / 2 - 5, ArrowDirection.Up);
            LayoutPopupWindow = calloutWindow;

            local_Timer.Tick += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            // Every close path ends by clearing Parent. This handler therefore restores the menu
            // button's AllowFocus and stops the hide timer whenever the callout closes, however it
            // was closed.
            calloutWindow.ParentChanged += (so, ea) =>
            {
                if (calloutWindow.Parent == null) {
                    AppLayoutMenuButton.AllowFocus = true;
                    local_Timer.Stop();
                }
            };

            calloutWindow.LostFocus += (so, ea) =>
            {
                calloutWindow.Parent = null;
            };

            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            };

            //クリックしたままだと両方表示にする
            bool press_flg = false;
            // Holding the menu button for 300 ms splits the view evenly and enlarges both
            // channels' scopes instead of opening the callout. press_flg records that this
            // happened, so that the following MouseUp is ignored.
            Timer pressTimer = new System.Windows.Forms.Timer();
            pressTimer.Enabled = false;
            pressTimer.Interval = 300;
            pressTimer.Tick += (so, ea) =>
            {
               //表示させる
               if (_WindowLayout == WindowLayout.UpDown) {
                    _SplitterPosRate = 0.5;
               }
               else {
                   _SplitterPosRate = 0.5;
                   _SplitterPosRate_h = 0.46;
               }
               //Splitterの移動
               Splitter_PosRefresh();

               //スコープの表示最大化
               ChWindow_G2_3[0].ChScope_AF_Frame.Height = 180;
               ChWindow_G2_3[1].ChScope_AF_Frame.Height = 180;

               SetScope2D_Height(0, 1);
               SetScope2D_Height(1, 1);
               press_flg = true;
               pressTimer.Stop();
            };
            // The press-and-hold behaviour and this callout toggle apply to one radio type only;
            // other types return at once.
            AppLayoutMenuButton.MouseUp += (so, ea) =>
            {
                if (modelParam.radio != RadioType.FTDX3000) {
                    return;
                }

                Y6EnaButton btn = so as Y6EnaButton;
                pressTimer.Stop();      //長押し解除
                if (press_flg) return;

                // AllowFocus is false only while the callout is open, so a click at that time
                // closes the callout instead of reopening it.
                if (!btn.AllowFocus)
                {
                    calloutWindow.Parent = null;
                }
                else
                {
                    if (ea.Button != MouseButtons.Left) return;
                    
                    Console.WriteLine("AppLayoutMenuButton_MouseDown");
                    if (calloutWindow.Parent == null)
                    {
                        KamePanel topLayer = TopLevel_Ground.GetTopLevelLayer();
                        Point topPoint = topLayer.PointToScreen(Point.Empty);
                        Point btnPoint = btn.PointToScreen(new Point(-topPoint.X, -topPoint.Y));
                        Size btnSize = btn.Size;
                        // The callout is added to the form, brought to the front, registered as
                        // the active popup and given focus, so that LostFocus and Escape can close
                        // it.
                        this.Controls.Add(calloutWindow);
                        calloutWindow.BringToFront();
                        Global.ActivePopup = calloutWindow;
                        calloutWindow.Location = new Point(btnPoint.X - 5, btnPoint.Y + btnSize.Height);
                        calloutWindow.Focus();
                        // AllowFocus is cleared to mark the callout as open; the ParentChanged
                        // handler sets it back when the callout closes.
                        btn.AllowFocus = false;
                        local_Timer.Stop();
                    }
                }
            };

            AppLayoutMenuButton.MouseDown += (so, ea) =>
            {
                if (modelParam.radio != RadioType.FTDX3000)
                {
                    return;
                }

                // Each press clears press_flg and starts the hold timer. A release before 300 ms
                // stops the timer, so a short click opens the callout.
                press_flg = false;
                pressTimer.Start();
            };
        }

        /*
         Graphicsクラスによる描画であれば一番最初にPaintイベントが発生してから描画を始めているために
        以下のコードで問題なく解決できます。Y6各種コンポーネントも描画処理はGraphics経由なので以下のコードで解決できます。
        しかしDirectXなどを使った描画処理を行う場合は問題解決不能です。（もしできたらそれは今までの常識を破ります！）
        DirectXは描画処理が別になるので以下のコードでは解決できません。
         */
        private void LayoutChangePrepare()
        {
            Bitmap bmp = new Bitmap(TopLevel_Ground.Width, TopLevel_Ground.Height);
            TopLevel_Ground.DrawToBitmap(bmp, TopLevel_Ground.ClientRectangle);
            this.DoubleBuffered = true;
            this.BackgroundImage = bmp;
            TopLevel_Ground.Parent = null;
            _LayoutFinishTimer.Start();
        }

        /// <summary>
        /// Ends the masking. It stops the one-shot timer, attaches the top-level panel again, turns
        /// double buffering off, and clears and disposes the snapshot bitmap.
        /// </summary>
        private void LayoutFinishTimer_Tick(object sender, EventArgs e)
        {
            _LayoutFinishTimer.Stop();
            TopLevel_Ground.Parent = this;
            this.DoubleBuffered = false;
            Image bmp = this.BackgroundImage;
            this.BackgroundImage = null;
            if (bmp != null)
            {
                bmp.Dispose();
            }
        }

        /// <summary>
        /// Applies a layout by index without touching the picker buttons' ON states.
        /// </summary>
        private void LayoutSelected(int val)
        {
            LayoutButton_Selected(val);
        }

        //レイアウトボタン個別処理
        private void LayoutButton_Selected(int val)
        {
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                if (val == (int)BasicProp.LayoutPattern.Horizontal) {
                    val = (int)BasicProp.LayoutPattern.Portrait;
                }
                SetCh_WindowLayout(0);
            }
            if (modelParam.radio == RadioType.FTDX3000 && SingleLayoutPopupWindow != null) {
                SingleLayoutPopupWindow.Parent = null;
            }
            if (modelParam.radio != RadioType.FTDX3000) {
                if (LayoutPopupWindow != null) {
                    LayoutPopupWindow.Parent = null;
                }
            }

            // The stored index is the value after any remapping, not necessarily the one passed
            // in.
            _PanelLayout = val;
            WindowLayout winLayout = WindowLayout.UpDown;
            OpeLayout opeLayout = OpeLayout.Right;
            switch (val)
            {
                case (int)BasicProp.LayoutPattern.Standard:
                    winLayout = WindowLayout.UpDown;
                    opeLayout = OpeLayout.Left;
                    break;
                case (int)BasicProp.LayoutPattern.Portrait:
                    winLayout = WindowLayout.UpDown;
                    opeLayout = OpeLayout.Non;
                    break;
                case (int)BasicProp.LayoutPattern.Portrait_R:
                    winLayout = WindowLayout.UpDown;
                    opeLayout = OpeLayout.Right;
                    break;
                case (int)BasicProp.LayoutPattern.Vertical:
                    winLayout = WindowLayout.LeftRight;
                    opeLayout = OpeLayout.Top;
                    break;
                case (int)BasicProp.LayoutPattern.Horizontal:
                    winLayout = WindowLayout.LeftRight;
                    opeLayout = OpeLayout.Non;
                    break;
                case (int)BasicProp.LayoutPattern.Horizontal_R:
                    winLayout = WindowLayout.LeftRight;
                    opeLayout = OpeLayout.Bottom;
                    break;
                case (int)BasicProp.LayoutPattern.Portrait_ONLY:
                    winLayout = WindowLayout.UpDown;
                    opeLayout = OpeLayout.Only;
                    break;
                case (int)BasicProp.LayoutPattern.Horizontal_ONLY:
                    winLayout = WindowLayout.LeftRight;
                    opeLayout = OpeLayout.Only;
                    break;
            }

            Change_WindowLayout(winLayout, opeLayout);

            // The single-channel layout is then reapplied, using the primary layout channel when
            // mono layout is off and the mono channel when it is on.
            if (_MonoLayout == false) {
                Change_Mono_WindowLayout(_LayoutPrimaryCh, _MonoLayout, modelParam.radio != RadioType.FTDX3000);
            }
            else {
                Change_Mono_WindowLayout(_MonoCh, _MonoLayout, modelParam.radio != RadioType.FTDX3000);
            }
        }

        /// <summary>
        /// Marks the picker button at index val as on and all others as off, without applying any
        /// layout. val must be a valid index into Layout_Buttons.
        /// </summary>
        private void SetLayoutButton(int val)
        {
            MyLayoutPopupButtons lo_btns = ButtonStore.GetMyLayoutPopupButtons();
            Y6EnaButton btn = lo_btns.Layout_Buttons[val];
            for (int i = 0; i < lo_btns.Layout_Buttons.Length; i++)
            {
                Y6EnaButton otherBtn = lo_btns.Layout_Buttons[i];
                if (otherBtn != btn)
                {
                    otherBtn.ON = false;
                }
                else
                {
                    btn.ON = true;
                }
            }
        }
        #endregion

    }
}
