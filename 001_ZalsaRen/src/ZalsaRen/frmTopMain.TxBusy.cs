/*
 * Turns radio status data into transmit and busy indications on the operation buttons. The
 * ChangeTX overloads feed SetTX, which chooses which button fields blink. The blink timer handler
 * then alternates those buttons' images and redraws them. The ChangeBusy overloads feed SetBusy,
 * which stores per-line busy flags in _txBusy and updates each line's button visibility and image.
 */
using System;
using System.Windows.Forms;


namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
		#region "TX ステータス表示"

		/// <summary>
		/// MH-37用
		/// </summary>
		/// <param name="cat_tx"></param>
		private void ChangeTX(CatDataRadioInformation cat_tx)
		{
			// IF→情報→機能
			if (cat_tx.Indi == 0x0D)
				SetTX(cat_tx.On != 0);
		}

		/// <summary>
		/// FTDX5000専用
		/// </summary>
		/// <param name="cat_rinfo"></param>
		private void ChangeTX(CatDataRadioInformationV2 cat_rinfo)
		{
			// A TX_RX value of 2 counts as transmitting; any other value clears both blinking
			// buttons.
			SetTX(cat_rinfo.TX_RX == 2);
		}

		/// <summary>
		/// TX表示 点滅状態を変化させる。
		/// </summary>
		/// <param name="TxFlg"></param>
		private void SetTX(bool TxFlg)
		{
			if (TxFlg)
			{
				if (_txBusy[0].TxOn)
				{
					_blinking_TX_Button = ButtonStore.GetOpeModeButtons(0).TxBusy_Button;
				}
				else if (_txBusy[1].TxOn)
				{
					_blinking_TX_Button = ButtonStore.GetOpeModeButtons(1).TxBusy_Button;
				}

				if (_sub_txBusy.TxOn)
				{
					_blinking_TX_Button2 = ButtonStore.GetSubOpeButtons().TxBusy_Button;
				}
			}
			else
			{
				_blinking_TX_Button = null;
				_blinking_TX_Button2 = null;
			}
		}


		//点滅タイマー
		private void _BlinkTimer_TX(object sender, EventArgs e)
		{
			// A null field means that button is not blinking; otherwise each tick picks image 0 or
			// 1 from _Blink_500ms.
			if (_blinking_TX_Button != null)
			{
				//ボタンを更新したい。
				if (_Blink_500ms) _blinking_TX_Button.ImageIndex = 0;//OFF
				else _blinking_TX_Button.ImageIndex = 1;//ON
				_blinking_TX_Button.DoDraw();
			}

			if (_blinking_TX_Button2 != null)
			{
				//ボタンを更新したい。
				if (_Blink_500ms) _blinking_TX_Button2.ImageIndex = 0;//OFF
				else _blinking_TX_Button2.ImageIndex = 1;//ON
				_blinking_TX_Button2.DoDraw();
			}
		}

		#endregion

		private void ChangeBusy(CatDataBusy cat_busy)
		{
			SetBusy(cat_busy.MainBusy != 0, cat_busy.SubBusy != 0);
		}

		private void ChangeBusy(CatDataRadioInformationV2 cat_rinfo)
		{
			SetBusy(cat_rinfo.Busy != 0, _txBusy[1].Busy);
		}

		private void SetBusy(bool MainBusy, bool SubBusy)
		{
			_txBusy[0].Busy = MainBusy;

			_txBusy[1].Busy = SubBusy;

			// 経緯: BUSY情報のビジー表示だとビジーと表示されたときに音声が出ているという感じにならない。
			// Line1がビジーになった場合の条件を変更。
			// Line1がON→Line2が送信中 なら表示を継続
			for (int hanteiLN = 0; hanteiLN < 2; hanteiLN++)
			{
				// Visibility is read after the Busy flags above are stored; a line that is not
				// busy keeps its current image.
				ButtonStore.GetOpeModeButtons(hanteiLN).TxBusy_Button.Visible = this._txBusy[hanteiLN].TotalVisible;

				if (this._txBusy[hanteiLN].Busy)
				{
					ButtonStore.GetOpeModeButtons(hanteiLN).TxBusy_Button.ImageIndex = 2;
					ButtonStore.GetOpeModeButtons(hanteiLN).TxBusy_Button.Invalidate();
				}
			}
		}
	}
}
