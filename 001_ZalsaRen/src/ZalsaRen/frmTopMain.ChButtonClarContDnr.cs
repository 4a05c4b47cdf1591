using System;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;


namespace ZalsaRen
{
    partial class frmTopMain : Form
    {
        /// <summary>
        /// Attaches the handlers for one channel's scope buttons; each anonymous delegate captures
        /// ch, so the same code serves both channels.
        /// </summary>
        private void setup_ChButton(int ch)
        {
            MyChButtons cb = ButtonStore.GetChButtons(ch);

            // 3DSS
            cb.Scope3DSS_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                // Toggles the button's own ON state, mirrors it into chParam so RestoreFileSave
                // can persist it, then pushes it to the scope and invalidates it so it repaints in
                // 3D or 2D.
                Y6Button b = so as Y6Button;
                b.ON = !b.ON;
                PlaySoundAsync(Beep.Normal);
                chParam[ch].is_3dss = b.ON;
                ChWindow_G2_3[ch].ChScope_G4_1.Is3D = chParam[ch].is_3dss;
                ChWindow_G2_3[ch].ChScope_G4_1.Invalidate();
            };

            // Mono
            cb.Mono_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                // The button's state is not flipped here. The requested state is the inverse of
                // its ACT flag, and the third argument is false only when the model is
                // RadioType.FTDX3000. LayoutChangePrepare runs before the layout change.
                Y6ActButton b = so as Y6ActButton;
                PlaySoundAsync(Beep.Normal);
                LayoutChangePrepare();
                Change_Mono_WindowLayout(ch, !b.ACT, modelParam.radio != RadioType.FTDX3000);
            };

            // Multi
            cb.Multi_Button.MouseClick += delegate(object so, MouseEventArgs ea)
            {
                // Short click: toggles multi view. Change_Multi_WindowLayout gets 0 when multi is
                // off, and otherwise the channel's remembered MultiLayoutMode.
                if (ea.Button != MouseButtons.Left) return;
                PlaySoundAsync(Beep.Normal);

                Y6Button b = so as Y6Button;
                b.ON = !b.ON;
                chParam[ch].is_Multi = b.ON;
                Change_Multi_WindowLayout(ch, b.ON ? chParam[ch].MultiLayoutMode : 0);
            };
            // A 500 ms hold counts as a long press, handled by PressTimerTickEvent below rather
            // than by the click handler.
            cb.Multi_Button.Interval = 500;
            cb.Multi_Button.LongPressEnable = true;
            cb.Multi_Button.ClickMaskAfterLongPress = true;
            cb.Multi_Button.PressTimerTickEvent = delegate(APaintCtrl so)
            {
                Y6Button b = so as Y6Button;
                // Stopping the timer first makes the long-press action run once per press instead
                // of repeating every interval.
                b.StopTimer();
                PlaySoundAsync(Beep.Normal);

                if (b.ON)
                {   //長押し時は、レイアウトの切替えを行います
                    // Swaps MultiLayoutMode between 1 and 2; any other value is left as it is and
                    // is simply reapplied.
                    if (chParam[ch].MultiLayoutMode == 1)
                    {
                        chParam[ch].MultiLayoutMode = 2;
                    }
                    else if (chParam[ch].MultiLayoutMode == 2)
                    {
                        chParam[ch].MultiLayoutMode = 1;
                    }
                    Change_Multi_WindowLayout(ch, b.ON ? chParam[ch].MultiLayoutMode : 0);
                }
                else
                {
                    // If multi view is off, a long press behaves like a click and turns it on with
                    // the current MultiLayoutMode.
                    b.ON = !b.ON;
                    chParam[ch].is_Multi = b.ON;
                    Change_Multi_WindowLayout(ch, b.ON ? chParam[ch].MultiLayoutMode : 0);
                }
            };

            // ZIN
            cb.Zin_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                // Zero-in is sent only when select_mode is 2 or 3. In any other mode the press is
                // ignored, with no beep.
                if (chParam[ch].select_mode == 2 || chParam[ch].select_mode == 3)
                {
                    PlaySoundAsync(Beep.Normal);
                    _catWriteParam.Request(CatDataZeroIn.CreateVal(ch));
                }
            };    
        
            // HOLD
            cb.Hold_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                // For RadioType.FT710 while _RemoteRunning, hold is toggled only on the local
                // display. Otherwise the toggled HOLD value goes to the radio as a scope command,
                // and the display follows only when ChangeHold applies the returned state.
                if (modelParam.radio == RadioType.FT710 && _RemoteRunning)
                {
                    Hold_Local(!IsHold);
                    return;
                }

                _catWriteParam.Request(CatDataScope.CreateVal(0, 8, IsHold ? 0 : 1));
                PlaySoundAsync(Beep.Normal);
            };
        }

        /// <summary>
        /// While the mono layout is active, the Mono buttons of both channels follow _Blink_1sec,
        /// so they flash in time with that flag.
        /// </summary>
        private void Mono_BlinkTimer_Tick(object sender, EventArgs e)
        {
            if (_MonoLayout)
            {
                for (int ch = 0; ch < 2; ch++)
                {
                    MyChButtons cb = ButtonStore.GetChButtons(ch);
                    if (_Blink_1sec)
                    {
                        cb.Mono_Button.ON = true;
                    }
                    else
                    {
                        cb.Mono_Button.ON = false;
                    }
                    cb.Mono_Button.DoDraw();
                }
            }
        }

        /// <summary>
        /// The same blink as the Mono buttons, applied to the Hold buttons of both channels for as
        /// long as IsHold is set.
        /// </summary>
        private void Hold_BlinkTimer_Tick(object sender, EventArgs e)
        {
            if (IsHold)
            {
                for (int ch = 0; ch < 2; ch++)
                {
                    MyChButtons cb = ButtonStore.GetChButtons(ch);
                    if (_Blink_1sec)
                    {
                        cb.Hold_Button.ON = true;
                    }
                    else
                    {
                        cb.Hold_Button.ON = false;
                    }
                    cb.Hold_Button.DoDraw();
                }
            }
        }

        private void ChangeHold(CatDataScope cat_scope)
        {
            // Applies the HOLD field of a received scope message; only the value 1 counts as held.
            Hold_Local(cat_scope.HOLD == 1);
        }

        /// <summary>
        /// Stores the hold state, passes it to MUST_FAST2, and updates the Hold button on both
        /// channels. ON is cleared before ACT is set, so a button left lit by the blink timer is
        /// not stuck lit after hold ends.
        /// </summary>
        private void Hold_Local(bool hold)
        {
            IsHold = hold;
            MUST_FAST2.SetHold(0, IsHold);
            for (int ch = 0; ch < 2; ch++)
            {
                MyChButtons cb = ButtonStore.GetChButtons(ch);
                cb.Hold_Button.ON = false;
                cb.Hold_Button.DoDraw();
                cb.Hold_Button.ACT = IsHold;
                cb.Hold_Button.DoDraw();
            }
        }
        
        private void ChTilte_G2_1_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            PlaySoundAsync(Beep.Normal);
            // A left press on the channel title swaps the window layout.
            Swap_WindowLayout();
        }

        private void ChTilte_G3_1_VFO_BUtton_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button != MouseButtons.Left) return;

            // Sends the raw ASCII command "SV;" through the same CAT write queue as the typed
            // CatData requests.
            _catWriteParam.Request(Encoding.ASCII.GetBytes("SV;"));
            PlaySoundAsync(Beep.Normal);
        }

        /// <summary>
        /// Applies the left/right layout change to both channel windows, index 0 then 1.
        /// </summary>
        private void WindowLayoutChange()
        {
            ChWindow_G2_3[0].WindowLayoutChange_LR();
            ChWindow_G2_3[1].WindowLayoutChange_LR();
        }

        /// <summary>
        /// Sets up one channel's clarifier RX/TX buttons and the offset display, which takes hover,
        /// leave and mouse-wheel input.
        /// </summary>
        public void setup_Clar(int ch)
        {
            Y6Button Clar_RX = ButtonStore.GetClarButtons(ch).Clar_RX_Button;
            Y6Button Clar_TX = ButtonStore.GetClarButtons(ch).Clar_TX_Button;

            // Clar effect sound
            SetupMouseDownBeep(Clar_RX, Beep.Normal);
            SetupMouseDownBeep(Clar_TX, Beep.Normal);

            // A 500 ms hold on either clarifier button sends an offset of 0 for this channel and
            // plays the Notify beep instead of Normal.
            Clar_RX.Interval = 500;
            Clar_RX.LongPressEnable = true;
            Clar_RX.ClickMaskAfterLongPress = true;
            Clar_RX.PressTimerTickEvent = delegate(APaintCtrl so)
            {
                Y6Button b = so as Y6Button;
                b.StopTimer();

                _catWriteParam.Request(CatDataClar.CreateVal(ch, 0));
                ResetQmbSelectMode(ch);
                PlaySoundAsync(Beep.Notify);
            };

            Clar_TX.Interval = 500;
            Clar_TX.LongPressEnable = true;
            Clar_TX.ClickMaskAfterLongPress = true;
            Clar_TX.PressTimerTickEvent = delegate(APaintCtrl so)
            {
                Y6Button b = so as Y6Button;
                b.StopTimer();
                
                _catWriteParam.Request(CatDataClar.CreateVal(ch, 0));
                ResetQmbSelectMode(ch);
                PlaySoundAsync(Beep.Notify);
            };

            // The click does not toggle ON locally. It asks the radio for the opposite RX state
            // and passes the TX button's current state through unchanged; DrawClarStat later sets
            // ON from ClarData.
            Clar_RX.MouseClick += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                Y6Button b = so as Y6Button;
                _catWriteParam.Request(CatDataClar.CreateVal(ch, b.ON ? 0 : 1, Clar_TX.ON ? 1 : 0));
            };
            Clar_TX.MouseClick += delegate(object so, MouseEventArgs ea)
            {
                if (ea.Button != MouseButtons.Left) return;

                Y6Button b = so as Y6Button;
                _catWriteParam.Request(CatDataClar.CreateVal(ch, Clar_RX.ON ? 1 : 0, b.ON ? 0 : 1));
            };

            KameBasicBox ClarValueArea = ChWindow_G2_3[ch].ChOpeWindow_G1.ClarValue_G2_1_1;
            ClarValueArea.MouseMove += delegate(object so, MouseEventArgs ea)
            {
                // Picks the text-image layer: 0 when neither RX nor TX clarifier is on, 1 when
                // either is on, and 2 in that case for RadioType.FT710.
                int layer = 0;
                if (ClarData[ch].RxOn || ClarData[ch].TxOn)
                {
                    layer = 1;
                    if (modelParam.radio == RadioType.FT710)
                    {
                        layer = 2;
                    }
                }
                // The hover variant (index 5) is used only while the pointer is inside
                // DisplayRectangle and the box reports Hover.
                bool hover = ClarValueArea.DisplayRectangle.Contains(ea.Location) ? ClarValueArea.Hover : false;
                ClarValueArea.NewBackgroundImage = TextImages.ClarValue.GetTextImage(DispClarData[ch].OffsetData, layer, hover ? 5 : 0);
            };
            ClarValueArea.MouseLeave += delegate(object so, EventArgs ea)
            {
                int layer = 0;
                if (ClarData[ch].RxOn || ClarData[ch].TxOn)
                {
                    layer = 1;
                    if (modelParam.radio == RadioType.FT710)
                    {
                        layer = 2;
                    }
                }
                ClarValueArea.NewBackgroundImage = TextImages.ClarValue.GetTextImage(DispClarData[ch].OffsetData, layer, 0);
            };
            ClarValueArea.MouseWheel += delegate(object so, MouseEventArgs ea)
            {
                // One wheel notch moves the offset by 10, or by 100 when select_mode is 4 to 7, 10
                // or 11. Only the sign of ea.Delta is used, so each event moves one step whatever
                // its size.
                int delta = 10;
                int selectMode = chParam[ch].select_mode;
                if ((selectMode >= 4 && selectMode <= 7) || selectMode == 10 || selectMode == 11)
                {
                    delta = 100;
                }
                int clarVal = DispClarData[ch].OffsetData;
                // The +10000 bias keeps the value positive, so the integer division below rounds
                // down for negative offsets as well.
                clarVal += 10000;
                // Worked example with step 10. Up from 123: 10123 + 11 = 10134, which rounds to
                // 10130, giving 130. Down from 123: 10122 rounds to 10120, giving 120. Down from
                // 120: 10119 rounds to 10110, giving 110. So up goes to the next multiple above,
                // and down goes to the multiple below.
                if (ea.Delta < 0)
                {
                    clarVal -= 1;
                }
                else
                {
                    clarVal += delta + 1;
                }
                clarVal /= delta;
                clarVal *= delta;
                // Clamps the biased value to delta through 20000 − delta, so the offset sent stays
                // between −(10000 − delta) and 10000 − delta. For example, step 10 down from −9995
                // gives 4, then 0, then the clamp to 10, giving −9990.
                if (clarVal <= 0)
                {
                    clarVal = delta;
                }
                if (clarVal > 20000 - delta)
                {
                    clarVal = 20000 - delta;
                }
                clarVal -= 10000;
                _catWriteParam.Request(CatDataClar.CreateVal(ch, clarVal));
                ResetQmbSelectMode(ch);
            };
        }

        /// <summary>
        /// Copies the RX and TX on flags from ClarData onto the two clarifier buttons.
        /// </summary>
        public void DrawClarStat(int ch)
        {
            MyClarButtons cb = ButtonStore.GetClarButtons(ch);
            cb.Clar_RX_Button.ON = ClarData[ch].RxOn;
            cb.Clar_TX_Button.ON = ClarData[ch].TxOn;
        }

        public void DrawClarOffset(int ch, bool force = false)
        {
            // Returns early when the displayed data already equals the latest ClarData; force
            // redraws anyway, for example after a layout change.
            if (!force && DispClarData[ch].Equals(ClarData[ch])) return;            

            // Stores the copy first, so the hover and wheel handlers above read the same offset
            // that is drawn here.
            DispClarData[ch] = ClarData[ch];
            int layer = 0;
            if (ClarData[ch].RxOn || ClarData[ch].TxOn)
            {
                layer = 1;
                if (modelParam.radio == RadioType.FT710)
                {
                    layer = 2;
                }
            }
            
            KameBasicBox ClarValueArea = ChWindow_G2_3[ch].ChOpeWindow_G1.ClarValue_G2_1_1;
            bool hover = ClarValueArea.Hover;
            ClarValueArea.NewBackgroundImage = TextImages.ClarValue.GetTextImage(DispClarData[ch].OffsetData, layer, hover ? 5 : 0);
        }

        /// <summary>
        /// Builds the contour popup inside a callout. The popup is closed in every case by setting
        /// the callout's Parent to null; the ParentChanged handler then sets the CONT button's
        /// AllowFocus back on.
        /// </summary>
        private void setup_ContPopup(int ch)
        {
            ContPopup[ch] = new ContPopupWindow("ContPopup", ch);
            ContPopup[ch].MinimumSize = ContPopup[ch].Size;
            KameBasicBox calloutWindow = CalloutHelper.GenNew(ContPopup[ch], 183, ArrowDirection.Up);

            calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
            {
                if (calloutWindow.Parent == null)
                {
                    FilterButtons[ch].CONT_Button.AllowFocus = true;
                }
            };
            // Losing focus, pressing Escape or clicking Close each detach the callout, and that
            // closes it.
            calloutWindow.LostFocus += delegate(object so, EventArgs ea)
            {
                calloutWindow.Parent = null;
            };
            calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            };
            ContPopup[ch].Close_Button.MouseClick += delegate(object so, MouseEventArgs ea)
            {
                calloutWindow.Parent = null;
            };

            FilterButtons[ch].CONT_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                Y6ActButton theSender = so as Y6ActButton;
                // AllowFocus is false only while the popup is open. Any press on the button then
                // closes the popup and stops there, so the same press cannot reopen it.
                if (!theSender.AllowFocus)
                {
                    calloutWindow.Parent = null;
                    return;
                }
                // Only a right press opens the popup. A disabled (DIS) button gets the error beep
                // instead.
                if (ea.Button != MouseButtons.Right) return;

                if (theSender.DIS)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }
                Console.WriteLine("CONT_Button_MouseDown");
                if (calloutWindow.Parent == null)
                {
                    // Converts the APF button's position into the top layer's coordinates by
                    // offsetting with that layer's screen origin. For example, layer at screen
                    // (100,50) and button at screen (400,300) give (300,250).
                    KamePanel top = TopLevel_Ground.GetTopLevelLayer();
                    Point p = top.PointToScreen(Point.Empty);
                    Point basePos = FilterButtons[ch].APF_Button.PointToScreen(new Point(-p.X, -p.Y));
                    Size size = FilterButtons[ch].APF_Button.Size;

                    top.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    // Aligns the callout's right edge with the APF button's right edge and places
                    // its top just under the button.
                    calloutWindow.Location = new Point(basePos.X + size.Width - calloutWindow.Width, basePos.Y + size.Height);
                    calloutWindow.Focus();
                    theSender.AllowFocus = false;
                    // Opening the popup asks the radio for the current contour level and width, so
                    // the sliders show live values through ChangeContLevel and ChangeContWidth.
                    _catWriteParam.Request(CatDataEx_COUNTOUR_LEVEL.CreateRead());
                    _catWriteParam.Request(CatDataEx_COUNTOUR_WIDTH.CreateRead());
                    PlaySoundAsync(Beep.Normal);
                }
            };

            setup_ContPopupEvent(ch);
        }

        private void setup_ContPopupEvent(int ch)
        {
            MyContPopupButtons cb = ButtonStore.GetContPopupButtons(ch);

            // Defaults of level −15 and width 10 are drawn before CurrentChanged is assigned, so
            // this initial draw cannot reach the Remote methods and send anything.
            int level = -15;
            SetContLevel_Local(ch, level);
            ContPopup[ch].ContLevelSlider.CurrentChanged = delegate(object so, int level_)
            {
                SetContLevel_Remote(ch, level_);
            };

            int width = 10;
            SetContWidth_Local(ch, width);
            ContPopup[ch].ContWidthSlider.CurrentChanged = delegate(object so, int width_)
            {
                SetContWidth_Remote(ch, width_);
            };
        }

        private void SetContLevel_Remote(int ch, int val)
        {
            // The slider index is offset by 40, so index 25 sends level −15. After setting the
            // value, a read request follows so the radio's reply refreshes the display.
            int level = val - 40;
            _catWriteParam.Request(CatDataEx_COUNTOUR_LEVEL.CreateVal(level));
            _catWriteParam.Request(CatDataEx_COUNTOUR_LEVEL.CreateRead());
            // def is 1 only for the default value, which selects the default style of the value
            // image; SetContLevel_Local uses the same rule.
            int def = level == -15 ? 1 : 0;
            ContPopup[ch].ContLevelValue.NewBackgroundImage = TextImages.SNumValue.GetTextImage(level, def);
        }

        private void SetContLevel_Local(int ch, int level)
        {
            // CONT_up is true for levels of 0 and above. The filter shape is redrawn only when
            // that flag changes, not on every level update.
            bool _up = level >= 0;
            if (_up != ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_up)
            {
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_up = _up;
                ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
            }
            ContPopup[ch].ContLevelSlider.Current = level + 40;
            ContPopup[ch].ContLevelSlider.DoDraw();
            int def = level == -15 ? 1 : 0;
            ContPopup[ch].ContLevelValue.NewBackgroundImage = TextImages.SNumValue.GetTextImage(level, def);
        }

        private void SetContWidth_Remote(int ch, int val)
        {
            // Width slider indices 0 to 10 map to widths 1 to 11.
            int width = val + 1;
            _catWriteParam.Request(CatDataEx_COUNTOUR_WIDTH.CreateVal(width));
            _catWriteParam.Request(CatDataEx_COUNTOUR_WIDTH.CreateRead());
            int def = width == 10 ? 1 : 0;
            ContPopup[ch].ContWidthValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(width, def);
        }

        private void SetContWidth_Local(int ch, int val)
        {
            ContPopup[ch].ContWidthSlider.Current = val - 1;
            ContPopup[ch].ContWidthSlider.DoDraw();
            int def = val == 10 ? 1 : 0;
            ContPopup[ch].ContWidthValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(val, def);
        }

        private void ChangeContLevel(CatDataEx_COUNTOUR_LEVEL cat_ex)
        {
            // Levels outside −40 to 20 are dropped. A valid level is applied to both channels'
            // popups, since the message carries no channel.
            int level = cat_ex.Level;
            if (level < -40 || level > 20) return;
            SetContLevel_Local(0, level);
            SetContLevel_Local(1, level);
        }

        private void ChangeContWidth(CatDataEx_COUNTOUR_WIDTH cat_ex)
        {
            // Widths outside 1 to 11 are dropped; valid ones update both channels, as with the
            // level.
            int width = cat_ex.Width;
            if (width < 1 || width > 11) return;
            SetContWidth_Local(0, width);
            SetContWidth_Local(1, width);
        }

        /// <summary>
        /// Builds the DNR popup the same way as the contour popup, with the same close paths and
        /// AllowFocus handshake. It does not request any reads when it opens.
        /// </summary>
        private void setup_dnrPopup(int ch)
        {
            DnrPopup[ch] = new DnrPopupWindow("DnrPopup", ch);
            DnrPopup[ch].MinimumSize = DnrPopup[ch].Size;
            KameBasicBox calloutWindow = CalloutHelper.GenNew(DnrPopup[ch], 93, ArrowDirection.Up);

            calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
            {
                if (calloutWindow.Parent == null)
                {
                    FilterButtons[ch].DNR_Button.AllowFocus = true;
                }
            };
            calloutWindow.LostFocus += delegate(object so, EventArgs ea)
            {
                calloutWindow.Parent = null;
            };
            calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
            {
                if (ea.KeyCode == Keys.Escape)
                {
                    calloutWindow.Parent = null;
                }
            };
            DnrPopup[ch].Close_Button.MouseClick += delegate(object so, MouseEventArgs ea)
            {
                calloutWindow.Parent = null;
            };
            
            FilterButtons[ch].DNR_Button.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                Y6ActButton theSender = so as Y6ActButton;
                if (!theSender.AllowFocus)
                {
                    calloutWindow.Parent = null;
                    return;
                }
                if (ea.Button != MouseButtons.Right) return;

                if (theSender.DIS)
                {
                    PlaySoundAsync(Beep.Error);
                    return;
                }
                Console.WriteLine("DNR_Button_MouseDown");
                if (calloutWindow.Parent == null)
                {
                    KamePanel top = TopLevel_Ground.GetTopLevelLayer();
                    Point p = top.PointToScreen(Point.Empty);
                    Point basePos = FilterButtons[ch].NB_Button.PointToScreen(new Point(-p.X, -p.Y));
                    Size size = FilterButtons[ch].NB_Button.Size;

                    top.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;
                    // Aligns the callout's left edge with the NB button and places it directly
                    // under that button.
                    calloutWindow.Location = new Point(basePos.X, basePos.Y + size.Height);
                    calloutWindow.Focus();
                    theSender.AllowFocus = false;
                    PlaySoundAsync(Beep.Normal);
                }
            };

            setup_DnrPopupEvent(ch);
        }

        private void setup_DnrPopupEvent(int ch)
        {
            MyDnrPopupButtons cb = ButtonStore.GetDnrPopupButtons(ch);

            // Draws the default level 1 before the CurrentChanged handler is attached, so this
            // initial draw cannot trigger a send.
            int rLevel = 1;
            SetDnrLevel_Local(ch, rLevel);
            DnrPopup[ch].DnrLevelSlider.CurrentChanged = delegate(object so, int level)
            {
                SetDnrLevel_Remote(ch, level);
            };
        }

        private void SetDnrLevel_Remote(int ch, int level)
        {
            // The slider index is 0-based and the level sent is 1-based, so index 0 sends level 1.
            level++;
            _catWriteParam.Request(CatDataRL.CreateVal(ch, level));
            ResetQmbSelectMode(ch);
            int def = level == 1 ? 1 : 0;
            DnrPopup[ch].DnrLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(level, def);
            // The function popup may not exist yet, so its DNR level text is updated only when it
            // does.
            if (FuncPopup[ch] != null)
            {
                FuncPopup[ch].FuncButtons.DnrLevel_Button.ValueText = level.ToString();
            }
        }

        private void SetDnrLevel_Local(int ch, int level)
        {
            // Records the level in chParam, then sets the slider to level − 1, the inverse of the
            // Remote mapping.
            chParam[ch].dnr_level = level;
            DnrPopup[ch].DnrLevelSlider.Current = level - 1;
            DnrPopup[ch].DnrLevelSlider.DoDraw();
            int def = level == 1 ? 1 : 0;
            DnrPopup[ch].DnrLevelValue.NewBackgroundImage = TextImages.NumValue.GetTextImage(level, def);
            if (FuncPopup[ch] != null)
            {
                FuncPopup[ch].FuncButtons.DnrLevel_Button.ValueText = level.ToString();
            }
        }

        private void ChangeDnrLevel(CatDataRL cat_rl)
        {
            // The channel is the parity of Sub, so 0 and 1, and likewise 2 and 3, map to the same
            // channel. Levels outside 0 to 15 are ignored.
            int ch = (int)(cat_rl.Sub % 2);
            int level = cat_rl.Level;
            if (level < 0 || level > 15) return;
            SetDnrLevel_Local(ch, level);
        }

        private void setup_ENC_TSQ(int ch)
        {
            // Makes both tone-encode buttons visible at setup; ChangeModeForEnc and
            // TSQ_ENC_SubFreqUpdate later hide them outside the FM modes.
            ButtonStore.GetOpeModeButtons(ch).TsqEnc_Button.Visible = true;
            ButtonStore.GetSubOpeButtons().TsqEnc_Button.Visible = true;
        }

        private void ChangeCTCSS(CatDataCTCSS cat_ctcss)
        {
            int ch_ = (int)(cat_ctcss.Sub % 2);
            Console.WriteLine("ChangeCTCSS ch={0} CTCSS={1}", ch_, cat_ctcss.CTCSS);
            Y6ImageListButton b = ButtonStore.GetOpeModeButtons(ch_).TsqEnc_Button;
            // CTCSS values 1 and 2 pick image index 1 or 2; any other value shows index 0. The
            // chosen index is stored in tsq_enc.
            switch (cat_ctcss.CTCSS)
            {
                default:
                    b.ImageIndex = 0;
                    break;
                case 1:
                    b.ImageIndex = 1;
                    break;
                case 2:
                    b.ImageIndex = 2;
                    break;            
            }
            b.DoDraw();
            chParam[ch_].tsq_enc = b.ImageIndex;
            // Only the SUB channel also refreshes the sub-frequency tone button and the restore
            // entry for the current band.
            if (ch_ == (int)RadioCh.SUB)
            {
                TSQ_ENC_SubFreqUpdate();
                SetRestoreBandItemChangeCTCSS(ch_);
            }
        }

        private void ChangeModeForEnc(int ch, int mode)
        {
            Console.WriteLine("ChangeModeForEnc ch={0} mode={1}", ch, mode);
            bool vis = false;
            Y6ImageListButton b = ButtonStore.GetOpeModeButtons(ch).TsqEnc_Button;
            // The encode button is visible only in FM, FM_N, DATA_FM and DATA_FM_N, and it is
            // redrawn only when visible.
            if (mode == (int)OperationMode.FM || mode == (int)OperationMode.FM_N
                    || mode == (int)OperationMode.DATA_FM || mode == (int)OperationMode.DATA_FM_N)
            {
                vis = true;
            }
            b.Visible = vis;
            if (vis) b.DoDraw();

            if (ch == (int)RadioCh.SUB) TSQ_ENC_SubFreqUpdate();
        }

        /// <summary>
        /// Refreshes the sub-frequency tone button from the SUB channel's select_mode and tsq_enc,
        /// and hides it and returns outside the FM modes.
        /// </summary>
        private void TSQ_ENC_SubFreqUpdate()
        {
            int ch = (int)RadioCh.SUB;
            Y6ImageListButton b = ButtonStore.GetSubOpeButtons().TsqEnc_Button;
            if (chParam[ch].select_mode == (int)OperationMode.FM || chParam[ch].select_mode == (int)OperationMode.FM_N
                    || chParam[ch].select_mode == (int)OperationMode.DATA_FM || chParam[ch].select_mode == (int)OperationMode.DATA_FM_N)
            {
                b.Visible= true;
            }
            else
            {
                b.Visible = false;
                return;
            }
            // tsq_enc 0 and 1 both show image 0. Value 2 shows image 2 only while
            // _SplitTxwState.IsSplit; otherwise the button keeps the index it already had.
            if (chParam[ch].tsq_enc == 0)
            {
                b.ImageIndex = chParam[ch].tsq_enc;
            }
            else if (chParam[ch].tsq_enc == 1)
            {
                b.ImageIndex = 0;
            }
            else if (chParam[ch].tsq_enc == 2 && _SplitTxwState.IsSplit)
            {
                b.ImageIndex = chParam[ch].tsq_enc;
            }
            b.DoDraw();
        }

        private void RestoreFileLoad()
        {
            // Loads the saved panel settings, then the saved form bounds.
            theRestoreFile = new RestoreFile();
            theRestoreFile.DoLoad();
            // 最終時の位置情報を取得
            theRestoreFormRectFile = new RestoreFormRectFile();
            theRestoreFormRectFile.DoLoad();
            // An empty saved rectangle (width and height both 0) is skipped, and a non-empty one
            // is applied only if its title bar is still on a screen.
            if (theRestoreFormRectFile.Form_Rect.Width != 0 || theRestoreFormRectFile.Form_Rect.Height != 0)
            {
                if (CheckRestoreLocation() == true)
                {
                    this.DesktopBounds = theRestoreFormRectFile.Form_Rect;
                }
            }
            // Records the bounds and window state as they are after loading; RestoreFileSave uses
            // these when minimized_flg is set.
            preForm_Rect = this.DesktopBounds;
            preWindowState = WindowState;
            RestoreQmbListFile theRestoreQmbListFile = new RestoreQmbListFile();
            theRestoreQmbListFile.DoLoad();
            // Loads the QMB list into the static list held by QmbListPopup.
            QmbListPopup.QmbList = theRestoreQmbListFile.QmbDataList;
            Console.WriteLine("RestoreFileLoad: this.DesktopBounds={0}", this.DesktopBounds);
        }

        public bool CheckRestoreLocation()
        {
            bool ok = false;

            // フォームのタイトルバーが現在のいずれかのスクリーン内に収まっているか確認する
            // タイトルバーの左端と右端で判断する場合
            Rectangle rectL = new Rectangle(theRestoreFormRectFile.Form_Rect.X, theRestoreFormRectFile.Form_Rect.Y, 60, 16);
            // Checks 60×16 patches at the top-left and top-right corners of the saved rectangle.
            // For example, a rectangle at X=−2000 with width 800 tests X=−2000 and X=−1260, and
            // both fail if no screen reaches negative X.
            Rectangle rectR = new Rectangle(theRestoreFormRectFile.Form_Rect.X + theRestoreFormRectFile.Form_Rect.Width - 60, theRestoreFormRectFile.Form_Rect.Y, 60, 16);
            Rectangle rectT = new Rectangle(theRestoreFormRectFile.Form_Rect.X, theRestoreFormRectFile.Form_Rect.Y, theRestoreFormRectFile.Form_Rect.Width, theRestoreFormRectFile.Form_Rect.Height);
            Console.WriteLine("CheckRestoreLocation Rect Left  ：{0}", rectL);
            Console.WriteLine("CheckRestoreLocation Rect Right ：{0}", rectR);

            foreach (Screen theScreen in Screen.AllScreens)
            {
                Console.WriteLine("CheckRestoreLocation Screen            ：{0}", theScreen.Bounds);
                Console.WriteLine("CheckRestoreLocation Screen WorkingArea：{0}", theScreen.WorkingArea);
                // A screen matches only if its Bounds fully contain one of the two patches; the
                // first match ends the search.
                if (theScreen.Bounds.Contains(rectL) == false && theScreen.Bounds.Contains(rectR) == false)
                {
                    continue;
                }

                // タイトルバーの左端もしくは右端が含まれるスクリーンを見つけた
                ok = true;
                break;
            }
            Console.WriteLine("CheckRestoreLocation：{0}", ok);

            return ok;
        }

        public void RestoreFileSave()
        {
            RestoreFile theRestoreFile = new RestoreFile();
            RestoreFormRectFile theRestoreFormRectFile = new RestoreFormRectFile();

            // While minimized, DesktopBounds and WindowState are ignored, and the state recorded
            // in preForm_Rect and preWindowState is saved instead.
            if (minimized_flg)
            {
                theRestoreFormRectFile.Form_IsMaximized = preWindowState == System.Windows.Forms.FormWindowState.Maximized ? true : false;
                // 復元値として前回の座標を使用する
                theRestoreFormRectFile.Form_Rect = preForm_Rect;
                Console.WriteLine(preForm_Rect);
            }
            else
            {
                theRestoreFormRectFile.Form_IsMaximized = WindowState == System.Windows.Forms.FormWindowState.Maximized ? true : false;
                theRestoreFormRectFile.Form_Rect = DesktopBounds;
            }

            theRestoreFile.Panel_Layout = _PanelLayout;
            theRestoreFile.Primary_Ch = _LayoutPrimaryCh;
            theRestoreFile.Mono_Ch = _MonoCh;

            theRestoreFile.SplitFreqDisplay = _SplitFreqDisplay;
            theRestoreFile.SplitFreq = _SplitFreq;
            theRestoreFile.Splitter1 = _SplitterPosRate;
            theRestoreFile.Splitter2 = _SplitterPosRate_h;

            theRestoreFile.SMENU_shareColorPanelVisible = MySmenuButtons.shareColorPanelVisible;
            theRestoreFile.SMENU_Averaging = _avg_mode;
            theRestoreFile.SMENU_Marker = _is_marker;

            for (int ch = 0; ch < 2; ch++)
            {
                RestoreCh p = theRestoreFile.RestoreCh[ch];
                p.Is3DSS = chParam[ch].is_3dss;
                p.IsMulti = chParam[ch].is_Multi;
                p.MultiLayoutMode = chParam[ch].MultiLayoutMode;
                p.Speed = chParam[ch].speed;
                p.IsMute = chParam[ch].gain_mute;
                p.Volume = chParam[ch].gain_volume;
                p.IsSql = chParam[ch].is_sql;
                p.IsMox = chParam[ch].is_mox;
                p.IsFilterWaveOn = chParam[ch].is_filter_waveon;
                p.MeterType = chParam[ch].meter_type;
                // The color is saved one higher than it is held in chParam.
                p.SMENU_Color = chParam[ch].color + 1;
                // Narrow colors below 11 are saved as 0; others are saved one higher, so 12 is
                // saved as 13.
                if (chParam[ch].narrow_color < 11)
                {
                    p.SMENU_NarrowColor = 0;
                }
                else
                {
                    p.SMENU_NarrowColor = chParam[ch].narrow_color + 1;
                }
                p.SMENU_PeakLevel = chParam[ch].peak_level;
                p.SMENU_2dHigh = chParam[ch].is_2dhight;
                p.SMENU_3dHigh = chParam[ch].is_3dhight;
                p.SMENU_MColorCh = chParam[ch].mcolor_ch;
                p.ChScope_AF_Frame_Height = ChWindow_G2_3[ch].ChScope_AF_Frame.Height;                                   
                p.Scope2d_height_index = Scope2d_height_index[ch];
            }

            // Copies the connection settings from Global.theConnectionSetup, with the field names
            // differing slightly between the two classes.
            theRestoreFile.Transceiver = Global.theConnectionSetup.Transceiver;
            theRestoreFile.User = Global.theConnectionSetup.User;
            theRestoreFile.Pass = Global.theConnectionSetup.Password;
            theRestoreFile.RemoteAddress = Global.theConnectionSetup.RemoteAddress;
            theRestoreFile.ControlPort = Global.theConnectionSetup.ControlPort;
            theRestoreFile.CatPort = Global.theConnectionSetup.CATPort;
            theRestoreFile.AudioPort = Global.theConnectionSetup.AudioPort;
            theRestoreFile.ScopePort = Global.theConnectionSetup.ScopePort;
            theRestoreFile.AudioQuality = Global.theConnectionSetup.AudioQuality;
            theRestoreFile.AudioSendBuffSize = Global.theConnectionSetup.AudioSendBufSize;
            theRestoreFile.AudioRecvBuffSize = Global.theConnectionSetup.AudioRecvBufSize;

            theRestoreFile.SelectedChSetting[0] = ChTuningPopup[0].SelectedChValue;
            theRestoreFile.SelectedChSetting[1] = ChTuningPopup[1].SelectedChValue;

            theRestoreFile.SelectedTuningSetting[0] = ChTuningPopup[0].SelectedTuningValue;
            theRestoreFile.SelectedTuningSetting[1] = ChTuningPopup[1].SelectedTuningValue;

            theRestoreFile.BeepGainVolume = BeepPlayer.Instance.GainVolume;
            theRestoreFile.BeepMute = BeepPlayer.Instance.Mute;
            theRestoreFile.AmpSetting = _AmpSetting;
            theRestoreFile.RecGainVolume = Rec_GainVolume;
            theRestoreFile.TxMoniGainVolume = TxMoni_GainVolume;

            // Saves the panel settings, then the form bounds, then the memory-channel list, then
            // the QMB list.
            theRestoreFile.DoSave();

            theRestoreFormRectFile.DoSave();

            RestoreMemoryChannelListFileSave();
            RestoreQmbListFile theRestoreQmbListFile = new RestoreQmbListFile();
            theRestoreQmbListFile.QmbDataList = QmbListPopup.QmbList;
            theRestoreQmbListFile.DoSave();
        }
    }
}
