/*
 * Wires each channel's VFO button so that dragging, long-pressing or scrolling steps through quick
 * memory banks or memory channels, depending on mode[ch]. MouseDown stores the start point. The
 * 500 ms press timer then compares the cursor with that point on each tick, and the wheel steps
 * once per event. Modes other than Qmb, MCh and MChTag make both the timer and the wheel do
 * nothing.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen {
	/*
	** ControlBox ココから
	*/
	internal partial class frmTopMain : System.Windows.Forms.Form {
		private void setup_vfo() {
			setup_vfo(0);
			setup_vfo(1);
		}

		private void setup_vfo(int ch) {
			MyOpeButtons myOpeButtons = ButtonStore.GetOpeButtons(ch);
			myOpeButtons.VFO_Button.MouseDown += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (ea.Button == System.Windows.Forms.MouseButtons.Left) {
					if (IsVfoMouseDownBeep(ch)) {
						PlaySoundAsync(Beep.Normal);
					}
					// The timer never updates the start point, so holding the cursor beyond the
					// neutral band keeps stepping once per tick.
					VFO_last_point[ch] = ea.Location;
					VFO_drag_updown[ch] = true;
				}
			};
			myOpeButtons.VFO_Button.MouseCaptureChanged += delegate(System.Object o, System.EventArgs ea) {
				VfoControl mso = o as VfoControl;
				// Losing mouse capture stops the long-press timer, so stepping ends when the drag
				// ends.
				mso.StopTimer();
				VFO_drag_updown[ch] = true;
			};
			myOpeButtons.VFO_Button.LongPressEnable = true;
			myOpeButtons.VFO_Button.ClickMaskAfterLongPress = true;
			myOpeButtons.VFO_Button.Interval = 500;
			myOpeButtons.VFO_Button.PressTimerTickEvent = delegate(APaintCtrl so) {
				if (IsVsoAction(ch) == VfoAction.None) {
					return;
				}
				VfoControl mso = so as VfoControl;
				int distance = VFO_GetDragDistance(ch, mso.PointToClient(Cursor.Position), 10);
				if (mode[ch] == OperationMode.Qmb) {
					if (distance < 0) {
						ChangeQmb(ch, false);
					} else if (distance > 0) {
						ChangeQmb(ch, true);
					}
				} else {
					if (distance < 0) {
						ChangeMemCh(ch, false);
					} else if (distance > 0) {
						ChangeMemCh(ch, true);
					}
				}
			};
			myOpeButtons.VFO_Button.MouseWheel += delegate(System.Object so, System.Windows.Forms.MouseEventArgs ea) {
				if (IsVsoAction(ch) == VfoAction.None) {
					return;
				}
				bool do_up = true;
				if (ea.Delta < 0) {
					do_up = false;
				}
				if (mode[ch] == OperationMode.Qmb) {
					ChangeQmb(ch, do_up);
				} else {
					ChangeMemCh(ch, do_up);
				}
			};
		}

		private bool IsMemchEnableForVfoButton(int ch) {
			bool rtn = true;
			if (mode[ch] != OperationMode.MCh && mode[ch] != OperationMode.MChTag) {
				rtn = false;
			}
			return rtn;
		}
		private VfoAction IsVsoAction(int ch) {
			switch (mode[ch]) {
			case OperationMode.Qmb:
				return VfoAction.Qmb;
			case OperationMode.MCh:
			case OperationMode.MChTag:
				return VfoAction.MemCh;
			default:
				return VfoAction.None;
			}
		}

		/// <summary>
		/// Returns -1 for a move down and 1 for a move up once the vertical travel exceeds neutral.
		/// Start Y 50 and cursor Y 65 with neutral 10 give a travel of 15, which exceeds 10 and
		/// returns -1; a travel of exactly 10 returns 0.
		/// </summary>
		private int VFO_GetDragDistance(int ch, Point point, int neutral) {
			int lastMeterY = point.Y - VFO_last_point[ch].Y;
			int distance = Math.Abs(lastMeterY);
			if (distance > neutral) {
				if (lastMeterY > 0) {
					return -1;
				} else {
					return 1;
				}
			}
			return 0;
		}

		private bool IsVfoMouseDownBeep(int ch) {
			return mode[ch] == OperationMode.Qmb || mode[ch] == OperationMode.MCh || mode[ch] == OperationMode.MChTag;
		}
		/*
		** ControlBox ココまで
		*/
	}
}
