/*
 * Sets up the SUB/MAIN, SYNC and TXW buttons, which send CAT requests through _catWriteParam, with
 * 500 ms long presses adding a second action. On one radio type, sync is held locally in _SyncOn,
 * and TXW and sync switch each other off. ChangeTxw applies the radio's TXW report, sets
 * _is_txw_action and asks for the VFO selection so ChangeVS sees a TXW-driven change. The tune
 * callout and the version panel are built once and reused.
 */
using System;
using System.Text;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

namespace ZalsaRen {
	internal partial class frmTopMain : System.Windows.Forms.Form {
		private void setup_SUB_MAIN() {
			SetupMouseDownBeep(ButtonStore.GetOpeButtons(0).SUB_MAIN_Button, Beep.Normal);
			SetupMouseDownBeep(ButtonStore.GetOpeButtons(1).SUB_MAIN_Button, Beep.Normal);
			ButtonStore.GetOpeButtons(0).SUB_MAIN_Button.MouseClick += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				_catWriteParam.Request(Encoding.ASCII.GetBytes("SV;"));
				PlaySoundAsync(Beep.Normal);
			};
			ButtonStore.GetOpeButtons(1).SUB_MAIN_Button.MouseClick += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				_catWriteParam.Request(Encoding.ASCII.GetBytes("SV;"));
				PlaySoundAsync(Beep.Normal);
			};

			Y6Button_VS btn0 = ButtonStore.GetOpeButtons(0).SUB_MAIN_Button;
			btn0.Interval = 500;
			btn0.LongPressEnable = true;
			btn0.ClickMaskAfterLongPress = true;
			// The timer stops at the first tick, so a long press fires once. The main button sends
			// AB; or BA; depending on which VFO main shows, while the sub button always sends BA;.
			btn0.PressTimerTickEvent = delegate(APaintCtrl so) {
				Y6Button mso = so as Y6Button;
				mso.StopTimer();
				if (_vfoAB.MainIsVfoA) {
					_catWriteParam.Request(Encoding.ASCII.GetBytes("AB;"));
				} else {
					_catWriteParam.Request(Encoding.ASCII.GetBytes("BA;"));
				}
				PlaySoundAsync(Beep.Notify);
			};
			Y6Button_VS btn1 = ButtonStore.GetOpeButtons(1).SUB_MAIN_Button;
			btn1.Interval = 500;
			btn1.LongPressEnable = true;
			btn1.ClickMaskAfterLongPress = true;
			btn1.PressTimerTickEvent = delegate(APaintCtrl so) {
				Y6Button mso = so as Y6Button;
				mso.StopTimer();
				_catWriteParam.Request(Encoding.ASCII.GetBytes("BA;"));
				PlaySoundAsync(Beep.Notify);
			};

		}

		private void setup_SYNC() {
			SetupMouseDownBeep(AppToolButtons.SYNC_Button, Beep.Normal);
			AppToolButtons.SYNC_Button.MouseClick += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (ea.Button != System.Windows.Forms.MouseButtons.Left) {
					return;
				}
				Y6Button mso = so as Y6Button;
				if (modelParam.radio == RadioType.FT710) {
					// On this radio type sync is a local toggle, and switching it on while TXW is
					// active requests TXW off. Other models request the opposite of the button's
					// current state without changing the button here.
					mso.ON = !mso.ON;
					_SyncOn = mso.ON;
					if (_SplitTxwState.IsTxw && _SyncOn) {
						_catWriteParam.Request(CatDataTxw.CreateVal(0));
					}
				} else {
					_catWriteParam.Request(CatDataSync.CreateVal(mso.ON ? 0 : 1));
				}
			};
			AppToolButtons.SYNC_Button.LongPressEnable = true;
			AppToolButtons.SYNC_Button.ClickMaskAfterLongPress = true;
			AppToolButtons.SYNC_Button.Interval = 500;
			AppToolButtons.SYNC_Button.PressTimerTickEvent = delegate(APaintCtrl so) {
				Y6Button mso = so as Y6Button;
				mso.StopTimer();
				Sync_Copy();
				PlaySoundAsync(Beep.Notify);
			};
		}

		/// <summary>
		/// Mirrors only offsets applied to channel 0 onto channel 1 while sync is on; offsets on
		/// channel 1 are not passed back.
		/// </summary>
		private void Sync_Local(int ch, int offset) {
			if (_SyncOn) {
				if (ch == 0) {
					FreqOffset_Local(1, offset);
				}
			}
		}
		private void Sync_Copy() {
			// Copies main's mode and frequency to the sub channel's outbound VFO, then turns sync
			// on the same way the SYNC button does.
			_catWriteParam.Request(CatDataMode.CreateVal(1, ModeConverter.Table.IndexToCatValue(chParam[0].select_mode)));
			_catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(1), theFreq[0].DataValue));
			AppToolButtons.SYNC_Button.ON = true;
			if (modelParam.radio == RadioType.FT710) {
				_SyncOn = true;
				if (_SplitTxwState.IsTxw && _SyncOn) {
					_catWriteParam.Request(CatDataTxw.CreateVal(0));
				}
			} else {
				_catWriteParam.Request(CatDataSync.CreateVal(1));
			}
		}

		private void setup_tunePopup() {
			tunepopup_timer = new System.Windows.Forms.Timer();
			tunepopup_timer.Interval = 5000;

			{
				KameBasicBox cgrp = new KameBasicBox("layout_box");
				cgrp.BackColor = ColorStore.AreaBlack;
				cgrp.Size = new Size(178, 37);
				{
					Image pimg = ResourceData.Load(@"\TUNEPopup\T_TUNE_72x19.png");
					tunepopup_title = new KamePanel("qmbSelectPopup_title");
					tunepopup_title.Location = new Point(53, 9);
					tunepopup_title.Size = pimg.Size;
					tunepopup_title.BackColor = ColorStore.AreaBlack;
					tunepopup_title.BackgroundImage = pimg;
					cgrp.Controls.Add(tunepopup_title);
				}
				
				// With the 178-pixel box, the arrow offset is (178 + 2) / 2 - 5 = 85.
				TunePopup_calloutWindow = CalloutHelper.GenNewNon(cgrp, (cgrp.Width + 2) / 2 - 5);
				tunepopup_timer.Tick += delegate {
					TunePopup_calloutWindow.Parent = null;
				};
				// Every close path (timeout, focus loss, Escape, ResetCapturePopup) sets Parent to
				// null. This handler is therefore the one place that re-enables the main window
				// and stops the timer.
				TunePopup_calloutWindow.ParentChanged += delegate {
					if (TunePopup_calloutWindow.Parent == null) {
						W32.EnableWindow(this.Handle, true);
						tunepopup_timer.Stop();
					}
				};
				TunePopup_calloutWindow.LostFocus += delegate {
					TunePopup_calloutWindow.Parent = null;
				};
				TunePopup_calloutWindow.KeyDown += (object _so, KeyEventArgs _ea) => {
					if (_ea.KeyCode == Keys.Escape) {
						TunePopup_calloutWindow.Parent = null;
					}
				};
			}

		}
		private void ShowTunePopup(Control grp, KameBasicBox calloutWindow, System.Windows.Forms.Timer local_Timer) {
			// Nothing happens while the callout is already shown, so the window is disabled and
			// the timer started once per showing.
			if (calloutWindow.Parent == null) {
				KamePanel subWindow = TopLevel_Ground.GetTopLevelLayer();
				Point _grpPointToScreen = subWindow.PointToScreen(Point.Empty);
				// Offsetting by the negated screen origin of the top-level layer turns grp's
				// origin into layer coordinates, where the callout is then centred horizontally on
				// grp.
				Point grpPointToScreen = grp.PointToScreen(new Point(-_grpPointToScreen.X, -_grpPointToScreen.Y));
				Size grpSize = grp.Size;

				subWindow.Controls.Add(calloutWindow);
				calloutWindow.BringToFront();
				Global.ActivePopup = calloutWindow;
				calloutWindow.Location = new Point(grpPointToScreen.X + grpSize.Width / 2 - calloutWindow.Width / 2, grpPointToScreen.Y + calloutWindow.Height -3);
				calloutWindow.Focus();

				W32.EnableWindow(this.Handle, false);
				local_Timer.Start();
			}
		}

		private void setup_TXW() {
			AppToolButtons.TXW_Button.MouseDown += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (ea.Button != System.Windows.Forms.MouseButtons.Left) {
					return;
				}
				Y6ActButton mso = so as Y6ActButton;
				if (mso.DIS) {
					PlaySoundAsync(Beep.Error);
					return;
				}
				System.Console.WriteLine("TXW_MouseDown");
				PlaySoundAsync(Beep.Normal);
				// Requests the opposite TXW state; IsTxw itself changes only when ChangeTxw
				// handles the radio's report.
				_catWriteParam.Request(CatDataTxw.CreateVal(_SplitTxwState.IsTxw ? 0 : 1));
			};

			_BlinkTimer.Tick += Txw_BlinkTimer_Tick;
		}

		private void ResetTxw() {
			_SplitTxwState.IsTxw = _is_txw_action = false;
		}

		private void ChangeTxw(CatDataTxw cat_txw) {
			ResetCapturePopup();
			_SplitTxwState.IsTxw = cat_txw.On != 0;
			if (AppToolButtons.SYNC_Button.ON && _SplitTxwState.IsTxw) {
				if (modelParam.radio == RadioType.FT710) {
					AppToolButtons.SYNC_Button.ON = _SyncOn = false;
				}
			}
			// The flag is set before the VFO selection read, so the following ChangeVS skips its
			// band write-back and then clears the flag.
			_is_txw_action = true;
			_catWriteParam.Request(CatDataVfoSel.CreateRead());
			AppToolButtons.TXW_Button.ACT = _SplitTxwState.IsTxw;
			AppToolButtons.TXW_Button.Invalidate();
		}

		private void Txw_BlinkTimer_Tick(object sender, EventArgs e) {
			// While TXW is active the button blinks opposite to _Blink_1sec; when TXW is off, ON
			// keeps its last value.
			if (_SplitTxwState.IsTxw) {
				AppToolButtons.TXW_Button.ON = !_Blink_1sec;
				AppToolButtons.TXW_Button.Invalidate();
			}
		}

		private void setup_Version() {
			MyVersionButtons myVersionButtons = ButtonStore.GetMyVersionButtons();
			ver_panel = new VersionWindow("ver_panel");
			ver_panel.MouseCaptureChanged += delegate {
				_Version_isDrugging = false;
			};
			ver_panel.MouseMove += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				// Moves the dialog by the cursor's travel from the grab point. Because the panel
				// moves with the form, the grab point stays under the cursor between events.
				if (_Version_isDrugging) {
					Point offset = ea.Location;
					offset.X -= _Version_startMouseOffset.X;
					offset.Y -= _Version_startMouseOffset.Y;

					Point location = ver_form.Location;
					location.Offset(offset);
					ver_form.Location = location;
				}
			};
			ver_panel.MouseDown += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (ea.Button != System.Windows.Forms.MouseButtons.Left) {
					return;
				}
				_Version_startMouseOffset = (ea.Location);
				Control _so = so as Control;
				_so.Capture = true;
				_Version_isDrugging = true;
			};
			myVersionButtons.Close_Button.MouseClick += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (ea.Button != System.Windows.Forms.MouseButtons.Left) {
					return;
				}
				ver_form.Close();
			};
		}
		private void ShowVersion() {
			using (ver_form = new Form()) {
				ver_form.BackColor = ColorStore.FrameCyan;
				ver_form.FormBorderStyle = FormBorderStyle.None;
				ver_form.Text = null;
				ver_form.ShowInTaskbar = false;
				ver_form.KeyPreview = true;
				ver_form.KeyDown += (object _so, KeyEventArgs _ea) => {
					if (_ea.KeyCode == Keys.Escape) {
						ver_form.Close();
					}
				};

				ver_panel.Location = new Point(1, 1);
				ver_form.Controls.Add(ver_panel);
				ver_form.ClientSize = new Size(ver_panel.Size.Width + 2, ver_panel.Size.Height + 2);
				ver_form.StartPosition = FormStartPosition.CenterParent;
				ver_form.ShowDialog(this);
				// ver_panel is reused while the form is disposed after each showing, so the panel
				// is detached first; disposing a form also disposes its child controls.
				ver_panel.Parent = null;
			}
		}
	}
}
