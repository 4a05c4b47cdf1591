/*
 * Handles shift-click and right-click on the sub frequency caption. In split mode with
 * _SplitFreqDisplay equal to 1, the sub frequency is shown as a delta from the main one. A delta
 * that passes FreqConst.IS_DELTA_RANGE gets its own handling here, and every other case falls
 * through to the general caption handlers.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

using System.Management;

namespace ZalsaRen {
	internal partial class frmTopMain : System.Windows.Forms.Form {
		private void ShiftClickSubFreqCaption(int ch, AFreqCtrl so, MouseEventArgs ea) {
			if (_SplitTxwState.IsSplit && _SplitFreqDisplay == 1) {//WSJT-X Simplex
				int Freq0 = theFreq[0].DispData;
				int Freq1 = theFreq[1].GetDelta(Freq0);
				if (FreqConst.IS_DELTA_RANGE(Freq1)) {//負値のとき
					AFreqCtrl.AFreqCtrlMouseEventStatus mes = so.GetAFreqCtrlMouseEventStatus(ea.Location);//1Hz領域を使用してensure_display
					if (mes == null || mes.Filed == AFreqCtrl.FiledID.None) {
						return;
					}
					int calc = 0;

					switch (mes.Filed) {
					case AFreqCtrl.FiledID.KHZ1:
						// Each case zeroes the digits below the clicked field. C# remainder keeps
						// the sign of the delta, so a delta of -1234 clicked on HZ1 gives calc =
						// -234 and an offset of +234, moving the delta to -1000.
						calc = Freq1 % 1000000;
						break;
					case AFreqCtrl.FiledID.KHZ2:
						calc = Freq1 % 100000;
						break;
					case AFreqCtrl.FiledID.KHZ3:
						calc = Freq1 % 10000;
						break;
					case AFreqCtrl.FiledID.HZ1:
						calc = Freq1 % 1000;//負のとき
						break;
					case AFreqCtrl.FiledID.HZ2:
						calc = Freq1 % 100;
						break;
					case AFreqCtrl.FiledID.HZ3:
						calc = Freq1 % 10;
						break;
					}

					FreqOffset_Local(ch, -calc);
					return;
				}
			}
			ShiftClickFreqCaption(ch, so, ea);
		}

		private bool RightClickSubFreqCaption(int ch, AFreqCtrl so) {
			// A right-click on the 1 Hz field is refused with an error beep and a false result
			// while such a delta is shown.
			if (so.HilightIndex == 2) {//1Hz領域を使用してensure_display
				if (_SplitTxwState.IsSplit && _SplitFreqDisplay == 1) {//WSJT-X Simplex
					int Freq0 = theFreq[0].DispData;
					int Freq1 = theFreq[1].GetDelta(Freq0);
					if (FreqConst.IS_DELTA_RANGE(Freq1)) {//負値のとき
						PlaySoundAsync(Beep.Error);
						return false;
					}
				}
			}

			PlaySoundAsync(Beep.Normal);
			RightClickFreqCaption(ch, so);

			return true;
		}
	}
}
