/*
 * Connects the main form's tool-bar, receive/transmit, VCT and VOX controls to outgoing CatData
 * requests, and redraws them from incoming CatData replies. The setup methods attach mouse
 * handlers that send a request through _catWriteParam, mostly without touching the control. The
 * matching Change methods later set button states and the chParam entries of both channels from
 * the reply. For RadioType.FT710, tuning runs a polling loop: a reply that reports tuning shows a
 * popup and starts blinking, a 500 ms timer asks again, and a 3000 ms timer clears the display if
 * no answer comes. The VOX popup keeps slider positions, value images and the function popups'
 * value texts in step, using Local setters for replies and Remote setters that also send.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Net.Sockets;

namespace ZalsaRen
{
    internal partial class frmTopMain : Form
    {
        #region TuneClick tune
        /// <summary>
        /// Every += here adds another handler, so calling this more than once would send each
        /// request more than once per press.
        /// </summary>
        void setup_TUNE_etc()
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons();

            // While a tune is reported, polling asks the radio again after 500 ms. The 3000 ms
            // timeout clears the tune display when no reply arrives in that window. Both timers
            // start stopped; ChangeRadioInfoV2_Tune and the polling tick start them.
            Tune_PollingTimer.Interval = 500;
            Tune_RcvTimeoutTimer.Interval = 3000;
            Tune_PollingTimer.Tick += Tune_PollingTimer_Tick;
            Tune_RcvTimeoutTimer.Tick += Tune_RecvTimeoutTimer_Tick;
            Tune_PollingTimer.Stop();
            Tune_RcvTimeoutTimer.Stop();

            setup_tunePopup();

            SetupMouseDownBeep(appbtn.TUNE_Button, Beep.Normal);
            SetupMouseDownBeep(appbtn.VOX_Button, Beep.Normal);
            SetupMouseDownBeep(appbtn.MICGAIN_Button, Beep.Normal);
            SetupMouseDownBeep(appbtn.MONI_Button, Beep.Normal);
            _BlinkTimer300.Tick += Tune_BlinkTimer_Tick;

            // A left click asks for the opposite of the shown state: 0 when ON, 1 when off. The
            // button is not changed here; ChangeTune sets ON from the radio's reply.
            appbtn.TUNE_Button.MouseClick += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6Button o = so as Y6Button;
                _catWriteParam.Request(CatDataTune.CreateVal(o.ON ? 0 : 1));

                // For these two radio types ResetQmbSelectMode gets channel 0 only. Every other
                // type gets both channels. The MONI handler repeats the same split.
                if (modelParam.radio == RadioType.FTDX10 
                    || modelParam.radio == RadioType.FT710)
                    ResetQmbSelectMode(0);
                else
                {
                    ResetQmbSelectMode(0);
                    ResetQmbSelectMode(1);
                }
            };
            // Holding the button for 500 ms fires PressTimerTickEvent, and the click that follows
            // the release is masked.
            appbtn.TUNE_Button.LongPressEnable = true;
            appbtn.TUNE_Button.Interval = 500;
            appbtn.TUNE_Button.ClickMaskAfterLongPress = true;
            // Stopping the button's timer makes the long press fire once per hold. FT710 gets
            // value 3 plus an immediate information read, and the reply to that read starts the
            // tune polling in ChangeRadioInfoV2_Tune. Other types get value 2 and no follow-up
            // read.
            appbtn.TUNE_Button.PressTimerTickEvent = (APaintCtrl so) =>
            {
                Y6Button o = so as Y6Button;
                o.StopTimer();
                Console.WriteLine("TUNE_Button Long");
                if (modelParam.radio != RadioType.FT710)
                    _catWriteParam.Request(CatDataTune.CreateVal(2));
                else
                {
                    _catWriteParam.Request(CatDataTune.CreateVal(3));
                    _catWriteParam.Request(CatDataRadioInformationV2.CreateRead(0));
                }
                PlaySoundAsync(Beep.Notify);
            };

            // VOX, MICGAIN and MONI toggle on MouseDown. Each sends the negation of its current ON
            // state: 1 when off, 0 when on. Their ON states change only when replies reach
            // ChangeVox, ChangeProc and ChangeMoni.
            appbtn.VOX_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6Button o = so as Y6Button;
                _catWriteParam.Request(CatDataVox.CreateVal(o.ON ? 0 : 1));
            };
            appbtn.MICGAIN_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6Button o = so as Y6Button;
                _catWriteParam.Request(CatDataProc.CreateVal(0, o.ON ? 0 : 1));
            };
            // BKIN and SPOT only play the error beep on a left press and send nothing. Their
            // states therefore come only from ChangeBkin and ChangeSpot.
            appbtn.BKIN_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                PlaySoundAsync(Beep.Error);
            };
            appbtn.MONI_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Y6Button o = so as Y6Button;
                _catWriteParam.Request(CatDataMonitorLevel.CreateVal(0, o.ON ? 0 : 1));
                if (modelParam.radio == RadioType.FTDX10 
                    || modelParam.radio == RadioType.FT710)
                    ResetQmbSelectMode(0);
                else
                {
                    ResetQmbSelectMode(0);
                    ResetQmbSelectMode(1);
                }
            };
            appbtn.SPOT_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                PlaySoundAsync(Beep.Error);
            };
        }

        /// <summary>
        /// Runs on each tick of the shared 300 ms blink timer while it is enabled. It marks the
        /// TUNE button active and copies the current _Blink_300ms phase onto it.
        /// </summary>
        void Tune_BlinkTimer_Tick(object sender, EventArgs e)
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons();
            appbtn.TUNE_Button.ACT = true;
            appbtn.TUNE_Button.BLINK = _Blink_300ms;
            appbtn.TUNE_Button.DoDraw();
        }

        /// <summary>
        /// The timer is one-shot and stops itself. For FT710 it requests radio information again
        /// and arms the 3000 ms timeout; for other types nothing is requested and the loop ends
        /// here. ChangeRadioInfoV2_Tune handles the reply: it stops the timeout and restarts
        /// polling while Tune stays nonzero.
        /// </summary>
        void Tune_PollingTimer_Tick(object sender, EventArgs e)
        {
            Tune_PollingTimer.Stop();
            if (modelParam.radio == RadioType.FT710)
            {
                _catWriteParam.Request(CatDataRadioInformationV2.CreateRead(0));
                Tune_RcvTimeoutTimer.Start();
            }
        }

        /// <summary>
        /// Reached only when no information reply came within 3000 ms of a polling read. It clears
        /// the tune display exactly as a Tune 0 reply does, so blinking ends even if the radio
        /// stops answering. Detaching the callout hides the popup.
        /// </summary>
        void Tune_RecvTimeoutTimer_Tick(object sender, EventArgs e)
        {
            Tune_RcvTimeoutTimer.Stop();
            Stop_BlinkTimer300(BLINKTIM_TUNE);
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); 
            appbtn.TUNE_Button.ACT = false;
            appbtn.TUNE_Button.BLINK = false;
            appbtn.TUNE_Button.DoDraw();
            TunePopup_calloutWindow.Parent = null;
        }

        /// <summary>
        /// Any nonzero Tuner counts as on, and both channels store the same Tuner value, 1 or 0.
        /// </summary>
        void ChangeTune(CatDataTune cat_tune)
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.TUNE_Button.ON = cat_tune.Tuner != 0;
            chParam[0].Tuner = chParam[1].Tuner = appbtn.TUNE_Button.ON ? 1 : 0;
        }
        void ChangeVox(CatDataVox cat_vox)
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.VOX_Button.ON = cat_vox.On != 0;
        } 
        /// <summary>
        /// Replies with MicEq other than 0 are ignored here. Otherwise the processor flag is stored
        /// for both channels and the MICGAIN button is refreshed from it.
        /// </summary>
        void ChangeProc(CatDataProc cat_proc)
        {
            if (cat_proc.MicEq == 0)
            {
                chParam[0].proc = chParam[1].proc = cat_proc.On;
                UpdateMicGainProc();
            }
        }
        void ChangeBkin(CatDataBreakIn cat_bkin)
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.BKIN_Button.ON = cat_bkin.On != 0;
            chParam[0].bkin = chParam[1].bkin = appbtn.BKIN_Button.ON ? 1 : 0;
        }
        /// <summary>
        /// Only Mode 0 replies drive the MONI button, matching the Mode 0 the handler sends. Any
        /// nonzero Number counts as on.
        /// </summary>
        void ChangeMoni(CatDataMonitorLevel cat_moni)
        {
            if (cat_moni.Mode == 0)
            {
                AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.MONI_Button.ON = cat_moni.Number != 0;
                chParam[0].moni = chParam[1].moni = appbtn.MONI_Button.ON ? 1 : 0;
            }
        }
        void ChangeSpot(CatDataCwSpot cat_spot)
        {
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.SPOT_Button.ON = cat_spot.On != 0;
        } 
        void ChangeSync(CatDataSync cat_sync)
        {
            // The same reply sets both the button and _SyncOn.
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons(); appbtn.SYNC_Button.ON = _SyncOn = cat_sync.On != 0;
        }

        /// <summary>
        /// MICGAIN shows on when either channel reports the processor on. The button is invalidated
        /// only when that state actually changes, so repeated identical replies cause no repaint.
        /// </summary>
        void UpdateMicGainProc()
        {
            bool mic_on_sound = chParam[0].IsProcOn || chParam[1].IsProcOn;
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons();
            if (appbtn.MICGAIN_Button.ON != mic_on_sound)
            {
                appbtn.MICGAIN_Button.ON = mic_on_sound;
                appbtn.MICGAIN_Button.Invalidate();
            }
        }

        /// <summary>
        /// Each reply first stops the pending timeout, so an answer within 3000 ms keeps the
        /// timeout tick from clearing the display. A nonzero Tune shows the popup, starts blinking
        /// and schedules the next poll. Zero ends the loop by hiding the popup and clearing the
        /// blink and active flags.
        /// </summary>
        void ChangeRadioInfoV2_Tune(CatDataRadioInformationV2 cat_rinfo)
        {
            Tune_RcvTimeoutTimer.Stop();
            AppToolButtonsClass appbtn = ButtonStore.GetAppToolButtons();

            if (cat_rinfo.Tune != 0)
            {
                ShowTunePopup(appbtn.TUNE_Button, TunePopup_calloutWindow, tunepopup_timer);
                Start_BlinkTimer300(BLINKTIM_TUNE);

                Tune_PollingTimer.Start();
            }
            else
            {
                TunePopup_calloutWindow.Parent = null;
                Stop_BlinkTimer300(BLINKTIM_TUNE);
                appbtn.TUNE_Button.ACT = false;
                appbtn.TUNE_Button.BLINK = false;
                appbtn.TUNE_Button.DoDraw();
            }
        }
        #endregion


        #region RX TX and so on
        void setup_RXTX()
        {
            setup_RX(0);
            setup_RX(1);
            setup_TX();
        }

        /// <summary>
        /// Each channel starts muted, with its RX button off and the smoke overlay shown. This
        /// lasts until ChangeRX or a local toggle changes it.
        /// </summary>
        void setup_RX(int ch)
        {
            ButtonStore.GetChButtons(ch).RX_Button.ON = false;
            chParam[ch].rx_mute = true;
            ChWindow_G2_3[ch].ChOpeWindow_G1.SetSmokeRX(chParam[ch].rx_mute);
            SetupMouseDownBeep(ButtonStore.GetChButtons(ch).RX_Button, Beep.Normal);

            // Both mute flags go into one request, so the other channel keeps its current state.
            // Example: for ch 1 with main unmuted and sub muted, the request carries main 0 and
            // sub 0. For the two listed radio types the local state is flipped and redrawn at
            // once; for other types the display waits for ChangeRX.
            ButtonStore.GetChButtons(ch).RX_Button.MouseDown += (object so, System.Windows.Forms.MouseEventArgs ea) =>
            {
                if (ea.Button != System.Windows.Forms.MouseButtons.Left) return;
                bool rx_m = chParam[0].rx_mute;
                bool rx_s = chParam[1].rx_mute;
                if (ch == 0) rx_m = !rx_m; else rx_s = !rx_s;
                byte[] cv = CatDataFuncRx.CreateVal(rx_m ? 1 : 0, rx_s ? 1 : 0);
                _catWriteParam.Request(cv);

                if (modelParam.radio == RadioType.FTDX10 
                    || modelParam.radio == RadioType.FT710)
                {
                    chParam[ch].rx_mute = !chParam[ch].rx_mute;
                    UpdateRxMuteState(ch, !chParam[ch].rx_mute);
                }
            };
        }

        /// <summary>
        /// rxon is the opposite of mute. The smoke overlay changes only while _RemoteRunning is
        /// set. It shows only when the channel is muted and neither channel is transmitting.
        /// </summary>
        void UpdateRxMuteState(int ch, bool rxon)
        {
            Y6TxRxButton btn = ButtonStore.GetChButtons(ch).RX_Button;
            btn.ON = rxon;
            btn.Invalidate();

            _Rx_Button_Mute[ch] = !rxon;
            if (_RemoteRunning)
            {
                ChWindow_G2_3[ch].ChOpeWindow_G1.SetSmokeRX(
                    _Rx_Button_Mute[ch] && !chParam[0].is_txon && !chParam[1].is_txon);
            }
        }

        /// <summary>
        /// A mute field equal to 1 means muted; any other value counts as receiving. The smoke rule
        /// is the same one UpdateRxMuteState uses, applied here without the _RemoteRunning check.
        /// </summary>
        void ChangeRX(CatDataFuncRx cat_rx)
        {
            Y6TxRxButton m_btn = ButtonStore.GetChButtons(0).RX_Button;
            Y6TxRxButton s_btn = ButtonStore.GetChButtons(1).RX_Button;
            chParam[0].rx_mute = cat_rx.MainMute == 1; chParam[1].rx_mute = cat_rx.SubMute == 1;
            m_btn.ON = !chParam[0].rx_mute; s_btn.ON = !chParam[1].rx_mute;
            _Rx_Button_Mute[0] = chParam[0].rx_mute; _Rx_Button_Mute[1] = chParam[1].rx_mute;
            ChWindow_G2_3[0].ChOpeWindow_G1.SetSmokeRX(chParam[0].rx_mute && !chParam[0].is_txon && !chParam[1].is_txon);
            ChWindow_G2_3[1].ChOpeWindow_G1.SetSmokeRX(chParam[1].rx_mute && !chParam[0].is_txon && !chParam[1].is_txon);
        }

        /// <summary>
        /// Each TX button asks the radio to make its channel the transmit function: 0 for the first
        /// channel, 1 for the second. The highlight comes later from ChangeFuncTX.
        /// </summary>
        void setup_TX()
        {
            SetupMouseDownBeep(ButtonStore.GetChButtons(0).TX_Button, Beep.Normal);
            SetupMouseDownBeep(ButtonStore.GetChButtons(1).TX_Button, Beep.Normal);

            ButtonStore.GetChButtons(0).TX_Button.MouseDown += (object so, 
                MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                _catWriteParam.Request(CatDataFuncTx.CreateVal(0));
            };

            ButtonStore.GetChButtons(1).TX_Button.MouseDown += (object so, 
                MouseEventArgs ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                _catWriteParam.Request(CatDataFuncTx.CreateVal(1));
            };
        }

        /// <summary>
        /// Val 0 selects the first channel and 1 the second. The flags, TX buttons and function
        /// popups are set as an exclusive pair. Any other value leaves them unchanged but still
        /// refreshes MICGAIN.
        /// </summary>
        void ChangeFuncTX(CatDataFuncTx cat_tx)
        {
            if (cat_tx.Val == 0)
            {
                chParam[0].is_function_tx = true;
                chParam[1].is_function_tx = false;
                ButtonStore.GetChButtons(0).TX_Button.ON = true;
                ButtonStore.GetChButtons(1).TX_Button.ON = false;
                chgFuncTX_FuncPopup(0, true);
                chgFuncTX_FuncPopup(1, false);
            }
            else if (cat_tx.Val == 1)
            {
                chParam[0].is_function_tx = false;
                chParam[1].is_function_tx = true;
                ButtonStore.GetChButtons(0).TX_Button.ON = false;
                ButtonStore.GetChButtons(1).TX_Button.ON = true;
                chgFuncTX_FuncPopup(0, false);
                chgFuncTX_FuncPopup(1, true);
            }
            UpdateMicGainProc();
        }
        #endregion


        #region VCT
        /// <summary>
        /// Shared by both channels. When false, plus and minus presses neither start nor stop the
        /// repeat timer, so only the single step sent on release goes out.
        /// </summary>
        public bool VCT_Plus_Minus_LongPressEnable { get; set; }

        void setup_VCT(int ch)
        {
            // Each channel starts at value 88 with VCT off; the real values arrive through
            // ChangeVCT.
            chParam[ch].vct = 88;
            chParam[ch].vct_on = false;
            Y6ActVariableButton vct_btn = ButtonStore.GetVctButtons(ch).VCTUNE_Button;
            SetupMouseDownBeep(vct_btn, Beep.Normal);

            // The long press fires after five meter-timer periods and sends mode 2 with step 0.
            vct_btn.Interval = METER_TIMER*5;
            vct_btn.LongPressEnable = true;
            vct_btn.ClickMaskAfterLongPress = true;
            vct_btn.PressTimerTickEvent = (APaintCtrl so) =>
            {
                Y6Button y = so as Y6Button; y.StopTimer();
                Console.WriteLine("VCTUNE LONG");
                _catWriteParam.Request(CatDataVct.CreateVal(ch, 2, 0));
                ResetQmbSelectMode(ch);
                PlaySoundAsync(Beep.Notify);
            };
            // A click sends mode 0 when the button shows on and mode 1 otherwise, both with step
            // 0.
            vct_btn.MouseClick += (object so, System.Windows.Forms.MouseEventArgs ea) =>
            {
                if (ea.Button != System.Windows.Forms.MouseButtons.Left) return;
                Y6Button y = so as Y6Button;
                if (y.ON)
                {
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 0, 0));
                    ResetQmbSelectMode(ch);
                }
                else
                {
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, 0));
                    ResetQmbSelectMode(ch);
                }
            };

            // There is one repeat timer per channel. Its Tag holds the channel number, so the
            // shared tick handler knows which channel to step.
            VCT_Plus_Minus_pressTimer[ch] = new System.Windows.Forms.Timer();
            VCT_Plus_Minus_pressTimer[ch].Enabled = false;
            VCT_Plus_Minus_pressTimer[ch].Tag = ch;
            VCT_Plus_Minus_pressTimer[ch].Interval = METER_TIMER;
            VCT_Plus_Minus_pressTimer[ch].Tick += VCT_Plus_Minus_pressTimer_Tick;

            VCT_Plus_Minus_LongPressEnable = true;

            MyVctSliderButtons sliderbtns = ButtonStore.GetVctSliderButtons(ch);
            // A press records the direction in _VCT_Plus_Minus_Pressed (1 for plus, 2 for minus)
            // and starts repeating. When capture is lost on release, the timer stops, the
            // direction is cleared and one final step is sent. A press shorter than one timer
            // period therefore sends a single +1 or -1; a hold sends one step per tick plus one on
            // release. The direction field is a single value shared by both channels.
            sliderbtns.plus_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (VCT_Plus_Minus_LongPressEnable)
                    VCT_Plus_Minus_StartTimer(ch);
                _VCT_Plus_Minus_Pressed = 1;
            };
            sliderbtns.plus_Button.MouseCaptureChanged += (object so, EventArgs ea) =>
            {
                if (VCT_Plus_Minus_LongPressEnable)
                    VCT_Plus_Minus_StopTimer(ch);
                _VCT_Plus_Minus_Pressed = 0;
                _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, 1));
                ResetQmbSelectMode(ch);
            };
            sliderbtns.minus_Button.MouseDown += (object so, MouseEventArgs ea) =>
            {
                if (VCT_Plus_Minus_LongPressEnable)
                    VCT_Plus_Minus_StartTimer(ch);
                _VCT_Plus_Minus_Pressed = 2;
            };
            sliderbtns.minus_Button.MouseCaptureChanged += (object so, EventArgs ea) =>
            {
                if (VCT_Plus_Minus_LongPressEnable)
                    VCT_Plus_Minus_StopTimer(ch);
                _VCT_Plus_Minus_Pressed = 0;
                _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, -1));
                ResetQmbSelectMode(ch);
            };

            VCTuneWindow vctune = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.VCTuneWnd;
            // A negative wheel delta steps down by 1. Any other delta, zero included, steps up by
            // 1.
            vctune.VCTuneSlider_G2.MouseWheel += (object so, MouseEventArgs ea) =>
            {
                if (ea.Delta<0)
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 
                        1, -1));
                else
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 
                        1, 1));

                ResetQmbSelectMode(ch);
            };
            // The second channel starts with its secondary indicator hidden on both the button and
            // the tune window.
            if (ch == 1) vctune.SecondVisible = vct_btn.SecondVisible = false;

            // Dragging sends a fixed step of 8 in the direction of travel, whatever the distance;
            // a zero difference takes the +8 branch. Example: moving from 88 to 90 sends +8, and
            // from 88 to 80 sends -8. ChangeVCT later sets Current from the reply.
            vctune.VCTuneSlider_G2.PreCurrentChanging = (object so, int cur, int last) =>
            {
                VCTuneSliderControl o = so as VCTuneSliderControl;
                if (cur - last < 0)
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, -8));
                else
                    _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, 8));
                ResetQmbSelectMode(ch);
            };
        }

        /// <summary>
        /// Runs every METER_TIMER while the repeat timer is enabled and sends one step for the
        /// channel in the timer's Tag. Once the direction has been cleared to 0, the timer stops
        /// itself.
        /// </summary>
        void VCT_Plus_Minus_pressTimer_Tick(object sender, EventArgs e)
        {
            System.Windows.Forms.Timer tim = sender as System.Windows.Forms.Timer;
            int ch = (int)tim.Tag;
            VCTuneWindow vctune = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.VCTuneWnd;
            if (_VCT_Plus_Minus_Pressed == 1)
            {
                _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, 1));
                ResetQmbSelectMode(ch);
            }
            else if (_VCT_Plus_Minus_Pressed == 2)
            {
                _catWriteParam.Request(CatDataVct.CreateVal(ch, 1, -1));
                ResetQmbSelectMode(ch);
            }
            else // == 0
            {
                VCT_Plus_Minus_StopTimer(ch);
            }
        }
        public void VCT_Plus_Minus_StartTimer(int ch)
        {
            VCT_Plus_Minus_pressTimer[ch].Enabled = true;
        }
        public void VCT_Plus_Minus_StopTimer(int ch)
        {
            VCT_Plus_Minus_pressTimer[ch].Enabled = false;
        }

        /// <summary>
        /// Sub is reduced modulo 2, so Sub 3 updates channel 1. VCT counts as active only when On
        /// and Mount are both 1. While it is inactive, the stored value is kept but the slider is
        /// disabled and plus and minus are greyed out. On the button the secondary indicator
        /// follows Mount alone; on the tune window it needs Mount and On.
        /// </summary>
        void ChangeVCT(CatDataVct cat_vct)
        {
            int ch = cat_vct.Sub % 2;
            Y6ActVariableButton vct_btn = ButtonStore.GetVctButtons(ch).VCTUNE_Button; 
            vct_btn.SecondVisible = cat_vct.Mount != 0;
            vct_btn.ON = cat_vct.On == 1;
            chParam[ch].vct_on = cat_vct.On == 1 && cat_vct.Mount == 1;
            if (chParam[ch].vct_on) chParam[ch].vct = cat_vct.Val;
            VCTuneWindow vctune = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.VCTuneWnd;
            vctune.SecondVisible = vct_btn.SecondVisible && cat_vct.On==1;
            vctune.VCTuneSlider_G2.Current = chParam[ch].vct;
            vctune.VCTuneSlider_G2.DIS = !chParam[ch].vct_on;
            Y6EnaButton plus_btn = ButtonStore.GetVctSliderButtons(ch).plus_Button;
            plus_btn.MyEnabled = chParam[ch].vct_on;
            plus_btn.DoDraw();
            Y6EnaButton minus_btn = ButtonStore.GetVctSliderButtons(ch).minus_Button;
            minus_btn.MyEnabled = chParam[ch].vct_on;
            minus_btn.DoDraw();
            vctune.VCTuneSlider_G2.DoDraw();
        }

        /// <summary>
        /// Shows or hides the VCT button and the tune window for both channels together.
        /// </summary>
        void VCT_Button_Visible(bool visible)
        {
            for (int i = 0; i < 2; ++i)
            {
                ButtonStore.GetVctButtons(i).VCTUNE_Button.PrimVisible = visible;
                ChWindow_G2_3[i].ChOpeWindow_G1.FilterArea_G4.VCTuneWnd.PrimVisible = visible;
            }
        }
        #endregion


        #region VOX button
        /// <summary>
        /// The callout is built once and attached to the top-level layer only while it is open.
        /// Setting Parent to null closes it, which LostFocus, Escape and the close button all do.
        /// </summary>
        void setup_VoxPopup()
        {
            VoxPopup = new VoxPopupWindow("VoxPopup");
            VoxPopup.MinimumSize = VoxPopup.Size;
            WellavioBasicBox calloutWindow = CalloutHelper.GenNew(VoxPopup, (VoxPopup.Width + 2)/2 - 5, ArrowDirection.Up);
            // Detaching the callout restores AllowFocus, so the next right press can open the
            // popup again.
            calloutWindow.ParentChanged += (object so, EventArgs ea) =>
            {
                if (calloutWindow.Parent == null) AppToolButtons.VOX_Button.AllowFocus = true;
            };
            calloutWindow.LostFocus += (object so, EventArgs ea) => {
                calloutWindow.Parent = null;
            };
            calloutWindow.KeyDown += (object so, KeyEventArgs ea) => {
                if (ea.KeyCode == Keys.Escape) calloutWindow.Parent = null;
            };
            VoxPopup.Close_Button.MouseClick += (object so, MouseEventArgs ea) => {
                calloutWindow.Parent = null;
            };

            // A right press while AllowFocus is false means the popup is open, so the handler
            // closes it and returns. Otherwise the popup opens centred under the button, and
            // AllowFocus stays cleared until the callout is detached.
            AppToolButtons.VOX_Button.MouseDown += (object so, MouseEventArgs ea) => {
                if (ea.Button != MouseButtons.Right) return;
                Y6Button y = so as Y6Button;
                if (!y.AllowFocus) { calloutWindow.Parent = null; return;  }
                Console.WriteLine("VOX_Button_MouseDown");
                if (calloutWindow.Parent == null)
                {
                    WellavioPanel parent = TopLevel_Ground.GetTopLevelLayer();
                    Point basepos = parent.PointToScreen(Point.Empty);
                    // Passing the negated layer origin to PointToScreen gives the button's
                    // position in the layer's client coordinates. Example: a layer at screen (100,
                    // 50) and a button at screen (300, 80) give (200, 30).
                    Point pos = AppToolButtons.VOX_Button.PointToScreen(new Point(-basepos.X,-basepos.Y));
                    Size btsize = AppToolButtons.VOX_Button.Size;
                    parent.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    calloutWindow.Location = new Point(pos.X + btsize.Width / 2 - calloutWindow.Width / 2, pos.Y + btsize.Height);
                    calloutWindow.Focus();
                    y.AllowFocus = false;
                    PlaySoundAsync(Beep.Normal);
                }
            };
            setup_VoxPopupEvent();
        }

        void setup_VoxPopupEvent()
        {
            // The sliders start at 0 on screen and nothing is sent. After that, each
            // CurrentChanged sends the new value through a Remote setter.
            MyVoxPopupButtons voppb = ButtonStore.GetVoxPopupButtons();

            int vox_gain_level_idx = 0;
            SetVoxGain_Local(vox_gain_level_idx);
            VoxPopup.VoxGainSlider.CurrentChanged = (object so, int val) =>
            {
                SetVoxGain_Remote(val);
            };
            int vox_delay_idx = 0;
            SetVoxDelay_Local(vox_delay_idx);
            // The closure captures this variable, so it keeps the last corrected position across
            // calls and shows which way the slider moved.
            int VoxDelaySlider_old_Current = 0;
            // Below position 6, a slider position maps one to one to a delay index. From 6 up only
            // even positions are used, and an odd position is pushed on in the direction of
            // travel. Example: moving from 8 down to 7 gives 6, and from 6 up to 7 gives 8. The
            // corrected value is written back to the slider before it is sent.
            VoxPopup.VoxDelaySlider.CurrentChanged = (object so, int val) =>
            {
                int val2 = 0;
                if (val < 6)
                    val2 = val;
                else
                {
                    if (val % 2 > 0)
                    {
                        if (VoxDelaySlider_old_Current > val) 
                            val -= 1;
                        else
                            val += 1;
                    }
                    val2 = val;
                    VoxPopup.VoxDelaySlider.Current = val2;
                    VoxPopup.VoxDelaySlider.DoDraw();
                    VoxDelaySlider_old_Current = VoxPopup.VoxDelaySlider.Current;
                }
                SetVoxDelay_Remote(val2);
            };
            int anti_vox_level = 0;
            SetAntiVox_Local(anti_vox_level);
            VoxPopup.AntiVoxSlider.CurrentChanged = (object so, int val) =>
            {
                SetAntiVox_Remote(val);
            };
        }

        /// <summary>
        /// Sends the level, then mirrors it into the popup label. Both function popups' VOX gain
        /// texts are updated too, but only when both popups exist.
        /// </summary>
        void SetVoxGain_Remote(int val)
        {
            _catWriteParam.Request(CatDataVoxGain.CreateVal(val));
                VoxPopup.VoxGainValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
                if (FuncPopup[0] != null && FuncPopup[1] != null)
                    FuncPopup[0].FuncButtons.VoxGain_Button.ValueText = FuncPopup[1].FuncButtons.VoxGain_Button.ValueText = val.ToString();
        }
        /// <summary>
        /// Does the same display updates as the Remote version and also moves the slider, without
        /// sending. It is used at setup and for replies.
        /// </summary>
        void SetVoxGain_Local(int val)
        {
                VoxPopup.VoxGainSlider.Current = val; VoxPopup.VoxGainSlider.DoDraw();
                VoxPopup.VoxGainValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
                if (FuncPopup[0] != null && FuncPopup[1] != null)
                    FuncPopup[0].FuncButtons.VoxGain_Button.ValueText = FuncPopup[1].FuncButtons.VoxGain_Button.ValueText = val.ToString();
        }

        /// <summary>
        /// Converts a slider position into a delay index and a delay in milliseconds. Positions 0
        /// to 5 are the index itself: index 0 means 30 ms, and 1 to 5 go up in 50 ms steps. From 6
        /// up, two positions make one index, in 100 ms steps from 300 ms. Example: position 3 gives
        /// index 3 and 150 ms; position 10 gives index 8 and 500 ms.
        /// </summary>
        void SetVoxDelay_Remote(int val)
        {
            int delay_idx = 0;
            int delay = 30;
            
            if (0<=val && val<=5)
            {
                delay_idx = val;
                if (delay_idx == 0)
                    delay = 30;
                else if(0 < delay_idx  && delay_idx <= 5)
                    delay = delay_idx * 50;
            }
            else
            {
                delay_idx = ((val - 6) / 2) + 6;
                delay = (delay_idx - 6) * 100 + 300;
            }
            _catWriteParam.Request(CatDataVoxDelay.CreateVal(delay_idx));
            VoxPopup.VoxDelayValue.NewBackgroundImage = TextImages.DelayValue.GetTextImage(delay, 0);
            if (FuncPopup[0] != null && FuncPopup[1] != null)
                FuncPopup[0].FuncButtons.VoxDelay_Button.ValueText = FuncPopup[1].FuncButtons.VoxDelay_Button.ValueText = delay.ToString()+"ms";
        }
        /// <summary>
        /// Reverses the Remote mapping, turning a reply's index back into a slider position.
        /// Example: index 7 gives 400 ms at position 8. Index 33, the largest ChangeVoxDelay lets
        /// through, gives 2700 ms at position 60.
        /// </summary>
        void SetVoxDelay_Local(int delay_idx)
        {
            int val = 0;
            int delay = 30;
            if (delay_idx == 0)
            {
                delay = 30;
                val = delay_idx;
            }
            else if (0 < delay_idx  && delay_idx <= 5)
            {
                delay = delay_idx * 50;
                val = delay_idx;
            }
            else
            {
                delay = (delay_idx - 6) * 100 + 300;
                val = (delay_idx - 6)*2+6;
            }
            VoxPopup.VoxDelaySlider.Current = val;
            VoxPopup.VoxDelaySlider.DoDraw();
            VoxPopup.VoxDelayValue.NewBackgroundImage = TextImages.DelayValue.GetTextImage(delay, 0);
            if (FuncPopup[0] != null && FuncPopup[1] != null)
                FuncPopup[0].FuncButtons.VoxDelay_Button.ValueText = FuncPopup[1].FuncButtons.VoxDelay_Button.ValueText = delay.ToString() + "ms";
        }

        /// <summary>
        /// Works like the VOX gain pair: it sends the level and then mirrors it into the popup
        /// label and, when both popups exist, into both function popups.
        /// </summary>
        void SetAntiVox_Remote(int val)
        {
            _catWriteParam.Request(CatDataAntiVox.CreateVal(val));
            VoxPopup.AntiVoxValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
            if (FuncPopup[0] != null && FuncPopup[1] != null)
                FuncPopup[0].FuncButtons.AntiVox_Button.ValueText = FuncPopup[1].FuncButtons.AntiVox_Button.ValueText = val.ToString();
        }
        void SetAntiVox_Local(int val)
        {
            VoxPopup.AntiVoxSlider.Current = val; VoxPopup.AntiVoxSlider.DoDraw();
            VoxPopup.AntiVoxValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, 0);
            if (FuncPopup[0] != null && FuncPopup[1] != null)
                FuncPopup[0].FuncButtons.AntiVox_Button.ValueText = FuncPopup[1].FuncButtons.AntiVox_Button.ValueText = val.ToString();
        }

        void ChangeVoxGain(CatDataVoxGain cat_gain)
        {
            int vox_gain_level_idx = cat_gain.Level;
            // Levels outside 0 to 100 are dropped without touching the display.
            if (vox_gain_level_idx < 0 || vox_gain_level_idx > 100) return;
            SetVoxGain_Local(vox_gain_level_idx);
        }

        void ChangeVoxDelay(CatDataVoxDelay cat_delay)
        {
            int delay_idx = cat_delay.Time_index;
            // Indexes outside 0 to 33 are dropped; index 33 maps to 2700 ms in SetVoxDelay_Local.
            if (delay_idx < 0 || delay_idx > 33) return;
            SetVoxDelay_Local(delay_idx);
        }

        void ChangeAntiVox(CatDataAntiVox cat_anti)
        {
            int anti_vox_level = cat_anti.Level;
            if (anti_vox_level < 0 || anti_vox_level > 100) return;
            SetAntiVox_Local(anti_vox_level);
        }
        #endregion

        #region test1
        void setup_Test1()
        {
        }
        #endregion
        /// <summary>
        /// Converts a two-byte array to a string, then prints the string's length and each
        /// character's numeric value to the console.
        /// </summary>
        void test_cat_bin()
        {
            byte[] cat = { 0xFF, 0xFE };
            string all_string = System.Text.Encoding.ASCII.GetString(cat);
            Console.WriteLine("all_string.Length={0}", all_string.Length);
            for (int j = 0; j < all_string.Length; j++)
            {
                char c = all_string[j];
                Console.WriteLine("all_string[{0}]={1}", j, Convert.ToByte(c));
            }
        }
        #region TX BUSY
        /// <summary>
        /// Both channels' TX-busy indicators start hidden, and _BlinkTimer_TX is added to the
        /// shared _BlinkTimer ticks.
        /// </summary>
        void setup_TX_BUSY()
        {
            ButtonStore.GetOpeModeButtons(0).TxBusy_Button.Visible = false;
            ButtonStore.GetOpeModeButtons(1).TxBusy_Button.Visible = false;
            _BlinkTimer.Tick += _BlinkTimer_TX;
       }

        /// <summary>
        /// Values 1 and 2 count as transmitting. The busy flag goes to whichever channel holds the
        /// transmit function, checking the first channel before the second; if neither does, the
        /// flags stay as they were. A follow-up information read is then requested: the V2 read 0
        /// for FT710, the read with argument 13 otherwise. Any other value clears both flags and
        /// the blinking button reference.
        /// </summary>
        void ChangeTX(CatDataTxSet cat_tx)
        {
            if (cat_tx.Value == 0x01 || cat_tx.Value == 0x02)
            {
                if (chParam[0].is_function_tx)
                {
                    _txBusy[0].TxOn = true;
                    _txBusy[1].TxOn = false;
                }
                else if (chParam[1].is_function_tx)
                {
                    _txBusy[1].TxOn = true;
                    _txBusy[0].TxOn = false;
                }

                if (modelParam.radio == RadioType.FT710)
                {
                    _catWriteParam.Request(CatDataRadioInformationV2.CreateRead(0));
                }
                else
                {
                    _catWriteParam.Request(CatDataRadioInformation.CreateRead(13));
                }
            }
            else
            {
                _txBusy[0].TxOn = false;
                _txBusy[1].TxOn = false;
                _blinking_TX_Button = null;
            }

            // Visibility comes from TotalVisible rather than from TxOn alone. Image 1 is set only
            // while the channel is transmitting.
            for (int ch = 0; ch < 2; ++ch)
            {
                ButtonStore.GetOpeModeButtons(ch).TxBusy_Button.Visible = _txBusy[ch].TotalVisible;
                if (_txBusy[ch].TxOn) 
                {
                    ButtonStore.GetOpeModeButtons(ch).TxBusy_Button.ImageIndex = 1;
                    ButtonStore.GetOpeModeButtons(ch).TxBusy_Button.Invalidate();
                }
            }

            // The sub operation panel mirrors the second channel's busy state; when that state is
            // off, _blinking_TX_Button2 is cleared as well.
            _sub_txBusy.TxOn = _txBusy[1].TxOn;
            ButtonStore.GetSubOpeButtons().TxBusy_Button.Visible = _sub_txBusy.TotalVisible;
            if (_sub_txBusy.TxOn)
            {
                ButtonStore.GetSubOpeButtons().TxBusy_Button.ImageIndex = 1;
                ButtonStore.GetSubOpeButtons().TxBusy_Button.Invalidate();
            }
            else
            {
                _blinking_TX_Button2 = null;
            }
        }
        #endregion
    }

}
