/*
 * Attaches mouse, wheel, hover and long-press handlers to the function buttons of one receiver
 * channel. Clicks open sub popups, and wheel turns change a slider by one step, which is then sent
 * out through the matching Set*_Remote method. Nearly every handler first calls CloseFuncSubPopup
 * with the content it is about to use, and the returned isChange flag is passed to
 * ShowFuncSubPopup and decides whether the normal beep plays. DnrPopup, NbPopup and FuncSubPopup
 * are indexed by channel, while MoniPopup and VoxPopup are single objects used by every channel.
 * RF power and AESS slider positions are written into both FuncSubPopup[0] and FuncSubPopup[1], so
 * both channels show the same value.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Net.Sockets;

using NAudio.Wave;

namespace ZalsaRen {
    partial class frmTopMain
    {
        /// <summary>
        /// Every lambda below captures ch, so each channel's handlers address their own entries in
        /// DnrPopup, NbPopup, FuncSubPopup, FuncSubPopup_layout_box and chParam. Calling this twice
        /// for the same channel would subscribe every += handler a second time, and each event
        /// would then run twice; the PressTimerTickEvent assignments would only be replaced.
        /// </summary>
        void setup_functionEvent(int ch)
        {
            // ButtonStore returns the button set for this channel index, and all subscriptions
            // below attach to those instances.
            MyFuncButtons funcButtons = ButtonStore.GetFuncButtons(ch);

            funcButtons.MoniLevel_Button.MouseDown += (so, ea) =>
            {
                // CloseFuncSubPopup runs before the mouse-button test, so a right or middle press
                // also goes through it. Only a left press goes on to use its result for
                // ShowFuncSubPopup and the beep.
                bool isChange = CloseFuncSubPopup(ch, MoniPopup.MoniLevelContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                // The button is lit before the popup is shown, even when MoniPopup turns out to be
                // null.
                button.ON = true;

                if (MoniPopup != null)
                {
                    ShowFuncSubPopup(ch, button, MoniPopup.MoniLevelContent, 0, -2, isChange);
                    if (isChange)
                    {
                        // The normal beep plays only when CloseFuncSubPopup returned true. The
                        // same rule holds for every popup button in this method.
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.MoniLevel_Button.MouseWheel += (so, ea) =>
            {
                // The wheel path calls CloseFuncSubPopup with its default last argument, while the
                // MouseDown path passes false explicitly.
                bool isChange = CloseFuncSubPopup(ch, MoniPopup.MoniLevelContent);

                var button = so as Y6RValButton;
                if (MoniPopup != null)
                {
                    ShowFuncSubPopup(ch, button, MoniPopup.MoniLevelContent, 0, -2, isChange);
                }

                // Each wheel event moves the level by exactly one whatever the size of Delta: a
                // negative Delta lowers it, and zero or positive raises it.
                int cur = MoniPopup.MoniLevelSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // Out-of-range steps return before the slider is written, so the value stays at
                // its bound and no gain change is made. For example, at 100 a wheel-up gives 101,
                // which is dropped, but the popup has already been shown.
                if (cur < 0 || cur > 100)
                {
                    return;
                }

                MoniPopup.MoniLevelSlider.Current = cur;
                MoniPopup.MoniLevelSlider.DoDraw();
                // The slider is updated and redrawn before the new level is applied, so the
                // display and the applied gain use the same number. This setter takes no channel,
                // unlike the DNR and NB setters.
                SetMoniLevelGainVolume(cur);
            };
            funcButtons.DnrLevel_Button.MouseDown += (so, ea) =>
            {
                // DNR popups exist per channel, so DnrPopup[ch] selects this channel's instance.
                // The wider horizontal offset of 2 is shared with the NB popup.
                bool isChange = CloseFuncSubPopup(ch, DnrPopup[ch].DnrLevelContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                button.ON = true;

                if (DnrPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, DnrPopup[ch].DnrLevelContent, 2, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.DnrLevel_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, DnrPopup[ch].DnrLevelContent);

                var button = so as Y6RValButton;
                if (DnrPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, DnrPopup[ch].DnrLevelContent, 2, -2, isChange);
                }

                // The step starts from the slider's current position, so the slider is the only
                // record of the DNR level that this handler reads.
                int cur = DnrPopup[ch].DnrLevelSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // The DNR level is held between 0 and 14. A step to -1 or 15 leaves both the
                // slider and the remote value unchanged.
                if (cur < 0 || cur > 14)
                {
                    return;
                }

                DnrPopup[ch].DnrLevelSlider.Current = cur;
                DnrPopup[ch].DnrLevelSlider.DoDraw();
                // The channel index goes along because each channel keeps its own DNR level.
                SetDnrLevel_Remote(ch, cur);
            };
            funcButtons.NbLevel_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, NbPopup[ch].NbLevelContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                button.ON = true;

                if (NbPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, NbPopup[ch].NbLevelContent, 2, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.NbLevel_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, NbPopup[ch].NbLevelContent);

                var button = so as Y6RValButton;
                if (NbPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, NbPopup[ch].NbLevelContent, 2, -2, isChange);
                }

                // NB follows the same one-step pattern as DNR, using NbPopup[ch] and
                // SetNBLevel_Remote with the channel index.
                int cur = NbPopup[ch].NbLevelSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // The NB level range is 0 to 10. For example, at 10 a wheel-up gives 11, and the
                // handler returns without a remote call.
                if (cur < 0 || cur > 10)
                {
                    return;
                }

                NbPopup[ch].NbLevelSlider.Current = cur;
                NbPopup[ch].NbLevelSlider.DoDraw();
                SetNBLevel_Remote(ch, cur);
            };

            funcButtons.VoxGain_Button.MouseDown += (so, ea) =>
            {
                // VOX gain, VOX delay and anti-VOX all live in the single VoxPopup, and their
                // setters take no channel argument, so both channels share these values.
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.VoxGainContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                button.ON = true;

                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.VoxGainContent, 5, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.VoxGain_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.VoxGainContent);

                var button = so as Y6RValButton;
                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.VoxGainContent, 5, -2, isChange);
                }

                int cur = VoxPopup.VoxGainSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // The gain range is 0 to 100, one unit per wheel event.
                if (cur < 0 || cur > 100)
                {
                    return;
                }

                VoxPopup.VoxGainSlider.Current = cur;
                VoxPopup.VoxGainSlider.DoDraw();
                SetVoxGain_Remote(cur);
            };

            funcButtons.VoxDelay_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.VoxDelayContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                button.ON = true;

                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.VoxDelayContent, 5, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.VoxDelay_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.VoxDelayContent);

                var button = so as Y6RValButton;
                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.VoxDelayContent, 5, -2, isChange);
                }

                // The delay steps by one below 6 and by two from 6 upward, which keeps the upper
                // part of the range even. Trace: 5 up gives 6 (even, kept); 6 up gives 7, odd,
                // pushed on to 8; 8 down gives 7, pushed to 6; 6 down gives 5, which is below 6
                // and kept as is.
                int target_val = 0;
                int cur = VoxPopup.VoxDelaySlider.Current;

                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }
                if (cur < 6)
                {
                    target_val = cur;
                }
                else
                {
                    if (cur % 2 > 0)
                    {
                        if (ea.Delta < 0)
                        {
                            cur--;
                        }
                        else
                        {
                            cur++;
                        }
                    }
                    target_val = cur;
                }

                // The 0 to 60 check happens after the even adjustment. For example, 60 up becomes
                // 61 and then 62, which is dropped, and 0 down gives -1, which is also dropped.
                if (target_val < 0 || target_val > 60)
                {
                    return;
                }

                VoxPopup.VoxDelaySlider.Current = target_val;
                VoxPopup.VoxDelaySlider.DoDraw();
                SetVoxDelay_Remote(target_val);
            };
            funcButtons.AntiVox_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.AntiVoxContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                button.ON = true;

                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.AntiVoxContent, 5, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.AntiVox_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, VoxPopup.AntiVoxContent);

                var button = so as Y6RValButton;
                if (VoxPopup != null)
                {
                    ShowFuncSubPopup(ch, button, VoxPopup.AntiVoxContent, 5, -2, isChange);
                }

                // Anti-VOX uses the same one-step rule with a range of 0 to 100, sent through
                // SetAntiVox_Remote.
                int cur = VoxPopup.AntiVoxSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                if (cur < 0 || cur > 100)
                {
                    return;
                }

                VoxPopup.AntiVoxSlider.Current = cur;
                VoxPopup.AntiVoxSlider.DoDraw();
                SetAntiVox_Remote(cur);
            };
            funcButtons.ToneFreq_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].ToneFreqContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                // A disabled tone-frequency button gives an error beep and opens nothing. The
                // button is not lit in that case, because ON is only set after this check.
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].ToneFreqContent, 3, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.ToneFreq_Button.MouseWheel += (so, ea) =>
            {
                // On the wheel path, a disabled button returns silently before CloseFuncSubPopup
                // is called, so popup state is left as it was.
                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    return;
                }

                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].ToneFreqContent);

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].ToneFreqContent, 3, -2, isChange);
                }

                if (!button.MyEnabled)
                {
                    return;
                }

                // The tone slider is per channel, and its position is sent unchanged with the
                // channel index.
                int cur = FuncSubPopup[ch].ToneFreqSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // The tone slider position runs from 0 to 49. For example, 49 up gives 50 and is
                // dropped.
                if (cur < 0 || cur > 49)
                {
                    return;
                }

                FuncSubPopup[ch].ToneFreqSlider.Current = cur;
                FuncSubPopup[ch].ToneFreqSlider.DoDraw();
                SetToneFreq_Remote(ch, cur);
            };
            funcButtons.RfPower_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].RfPowerContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                    // RF power is the one popup here shown with offsets 0 and 0.
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].RfPowerContent, 0, 0, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.RfPower_Button.MouseWheel += (so, ea) =>
            {
                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    return;
                }

                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].RfPowerContent);

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].RfPowerContent, 0, 0, isChange);
                }

                // The RF power step starts from this channel's slider, but the result is written
                // to both channels below.
                int cur = FuncSubPopup[ch].RfPowerSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // The upper limit depends on the model: 95 when is_200W is false and 195 when it
                // is true. Each check returns only for its own model. For example, 150 fails the
                // first test on a non-200W model and returns, while on a 200W model it passes both
                // tests. A value of -1 returns on either model.
                if (cur < 0 || cur > 95)
                {
                    if (modelParam.is_200W == false)
                    {
                        return;
                    }
                }
                if (cur < 0 || cur > 195)
                {
                    if (modelParam.is_200W == true)
                    {
                        return;
                    }
                }

                // The new power is written into both channels' sliders and both are redrawn,
                // because SetRfPower_Remote takes no channel and the value is treated as one
                // setting.
                FuncSubPopup[0].RfPowerSlider.Current = FuncSubPopup[1].RfPowerSlider.Current = cur;
                FuncSubPopup[0].RfPowerSlider.DoDraw();
                FuncSubPopup[1].RfPowerSlider.DoDraw();
                SetRfPower_Remote(cur);
            };
            funcButtons.Aess_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].AessContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].AessContent, 3, -2, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.Aess_Button.MouseWheel += (so, ea) =>
            {
                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    return;
                }

                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].AessContent);

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].AessContent, 3, -2, isChange);
                }

                if (!button.MyEnabled)
                {
                    return;
                }

                // The AESS slider keeps positions, not the sent value. Position times 5 is what
                // goes out, so positions 0 to 20 map to 0 to 100.
                int cur = FuncSubPopup[ch].AessSlider.Current;
                if (ea.Delta < 0)
                {
                    cur--;
                }
                else
                {
                    cur++;
                }

                // For example, position 7 wheeled up becomes 8 and sends 40. Position 20 wheeled
                // up gives 105 and is dropped, as is position 0 wheeled down (-5).
                int target_val = cur * 5;

                if (target_val < 0 || target_val > 100)
                {
                    return;
                }

                // As with RF power, the unscaled position is copied into both channels' popups and
                // redrawn, while only the scaled target_val is sent.
                FuncSubPopup[0].AessSlider.Current = FuncSubPopup[1].AessSlider.Current = cur;
                FuncSubPopup[0].AessSlider.DoDraw();
                FuncSubPopup[1].AessSlider.DoDraw();
                SetAess_Remote(target_val);
            };
            // RPT, ENC/DEC, RFil and AESS CF get only a MouseDown handler in this method, so a
            // wheel turn over them does nothing here.
            funcButtons.Rpt_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].RptContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].RptContent, -1, 1, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.EncDec_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].EncDecContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].EncDecContent, -1, 1, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.RFil_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].RFilContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    // A disabled RFil button stays silent on an FT710 and gives an error beep on
                    // other radios. Either way, nothing opens.
                    if (modelParam.radio != RadioType.FT710)
                    {
                        PlaySoundAsync(Beep.Error);
                    }

                    return;
                }

                // When isChange is false the handler stops here. Neither the layout rebuild nor
                // ShowFuncSubPopup runs on that press, and unlike most buttons RFil is not set ON.
                if (!isChange)
                {
                    return;
                }
                
                if (FuncSubPopup[ch] != null)
                {
                    int mode = chParam[ch].select_mode;
                    // The RFil popup is refused with an error beep when this channel's select_mode
                    // is 4, 5, 6, 7, 10 or 11.
                    if (mode == 4 || mode == 5 || mode == 6 || mode == 7 || mode == 10 || mode == 11)
                    {
                        PlaySoundAsync(Beep.Error);
                        return;
                    }

                    // The layout is rebuilt from the channel's RfilOption on every opening because
                    // the box size depends on it: pattern 4 uses a 190x42 box, and any other
                    // pattern uses 284x42.
                    FuncSubPopup[ch].ChangeRFilLayout(chParam[ch].RfilOption.LayoutPattern);
                    if (chParam[ch].RfilOption.LayoutPattern == 4)
                    {
                        FuncSubPopup_layout_box[ch].Size = new Size(190, 42);
                    }
                    else
                    {
                        FuncSubPopup_layout_box[ch].Size = new Size(284, 42);
                    }
                    // The resized box goes through CalloutHelper.GenChange with an upward arrow,
                    // and the returned window replaces FuncSubPopupWindow[ch] before
                    // ShowFuncSubPopup runs.
                    FuncSubPopupWindow[ch] = CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], 0, ArrowDirection.Up);

                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].RFilContent, -1, 1, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.MicEq_Button.MouseDown += (so, ea) =>
            {
                // MIC EQ opens no popup, so null is passed as the target content.
                bool isChange = CloseFuncSubPopup(ch, null, false);

                bool is_change = false;

                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                // The requested state is the inverse of the button's current ON flag: 1 is sent
                // when it is off and 0 when it is on, as the second CreateVal argument with 1 as
                // the first. The handler does not change ON itself.
                is_change = !button.ON;

                _catWriteParam.Request(CatDataProc.CreateVal(1, is_change ? 1 : 0));
                    
                // The normal beep plays on every enabled left press here, whatever
                // CloseFuncSubPopup returned.
                PlaySoundAsync(Beep.Normal);
            };
            funcButtons.Aesscf_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].AesscfContent, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                if (!button.MyEnabled)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }

                if (!isChange)
                {
                    return;
                }
                
                if (FuncSubPopup[ch] != null)
                {
                    // The AESS CF popup always uses a fixed 190x38 box and regenerates its window
                    // through GenChange, like RFil does.
                    FuncSubPopup_layout_box[ch].Size = new Size(190, 38);
                    FuncSubPopupWindow[ch] = CalloutHelper.GenChange(FuncSubPopupWindow[ch], FuncSubPopup_layout_box[ch], 0, ArrowDirection.Up);
                    ShowFuncSubPopup(ch, button, FuncSubPopup[ch].AesscfContent, -1, 1, isChange);
                    if (isChange)
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                }
            };
            funcButtons.StepSlider_Button.MouseDown += (so, ea) =>
            {
                // This button, like Scan, Decode, RecPlay and the setting buttons further down, is
                // cast to Y6EnaButton. Apart from the QMB list button, their handlers only pass
                // through CloseFuncSubPopup and set ON.
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.MemCh_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6RValButton;
                // A click on the upper half passes true to ChangeMemCh and a click on the lower
                // half passes false. This is the same flag the wheel handler passes for up and
                // down, and a normal beep comes first.
                if (ea.Button == MouseButtons.Left)
                {
                    PlaySoundAsync(Beep.Normal);
                    bool isUpper = button.IsEventUpperHalf(ea.Location);
                    ChangeMemCh(ch, isUpper);
                }
            };
            funcButtons.MemCh_Button.MouseEnter += (so, ea) =>
            {
                var button = so as Y6RValButton;
                // Hovering tints the memory channel text cyan, and leaving returns it to red. Both
                // cases redraw at once.
                button.SetColor(ColorStore.TextCyan);
                button.DoDraw();
            };
            funcButtons.MemCh_Button.MouseLeave += (so, ea) =>
            {
                var button = so as Y6RValButton;
                button.SetColor(ColorStore.TextRed);
                button.DoDraw();
            };
            funcButtons.MemCh_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);

                // A negative Delta passes false and zero or positive passes true. The wheel path
                // plays no beep.
                bool is_up = true;
                if (ea.Delta < 0)
                {
                    is_up = false;
                }
                    
                ChangeMemCh(ch, is_up);
            };
            // With long press enabled, PressTimerTickEvent calls ChangeMemCh again. It uses
            // button.last_point to pick the half, the same test the click uses, and Interval is
            // set to 500.
            funcButtons.MemCh_Button.LongPressEnable = true;
            funcButtons.MemCh_Button.ClickMaskAfterLongPress = true;
            funcButtons.MemCh_Button.Interval = 500;
            funcButtons.MemCh_Button.PressTimerTickEvent = (so) =>
            {
                Y6RValButton button = so as Y6RValButton;
                bool upper = button.IsEventUpperHalf(button.last_point);
                ChangeMemCh(ch, upper);
            };

            funcButtons.Group_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].GroupContent, false);

                var button = so as Y6RValButton;
                if (ea.Button == MouseButtons.Left)
                {
                    // A left click gives an error beep when IsChangeMemChGroup(ch) is true and a
                    // normal beep otherwise, but ChangeMemChGroup is called in both cases.
                    if (IsChangeMemChGroup(ch))
                    {
                        PlaySoundAsync(Beep.Error);
                    }
                    else
                    {
                        PlaySoundAsync(Beep.Normal);
                    }
                    bool isUpper = button.IsEventUpperHalf(ea.Location);
                    ChangeMemChGroup(ch, isUpper);
                }
                else if (ea.Button == MouseButtons.Right)
                {
                    // A right click opens the group popup instead of stepping the group, and
                    // lights the button even when isChange is false.
                    button.ON = true;
                    
                    if (!isChange)
                    {
                        return;
                    }
                    
                    if (FuncSubPopup[ch] != null)
                    {
                        // The current box size is stored in FuncSubPopupSizeBackup before
                        // FuncSubPopupGroupSize is put in, so the earlier size remains available.
                        // That backup field is a single value shared by both channels.
                        FuncSubPopupSizeBackup = FuncSubPopup_layout_box[ch].Size;
                        FuncSubPopup_layout_box[ch].Size = FuncSubPopupGroupSize;
                        ShowFuncSubPopup(ch, button, FuncSubPopup[ch].GroupContent, -1, 1, isChange);
                        if (isChange)
                        {
                            PlaySoundAsync(Beep.Normal);
                        }
                    }
                }
            };
            // The wheel steps the group without any beep and without the IsChangeMemChGroup check
            // that the click path uses.
            funcButtons.Group_Button.MouseWheel += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, FuncSubPopup[ch].GroupContent, false);
                bool is_up = true;
                if (ea.Delta < 0)
                {
                    is_up = false;
                }

                ChangeMemChGroup(ch, is_up);
            };
            funcButtons.Group_Button.LongPressEnable = true;
            funcButtons.Group_Button.ClickMaskAfterLongPress = true;
            funcButtons.Group_Button.Interval = 500;
            // The group button repeats ChangeMemChGroup on long press in the same way as the
            // memory channel button, using the half given by last_point.
            funcButtons.Group_Button.PressTimerTickEvent = (so) =>
            {
                Y6RValButton button = so as Y6RValButton;
                bool upper = button.IsEventUpperHalf(button.last_point);
                ChangeMemChGroup(ch, upper);
            };
            funcButtons.Group_Button.MouseEnter += (so, ea) =>
            {
                var button = so as Y6RValButton;

                // The hover colour reflects IsChangeMemChGroup: red when it is true and cyan when
                // it is false. Leaving always resets the colour to red.
                if (IsChangeMemChGroup(ch))
                {
                    funcButtons.Group_Button.SetColor(ColorStore.TextRed);
                }
                else
                {
                    funcButtons.Group_Button.SetColor(ColorStore.TextCyan);
                }

                button.DoDraw();
            };
            funcButtons.Group_Button.MouseLeave += (so, ea) =>
            {
                var button = so as Y6RValButton;
                button.SetColor(ColorStore.TextRed);
                button.DoDraw();
            };
            funcButtons.Scan_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.Decode_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.RecPlay_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.QmbList_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                // The QMB list is the only Y6EnaButton action that does more than set ON. It beeps
                // and shows a list popup anchored to this channel's ChHeader1_G3_1 header, and
                // only when FuncSubPopup[ch] is not null.
                if (FuncSubPopup[ch] != null)
                {
                    PlaySoundAsync(Beep.Normal);
                    ShowQmbListPopup(ch, ChWindow_G2_3[ch].ChHeader1_G3_1);
                }
            };
            funcButtons.RadioSetting_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.CwSetting_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.OpeSetting_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            funcButtons.DspSetting_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };
            // The last setting button follows the same pattern of closing, then lighting the
            // button. Nothing in this method turns ON back off for these buttons.
            funcButtons.ExtSetting_Button.MouseDown += (so, ea) =>
            {
                bool isChange = CloseFuncSubPopup(ch, null, false);
                if (ea.Button != MouseButtons.Left)
                {
                    return;
                }

                var button = so as Y6EnaButton;
                button.ON = true;

                if (FuncSubPopup[ch] != null)
                {
                }
            };

        }
    }
}
