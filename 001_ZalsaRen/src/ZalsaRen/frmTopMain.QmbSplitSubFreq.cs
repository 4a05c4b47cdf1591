/*
 * Wires the QMB buttons, the Split button and the sub frequency caption of the main form to the
 * per-channel state in mode[], theFreq[], vfoBandData[] and qmbStatus[]. A QMB click steps to a
 * stored entry, applies it locally through _Freq_Local and to the radio through SetAllCat on
 * _catWriteParam, then shows a small callout with the entry number that an 800 ms timer hides. A
 * long press stores the current frequency, mode and band as a new entry, and right-click opens the
 * list popup. Split requests go out as CAT writes, and ChangeSplit applies the reported split
 * state to buttons, sub window and modes. setup_QmbEvent(0) must run before any QMB handler fires,
 * because it alone creates the shared callout window and timer.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using System.Diagnostics;
using ZalsaRen;

namespace ZalsaRen {
    internal partial class frmTopMain : Form {

        /// <summary>
        /// Called once per channel. Every call reassigns the two QmbListPopup delegates with the
        /// same bodies and creates that channel's QmbStatus. Only channel 0 builds qmbCalloutWindow
        /// and qmbPopup_Timer, and the handlers of both channels read those fields when they fire.
        /// </summary>
        private void setup_QmbEvent(int ch) {

            // A deletion can affect the selection on either channel, so both channels run through
            // DeleteQmb. That call returns the new selected index, negative when none is left, and
            // may ask for the saved VFO data to be restored. FollowQmb then applies both results.
            QmbListPopup.DeleteQmbList = (List<QmbDataItem> list) => {
                for (int n = 0; n < 2; n++) {
                    bool restoreVfo;
                    int qmb = qmbStatus[n].DeleteQmb(list, ref mode[n], out restoreVfo);
                    FollowQmb(n, qmb, restoreVfo);
                }
            };

            // Runs when the list size changes to max. Every channel recomputes its selection.
            // FollowQmb gets -1 here, so the display changes only when restoreVfo asks for the VFO
            // data to be restored.
            QmbListPopup.ChangeQmbListCh = (int max) => {
                for (int n = 0; n < 2; n++) {
                    bool restoreVfo;
                    qmbStatus[n].ChangeQmbCh(max, ref mode[n], out restoreVfo);
                    FollowQmb(n, -1, restoreVfo);
                }
            };

            // Every channel's QmbStatus is built on the same QmbListPopup, so both channels select
            // from one shared list of entries.
            qmbStatus[ch] = new QmbStatus(QmbListPopup);

            if (ch == 0) {

                // One timer serves the callout of both channels. Each tick hides the callout, and
                // the ParentChanged handler below then stops the timer.
                qmbPopup_Timer = new System.Windows.Forms.Timer();
                qmbPopup_Timer.Interval = 800;

                WellavioBasicBox calloutWindow = new WellavioBasicBox("layout_box");
                calloutWindow.BackColor = ColorStore.AreaBlack;
                // The 178×37 box holds the title image on the left and the two-digit entry number
                // on the right.
                calloutWindow.Size = new Size(178, 37);

                Image qmbSelectPopup_titleimg = ResourceData.Load("\\Qmb\\T_QMB_64x19Wh.png");
                qmbSelectPopup_title = new WellavioPanel("qmbSelectPopup_title");
                qmbSelectPopup_title.Location = new Point(21, 9);
                qmbSelectPopup_title.Size = qmbSelectPopup_titleimg.Size;
                qmbSelectPopup_title.BackColor = ColorStore.AreaBlack;
                qmbSelectPopup_title.BackgroundImage = qmbSelectPopup_titleimg;
                calloutWindow.Controls.Add(qmbSelectPopup_title);

                // The number sits 12 px right of the title image's right edge: 21 plus the image
                // width plus 12, at y = 6.
                Point qmbSelectPopup_Val_loc = new Point(qmbSelectPopup_title.Location.X
                                                           + qmbSelectPopup_title.Size.Width + 12
                                                           , 6);
                int W = 32;
                int D = -6;
                int H = -2;
                // W, D and H go to the fixed-pitch label. Its width (W + D) * 2 + 12 = (32 - 6) *
                // 2 + 12 = 64 leaves room for two digit cells, which matches the two-character
                // strings such as " 1" written later.
                qmbSelectPopup_Val = new WellavioLabelFixPitch("qmbSelectPopup_Val"
                                                             , FontStore.Table.fontMemTagItalic
                                                             , H
                                                             , 0, W, D, false);
                qmbSelectPopup_Val.BackColor = ColorStore.AreaBlack;
                qmbSelectPopup_Val.ForeColor = ColorStore.TextWhite;
                qmbSelectPopup_Val.Size = new Size((W + D) * 2 + 12, W);
                qmbSelectPopup_Val.Text = " 1";
                qmbSelectPopup_Val.Location = qmbSelectPopup_Val_loc;
                calloutWindow.Controls.Add(qmbSelectPopup_Val);

                // For the 178-wide box the second argument is (178 + 2) / 2 - 5 = 85.
                qmbCalloutWindow = CalloutHelper.GenNewNon(calloutWindow, (calloutWindow.Width + 2) / 2 - 5);

                // The callout is shown by adding it to the top-level layer and hidden by clearing
                // Parent. The tick, LostFocus, Escape and CloseSelectQmbPopup all hide it the same
                // way. ParentChanged stops the timer on any of those paths, so a running timer
                // never outlives a hidden callout.
                qmbPopup_Timer.Tick += (so, ea) => {
                    qmbCalloutWindow.Parent = null;
                };
                qmbCalloutWindow.ParentChanged += (so, ea) => {
                    if (qmbCalloutWindow.Parent == null) {
                        qmbPopup_Timer.Stop();
                    }
                };
                // LostFocus and Escape can only act after the callout has taken focus, which the
                // show methods do only when allowFocus is true.
                qmbCalloutWindow.LostFocus += (so, ea) => {
                    qmbCalloutWindow.Parent = null;
                };
                qmbCalloutWindow.KeyDown += (so, ea) => {
                    if (ea.KeyCode == Keys.Escape) {
                        qmbCalloutWindow.Parent = null;
                    }
                };
            }

            MyOpeButtons OpeButtons = ButtonStore.GetOpeButtons(ch);
            // Every mouse button beeps. Right opens the list popup anchored on the channel header.
            // Left closes any visible callout, because ShowQmbSelectPopup applies the selected
            // entry only while the callout has no parent, and the MouseClick that follows relies
            // on that.
            OpeButtons.QMB_Button.MouseDown += (so, ea) => {
                PlaySoundAsync(Beep.Normal);

                if (ea.Button == MouseButtons.Right) {
                    ShowQmbListPopup(ch, ChWindow_G2_3[ch].ChHeader1_G3_1);
                    return;
                } else if (ea.Button != MouseButtons.Left) {
                    return;
                }

                Console.WriteLine("QMB_Button_MouseDown");
                Y6Button y6btn = so as Y6Button;
                CloseSelectQmbPopup();
            };
            // Left click steps the QMB selection and shows the callout above the channel's filter
            // shape area, using the button's AllowFocus to decide whether the callout takes focus.
            OpeButtons.QMB_Button.MouseClick += (so, ea) => {

                if (ea.Button != MouseButtons.Left) {
                    return;
                }

                // With SPLIT ON, Split_Clicked computes toSplitOn as false and sends TXW 0 and
                // Split 0, so the RadioType.FT710 path leaves split before a QMB entry is applied.
                if (AppToolButtons.SPLIT_Button.ON && modelParam.radio == RadioType.FT710) {
                    this.Split_Clicked();
                }

                Y6Button y6btn = so as Y6Button;

                Console.WriteLine("QMB_Button_MouseClick");

                FilterShapeArea2 grp = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
                ShowQmbSelectPopup(ch, grp, qmbCalloutWindow, qmbPopup_Timer, y6btn.AllowFocus);
            };

            //long_pressed
            OpeButtons.QMB_Button.LongPressEnable = true;
            // Holding the button for the 500 ms Interval runs PressTimerTickEvent below instead of
            // the click path.
            OpeButtons.QMB_Button.ClickMaskAfterLongPress = true;
            OpeButtons.QMB_Button.Interval = 500;
            OpeButtons.QMB_Button.PressTimerTickEvent = (so) => {
                // The timer is stopped first so that one hold stores only one entry.
                OpeButtons.QMB_Button.StopTimer();

                // The MODE button's ImageIndex is cast straight to Mode, so the image order must
                // match the Mode values.
                Y6ImageListButton_VS mode_button = OpeButtons.MODE_Button;
                int img_idx = mode_button.ImageIndex;
                bool force_vfo_restore = false;

                // The new entry captures channel ch's current frequency, its mode and the band
                // data built from chParam[ch] at that frequency.
                AddQmbListItem(new QmbDataItem(theFreq[ch].DataValue, (Mode)img_idx, new BandDataItem(chParam[ch], this.theFreq[ch].DataValue)));

                for (int n = 0; n < 2; n++) {

                    // The first argument is true only for the channel that was pressed. Each
                    // channel's returned index and restore flag go through FollowQmb, which keeps
                    // both displays in step with the list after the insertion.
                    int qmb = qmbStatus[n].ShiftQmb(ch == n, ref mode[n], out force_vfo_restore);

                    this.FollowQmb(n, qmb, force_vfo_restore);
                }

                Y6Button y6btn = so as Y6Button;

                FilterShapeArea2 grp = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
                // The add callout always shows entry number 1 (see ShowQmbAddPopup).
                ShowQmbAddPopup(ch, grp, qmbCalloutWindow, qmbPopup_Timer, y6btn.AllowFocus);

                PlaySoundAsync(Beep.QMB);
            };

            // Indexed by the _ch argument, not the captured ch. It also closes the callout so that
            // a window shown under the old focus setting does not stay open.
            ChangeQmbFocusAllow = (_ch, allow) => {
                Y6Button btnQmb = ButtonStore.GetOpeButtons(_ch).QMB_Button;
                btnQmb.AllowFocus = allow;
                CloseSelectQmbPopup();
            };
        }

        /// <summary>
        /// A qmb of 0 or more is a selected entry, and its number goes to the mode display (the sub
        /// window too for channel 1). A negative qmb changes the display only when restoreVfo is
        /// set, and then the saved VFO frequency and band are also sent back through
        /// RestoreVfoData. Channel 1 always refreshes the sub caption, since its frequency may have
        /// changed.
        /// </summary>
        private void FollowQmb(int ch, int qmb, bool restoreVfo) {
            if (qmb >= 0) {
                // モード表示を切り替え
                ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", qmb);

                if (ch == 1) {
                    _SubFreqWindow.SetMode(mode[ch], "", qmb);
                }
            }
            else {
                if (restoreVfo) {

                    // モード表示を切り替え
                    ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", qmb);

                    if (ch == 1) {
                        _SubFreqWindow.SetMode(mode[ch], "", qmb);
                    }

                    RestoreVfoData(ch);
                }
            }
            if (ch == 1) {
                RefreshSplitFreqDelta();
            }
        }

        /// <summary>
        /// Used by the VFO button's wheel and drag. The callout is closed first, and the step is
        /// then applied at once without showing it.
        /// </summary>
        private void ChangeQmb(int ch, bool upper) {
            CloseSelectQmbPopup();
            ShowQmbSelectForAction(ch, upper);
        }

        /// <summary>
        /// SelectQmb receives the current band data and may update mode[ch] and vfoBandData[ch] by
        /// reference. obk keeps the mode from before the call for the ret &lt; 0 branch.
        /// </summary>
        private void ShowQmbSelectPopup(int ch, Control grp, WellavioBasicBox calloutWindow, System.Windows.Forms.Timer local_Timer, bool allowFocus) {

            OperationMode obk = mode[ch];

            int ret = qmbStatus[ch].SelectQmb(new BandDataItem(chParam[ch], this.theFreq[ch].DataValue)
                                            , ref this.mode[ch], ref this.vfoBandData[ch]);

            // モード表示を切り替え
            ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", ret);

            // SetFunctionMemoryChannel runs after SetMode so that it sees the mode SelectQmb just
            // set.
            SetFunctionMemoryChannel(ch);

            // When the callout is still visible, the selection and mode display change but nothing
            // is sent to the radio. The MouseDown handler normally hides it first so that this
            // branch runs.
            if (calloutWindow.Parent == null) {

                // The frequency limit is reset before the entry's frequency is set locally.
                theFreq[ch].ResetLimit();

                if (ret >= 0) {

                    // The local display is updated first, then the entry's band data goes to the
                    // radio, and then it becomes the restore item. The third SetAllCat argument is
                    // true only for RadioType.FTDX101.
                    this._Freq_Local(ch, qmbStatus[ch].selectedQmbDataItem.BandData.FREQ);
                    qmbStatus[ch].selectedQmbDataItem.BandData.SetAllCat(ch
                                                                   , _catWriteParam
                                                                   , modelParam.radio == RadioType.FTDX101, true
                                                                   , _vfoAB
                                                                   );
                    this.SetRestoreBandItem(ch, qmbStatus[ch].selectedQmbDataItem.BandData);
                    Console.WriteLine("SetAllCat(QMB-{0})", ret + 1);

                    // "{0, 2}" right-aligns the 1-based number in two characters: ret 0 gives " 1"
                    // and ret 11 gives "12".
                    this.SetQmbSelectPopupText(String.Format("{0, 2}",  ret + 1));

                    // pt1 is grp's origin in top-layer coordinates, because
                    // grp.PointToScreen(-topOrigin) equals grp's screen origin minus the top
                    // layer's screen origin.
                    var top = TopLevel_Ground.GetTopLevelLayer();
                    Point obp = top.PointToScreen(Point.Empty);
                    Point pt1 = grp.PointToScreen(new Point(-obp.X, -obp.Y));
                    Size obs = grp.Size;

                    top.Controls.Add(calloutWindow);
                    calloutWindow.BringToFront();
                    Global.ActivePopup = calloutWindow;

                    // The callout is centred over grp, with its vertical centre 8 px above grp's
                    // top. For grp at (100, 200) with width 300 and a 178×37 callout: x = 100 +
                    // 150 - 89 = 161 and y = 200 - 18 - 8 = 174.
                    calloutWindow.Location = new Point(pt1.X + obs.Width / 2 - calloutWindow.Width / 2
                                                     , pt1.Y - calloutWindow.Height / 2 - 8);
                    if (allowFocus) {
                        calloutWindow.Focus();
                    }

                    local_Timer.Start();
                }
                else {
                    // No entry could be selected. A channel that was already in Qmb mode goes back
                    // to its saved VFO frequency and band. A channel in any other mode keeps its
                    // frequency.
                    if (obk == OperationMode.Qmb) {
                        this.RestoreVfoData(ch);
                    }
                }
            }
        }

        /// <summary>
        /// Steps the selection up or down from the current mode and applies it at once, with no
        /// callout. A negative result leaves everything unchanged. Only channel 1 also updates the
        /// sub window and the restore item, and it does so before the frequency is set.
        /// </summary>
        private void ShowQmbSelectForAction(int ch, bool upper) {

            OperationMode obk = mode[ch];

            int ret = qmbStatus[ch].SelectQmbForAction(mode[ch], upper);
            if (ret < 0) {
                return;
            }

            // モード表示を切り替え
            ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", ret);

            if (ch == 1) {
                _SubFreqWindow.SetMode(mode[ch], "", ret);
                SetRestoreBandItem(ch, qmbStatus[ch].selectedQmbDataItem.BandData);
            }

            SetFunctionMemoryChannel(ch);

            theFreq[ch].ResetLimit();

            this._Freq_Local(ch, qmbStatus[ch].selectedQmbDataItem.BandData.FREQ);

            if (ch == 1) {
                // For channel 1 on these two radio types the SetAllCat flags are false, false.
                // Every other case passes true, true.
                if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                    qmbStatus[ch].selectedQmbDataItem.BandData.SetAllCat(ch
                                                               , _catWriteParam
                                                               , false, false
                                                               , _vfoAB
                                                               );
                }
                else {
                    qmbStatus[ch].selectedQmbDataItem.BandData.SetAllCat(ch
                                                               , _catWriteParam
                                                               , true, true
                                                               , _vfoAB
                                                               );
                }
            }
            else {
                qmbStatus[ch].selectedQmbDataItem.BandData.SetAllCat(ch
                                                               , _catWriteParam
                                                               , true, true
                                                               , _vfoAB
                                                               );
            }
            Console.WriteLine("SetAllCat(QMB-{0})", ret + 1);
        }


        /// <summary>
        /// Shares its placement arithmetic with ShowQmbSelectPopup but selects nothing and sends no
        /// CAT data. It only shows the callout for the entry just stored.
        /// </summary>
        private void ShowQmbAddPopup(int ch, Control grp, WellavioBasicBox calloutWindow, System.Windows.Forms.Timer local_Timer, bool allowFocus) {

            this.SetQmbSelectPopupText(String.Format("{0, 2}", 1));

            var top = TopLevel_Ground.GetTopLevelLayer();
            Point obp = top.PointToScreen(Point.Empty);
            Point pt1 = grp.PointToScreen(new Point(-obp.X, -obp.Y));
            Size obs = grp.Size;

            top.Controls.Add(calloutWindow);
            calloutWindow.BringToFront();
            Global.ActivePopup = calloutWindow;

            calloutWindow.Location = new Point(pt1.X + obs.Width / 2 - calloutWindow.Width / 2
                                             , pt1.Y - calloutWindow.Height / 2 - 8);
            if (allowFocus) {
                calloutWindow.Focus();
            }

            local_Timer.Start();
        }

        /// <summary>
        /// Stopping and then starting the timer restarts the 800 ms hide countdown from this
        /// moment. The null check covers calls made before channel 0 has created the timer.
        /// </summary>
        private void SetQmbSelectPopupText(string val) {
            this.qmbSelectPopup_Val.Text = val;
            if (qmbPopup_Timer != null) {
                this.qmbPopup_Timer.Stop();
                this.qmbPopup_Timer.Start();
            }
        }

        /// <summary>
        /// With forcedVfo the channel goes to Vfo from any mode. The display and function channel
        /// change only if the mode actually changed, but the frequency limit is reset in every
        /// case.
        /// </summary>
        private void ResetQmbSelectMode(int ch, bool forcedVfo) {
            if (forcedVfo) {
                OperationMode obk = mode[ch];
                mode[ch] = OperationMode.Vfo;

                if (obk != mode[ch]) {
                    // モード表示を切り替え
                    ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);

                    if (ch == 1) {
                        _SubFreqWindow.SetMode(mode[ch], "", -1);
                    }

                    SetFunctionMemoryChannel(ch);
                }
                theFreq[ch].ResetLimit();
            }
            else {
                ResetQmbSelectMode(ch);
            }
        }

        /// <summary>
        /// Qmb maps to Vfo, and MCh, MChTag and Emg map to MT. Any other mode is left alone, and
        /// only a mapped mode resets the frequency limit (isOut).
        /// </summary>
        private void ResetQmbSelectMode(int ch) {

            OperationMode obk = mode[ch];
            bool isOut = true;

            switch (mode[ch]) {
                case OperationMode.Qmb:
                    mode[ch] = OperationMode.Vfo;
                    break;
                case OperationMode.MCh:
                case OperationMode.MChTag:
                case OperationMode.Emg:
                    mode[ch] = OperationMode.MT;
                    break;
                default:
                    isOut = false;
                    break;
            }

            if (obk != mode[ch]) {
                // モード表示を切り替え
                ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);

                if (ch == 1) {
                    _SubFreqWindow.SetMode(mode[ch], "", -1);
                }

                SetFunctionMemoryChannel(ch);
            }

            if (isOut) {
                theFreq[ch].ResetLimit();
            }
        }

        /// <summary>
        /// Always ends in Vfo with the limit reset. Here the sub window follows the radio type
        /// rather than ch == 1.
        /// </summary>
        private void ResetQmbSelectModeForBandSelect(int ch) {

            OperationMode obk = mode[ch];

            mode[ch] = OperationMode.Vfo;

            if (obk != mode[ch]) {
                // モード表示を切り替え
                ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);

                if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                    _SubFreqWindow.SetMode(mode[ch], "", -1);
                }

                SetFunctionMemoryChannel(ch);
            }

            theFreq[ch].ResetLimit();
        }

        /// <summary>
        /// Returns true without sending anything when no VFO data is saved. Otherwise it returns
        /// SetAllCat's result, and the callers in this file ignore that value. The CAT flags follow
        /// the same channel and radio-type split as ShowQmbSelectForAction.
        /// </summary>
        private bool RestoreVfoData(int ch) {
            bool bandChanged = true;
            if (vfoBandData[ch] != null) {

                this._Freq_Local(ch, vfoBandData[ch].FREQ);

                if (ch == 1) {

                    if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                        bandChanged = vfoBandData[ch].SetAllCat(ch
                                                                   , _catWriteParam
                                                                   , false, false
                                                                   , _vfoAB
                                                                   );
                    }
                    else {
                        bandChanged = vfoBandData[ch].SetAllCat(ch
                                                                   , _catWriteParam
                                                                   , true, true
                                                                   , _vfoAB
                                                                   );
                    }
                }
                else {
                    bandChanged = vfoBandData[ch].SetAllCat(ch
                                                               , _catWriteParam
                                                               , true, true
                                                               , _vfoAB
                                                               );
                }

                this.SetRestoreBandItem(ch, vfoBandData[ch]);

                Console.WriteLine("SetAllCat(VFO)");
            }
            return (bandChanged);
        }

        /// <summary>
        /// Returns true only when a visible callout was hidden. Clearing Parent also stops the hide
        /// timer through ParentChanged.
        /// </summary>
        private bool CloseSelectQmbPopup() {
            bool ret = false;
            if (qmbCalloutWindow.Parent != null) {
                qmbCalloutWindow.Parent = null;
                ret = true;
            }
            return (ret);
        }



        /* Split **********************************************************************/
        private void setup_Split() {
            // Click toggles split. A hold of 500 ms instead sets the sub frequency from the split
            // offset (see Split_LongPressed).
            SetupMouseDownBeep(AppToolButtons.SPLIT_Button, Beep.Normal);

            AppToolButtons.SPLIT_Button.MouseClick += (so, ea) => {
                if (ea.Button != MouseButtons.Left) {
                    return;
                }

                this.Split_Clicked();
            };

            AppToolButtons.SPLIT_Button.LongPressEnable = true;
            AppToolButtons.SPLIT_Button.ClickMaskAfterLongPress = true;
            AppToolButtons.SPLIT_Button.Interval = 500;
            AppToolButtons.SPLIT_Button.PressTimerTickEvent = (so) => {
                Y6Button btn = so as Y6Button;
                btn.StopTimer();

                this.Split_LongPressed();
            };
        }

        /// <summary>
        /// Only sends requests. The button's ON state changes in ChangeSplit when the split state
        /// comes back. If chParam[1].is_function_tx is set, the off branch runs even when split is
        /// currently off.
        /// </summary>
        private void Split_Clicked() {

            bool specialSplit1 = true;
            if (chParam[1].is_function_tx) { // Sub likes Fn Tx on
                specialSplit1 = false;
            }
            bool toSplitOn = !AppToolButtons.SPLIT_Button.ON;

            if (specialSplit1 && toSplitOn) {

                    _catWriteParam.Request(CatDataSplit.CreateVal(1));

                // When split turns on, a sub channel in MChTag mode drops to MCh and shows its
                // frequency: in the sub window on those two radio types, and otherwise in channel
                // 1's operation window.
                if (mode[1] == OperationMode.MChTag) {
                    if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                        mode[1] = OperationMode.MCh;
                        _SubFreqWindow.SetShowFreq();
                    }
                    else {
                        mode[1] = OperationMode.MCh;
                        ChWindow_G2_3[1].ChOpeWindow_G1.SetShowFreq();
                    }
                }
            }
            else {
                _catWriteParam.Request(CatDataTxw.CreateVal(0));
                _catWriteParam.Request(CatDataSplit.CreateVal(0));
            }
        }

        /// <summary>
        /// Refused with an error beep unless the sub channel's mode passes isSplitEnableCond. The
        /// split-on path copies channel 0's band data to channel 1 at main + _SplitFreq: main
        /// 14020000 with _SplitFreq 5000 gives 14025000. Out-of-range results only beep.
        /// </summary>
        private void Split_LongPressed() {
            bool specialSplit1 = true;
            if (chParam[1].is_function_tx) { // Sub likes Fn Tx on
                specialSplit1 = false;
            }
            bool toSplitOn = !AppToolButtons.SPLIT_Button.ON;

            bool doSplit = isSplitEnableCond(1);

            if (!doSplit) {
                Console.WriteLine("SPLIT NOP(BEEP)");
                PlaySoundAsync(Beep.Error);
                return;
            }

            if (specialSplit1 && toSplitOn) {

                int local_freq = theFreq[0].DataValue + _SplitFreq;
                if (FreqConst.IS_RANGE(local_freq)) {
                    BandDataItem bdata = new BandDataItem(chParam[0], local_freq);

                    bdata.SetAllCat(1, _catWriteParam
                                   , modelParam.radio == RadioType.FTDX101, true
                                   ,_vfoAB
                                   );

                    _Freq_Local(1, local_freq);
                    _catWriteParam.Request(CatDataSplit.CreateVal(1));
                    PlaySoundAsync(Beep.Notify);
                }
                else {
                    Console.WriteLine("SPLIT OUT OF RANGE NOP(BEEP)");
                    PlaySoundAsync(Beep.Error);
                }
            }
            else {
                // With split already on, or function TX set, only the frequency moves: the sub
                // frequency shifts by _SplitFreq and goes to the outbound VFO through Request2.
                // Each further hold therefore adds _SplitFreq again.
                int local_sub_freq = theFreq[1].DataValue + _SplitFreq;
                if (FreqConst.IS_RANGE(local_sub_freq)) {
                    _catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(1), local_sub_freq));
                    _Freq_Local(1, local_sub_freq);
                    PlaySoundAsync(Beep.Notify);
                }
                else {
                    Console.WriteLine("SPLIT OUT OF RANGE NOP(BEEP)");
                    PlaySoundAsync(Beep.Error);
                }
            }
        }

        /// <summary>
        /// Vfo, Qmb, MCh, MT and Pms allow split. Any other mode, such as MChTag or Emg, returns
        /// false.
        /// </summary>
        private bool isSplitEnableCond(int ch) {

            bool doSplit;
            switch (mode[ch]) {
                case OperationMode.Vfo:
                case OperationMode.Qmb:
                case OperationMode.MCh:
                case OperationMode.MT:
                case OperationMode.Pms:
                    doSplit = true;
                    break;
                default:
                    doSplit = false;
                    break;
            }
            return (doSplit);
        }

        /// <summary>
        /// Applies the reported split state, where On != 0 means split. One chained assignment sets
        /// both _SplitTxwState.IsSplit and the button's ON. The sub caption turns red and un-smoked
        /// while split is on, and TXW is disabled while it is off.
        /// </summary>
        private void ChangeSplit(CatDataSplit cat_split) {
            AppToolButtonsClass appToolButtons = ButtonStore.GetAppToolButtons();

            _SplitTxwState.IsSplit = appToolButtons.SPLIT_Button.ON = cat_split.On != 0;
            _SubFreqWindow.SubFreqCaption.RedEnable = cat_split.On != 0;
            _SubFreqWindow.SubFreqCaption.Invalidate();
            _SubFreqWindow.SetSmoke(cat_split.On == 0, modelParam.radio == RadioType.FT710);

            // 差分周波数の更新
            this.RefreshSplitFreqDelta();

            appToolButtons.TXW_Button.DIS = !_SplitTxwState.IsSplit;
            appToolButtons.TXW_Button.Invalidate();

            // On RadioType.FT710 the VFO buttons swap with RX and TX while split is on. Turning
            // split on returns channels in Qmb mode to their VFO data. Turning it off forces Vfo
            // on every channel not in MT or Qmb.
            if (modelParam.radio == RadioType.FT710) {
                MyOpeButtons op = ButtonStore.GetOpeButtons(0);
                op.VFO_Button.Visible = cat_split.On == 0;
                op.RX_Button.Visible = cat_split.On != 0;
                MySubOpeButtons subop = ButtonStore.GetSubOpeButtons();
                subop.VFO_Button.Visible = cat_split.On == 0;
                subop.TX_Button.Visible = cat_split.On != 0;

                if (cat_split.On != 0) {
                    // QMB から VFO Mode にする
                    for (int ch = 0; ch < 2; ch++) {
                        if (mode[ch] == OperationMode.Qmb) {
                            // The mode and display are set before RestoreVfoData so that the
                            // restored frequency is shown under the Vfo mode. Only the operation
                            // window is updated here, not the sub window.
                            mode[ch] = OperationMode.Vfo;
                            // モード表示を切り替え
                            ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);
                            this.RestoreVfoData(ch);
                        }
                    }
                }
                else {
                    for (int ch = 0; ch < 2; ch++) {
                        if (mode[ch] != OperationMode.MT && mode[ch] != OperationMode.Qmb) {
                            mode[ch] = OperationMode.Vfo;
                            // モード表示を切り替え
                            ChWindow_G2_3[ch].ChOpeWindow_G1.SetMode(mode[ch], "", -1);
                        }
                    }
                }
            }
            
            // On these two radio types the _CatFreqAB request is queued after every split change.
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
                _catWriteParam.Request(_CatFreqAB);
            }
        }



        /* Sub Freq Area **************************************************************/

        private void setup_SubFreqWindow() {
            // A single SubFreqWindow starts smoked, as when split is off, and is placed only in
            // channel 0's SubFreqArea. Channel 1's area gets the same size but stays empty.
            _SubFreqWindow = new SubFreqWindow("_SubFreqWindow");
            _SubFreqWindow.SetSmoke(true, false);

            ChWindow_G2_3[0].ChOpeWindow_G1.SubFreqArea_G2.Size = _SubFreqWindow.Size;
            ChWindow_G2_3[0].ChOpeWindow_G1.SubFreqArea_G2.Controls.Add(_SubFreqWindow);
            
            ChWindow_G2_3[1].ChOpeWindow_G1.SubFreqArea_G2.Size = _SubFreqWindow.Size;

            // Event wiring needs the window created above, so it runs last.
            setup_SubFreq();
        }

        private void setup_SubFreq() {
            setup_SubFreq_ex(1);
            setup_SubFreq_VfoButton(1);
        }

        private void setup_SubFreq_ex(int ch) {

            _SubFreqWindow.SubFreqInput.MouseDown += (so, ea) => {
                PlaySoundAsync(Beep.Normal);
            };

            // Entering the caption clears the lost-focus flags, so the next click on the BAND
            // field can open the band popup again.
            _SubFreqWindow.SubFreqCaption.MouseEnter += (so, ea) => {
                isBandPopupClosedByLostFocus[ch] = false;
                isChTuningPopupClosedByLostFocus[ch] = false;
            };

            _SubFreqWindow.SubFreqCaption.FreqText = theFreq[ch].DispString;

            // The popups are closed and the flags cleared before the step is applied, so the
            // frequency never changes under an open popup.
            _SubFreqWindow.SubFreqCaption.FreqWheel = (aFreq, field, delta) => {
                this.CloseChTuningPopup(ch);
                this.CloseBandPopup(ch);
                ClearBandChTuningLostFocusFlag();

                this.AddSubFreq(aFreq, field, delta);
            };

            // Values are read from the "Debug" section. The hold interval defaults to 150 ms, and
            // the drag neutral zone defaults to 20 halved to 10.
            int LongTimer = Global.theIniFile.GetPrivateProfileInt("Debug", "FreqLongTimer", 150);
            int FreqDragNeutral = Global.theIniFile.GetPrivateProfileInt("Debug", "FreqDragNeutral", 20) / 2;

            _SubFreqWindow.SubFreqCaption.LongPressEnable = true;
            _SubFreqWindow.SubFreqCaption.ClickMaskAfterLongPress = true;
            _SubFreqWindow.SubFreqCaption.Interval = LongTimer;
            // While a hold started with Shift is marked, ticks do nothing until a MouseDown
            // without Shift clears isFreqMouseDownWithShift. Otherwise the cursor's position
            // against the neutral zone picks the field and direction. The BAND field and a null
            // status are ignored, and UP passes 0 while anything else passes -1; AddSubFreq reads
            // only whether the value is below zero.
            _SubFreqWindow.SubFreqCaption.PressTimerTickEvent = (so) => {
                
                isBandPopupClosedByLostFocus[ch] = false;
                isChTuningPopupClosedByLostFocus[ch] = false;

                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift) {
                    isFreqMouseDownWithShift[ch] = true;
                    return;
                }

                if (isFreqMouseDownWithShift[ch]) {
                    return;
                }

                AFreqCtrl aFreq = so as AFreqCtrl;
                AFreqCtrl.AFreqCtrlMouseEventStatus sts;

                sts = aFreq.GetAFreqCtrlMouseDragEventStatus(aFreq.PointToClient(Cursor.Position), FreqDragNeutral);
                if (sts == null) {
                    return;
                }

                if (sts.Filed != AFreqCtrl.FiledID.BAND) {
                    AddSubFreq(aFreq, sts.Filed, sts.ClickRange == AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP ? 0 : -1);
                }
            };

            // Shift with any button beeps and clears the popup flags, and only the left button
            // runs the shift-click handler. Without Shift the flag is cleared, right opens the
            // right-click handler, and other buttons beep.
            _SubFreqWindow.SubFreqCaption.MouseDown += (so, ea) => {

                if (((Control.ModifierKeys & Keys.Shift) == Keys.Shift)) {
                    PlaySoundAsync(Beep.Normal);

                    ClearBandChTuningLostFocusFlag();

                    if (ea.Button == MouseButtons.Left) {

                        isFreqMouseDownWithShift[ch] = true;
                        ShiftClickSubFreqCaption(ch, (AFreqCtrl)so, ea);
                    }
                    return;
                }

                isFreqMouseDownWithShift[ch] = false;

                switch (ea.Button) {
                    case MouseButtons.Right:
                        RightClickSubFreqCaption(ch, (AFreqCtrl)so);
                        ClearBandChTuningLostFocusFlag();
                        break;
                    default:
                        PlaySoundAsync(Beep.Normal);
                        break;
                }
            };

            // Whenever capture changes, for example on release, hold handling is turned back on
            // for the next press.
            _SubFreqWindow.SubFreqCaption.MouseCaptureChanged += (so, ea) => {
                AFreqCtrl aFreq = (AFreqCtrl)so;
                aFreq.PressEnabled = true;
            };

            // A Shift click was already handled in MouseDown, so only a plain click reaches
            // ClickSubFreqCaption.
            _SubFreqWindow.SubFreqCaption.MouseClick += (so, ea) => {
                if ((Control.ModifierKeys & Keys.Shift) != Keys.Shift) {
                    ClickSubFreqCaption(1, (AFreqCtrl)so, ea);
                }
                ClearBandChTuningLostFocusFlag();
            };

        }

        /// <summary>
        /// On a left MouseDown the press point is recorded. Later ticks measure the drag distance
        /// from it with a threshold of 10 and step by its sign; 0 does nothing. When IsVsoAction
        /// returns None, both ticks and the wheel are blocked.
        /// </summary>
        private void setup_SubFreq_VfoButton(int ch) {
            MySubOpeButtons btns = ButtonStore.GetSubOpeButtons();
            btns.VFO_Button.MouseDown += (so, ea) => {

                if (ea.Button == MouseButtons.Left) {
                    if (IsVfoMouseDownBeep(ch)) {
                        PlaySoundAsync(Beep.Normal);
                    }

                    VFO_last_point[ch] = ea.Location;
                    VFO_drag_updown[ch] = true;
                }
            };

            // When capture is lost the hold timer stops, so no step fires after the button is
            // released.
            btns.VFO_Button.MouseCaptureChanged += (so, ea) => {
                VfoControl vfoBtn = so as VfoControl;
                vfoBtn.StopTimer();
                VFO_drag_updown[ch] = true;
            };

            btns.VFO_Button.LongPressEnable = true;
            btns.VFO_Button.ClickMaskAfterLongPress = true;
            btns.VFO_Button.Interval = 500;
            btns.VFO_Button.PressTimerTickEvent = (so) => {

                if (IsVsoAction(ch) == VfoAction.None) {
                    return;
                }

                VfoControl vfoBtn = so as VfoControl;
                int delta = VFO_GetDragDistance(ch, vfoBtn.PointToClient(Cursor.Position), 10);

                // In Qmb mode the sign steps the QMB selection through ChangeQmb. In any other
                // mode it steps the memory channel.
                if (mode[ch] == OperationMode.Qmb) {
                    if (delta < 0) {
                        this.ChangeQmb(ch, false);
                    }
                    else if (delta > 0) {
                        this.ChangeQmb(ch, true);
                    }
                }
                else {
                    if (delta < 0) {
                        ChangeMemCh(ch, false);
                    }
                    else if (delta > 0) {
                        ChangeMemCh(ch, true);
                    }
                }
            };

            btns.VFO_Button.MouseWheel += (so, ea) => {
                if (IsVsoAction(ch) == VfoAction.None) {
                    return;
                }

                bool upper = true;
                // Only a negative Delta steps down, so a Delta of 0 counts as up.
                if (ea.Delta < 0) {
                    upper = false;
                }

                if (mode[ch] == OperationMode.Qmb) {
                    this.ChangeQmb(ch, upper);
                }
                else {
                    ChangeMemCh(ch, upper);
                }
            };
        }

        /// <summary>
        /// With split on and _SplitFreqDisplay == 1 the sub frequency is shown against channel 0's
        /// DispData. While the sub channel transmits, a FreqFormat2 copy carries the TX clarifier
        /// offset, so the text includes it and theFreq[1] stays unchanged. Outside that split
        /// display only ch == 1 updates the text.
        /// </summary>
        private void SubFreqRefresh(int ch) {

            if (_SplitTxwState.IsSplit && _SplitFreqDisplay == 1) {

                int critical_main_freq = theFreq[0].DispData;

                if (chParam[1].is_txon) {
                    FreqFormat2 freq = new FreqFormat2(theFreq[1].DataValue);
                    if (ClarData[1].TxOn) {
                        freq.OffsetData = ClarData[1].OffsetData;
                    }
                    string freqstr = freq.GetFreqOrDeltaDispString(critical_main_freq);
                    _SubFreqWindow.SubFreqCaption.IsForceFreqMode = freq.IsDeltaRange(critical_main_freq);
                    _SubFreqWindow.SubFreqCaption.FreqText = freqstr;
                }
                else {
                    string freqstr = theFreq[1].GetFreqOrDeltaDispString(critical_main_freq);
                    _SubFreqWindow.SubFreqCaption.IsForceFreqMode = theFreq[1].IsDeltaRange(critical_main_freq);
                    _SubFreqWindow.SubFreqCaption.FreqText = freqstr;
                }
            }
            else {
                if (ch == 1) {

                    if (chParam[1].is_txon) {
                        FreqFormat2 freq = new FreqFormat2(theFreq[1].DataValue);
                        if (ClarData[1].TxOn) {
                            freq.OffsetData = ClarData[1].OffsetData;
                        }
                        string freqstr = freq.DispString;
                        _SubFreqWindow.SubFreqCaption.FreqText = freqstr;
                    }
                    else {
                        string freqstr = theFreq[1].DispString;
                        _SubFreqWindow.SubFreqCaption.FreqText = freqstr;
                    }
                }
            }
        }

        /// <summary>
        /// The sub caption always shows channel 1, so the refresh always passes 1.
        /// </summary>
        private void RefreshSplitFreqDelta() {
            this.SubFreqRefresh(1);
        }

        /// <summary>
        /// In split delta display the step is first computed as a delta from the main frequency.
        /// When the result stays within IS_DELTA_RANGE, it is applied relative to the main
        /// frequency, the display is refreshed, and the new frequency is synced and sent to the
        /// outbound VFO. Out of range, or without split delta display, the step falls back to
        /// AddValueSpecial on channel 1.
        /// </summary>
        private void AddSubFreq(AFreqCtrl aFreq, AFreqCtrl.FiledID filed, int delta) {

            if (_SplitTxwState.IsSplit && _SplitFreqDisplay == 1) {

                this.TransitionOperationModeByFreqOperation(1, false);

                int critical_main_freq = theFreq[0].DispData;

                int delta_val = theFreq[1].GetDelta(critical_main_freq, filed, ChTuningPopup[1].SelectedChValue, this.ChTuningPopup[1].SelectedTuningValue, (delta < 0));

                if (FreqConst.IS_DELTA_RANGE(delta_val)) {
                    // cd is the sub channel's current delta from the main frequency, which
                    // AddDeltaValueSpecial steps from.
                    int cd = theFreq[1].GetDelta(critical_main_freq);

                    int local_sub_freq = theFreq[1].AddDeltaValueSpecial(critical_main_freq, cd, filed, ChTuningPopup[1].SelectedChValue, this.ChTuningPopup[1].SelectedTuningValue, (delta < 0));

                    SubFreqRefresh(1);
                    
                    Sync_Local(1, local_sub_freq);
                    _catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(1), theFreq[1].DataValue));
                }
                else {
                    AddValueSpecial(1, aFreq, filed, delta);
                }
            }
            else {
                AddValueSpecial(1, aFreq, filed, delta);
            }
        }

        /// <summary>
        /// A click on the BAND field opens the band popup unless that channel's lost-focus flag is
        /// set, in which case it does nothing. Clicks on other fields step up with 0 or down with
        /// -1 through AddSubFreq.
        /// </summary>
        private void ClickSubFreqCaption(int ch, AFreqCtrl so, MouseEventArgs ea) {
            AFreqCtrl aFreq = (AFreqCtrl)so;
            AFreqCtrl.AFreqCtrlMouseEventStatus sts;

            sts = aFreq.GetAFreqCtrlMouseEventStatus(ea.Location);
            if (sts == null) {
                return;
            }

            if (AFreqCtrl.FiledID.BAND == sts.Filed) {

                if (!isBandPopupClosedByLostFocus[ch]) {

                    this.ShowBandPopup(ch, so);

                    return;
                }
            }
            else {
                this.AddSubFreq(aFreq
                                , sts.Filed
                                , sts.ClickRange == AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP ? 0 : -1);
            }
        }
    }
}
