/*
 * Builds the popup selectors for two channels (AGC, APF width, ATT and band) and applies incoming
 * CatData messages to chParam and to the matching buttons. A local click stores the chosen index
 * and queues a request on _catWriteParam. A remote message updates chParam, the button's
 * ImageIndex and the ON flags of its button group. Callout popups open by being added to the
 * top-level layer and close when their Parent is set to null. A ParentChanged handler then
 * restores AllowFocus on the opening button, so that button's next press opens the popup again
 * instead of closing it. Shared blink timers toggle flags at 300 ms, 500 ms and 1 s.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        #region modeselect

        /// <summary>
        /// rfil is 1-based here: rfil 1 selects button index 0, and rfil 3 selects index 2. The
        /// chosen button is switched on first and every other button is switched off, so exactly
        /// one RFIL button stays lit. ChangeRfil only calls this with rfil of 1 or more.
        /// </summary>
        private void RFIL_Selected_Remote(int ch, int rfil)
        {
            var rfil_buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).RFIL_Buttons;
            var sel_button = rfil_buttons[rfil - 1];
            sel_button.ON = true;
            for (int i = 0; i < rfil_buttons.Length; i++)
            {
                var r = rfil_buttons[i];
                if (!sel_button.Equals(r))
                {
                    r.ON = false;
                }
            }
        }

        /// <summary>
        /// The decision reads the stored chParam[ch].select_mode. When that mode is one of the
        /// listed values, the RFIL callout is closed by clearing its Parent. A missing callout is
        /// skipped.
        /// </summary>
        private void ChangeModeForRfil(int ch, int mode)
        {
            if (RFIL_Callout[ch] != null)
            {
                var m = chParam[ch].select_mode;
                // && binds tighter than ||, so this reads (4..7) or 10 or 11. For example, m = 6
                // closes the callout, while m = 8 leaves it open.
                if (m >= 4 && m <= 7 || m == 10 || m == 11)
                {
                    RFIL_Callout[ch].Parent = null;
                }
            }
        }

        #endregion

        #region AGC

        /// <summary>
        /// Reparents this channel's AGC buttons into one box, wraps the box in a callout, and hooks
        /// AGC_Button to open the callout below the button. The layout is recomputed on every open,
        /// so it follows the current radio type.
        /// </summary>
        private void setup_AGC_Popup(int ch)
        {
            SetupMouseDownBeep(OpeButtons[ch].AGC_Button, Beep.Normal);
            var agc_buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).AGC_Buttons;

            // The clicked button is mapped back to its position in agc_buttons, and that 0-based
            // position is the AGC value sent. For example, the third button sends agc 2.
            MouseEventHandler AGC_Buttons_MouseDown = (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                var btn = so as Y6Button;
                PlaySoundAsync(Beep.Normal);
                for (int i = 0; i < agc_buttons.Length; i++)
                {
                    var a = agc_buttons[i];
                    if (btn.Equals(a))
                    {
                        AGC_Selected_Local(ch, i);
                    }
                }
            };

            #region DYNAMIC

            // This timer closes the callout 500 ms after the pointer leaves the buttons or the
            // box. Entering either of them stops the countdown.
            var local_Timer = new Timer();
            local_Timer = new Timer();
            local_Timer.Interval = 500;

            EventHandler MouseEnterEvent = (so, ea) => { local_Timer.Stop(); };
            // Calling Stop before Start restarts the countdown, so each leave grants a full 500
            // ms.
            EventHandler MouseLeaveEvent = (so, ea) => { local_Timer.Stop(); local_Timer.Start(); };

            var layout_box = new KameBasicBox("layout_box");
            layout_box.BackColor = ColorStore.AreaGray77;
            // Every AGC button starts switched off. The highlight is set only by
            // AGC_Selected_Remote.
            for (int i = 0; i < agc_buttons.Length; i++)
            {
                Y6Button ds = agc_buttons[i];
                ds.ON = false;
                layout_box.Controls.Add(ds);
                ds.MouseDown += AGC_Buttons_MouseDown;
                ds.MouseEnter += MouseEnterEvent;
                ds.MouseLeave += MouseLeaveEvent;
            }
            layout_box.MouseEnter += MouseEnterEvent;
            layout_box.MouseLeave += MouseLeaveEvent;

            //ポップアップ
            var calloutWindow = new KameBasicBox("calloutWindow");
            // Closing here sets Parent to null, which in turn lets the ParentChanged handler stop
            // the timer and re-enable the button.
            local_Timer.Tick += new EventHandler((so, ea) =>
            {
                calloutWindow.Parent = null;
            });
            // A null Parent is the closed state. Restoring AllowFocus lets the next press on
            // AGC_Button open the popup again.
            calloutWindow.ParentChanged += new EventHandler((so, ea) =>
            {
                if (calloutWindow.Parent == null)
                {
                    OpeButtons[ch].AGC_Button.AllowFocus = true;
                    local_Timer.Stop();
                }
            });
            calloutWindow.LostFocus += new EventHandler((so, ea) =>
            {
                calloutWindow.Parent = null;
            });
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape) calloutWindow.Parent = null;
            };

            OpeButtons[ch].AGC_Button.MouseDown += new MouseEventHandler((so, ea) =>
            {
                Y6Button b = so as Y6Button;
                // AllowFocus is false only while the popup is open, so a press with any mouse
                // button closes the popup here.
                if (!b.AllowFocus)
                {
                    calloutWindow.Parent = null;
                    return;
                }
                if (ea.Button != MouseButtons.Left) return;
                Console.WriteLine("AGC_Button_MouseDown");
                if (calloutWindow.Parent == null)
                {
                    int del = 0;
                    Point add = Point.Empty;
                    // Two radio types use the Custom1 button size with width × count + 2. Others
                    // use Normal size with (width − 2) × count. del places the callout's arrow
                    // near the centre of the fourth (or fifth) button minus 3. For example, Left
                    // 121 and Width 40 give 121 + 20 − 3 = 138.
                    if (modelParam.radio == ZalsaRen.RadioType.FTDX10 || modelParam.radio == ZalsaRen.RadioType.FT710)
                    {
                        Y6Button_VS.ChangeButtonsVSize(agc_buttons, VSize.Custom1);
                        ChangeButtonsLocation(agc_buttons, 1, 1, 5, 0);
                        layout_box.Size = new Size(agc_buttons[0].Width * agc_buttons.Length + 2, 32);
                        del = agc_buttons[3].Left + agc_buttons[3].Width / 2 - 3;
                        add = new Point(-196, -2);
                    }
                    else
                    {
                        Y6Button_VS.ChangeButtonsVSize(agc_buttons, VSize.Normal);
                        ChangeButtonsLocation(agc_buttons, 1, 1, 5, -3);
                        layout_box.Size = new Size((agc_buttons[0].Width - 2) * agc_buttons.Length, 32);
                        del = agc_buttons[4].Left + agc_buttons[4].Width / 2 - 3;
                        add = new Point(-204, 0);
                    }
                    // 方向ボタンのポップアップ部分追加でポップアップ制御に変更
                    calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, del, ArrowDirection.Up);
                    // The button's screen position is offset by the negative of the top layer's
                    // screen origin, which gives the button's position in the top layer's client
                    // coordinates. For example, top at (100,50) and button at (300,80) give
                    // (200,30).
                    KamePanel top = TopLevel_Ground.GetTopLevelLayer();
                    Point sc_p = top.PointToScreen(Point.Empty);
                    Point bs_p = b.PointToScreen(new Point(-sc_p.X, -sc_p.Y));
                    Size bs_s = b.Size;
                    top.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    // The callout sits just under the button, shifted 5 px left plus the
                    // per-radio-type offset held in add.
                    calloutWindow.Location = new Point(bs_p.X - 5 + add.X, bs_p.Y + bs_s.Height + 0 + add.Y);
                    calloutWindow.Focus();
                    // This marks the popup as open, so the next press on the button closes it
                    // instead of reopening it.
                    b.AllowFocus = false;
                    local_Timer.Stop();
                }
            });

            #endregion
        }

        /// <summary>
        /// Stores the value and queues it to the radio. ResetQmbSelectMode runs afterwards. The
        /// button highlight is not touched here.
        /// </summary>
        private void AGC_Selected_Local(int ch, int agc)
        {
            chParam[ch].agc = agc;
            _catWriteParam.Request(CatDataAGC.CreateVal(ch, agc));
            ResetQmbSelectMode(ch);
        }

        /// <summary>
        /// agc is 0-based here, unlike the 1-based rfil. Only the selected button stays ON.
        /// </summary>
        private void AGC_Selected_Remote(int ch, int agc)
        {
            var agc_buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).AGC_Buttons;
            var sel_button = agc_buttons[agc];
            sel_button.ON = true;
            for (int i = 0; i < agc_buttons.Length; i++)
            {
                var a = agc_buttons[i];
                if (!sel_button.Equals(a))
                {
                    a.ON = false;
                }
            }
        }

        #endregion

        #region AntRetRfil

        /// <summary>
        /// Sub % 2 folds the sub value into channel 0 or 1, so Sub 3 gives ch 1. A Number below 1
        /// is ignored. ANT uses the number itself as ImageIndex, whereas ATT, IPO and AGC use value
        /// + 1.
        /// </summary>
        private void ChangeAnt(CatDataAnt cat_ant)
        {
            int num = cat_ant.Number;
            if (num >= 1)
            {
                int ch = cat_ant.Sub % 2;
                chParam[ch].ant = num;
                OpeButtons[ch].ANT_Button.ImageIndex = chParam[ch].ant;
                OpeButtons[ch].ANT_Button.DoDraw();
                ANT_Selected_Remote(ch, num);
            }
        }

        /// <summary>
        /// An att of 0 shows image 1. Negative values leave all state unchanged.
        /// </summary>
        private void ChangeAtt(CatDataAtt cat_att)
        {
            int att = cat_att.Att;
            if (att >= 0)
            {
                int ch = cat_att.Sub % 2;
                chParam[ch].att = att;
                OpeButtons[ch].ATT_Button.ImageIndex = chParam[ch].att + 1;
                OpeButtons[ch].ATT_Button.DoDraw();
                ATT_Selected_Remote(ch, att);
            }
        }

        /// <summary>
        /// Same pattern as ChangeAtt, driven by the Pa field: negative values are ignored, and the
        /// image index is ipo + 1.
        /// </summary>
        private void ChangeIpo(CatDataPA cat_ipo)
        {
            int ipo = cat_ipo.Pa;
            if (ipo >= 0)
            {
                int ch = cat_ipo.Sub % 2;
                chParam[ch].ipo = ipo;
                OpeButtons[ch].IPO_Button.ImageIndex = chParam[ch].ipo + 1;
                OpeButtons[ch].IPO_Button.DoDraw();
                IPO_Selected_Remote(ch, ipo);
            }
        }

        /// <summary>
        /// Besides the button update, ChangeRfilForFilter is called with the same 1-based value.
        /// </summary>
        private void ChangeRfil(CatDataRF cat_rfil)
        {
            int rfil = cat_rfil.Fil;
            if (rfil >= 1)
            {
                int ch = cat_rfil.Sub % 2;
                chParam[ch].rfil = rfil;
                OpeButtons[ch].RFIL_Button.ImageIndex = chParam[ch].rfil;
                OpeButtons[ch].RFIL_Button.DoDraw();
                RFIL_Selected_Remote(ch, rfil);
                ChangeRfilForFilter(ch, rfil);
            }
        }


        /// <summary>
        /// An agc value of 0 maps to image 1, and the same 0-based value selects the highlighted
        /// button in AGC_Selected_Remote.
        /// </summary>
        private void ChangeAgc(CatDataAGC cat_agc)
        {
            int agc = cat_agc.AGCval;
            if (agc >= 0)
            {
                int ch = cat_agc.Sub % 2;
                chParam[ch].agc = agc;
                OpeButtons[ch].AGC_Button.ImageIndex = chParam[ch].agc + 1;
                OpeButtons[ch].AGC_Button.DoDraw();
                AGC_Selected_Remote(ch, agc);
            }
        }

        #endregion

        #region APF

        /// <summary>
        /// The APF popup window is created once per channel. Its current size becomes its
        /// MinimumSize, and it is wrapped in a callout with its arrow at 250. The popup opens on a
        /// right-button press.
        /// </summary>
        private void setup_ApfPopup(int ch)
        {
            ApfPopup[ch] = new ApfPopupWindow("ApfPopup", ch);
            ApfPopup[ch].MinimumSize = ApfPopup[ch].Size;

            var calloutWindow = CalloutHelper.GenNew(ApfPopup[ch], 250, ArrowDirection.Up);

            #region DYNAMIC

            calloutWindow.ParentChanged += new EventHandler((so, ea) =>
            {
                if (calloutWindow.Parent == null)
                {
                    FilterButtons[ch].APF_Button.AllowFocus = true;
                }
            });
            calloutWindow.LostFocus += new EventHandler((so, ea) =>
            {
                calloutWindow.Parent = null;
            });
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape) calloutWindow.Parent = null;
            };
            ApfPopup[ch].Close_Button.MouseClick += new MouseEventHandler((so, ea) =>
            {
                calloutWindow.Parent = null;
            });

            // A press of any button while the popup is open closes it. When it is closed, only the
            // right button opens it. A DIS button beeps an error instead.
            FilterButtons[ch].APF_Button.MouseDown += new MouseEventHandler((so, ea) =>
            {
                Y6ActButton b = so as Y6ActButton;
                if (!b.AllowFocus)
                {
                    calloutWindow.Parent = null;
                    return;
                }
                if (ea.Button != MouseButtons.Right) return;
                if (b.DIS)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }
                Console.WriteLine("APF_Button_MouseDown");
                if (calloutWindow.Parent == null)
                {
                    KamePanel top = TopLevel_Ground.GetTopLevelLayer();
                    Point sc_p = top.PointToScreen(Point.Empty);
                    Point bs_p = FilterButtons[ch].APF_Button.PointToScreen(new Point(-sc_p.X, -sc_p.Y));
                    Size bs_s = FilterButtons[ch].APF_Button.Size;
                    top.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    // Right-aligns the callout with the button. For example, button X 500 with
                    // width 60 and callout width 300 gives X = 500 + 60 − 300 = 260.
                    calloutWindow.Location = new Point(bs_p.X + bs_s.Width  - calloutWindow.Width , bs_p.Y + bs_s.Height);
                    calloutWindow.Focus();
                    b.AllowFocus = false;

                    // A read request follows opening, so that the reply reaching ChangeApfWidth
                    // refreshes the highlighted width button.
                    _catWriteParam.Request(CatDataEx_APF_WIDTH.CreateRead());
                    PlaySoundAsync(Beep.Normal);
                }
            });

            #endregion
            setup_ApfPopupEvent(ch);
        }

        private void setup_ApfPopupEvent(int ch)
        {
            var w = ButtonStore.GetApfPopupButtons(ch);
            for (int i = 0; i < w.ApfWidth_Buttons.Length; i++)
            {
                Y6Button b = w.ApfWidth_Buttons[i];
                b.MouseDown += new MouseEventHandler((so, ea) =>
                {
                    ApfWidth_Buttons_MouseDown(ch, so, ea);
                });
            }
        }

        /// <summary>
        /// The clicked button's position in ApfWidth_Buttons becomes the width value. The value is
        /// written and then read back. If the sender is not in this channel's list, new_type stays
        /// −1 and nothing is sent.
        /// </summary>
        private void ApfWidth_Buttons_MouseDown(int ch, object sender, System.Windows.Forms.MouseEventArgs e)
        {
            int new_type = -1;

            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            var w = ButtonStore.GetApfPopupButtons(ch);
            Y6Button btn = sender as Y6Button;

            btn.ON = true;
            PlaySoundAsync(Beep.Normal);
            for (int i = 0; i < w.ApfWidth_Buttons.Length; i++)
            {
                Y6Button b = w.ApfWidth_Buttons[i];
                if (!btn.Equals(b))
                {
                    b.ON = false;
                }
                else
                {
                    new_type = i;
                }
            }

            if (new_type < 0) return;

            _catWriteParam.Request(CatDataEx_APF_WIDTH.CreateVal(new_type));
            _catWriteParam.Request(CatDataEx_APF_WIDTH.CreateRead());
        }

        private void ChangeApfWidth(CatDataEx_APF_WIDTH cat_ex)
        {
            int width = cat_ex.Width;

            // Only widths 0 to 2 are applied. The same width is shown on both channels' button
            // sets.
            if (width < 0 || width > 2) return;

            var w = ButtonStore.GetApfPopupButtons(0);

            for (int i = 0; i < w.ApfWidth_Buttons.Length; i++)
            {
                Y6Button b = w.ApfWidth_Buttons[i];
                b.ON = (i == width);
            }

            w = ButtonStore.GetApfPopupButtons(1);

            for (int i = 0; i < w.ApfWidth_Buttons.Length; i++)
            {
                Y6Button b = w.ApfWidth_Buttons[i];
                b.ON = (i == width);
            }

        }

        #endregion

        #region ATT

        /// <summary>
        /// ATT popup: AttPopup inside a 1 px cyan frame, hosted in a PopupBox. A left click on the
        /// channel's AF FFT chart opens it, and it hides itself METER_TIMER ms after the pointer
        /// leaves.
        /// </summary>
        private void setup_attPopup(int ch)
        {
            AttPopup[ch] = new AttPopupWindow("AttPopup", ch);

            #region DYNAMIC
            var local_Timer = new Timer();
            local_Timer = new Timer();
            local_Timer.Interval = METER_TIMER;

            KameFrame frame_box = new KameFrame("frame_box");
            frame_box.FrameColor = ColorStore.FrameCyan;
            frame_box.FramePadding = new Padding(1);
            // The frame is fixed at the popup size + 2 in each direction, which covers the 1 px
            // padding on every side.
            frame_box.MinimumSize = frame_box.MaximumSize = new Size(AttPopup[ch].Width + 2, AttPopup[ch].Height + 2);
            AttPopup[ch].Dock = DockStyle.Fill;
            frame_box.Controls.Add(AttPopup[ch]);

            var popup = new PopupBox(frame_box);
            bool popup_opened = false;

            var chart = ChWindow_G2_3[ch].ChScope_AF_FFT.GraphLayer;
            chart.MouseDown += new MouseEventHandler((so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                Console.WriteLine("ChScope_AF_FFT_MouseDown");
                PlaySoundAsync(Beep.Normal);
                Global.ActiveDropdown = popup;
                // Centres the popup horizontally on the click point and places it 5 px above it.
                // For example, a click at X 200 with a frame width of 120 gives X 140.
                popup.Show(so as Control, ea.X - frame_box.Width / 2, ea.Y - 5);
            });
            AttPopup[ch].Close_Button.MouseDown += new MouseEventHandler((so, ea) =>
            {
                popup.Hide();
            });

            popup.Opened += new EventHandler((so, ea) =>
            {
                popup_opened = true;
            });
            popup.Closed += new ToolStripDropDownClosedEventHandler((so, ea) =>
            {
                popup_opened = false;
                local_Timer.Stop();
            });
            local_Timer.Tick += new EventHandler((so, ea) =>
            {
                local_Timer.Stop();
                popup.Hide();
            });
            EventHandler MouseEnterEvent = (so, ea) => { local_Timer.Stop(); };
            // The timer is restarted only while the popup is shown, so leaving controls after the
            // popup has closed does not schedule another Hide.
            EventHandler MouseLeaveEvent = (so, ea) => { local_Timer.Stop(); if (popup_opened) local_Timer.Start(); };
            KamePanel.SetMouseEnterLeaveChildlen(AttPopup[ch], MouseEnterEvent, MouseLeaveEvent);

            #endregion
            setup_AttPopupEvent(ch);
        }
        
        private void setup_AttPopupEvent(int ch)
        {
            var w = ButtonStore.GetSelect_AttButtons(ch);
            for (int i = 0; i < w.Att_Buttons.Length; i++)
            {
                Y6Button b = w.Att_Buttons[i];
                b.MouseDown += new MouseEventHandler((so, ea) =>
                {
                    Att_Buttons_MouseDown(ch, so, ea);
                });
            }
        }

        /// <summary>
        /// Left presses only. The clicked button is lit, the rest are switched off, and its index
        /// is passed to Att_Selected.
        /// </summary>
        private void Att_Buttons_MouseDown(int ch, object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

            var w = ButtonStore.GetSelect_AttButtons(ch);
            Y6Button btn = sender as Y6Button;

            btn.ON = true;
            PlaySoundAsync(Beep.Normal);
            for (int i = 0; i < w.Att_Buttons.Length; i++)
            {
                Y6Button b = w.Att_Buttons[i];
                if (!btn.Equals(b))
                {
                    b.ON = false;
                }
                else
                {
                    Att_Selected(ch, i);
                }
            }
        }

        /// <summary>
        /// Values outside 0 to 2 are dropped. Otherwise val, osc_level and osc_time are
        /// concatenated and followed by "00". For example, 1, 2, 3 gives "12300". The "0" format
        /// does not fix a width, so a level of 12 gives "112300". The message is sent with type 7,
        /// which ChangeAtt(CatDataScope) listens for.
        /// </summary>
        private void Att_Selected(int ch, int val)
        {
            if (val < 0 || val > 2) return;

            string res = string.Format("{0:0}{1:0}{2:0}00", val, chParam[ch].osc_level, chParam[ch].osc_time);
            Console.WriteLine("ATT:" + res);
            _catWriteParam.Request(CatDataScope.CreateVal(0, 7, res));
        }

        /// <summary>
        /// Only scope messages of type 7 are handled here. The value is shared by both channels:
        /// each channel's af_fft_att, its button highlight and its chart label get the same value.
        /// </summary>
        private void ChangeAtt(CatDataScope cat_sc)
        {
            if (cat_sc.Type == 7)
            {
                int val = cat_sc.FFT_ATT;
                if (val < 0 || val > 2) return;
                for (int ch = 0; ch < 2; ch++)
                {
                    chParam[ch].af_fft_att = val;

                    var w = ButtonStore.GetSelect_AttButtons(ch);
                    for (int i = 0; i < w.Att_Buttons.Length; i++)
                    {
                        Y6Button b = w.Att_Buttons[i];
                        b.ON = (i == val);
                    }

                    ChWindow_G2_3[ch].ChScope_AF_FFT.DrawAttVal(val);
                }
            }
        }
        #endregion

        #region band

        /// <summary>
        /// Band selector: the channel's band buttons are laid out six per row in a 398×65 box,
        /// inside a callout stored in bandPopupWindow[ch]. The callout opens above BAND_Button.
        /// Each call also reassigns the ShowBandPopup and CloseBandPopup delegates.
        /// </summary>
        private void setup_bandPopup(int ch)
        {
            var OpeButtons = ButtonStore.GetOpeButtons(ch);
            var buttons = ButtonStore.Get_Select_ModeBandButtons(ch).Band_Buttons;

            MouseEventHandler Band_Buttons_MouseDown = (so, ea) =>
            {
                if (ea.Button != MouseButtons.Left) return;
                var btn = so as Y6Button;
                PlaySoundAsync(Beep.Normal);
                for (int i = 0; i < buttons.Length; i++)
                {
                    var a = buttons[i];
                    if (btn.Equals(a))
                    {
                        Band_Selected_Local(ch, i);
                    }
                }
            };

            #region DYNAMIC

            var local_Timer = new Timer();
            local_Timer = new Timer();
            local_Timer.Interval = 500;

            EventHandler MouseEnterEvent = (so, ea) => { local_Timer.Stop(); };
            EventHandler MouseLeaveEvent = (so, ea) =>
                {
                    local_Timer.Stop();
                    // The countdown restarts only while this channel's band popup is shown.
                    if (bandPopupWindow[ch].Parent != null) local_Timer.Start();
                };

            var layout_box = new KameBasicBox("layout_box");
            layout_box.BackColor = ColorStore.AreaGray77;
            layout_box.Size = new System.Drawing.Size(398, 65);
            int x = 1;
            int y = 1;

            int gr = 0;
            int p = 0;
            for (int i = 0; i < buttons.Length; i++)
            {
                Y6Button ds = buttons[i];
                // p is the column (0 to 5) and gr is the row. For example, with button width 66
                // and height 30, i = 7 gives p = 1 and gr = 1, so the location is (67, 33).
                Point loca = new Point(p * ds.Width + x, gr * (ds.Height + 2) + y);
                ds.Location = loca;
                ds.ON = false;
                ds.DoDraw();
                layout_box.Controls.Add(ds);
                p++;
                if (p == 6)
                {
                    gr++;
                    p = 0;
                }
                ds.MouseDown += Band_Buttons_MouseDown;
                ds.MouseEnter += MouseEnterEvent;
                ds.MouseLeave += MouseLeaveEvent;
            }
            layout_box.MouseEnter += MouseEnterEvent;
            layout_box.MouseLeave += MouseLeaveEvent;

            //ポップアップ
            var calloutWindow = CalloutHelper.GenNewNon(layout_box, 30);
            bandPopupWindow[ch] = calloutWindow;

            #region Event

            // Closing by timeout also clears the band/channel tuning lost-focus flag.
            local_Timer.Tick += new EventHandler((so, ea) =>
            {
                calloutWindow.Parent = null;
                local_Timer.Stop();
                ClearBandChTuningLostFocusFlag();
            });
            calloutWindow.ParentChanged += new EventHandler((so, ea) =>
            {
                if (calloutWindow.Parent == null)
                {
                    OpeButtons.BAND_Button.AllowFocus = true;
                    local_Timer.Stop();
                }
            });
            // A lost focus is reported through BandPopupClosedByLostFocus only when the window is
            // still open. Escape and the timer clear the flag instead.
            calloutWindow.LostFocus += new EventHandler((so, ea) =>
            {
                if (calloutWindow.Parent != null)
                {
                    calloutWindow.Parent = null;
                    BandPopupClosedByLostFocus(ch);
                }
            });
            calloutWindow.KeyDown += (so, ea) =>
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                    ClearBandChTuningLostFocusFlag();
                }
            };

            // Acts as a toggle: if this call's callout is already open, the call only closes it.
            ShowBandPopup = (_ch, control) =>
            {

                if(calloutWindow.Parent!= null)
                {
                    calloutWindow.Parent = null;
                    return ;
                }

                Console.WriteLine("BAND_Button_MouseDown");
                if (bandPopupWindow[_ch].Parent == null)
                {
                    // The popup is anchored to the control's parent, not to the control itself.
                    Control btn = control.Parent;
                    KamePanel top = TopLevel_Ground.GetTopLevelLayer();
                    Point sc_p = top.PointToScreen(Point.Empty);
                    Point bs_p = btn.PointToScreen(new Point(-sc_p.X, -sc_p.Y));
                    Size bs_s = btn.Size;
                    top.Controls.Add(bandPopupWindow[_ch]);
                    bandPopupWindow[_ch].BringToFront();
                    Global.ActivePopup = bandPopupWindow[_ch];
                    // Places the popup directly above the anchor (anchor Y minus popup height), 1
                    // px to its left.
                    bandPopupWindow[_ch].Location = new Point(bs_p.X - 1, bs_p.Y - bandPopupWindow[_ch].Height );
                    bandPopupWindow[_ch].Focus();
                    ButtonStore.GetOpeButtons(_ch).BAND_Button.AllowFocus = false;
                    local_Timer.Stop();
                }
            };

            CloseBandPopup = (_ch) =>
            {
                if (bandPopupWindow[_ch].Parent != null)
                {
                    bandPopupWindow[_ch].Parent = null;
                }
            };

            #endregion

            // With the left button, a press while the popup is open only closes it. Otherwise it
            // beeps and shows the popup.
            OpeButtons.BAND_Button.MouseDown += new MouseEventHandler((so, ea) =>
            {
                if (ea.Button == MouseButtons.Left)
                {
                    Y6ImageListButton b = so as Y6ImageListButton;
                    if (!b.AllowFocus)
                    {
                        calloutWindow.Parent = null;
                        return;
                    }
                    BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
                    ShowBandPopup(ch, b);
                }
            });

            #endregion

            // Both channels start on band index 3. From then on, theFreq's BandChanged callbacks
            // keep the button image and the highlight in step with the frequency.
            FreqBandChanged(0, 3);
            FreqBandChanged(1, 3);
            theFreq[0].BandChanged = (se, index) => { FreqBandChanged(0, index); };
            theFreq[1].BandChanged = (se, index) => { FreqBandChanged(1, index); };
        }

        /// <summary>
        /// The frequency for the chosen band comes from chParam[ch].freqList[band]. It is sent to
        /// the VFO channel that _vfoAB maps ch to, then mirrored in the caption, and the mode popup
        /// is closed.
        /// </summary>
        private void Band_Selected_Local(int ch, int band)
        {
            chParam[ch].select_band = band;
            ResetQmbSelectModeForBandSelect(ch);
            theFreq[ch].DataValue = chParam[ch].freqList[band];
            _catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(ch), theFreq[ch].DataValue));
            ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = theFreq[ch].DispString;

            modePopupWindow[ch].Parent = null;
        }

        private void Band_Selected_Remote(int ch, int band)
        {
            var buttons = ButtonStore.Get_Select_ModeBandButtons(ch).Band_Buttons;
            var sel_button = buttons[band];
            sel_button.ON = true;
            for (int i = 0; i < buttons.Length; i++)
            {
                var a = buttons[i];
                if (!sel_button.Equals(a))
                {
                    a.ON = false;
                }
            }
        }

        /// <summary>
        /// The band index doubles as the BAND_Button image index and as the index of the
        /// highlighted band button.
        /// </summary>
        private void FreqBandChanged(int ch, int index)
        {
            chParam[ch].select_band = index;
            var h = ButtonStore.GetOpeButtons(ch);
            h.BAND_Button.ImageIndex = chParam[ch].select_band;
            h.BAND_Button.DoDraw();
            Band_Selected_Remote(ch, chParam[ch].select_band);
        }

        #endregion

        #region BlinkTimer

        /// <summary>
        /// On each 500 ms tick _Blink_500ms flips. _Blink_1sec flips only when _Blink_500ms turns
        /// false, so it changes every 1000 ms.
        /// </summary>
        private void setup_BlinkTimer()
        {
            _BlinkTimer.Tick += new EventHandler(_BlinkTimer_Tick);
            _BlinkTimer.Interval = 500;
            _BlinkTimer.Start();
        }

        /// <summary>
        /// This only prepares the 300 ms timer. Start_BlinkTimer300 starts it.
        /// </summary>
        private void setup_BlinkTimer300()
        {
            _Blink300List.Clear();
            _BlinkTimer300.Tick += new EventHandler(_BlinkTimer300_Tick);
            _BlinkTimer300.Interval = 300;
        }

        private void _BlinkTimer_Tick(object sender, EventArgs e)
        {
            _Blink_500ms = !_Blink_500ms;
            if (!_Blink_500ms)
            {
                _Blink_1sec = !_Blink_1sec;
            }
        }

        private void _BlinkTimer300_Tick(object sender, EventArgs e)
        {
            _Blink_300ms = !_Blink_300ms;
        }

        /// <summary>
        /// Each id is registered at most once, so one Stop call with the same id is enough to
        /// remove it.
        /// </summary>
        private void Start_BlinkTimer300(string id)
        {
            if (_Blink300List.IndexOf(id) < 0)
            {
                _Blink300List.Add(id);
                _BlinkTimer300.Start();
            }
        }

        /// <summary>
        /// The timer stops only when no ids remain. An unknown id is ignored, but the count check
        /// still runs.
        /// </summary>
        private void Stop_BlinkTimer300(string id)
        {
            int i = _Blink300List.IndexOf(id);
            if (i >= 0) _Blink300List.RemoveAt(i);
            if (_Blink300List.Count <= 0 ) _BlinkTimer300.Stop();
        }

        #endregion
        
        #region setup_ChTitle
        
        /// <summary>
        /// Both channel titles share ChTilte_G2_1_MouseDown. The VFO buttons exist only for channel
        /// 0 and get an extra empty handler.
        /// </summary>
        private void setup_ChTitle()
        {
            ChWindow_G2_3[0].ChTilte_G3_1_1.Cursor = Cursors.Hand;
            ChWindow_G2_3[1].ChTilte_G3_1_1.Cursor = Cursors.Hand;
            ChWindow_G2_3[0].ChTilte_G3_1_1.MouseDown += new MouseEventHandler(ChTilte_G2_1_MouseDown);
            ChWindow_G2_3[1].ChTilte_G3_1_1.MouseDown += new MouseEventHandler(ChTilte_G2_1_MouseDown);

            ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.MouseDown += new MouseEventHandler(ChTilte_G3_1_VFO_BUtton_MouseDown);
            ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1.Cursor = Cursors.Hand;
            ChWindow_G2_3[1].ChOpeWindow_G1.ChTilte_G5_1.Cursor = Cursors.Hand;
            ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1.MouseDown += new MouseEventHandler(ChTilte_G2_1_MouseDown);
            ChWindow_G2_3[1].ChOpeWindow_G1.ChTilte_G5_1.MouseDown += new MouseEventHandler(ChTilte_G2_1_MouseDown);

            ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.MouseDown += new MouseEventHandler(ChTilte_G3_1_VFO_BUtton_MouseDown);

            ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.Cursor = Cursors.Hand;
            ChWindow_G2_3[0].ChTilte_G3_1_VFO_BUtton.MouseDown += new MouseEventHandler((so, ea) =>
            {
            });

            ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.Cursor = Cursors.Hand;
            ChWindow_G2_3[0].ChOpeWindow_G1.ChTilte_G5_1_VFO_Button.MouseDown += new MouseEventHandler((so, ea) =>
            {
            });

            setup_ChButton(0);
            setup_ChButton(1);

            // These handlers run on every 500 ms tick of _BlinkTimer, after any handlers added
            // before them, such as _BlinkTimer_Tick if setup_BlinkTimer ran first.
            _BlinkTimer.Tick += new EventHandler(Mono_BlinkTimer_Tick);
            _BlinkTimer.Tick += new EventHandler(Hold_BlinkTimer_Tick);
        }

        #endregion

    }
}
