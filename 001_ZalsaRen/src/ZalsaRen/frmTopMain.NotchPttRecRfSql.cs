/*
 * Drives the transceiver's push-to-talk, notch, noise-blanker, RF-gain/squelch, repeater-shift and
 * HI SWR / record-play indicators for the two receive channels (0 and 1) of the main form. There
 * are two directions of flow. The setup_* methods run once per channel: they wire buttons and
 * callout popups, and user clicks become CAT requests queued on _catWriteParam. The Change*
 * methods take decoded CAT replies and push the radio's state back into button images, chParam
 * flags and slider values. Popups share one pattern: an open popup is a child of the top-level
 * layer, and setting its Parent to null closes it. PTT state lives in chParam[].is_txon plus each
 * PTT button's ACT and DIS flags.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Management;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
		#region ChangeNBRejection
		/// <summary>
		/// Mirrors the radio's noise-blanker rejection level onto the NB popups of both channels,
		/// so each stays in step whichever channel reported it. Only levels 0..2 are accepted; any
		/// other value leaves the buttons unchanged. For level 1, button 1 is switched on and every
		/// other button is switched off.
		/// </summary>
		private void ChangeNBRejection(CatDataEx_NB_REJECTION cat_ex)
		{
			int level = cat_ex.Level_index;

			if (level < 0 || level > 2) return;

			MyNbPopupButtons nbp0 = ButtonStore.GetNbPopupButtons(0);

			for (int i = 0; i < nbp0.NbRejection_Buttons.Length; i++)
			{
				Y6ImageListButton _button = nbp0.NbRejection_Buttons[i];
				_button.ON = i == level;
			}

			MyNbPopupButtons nbp1 = ButtonStore.GetNbPopupButtons(1);

			for (int i = 0; i < nbp1.NbRejection_Buttons.Length; i++)
			{
				Y6ImageListButton _button = nbp1.NbRejection_Buttons[i];
				_button.ON = i == level;
			}
		}

		#endregion

		#region notch filter
		/// <summary>
		/// Builds the notch popup for one channel and hooks right-click on that channel's NOTCH
		/// button to open it. Button AllowFocus acts as the "popup open" flag. It is set false when
		/// the popup opens and set true again when the popup's Parent becomes null, whether closed
		/// by focus loss, Escape, the close button or another press on NOTCH.
		/// </summary>
		private void setup_NotchPopup(int ch)
		{
			// NOTCH
			NotchPopup[ch] = new NotchPopupWindow("NotchPopup", ch);
			// Pins the minimum size to the size the popup was created with, so the callout cannot
			// shrink it below that.
			NotchPopup[ch].MinimumSize = NotchPopup[ch].Size;

			var calloutWindow = CalloutHelper.GenNew(NotchPopup[ch],
				93, ArrowDirection.Up);

			// 親が変わる→シュッとしまう
			calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
			{
				// Parent null means the popup was just removed from the layer, so the NOTCH button
				// is re-armed for the next right-click.
				if (calloutWindow.Parent == null)
				{
					FilterButtons[ch].NOTCH_Button.AllowFocus = true;
				}
			};
			// フォーカスを失う→シュッとしまう
			calloutWindow.LostFocus += delegate(object so, EventArgs ea)
			{
				calloutWindow.Parent = null;
			};

			// ESCで閉じる
			calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;
				}
			};

			NotchPopup[ch].Close_Button.MouseClick += delegate(object so, MouseEventArgs ea)
			{
				calloutWindow.Parent = null;
			};

			#region NOTCH_Button_MouseDown

			FilterButtons[ch].NOTCH_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				Y6ActButton _Button = so as Y6ActButton;

				// While the popup is open, any mouse press on the NOTCH button closes it instead
				// of reopening it.
				if (_Button.AllowFocus == false)
				{
					calloutWindow.Parent = null;
					return;
				}

				if (ea.Button != MouseButtons.Right) return;

				// A disabled button gives an error beep and opens nothing.
				if (_Button.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				Console.WriteLine("NOTCH_Button_MouseDown");

				if (calloutWindow.Parent == null)
				{
					KamePanel dlgLayer = TopLevel_Ground.GetTopLevelLayer();
					// Screen position of the layer's origin. Negating it below turns the anchor
					// button's screen coordinates into layer coordinates. Example: layer at screen
					// (100,50) and button at screen (300,400) gives (200,350).
					Point layerSpacePt = dlgLayer.PointToScreen(Point.Empty);

					// The popup is anchored to this channel's DNF button, and the next lines place
					// it directly below that button.
					Point modeSpacePt = FilterButtons[ch].DNF_Button.PointToScreen(new Point(-layerSpacePt.X, -layerSpacePt.Y));

					System.Drawing.Size buttonSize = FilterButtons[ch].DNF_Button.Size;

					// Adding the callout to the layer is what shows it. It must be brought to
					// front and focused so that LostFocus and Escape can close it later.
					dlgLayer.Controls.Add(calloutWindow);
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;

					calloutWindow.Location = new Point(
						modeSpacePt.X,
						modeSpacePt.Y + buttonSize.Height);

					calloutWindow.Focus();

					// フォーカスの制御
					_Button.AllowFocus = false;

					// ノッチ幅を読み出す(ボタンの色つけのため)
					_catWriteParam.Request(CatDataEx_IF_NOTCH_WIDTH.CreateRead());

					PlaySoundAsync(Beep.Normal);
				}
			};

			#endregion

			setup_NotchPopupEvent(ch);
		}
		#endregion

		/// <summary>
		/// Hooks every notch-width button of the channel's popup to NotchWidth_Buttons_MouseDown,
		/// passing the channel through the closure.
		/// </summary>
		private void setup_NotchPopupEvent(int ch)
		{
			MyNotchPopupButtons nwp = ButtonStore.GetNotchPopupButtons(ch);

			for (int i = 0; i < nwp.NotchWidth_Buttons.Length; i++)
			{
				Y6Button _button = nwp.NotchWidth_Buttons[i];

				_button.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					NotchWidth_Buttons_MouseDown(ch, so, ea);
				};
			}
		}

		/// <summary>
		/// Makes the pressed notch-width button the only one on within this channel's popup. It
		/// then writes the chosen index to the radio and reads it back. The read reply goes through
		/// ChangeNotchWidth, which syncs both channels' popups. Only a left press acts.
		/// </summary>
		private void NotchWidth_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			int nw_index = -1;
			if (e.Button != MouseButtons.Left) return;

			MyNotchPopupButtons mnp = ButtonStore.GetNotchPopupButtons(ch);

			Y6Button _button = sender as Y6Button;
			_button.ON = true;

			PlaySoundAsync(Beep.Normal);

			for (int i = 0; i < mnp.NotchWidth_Buttons.Length; i++)
			{
				Y6Button _button2 = mnp.NotchWidth_Buttons[i];

				if (_button.Equals(_button2) == false)
				{
					_button2.ON = false;
				}
				else
				{
					// The position of the pressed button in the array is the value sent to the
					// radio.
					nw_index = i;
				}
			}

			// If the sender is not in this channel's array, nothing is sent.
			if (nw_index < 0) return;

			_catWriteParam.Request(CatDataEx_IF_NOTCH_WIDTH.CreateVal(nw_index));
			_catWriteParam.Request(CatDataEx_IF_NOTCH_WIDTH.CreateRead());
		}

		/// <summary>
		/// Applies a notch-width reply to the popups of both channels. Only modes 0 and 1 are
		/// accepted. Any other value leaves the buttons as they were.
		/// </summary>
		private void ChangeNotchWidth(CatDataEx_IF_NOTCH_WIDTH cat_ex)
		{
			int nw = cat_ex.Mode;

			if (nw < 0 || nw > 1) return;

			MyNotchPopupButtons nwp = ButtonStore.GetNotchPopupButtons(0);

			for (int i = 0; i < nwp.NotchWidth_Buttons.Length; i++)
			{
				Y6Button _button = nwp.NotchWidth_Buttons[i];
				_button.ON = i == nw;
			}

			nwp = ButtonStore.GetNotchPopupButtons(1);

			for (int i = 0; i < nwp.NotchWidth_Buttons.Length; i++)
			{
				Y6Button _button = nwp.NotchWidth_Buttons[i];
				_button.ON = i == nw;
			}
		}

		/// <summary>
		/// Builds the PTT/MOX selector popup for one channel. The selector buttons are laid out in
		/// a 190x38 box inside a callout that points down, and right-click on the PTT button opens
		/// it. A per-popup timer closes the callout after METER_TIMER*5 ms. The timer is paused
		/// while the pointer is over the box or a button, and it restarts each time the pointer
		/// leaves one.
		/// </summary>
		private void setup_pttMoxPopup(int ch)
		{
			Y6Button[] pttmox_buttons = ButtonStore.Get_Select_PttMoxButtons(ch).PttMox_Buttons;

			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = METER_TIMER * 5;

			EventHandler cycleStart = delegate(object so, EventArgs ea)
			{
				// Pointer entered: stop the countdown so the popup stays open while hovered.
				local_Timer.Stop();
			};
			EventHandler cycleEnd = delegate(object so, EventArgs ea)
			{
				// Stopping before starting resets the interval, so the countdown always runs in
				// full from the moment the pointer leaves.
				local_Timer.Stop();
				local_Timer.Start();
			};

			KameBasicBox
			layout_box = new KameBasicBox("layout_box");

			layout_box.BackColor = ColorStore.DefaultBackColor;
			layout_box.Size = new System.Drawing.Size(190, 38);

			// Arrow offset for a 190-wide box: (190+2)/2-5 = 91, which puts the arrow near the
			// horizontal centre.
			var calloutWindow = CalloutHelper.GenNew(layout_box,
				((layout_box.Width + 2) / 2) - 5, ArrowDirection.Down);

			// Shared handler for all selector buttons. It leaves only the pressed button on,
			// applies that index through PttMox_Selected, and closes the popup.
			MouseEventHandler d_Button_MouseDown = delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6Button _button = so as Y6Button;

				_button.ON = true;
				PlaySoundAsync(Beep.Normal);

				for (int idx = 0; idx < pttmox_buttons.Length; idx++)
				{
					Y6Button _button2 = pttmox_buttons[idx];

					if (_button.Equals(_button2) == false)
					{
						_button2.ON = false;
					}
					else
					{
						PttMox_Selected(ch, idx);
					}
				}

				calloutWindow.Parent = null;
			};

			Point button_pt = new Point(4, 4);
			int button_index;
			// Lays the buttons out left to right starting at (4,4), with 6 px between them. Each
			// button is drawn before it is added to the box.
			for (button_index = 0; button_index < pttmox_buttons.Length; button_index++)
			{
				Y6Button _button;
				_button = pttmox_buttons[button_index];
				_button.Location = button_pt;

				_button.DoDraw();

				layout_box.Controls.Add(_button);
				button_pt.Offset(_button.Width + 6, 0);

				_button.MouseDown += d_Button_MouseDown;

				_button.MouseEnter += cycleStart;
				_button.MouseLeave += cycleEnd;
			}

			layout_box.MouseEnter += cycleStart;
			layout_box.MouseLeave += cycleEnd;

			local_Timer.Tick += delegate(object so, EventArgs ea)
			{
				calloutWindow.Parent = null;
			};

			#region 親が変わる→シュッとしまう
			calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
			{
				if (calloutWindow.Parent == null)
				{
					// Closing re-arms the PTT button's right-click and stops the countdown, so a
					// closed popup does not keep ticking.
					ButtonStore.GetPttButtons(ch).PTT_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};
			#endregion

			#region フォーカスを失う→シュッとしまう
			calloutWindow.LostFocus += delegate(object so, EventArgs ea)
			{
				calloutWindow.Parent = null;
			};
			#endregion

			#region ESCで閉じる
			calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;
				}
			};
			#endregion

			#region PTT_Button_MouseDown

			ButtonStore.GetPttButtons(ch).PTT_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				Y6ActPttButton _Button = so as Y6ActPttButton;

				if (_Button.AllowFocus == false)
				{
					calloutWindow.Parent = null;
					return;
				}

				// Only the right button opens the selector. A left press on PTT is handled by
				// setup_PTT as a transmit request.
				if (ea.Button != MouseButtons.Right) return;

				Console.WriteLine("PTT_Button_MouseDown");

				if (calloutWindow.Parent == null)
				{
					KamePanel dlgLayer = TopLevel_Ground.GetTopLevelLayer();
					Point layerSpacePt = dlgLayer.PointToScreen(Point.Empty);

					Point modeSpacePt = _Button.PointToScreen(new Point(-layerSpacePt.X, -layerSpacePt.Y));

					System.Drawing.Size buttonSize = _Button.Size;

					dlgLayer.Controls.Add(calloutWindow);
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;

					// Centres the popup horizontally over the PTT button and places its bottom
					// edge on the button's top edge, matching the down-pointing arrow.
					calloutWindow.Location = new Point(
						modeSpacePt.X + buttonSize.Width / 2 - calloutWindow.Width / 2,
						modeSpacePt.Y - calloutWindow.Height);

					calloutWindow.Focus();

					// フォーカスの制御
					_Button.AllowFocus = false;

					// カウンタをクリアする
					local_Timer.Stop();

					PlaySoundAsync(Beep.Normal);
				}
			};
			#endregion

			#region Decl
			// Index 0, the normal (non-MOX) entry, is shown as selected at startup.
			int initial_Rx = 0;
			#endregion
			// ---------------------------------------------------------------
			pttmox_buttons[initial_Rx].ON = true;
			// ---------------------------------------------------------------
		}

		/// <summary>
		/// Index 1 puts the channel's PTT button into pseudo-MOX (toggle) mode. Any other index
		/// gives normal hold-to-talk. chParam keeps a copy of the button flag.
		/// </summary>
		private void PttMox_Selected(int ch, int val)
		{
			MyPttButtons pttb = ButtonStore.GetPttButtons(ch);

			pttb.PTT_Button.Mox = val == 1;
			chParam[ch].is_mox = pttb.PTT_Button.Mox;
		}

		#region PTT

		private void setup_PTT()
		{
			setup_PTT(0);
			setup_PTT(1);
		}

		/// <summary>
		/// Wires PTT for one channel. In normal mode, pressing the left button starts transmit, and
		/// losing mouse capture on release stops it. In pseudo-MOX mode, each left press toggles
		/// transmit based on the button's current ACT, and release does nothing.
		/// </summary>
		private void setup_PTT(int ch)
		{
			MyPttButtons PttButtons = ButtonStore.GetPttButtons(ch);

			PttButtons.PTT_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				// A disabled PTT button (set by ChangePTT while the other side transmits) only
				// gives an error beep.
				if (PttButtons.PTT_Button.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				Y6ActPttButton _Button = so as Y6ActPttButton;

				if (_Button.Mox == false)
				{
					// Normal
					PTT_TX(ch, true);
				}
				else
				{
					// 疑似MOX
					PTT_TX(ch, !_Button.ACT);
				}
			};

			PttButtons.PTT_Button.MouseCaptureChanged += delegate(object so, EventArgs ea)
			{
				Y6ActPttButton _Button = so as Y6ActPttButton;

				// Release is ignored while the button is disabled, or while IsKeyPress is set on
				// it.
				if (PttButtons.PTT_Button.DIS) return;

				if (_Button.IsKeyPress) return;

				if (_Button.Mox == false)
				{
					// Normal
					PTT_TX(ch, false);
				}
			};
		}

		/// <summary>
		/// Lights the PTT button and queues the ASCII CAT command "TX1;" or "TX0;". For the two
		/// RadioType values tested here, only channel 0's button carries ACT. For other radios, the
		/// channel's own button is lit, and CatDataFuncTx with ch+2 (2 for channel 0, 3 for channel
		/// 1) is queued before "TX1;".
		/// </summary>
		private void PTT_TX(int ch, bool on)
		{
			if (on)
			{
				// ON

				if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
				{
					ButtonStore.GetPttButtons(0).PTT_Button.ACT = true;
				}
				else
				{
					ButtonStore.GetPttButtons(ch).PTT_Button.ACT = true;
					// FT_Remote と処理を揃えないとだめだった。
					_catWriteParam.Request(CatDataFuncTx.CreateVal(ch + 2));
				}

				_catWriteParam.Request(Encoding.ASCII.GetBytes("TX1;"));
			}
			else
			{
				// OFF

				if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
				{
					ButtonStore.GetPttButtons(0).PTT_Button.ACT = false;
				}
				else
				{
					ButtonStore.GetPttButtons(ch).PTT_Button.ACT = false;
				}

				_catWriteParam.Request(Encoding.ASCII.GetBytes("TX0;"));
			}

			// Redraws the button of the requested channel so the ACT change appears.
			ButtonStore.GetPttButtons(ch).PTT_Button.DoDraw();
		}

		private void PTT_Disable(int ch, bool dis)
		{
			ButtonStore.GetPttButtons(ch).PTT_Button.DIS = dis;
			ButtonStore.GetPttButtons(ch).PTT_Button.DoDraw();
		}

		/// <summary>
		/// Applies the radio's transmit state. Value 2 means transmit started at the radio, 1 means
		/// started by this app, and anything else means receive. For 1 and 2, the three TX BPF
		/// selections are first read back in one packed burst and UseTxMoni is set. The method then
		/// refreshes meters, TX frequency display, narrow bars, TX filters and RX smoke for both
		/// channels.
		/// </summary>
		private void ChangePTT(CatDataTxSet cat_tx)
		{
			if (cat_tx.Value == 2 || cat_tx.Value == 1)
			{
				// TXのBurstデータ

				CatBurst burstSet = new CatBurst();
				burstSet.CatList = new List<byte[]>() {
					CatDataEx_SSB_TX_BPF_SEL.CreateRead(),
					CatDataEx_AM_TX_BPF_SEL.CreateRead(),
					CatDataEx_PSK_DATA_TX_BPF_SEL.CreateRead()
				};
				burstSet.CatSendPacked(_catWriteParam);

				UseTxMoni = true;
			}

			if (cat_tx.Value == 2) // RADIO_TX
			{
				// Transmit started at the radio disables both PTT buttons, so the app cannot key
				// or unkey over it.
				PTT_Disable(0, true);
				PTT_Disable(1, true);

				// The channel holding the TX function is marked as transmitting; the other is
				// marked as not.
				if (chParam[0].is_function_tx) // main
				{
					Console.WriteLine("ChangePTT: TX({0}) ON {1} from radio", 0, chParam[0].center_freq);

					chParam[0].is_txon = true;
					chParam[1].is_txon = false;
				}
				else
				{
					Console.WriteLine("ChangePTT: TX({0}) ON {1} from radio", 1, chParam[0].center_freq);

					chParam[0].is_txon = false;
					chParam[1].is_txon = true;
				}

				ChangeMarkerFT(true);
			}
			else if (cat_tx.Value == 1) // APP_TX
			{
				if (chParam[0].is_function_tx) // main
				{
					Console.WriteLine("ChangePTT: TX({0}) ON {1} by App", 0, chParam[0].center_freq);

					chParam[0].is_txon = true;
					chParam[1].is_txon = false;

					// For the two RadioType values tested here, both PTT buttons stay usable.
					// Otherwise only the transmitting channel's PTT stays enabled.
					if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
					{
						// 常時両方何やっても良い
						PTT_Disable(0, false);
						PTT_Disable(1, false);
					}
					else
					{
						PTT_Disable(0, false);
						PTT_Disable(1, true);
					}
				}
				else
				{
					Console.WriteLine("ChangePTT: TX({0}) ON {1} by App", 1, chParam[0].center_freq);

					chParam[0].is_txon = false;
					chParam[1].is_txon = true;

					if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
					{
						// 常時両方何やっても良い
						PTT_Disable(0, false);
						PTT_Disable(1, false);
					}
					else
					{
						PTT_Disable(0, true);
						PTT_Disable(1, false);
					}
				}

				ChangeMarkerFT(true);
			}
			else
			{
				// Receive: clears every TX flag and ACT, re-enables both PTT buttons and turns the
				// TX monitor off.
				Console.WriteLine("ChangePTT: TX OFF", 1);

				chParam[0].is_txon = false;
				chParam[1].is_txon = false;

				ButtonStore.GetPttButtons(0).PTT_Button.ACT = false;
				ButtonStore.GetPttButtons(1).PTT_Button.ACT = false;

				PTT_Disable(0, false);
				PTT_Disable(1, false);

				ChangeMarkerFT(false);

				UseTxMoni = false;
			}


			MeterTypeChange(0);
			MeterTypeChange(1);

			ChangeFreqTx(0, chParam[0].is_txon);
			ChangeFreqTx(1, chParam[1].is_txon);

			UpdateNarrowBar(0);
			UpdateNarrowBar(1);

			// For the two RadioType values tested here in split, one combined filter update is
			// driven by whether either channel transmits. Otherwise each channel's filter follows
			// its own TX flag.
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
			{
				if (_SplitTxwState.IsSplit)
				{
					ChangeFilterTx_AH076H(chParam[0].is_txon || chParam[1].is_txon);
				}
				else
				{
					ChangeFilterTx(0, chParam[0].is_txon);
					ChangeFilterTx(1, chParam[1].is_txon);
				}
			}
			else
			{
				ChangeFilterTx(0, chParam[0].is_txon);
				ChangeFilterTx(1, chParam[1].is_txon);
			}

			// The RX smoke overlay shows only for a muted channel while neither channel transmits.
			ChWindow_G2_3[0].ChOpeWindow_G1.SetSmokeRX(chParam[0].rx_mute
				&& !chParam[0].is_txon && !chParam[1].is_txon);
			ChWindow_G2_3[1].ChOpeWindow_G1.SetSmokeRX(chParam[1].rx_mute
				&& !chParam[0].is_txon && !chParam[1].is_txon);

		}
		#endregion

		#region 録音/再生


		/// <summary>
		/// Shows the primary record/message image with its secondary part hidden, hides HI SWR
		/// until the radio reports it, and attaches the HI SWR blink handler to the shared
		/// _BlinkTimer.
		/// </summary>
		private void setup_REC(int ch)
		{
			// ボタンの切り替えとタイマ処理
			ButtonStore.GetOpeModeButtons(ch).RecMsg_Button.PrimVisible = true;
			ButtonStore.GetOpeModeButtons(ch).RecMsg_Button.SecondVisible = false;
			ButtonStore.GetOpeModeButtons(ch).HISWR_Button.Visible = false;
			_BlinkTimer.Tick += new EventHandler(_BlinkTimer_HISWR);
		}

		/// <summary>
		/// On each blink tick, the up-to-two HI SWR buttons flash between image 2 (when _Blink_1sec
		/// is true) and image 1. A null field means that button is not blinking.
		/// </summary>
		private void _BlinkTimer_HISWR(object sender, EventArgs e)
		{
			if (_blinking_HISWR_Button != null)
			{
				if (_Blink_1sec)
				{
					_blinking_HISWR_Button.ImageIndex = 2;
				}
				else
				{
					_blinking_HISWR_Button.ImageIndex = 1;
				}
				_blinking_HISWR_Button.DoDraw();
			}

			if (_blinking_HISWR_Button2 != null)
			{
				if (_Blink_1sec)
				{
					_blinking_HISWR_Button2.ImageIndex = 2;
				}
				else
				{
					_blinking_HISWR_Button2.ImageIndex = 1;
				}
				_blinking_HISWR_Button2.DoDraw();
			}
		}
		#endregion

		#region ChangeRadioInfomation
		/// <summary>
		/// Handles a single radio-information indicator. h is the channel holding the TX function
		/// and s is the other, so HI SWR and record/play marks appear only on the transmitting
		/// side. Indi 0 is HI SWR, 3 is recording and 4 is playback. Any other indicator is
		/// ignored.
		/// </summary>
		private void ChangeRadioInfomation(CatDataRadioInformation cat_ri)
		{
			int h = 0, s = 1;

			if (chParam[1].is_function_tx)
			{
				h = 1;
				s = 0;
			}

			if (cat_ri.Indi == 0) // HI SWR
			{
				Y6ImageListButton _hiswr_h = ButtonStore.GetOpeModeButtons(h).HISWR_Button;
				Y6ImageListButton _hiswr_s = ButtonStore.GetOpeModeButtons(s).HISWR_Button;

				if (cat_ri.On != 0)
				{
					// HI_SWRが立った

					_blinking_HISWR_Button = _hiswr_h;
					// A newly raised HI SWR starts on image 2 and becomes the blink target.
					_hiswr_h.ImageIndex = 2;
					_hiswr_h.DoDraw();
					_hiswr_h.Visible = true;
					_HiSWR_on[h] = true;
				}
				else
				{
					// HI_SWRが落ちた

					_blinking_HISWR_Button = null;
					_hiswr_h.Visible = false;
					_HiSWR_on[h] = false;
				}

				// The non-TX side is always cleared, so at most one channel shows HI SWR.
				_hiswr_s.Visible = false;
				_HiSWR_on[s] = false;

				// どちらの HI SWR が点灯したかによって ハイSWR を出す
				_hiswr_h.Visible = _HiSWR_on[h];
				_hiswr_s.Visible = _HiSWR_on[s];

				// The sub operation panel mirrors channel 1 only. It shows and blinks only when
				// channel 1 holds TX and HI SWR is on, copying that button's image so both start
				// in phase.
				_sub_HiSWR_on = _HiSWR_on[1];
				ButtonStore.GetSubOpeButtons().HISWR_Button.Visible = _sub_HiSWR_on;
				if (_sub_HiSWR_on)
				{
					ButtonStore.GetSubOpeButtons().HISWR_Button.ImageIndex = ButtonStore.GetOpeModeButtons(1).HISWR_Button.ImageIndex;
					_blinking_HISWR_Button2 = ButtonStore.GetSubOpeButtons().HISWR_Button;
				}
				else
				{
					_blinking_HISWR_Button2 = null;
				}
			}
			else if (cat_ri.Indi == 3 || cat_ri.Indi == 4)
			{
				// 録再REC/PLAY、Digital ボイスイニシエータ

				Y6ImageListButton _rec_h = ButtonStore.GetOpeModeButtons(h).RecMsg_Button;
				Y6ImageListButton _rec_s = ButtonStore.GetOpeModeButtons(s).RecMsg_Button;

				if (cat_ri.Indi == 3)
				{
					// 録音中
					_rec_h.ImageIndex = 1;
				}
				else if (cat_ri.Indi == 4)
				{
					// 再生中
					_rec_h.ImageIndex = 2;
				}

				// The indicator's On flag decides whether the record/play mark shows; the image
				// picks recording or playback. The other channel's mark is hidden.
				_rec_h.SecondVisible = (cat_ri.On != 0);
				_rec_h.DoDraw();
				_rec_s.SecondVisible = false;
			}
		}
		#endregion

		#region ChangeRadioInfoV2
		/// <summary>
		/// Does the same job as ChangeRadioInfomation, but takes HI SWR and record/play from one
		/// combined report. REC_PLAY 1 is recording and 2 is playback. With 0, the image is left as
		/// it was but the mark is hidden.
		/// </summary>
		private void ChangeRadioInfoV2(CatDataRadioInformationV2 cat_rinfo)
		{
			int h = 0, s = 1;

			if (chParam[1].is_function_tx)
			{
				h = 1;
				s = 0;
			}

			// HI SWR
			Y6ImageListButton _hiswr_h = ButtonStore.GetOpeModeButtons(h).HISWR_Button;
			Y6ImageListButton _hiswr_s = ButtonStore.GetOpeModeButtons(s).HISWR_Button;

			if (cat_rinfo.Hi_SWR != 0)
			{
				_blinking_HISWR_Button = _hiswr_h;
				_hiswr_h.ImageIndex = 2;
				_hiswr_h.DoDraw();
				_hiswr_h.Visible = true;
				_HiSWR_on[h] = true;
			}
			else
			{
				_blinking_HISWR_Button = null;
				_hiswr_h.Visible = false;
				_HiSWR_on[h] = false;
			}

			_hiswr_s.Visible = false;
			_HiSWR_on[s] = false;

			// どちらの HI SWR が点灯したかによって ハイSWR を出す
			_hiswr_h.Visible = _HiSWR_on[h];
			_hiswr_s.Visible = _HiSWR_on[s];

			_sub_HiSWR_on = _HiSWR_on[1];
			ButtonStore.GetSubOpeButtons().HISWR_Button.Visible = _sub_HiSWR_on;
			if (_sub_HiSWR_on)
			{
				ButtonStore.GetSubOpeButtons().HISWR_Button.ImageIndex = ButtonStore.GetOpeModeButtons(1).HISWR_Button.ImageIndex;
				_blinking_HISWR_Button2 = ButtonStore.GetSubOpeButtons().HISWR_Button;
			}
			else
			{
				_blinking_HISWR_Button2 = null;
			}

			// 録再
			Y6ImageListButton _rec_h = ButtonStore.GetOpeModeButtons(h).RecMsg_Button;
			Y6ImageListButton _rec_s = ButtonStore.GetOpeModeButtons(s).RecMsg_Button;

			if (cat_rinfo.REC_PLAY == 1)
			{
				// 録音中
				_rec_h.ImageIndex = 1;
			}
			else if (cat_rinfo.REC_PLAY == 2)
			{
				// 再生中
				_rec_h.ImageIndex = 2;
			}

			_rec_h.SecondVisible = (cat_rinfo.REC_PLAY != 0);
			_rec_h.DoDraw();
			_rec_s.SecondVisible = false;
		}
		#endregion

		#region RFSQL POPUP
		/// <summary>
		/// Builds the RF-gain/squelch selector popup for one channel. It follows the same box,
		/// callout, hover timer and close rules as the PTT/MOX popup, and is opened by right-click
		/// on the channel's RFSQL button. A left press on a selector entry applies it through
		/// RfSql_Selected. Unlike the PTT popup, choosing an entry here leaves the popup open.
		/// </summary>
		private void setup_RfSqlPopup(int ch)
		{
			// ポップアップの仕込み
			MySelect_RfSqlPopup_Buttons _button_Pw = ButtonStore.Get_Select_RfSqlButtons(ch);
			Y6Button[] rfsql_buttons = ButtonStore.Get_Select_RfSqlButtons(ch).RfSql_Buttons;

			MouseEventHandler onClickButton = delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6Button _button = so as Y6Button;

				_button.ON = true;
				PlaySoundAsync(Beep.Normal);

				for (int idx = 0; idx < rfsql_buttons.Length; idx++)
				{
					Y6Button _button2 = rfsql_buttons[idx];

					if (_button.Equals(_button2) == false)
					{
						_button2.ON = false;
					}
					else
					{
						RfSql_Selected(ch, idx);
					}
				}
			};

			// 終了タイマー

			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = METER_TIMER * 5;

			// Pointer over the popup: pause the auto-close countdown.
			EventHandler cycleStart = delegate(object so, EventArgs ea)
			{
				// ポインタが入ったら一時停止
				local_Timer.Stop();
			};
			// Pointer left: restart the countdown for its full interval.
			EventHandler cycleEnd = delegate(object so, EventArgs ea)
			{
				// ポインタが外に出たら計測を再開する
				local_Timer.Stop();
				local_Timer.Start();
			};

			KameBasicBox
			layout_box = new KameBasicBox("layout_box");

			layout_box.BackColor = ColorStore.DefaultBackColor;
			layout_box.Size = new System.Drawing.Size(190, 38);

			Point button_pt = new Point(4, 4);
			int button_index;
			for (button_index = 0; button_index < rfsql_buttons.Length; button_index++)
			{
				Y6Button _button;
				_button = rfsql_buttons[button_index];
				_button.Location = button_pt;

				_button.DoDraw();

				layout_box.Controls.Add(_button);
				button_pt.Offset(_button.Width + 6, 0);

				_button.MouseDown += onClickButton;

				_button.MouseEnter += cycleStart;
				_button.MouseLeave += cycleEnd;
			}

			// Same 91 px arrow offset as the PTT popup, since the box is the same 190 px wide.
			var calloutWindow = CalloutHelper.GenNew(layout_box,
				((layout_box.Width + 2) / 2) - 5, ArrowDirection.Down);

			local_Timer.Tick += delegate(object so, EventArgs ea)
			{
				calloutWindow.Parent = null;
			};

			#region 親が変わる→シュッとしまう

			calloutWindow.ParentChanged += delegate(object so, EventArgs ea)
			{
				if (calloutWindow.Parent == null)
				{
					// Closing re-arms the RFSQL button's right-click and stops the countdown.
					ButtonStore.GetVolumeButtons(ch).RFSQL_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};
			#endregion

			#region フォーカスを失う→シュッとしまう
			calloutWindow.LostFocus += delegate(object so, EventArgs ea)
			{
				calloutWindow.Parent = null;
			};
			#endregion

			#region ESCで閉じる
			calloutWindow.KeyDown += delegate(object so, KeyEventArgs ea)
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;
				}
			};
			#endregion

			#region RFSQL_Button_MouseDown

			ButtonStore.GetVolumeButtons(ch).RFSQL_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				Y6ImageListButton _Button = so as Y6ImageListButton;

				if (_Button.AllowFocus == false)
				{
					calloutWindow.Parent = null;
					return;
				}

				if (ea.Button != MouseButtons.Right) return;

				Console.WriteLine("RFSQL_Button_MouseDown");

				if (calloutWindow.Parent == null)
				{
					KamePanel dlgLayer = TopLevel_Ground.GetTopLevelLayer();
					Point layerSpacePt = dlgLayer.PointToScreen(Point.Empty);

					Point modeSpacePt = _Button.PointToScreen(new Point(-layerSpacePt.X, -layerSpacePt.Y));

					System.Drawing.Size buttonSize = _Button.Size;

					dlgLayer.Controls.Add(calloutWindow);
					calloutWindow.BringToFront();
					Global.ActivePopup = calloutWindow;

					// Centres the popup horizontally above the RFSQL button, with its bottom edge
					// on the button's top edge.
					calloutWindow.Location = new Point(
						modeSpacePt.X + buttonSize.Width / 2 - calloutWindow.Width / 2,
						modeSpacePt.Y - calloutWindow.Height);

					calloutWindow.Focus();

					// フォーカスの制御
					_Button.AllowFocus = false;

					// カウンタをクリアする
					local_Timer.Stop();

					PlaySoundAsync(Beep.Normal);
				}
			};
			#endregion

			#region Decl
			// The starting selection is clamped to 0..1, the two entries RF and SQL. With 0, the
			// channel starts in RF-gain mode.
			int initial_index = 0;
			if (initial_index < 0)
			{
				initial_index = 0;
			}
			if (initial_index > 1)
			{
				initial_index = 1;
			}
			#endregion
			// ---------------------------------------------------------------
			RfSql_Selected(ch, initial_index);
			rfsql_buttons[initial_index].ON = true;
			// ---------------------------------------------------------------

		}

		/// <summary>
		/// Switches the channel's shared slider area and RFSQL button image between RF gain (val 0)
		/// and squelch (any other val). It then asks the radio for the matching current level, so
		/// the slider is filled by ChangeRfGain or ChangeSql.
		/// </summary>
		private void RfSql_Selected(int ch, int val)
		{
			if (val == 0)
			{
				// RFGAIN
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RfVisible = true;
				ButtonStore.GetVolumeButtons(ch).RFSQL_Button.ImageIndex = 0;	// RF
				ButtonStore.GetVolumeButtons(ch).RFSQL_Button.DoDraw();

				// 読み出しはRFGAINで
				_catWriteParam.Request(CatDataRfGain.CreateRead(ch));
			}
			else
			{
				// SQL
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RfVisible = false;
				ButtonStore.GetVolumeButtons(ch).RFSQL_Button.ImageIndex = 1;
				ButtonStore.GetVolumeButtons(ch).RFSQL_Button.DoDraw();

				_catWriteParam.Request(CatDataSql.CreateRead(ch));
			}

			chParam[ch].is_sql = val != 0;
		}

		/// <summary>
		/// Shows an RF-gain reply on its channel. Sub is folded to 0/1 with %2, and the 0..255
		/// level is scaled to 0..99 and rounded. Examples: 255 gives 99, 128 gives 49.69 and so 50,
		/// 0 gives 0. RflLevel is then set to the scaled value plus one, so it runs 1..100.
		/// </summary>
		private void ChangeRfGain(CatDataRfGain cat_rg)
		{
			int ch = cat_rg.Sub % 2;

			int level_per100 = (int)Math.Round(cat_rg.Level * 99d / 255d);

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RfSlider.Current = level_per100;
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RfSlider.DoDraw();

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.RflLevel = level_per100 + 1;
		}

		/// <summary>
		/// Shows a squelch reply. Unlike RF gain, the level goes to the slider and Sql as received,
		/// with no scaling.
		/// </summary>
		private void ChangeSql(CatDataSql cat_sql)
		{
			int ch = cat_sql.Sub % 2;

			var value = cat_sql.Level;

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.SqlSlider.Current = value;
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.SqlSlider.DoDraw();

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.Sql = value;
		}
		#endregion

		#region RTP
		/// <summary>
		/// Makes the repeater-shift indicator visible on both the channel's mode buttons and the
		/// sub operation panel.
		/// </summary>
		private void setup_RTP(int ch)
		{
			ButtonStore.GetOpeModeButtons(ch).RptShift_Button.Visible = true;
			ButtonStore.GetSubOpeButtons().RptShift_Button.Visible = true;
		}

		/// <summary>
		/// Maps the radio's repeater shift to an image: shift 1 gives image 1, shift 2 gives image
		/// 2, and any other value gives image 0. The image index is stored in chParam[].rpt. For
		/// channel 1, the sub-panel indicator is also refreshed and the band-restore settings are
		/// updated.
		/// </summary>
		private void ChangeRptShift(CatDataRptOffset cat_rpt)
		{
			int ch = cat_rpt.Sub % 2;

			Y6ImageListButton _rpt_h = ButtonStore.GetOpeModeButtons(ch).RptShift_Button;

			switch (cat_rpt.Shift)
			{
				case 1:
					_rpt_h.ImageIndex = 1;
					break;
				case 2:
					_rpt_h.ImageIndex = 2;
					break;
				default:
					_rpt_h.ImageIndex = 0;
					break;
			}
			_rpt_h.DoDraw();

			chParam[ch].rpt = _rpt_h.ImageIndex;
			if (ch == 1)
			{
				RPT_SubFreqUpdate();

				// Xmlに保存する設定が変化したので状態を取得する

				SetRestoreBandItemChangeRptShift(ch);
			}
		}

		/// <summary>
		/// Shows the channel's repeater-shift indicator only in the FM-type modes 6, 7, 10 and 11,
		/// and hides it otherwise. A channel-1 mode change also refreshes the sub-panel copy.
		/// </summary>
		private void ChangeModeForRpt(int ch, int mode)
		{
			Console.WriteLine("ChangeModeForRpt ch={0} mode={1}", ch, mode);

			bool isVisible = false;

			Y6ImageListButton _rpt_h = ButtonStore.GetOpeModeButtons(ch).RptShift_Button;

			//  6:FM 7:FM-N 10:C4FM-FN 11:C4FM-VW 
			if (mode == 6 || mode == 7 || mode == 10 || mode == 11)
			{
				isVisible = true;
			}

			_rpt_h.Visible = isVisible;

			// 画像を再描画
			if (isVisible)
			{
				_rpt_h.DoDraw();
			}

			if (ch == 1)
			{
				RPT_SubFreqUpdate();
			}
		}

		/// <summary>
		/// Refreshes the sub-panel repeater indicator from channel 1's stored mode and shift. It is
		/// hidden outside the FM-type modes. With no shift, it is set to image 0. A nonzero shift
		/// is copied only while split; otherwise the previous image is kept. Any visible case ends
		/// in a redraw.
		/// </summary>
		private void RPT_SubFreqUpdate()
		{
			// hardcode
			int ch = 1;

			Y6ImageListButton _rpt_f = ButtonStore.GetSubOpeButtons().RptShift_Button;

			int mode = chParam[ch].select_mode;
			if (mode == 6 || mode == 7 || mode == 10 || mode == 11)
			{
				_rpt_f.Visible = true;
			}
			else
			{
				_rpt_f.Visible = false;
				return;
			}

			if (chParam[ch].rpt == 0)
			{
				// 何も表示しない
				_rpt_f.ImageIndex = chParam[ch].rpt;
			}
			else
			{
				if (_SplitTxwState.IsSplit)
				{
					_rpt_f.ImageIndex = chParam[ch].rpt;
				}
			}

			_rpt_f.DoDraw();
		}
		#endregion

		#region スコープ

		/// <summary>
		/// Reads the mouse-wheel step settings from the ini file's "Debug" section before the
		/// per-channel setup calls: StepWheel defaults to 10, and StepWheelShift defaults to 100
		/// ms. Then it builds the scope and MULTI windows for channel 0 and channel 1.
		/// </summary>
		private void setupScopeWindow()
		{
			StepWheel = Global.theIniFile.GetPrivateProfileInt("Debug",
				"StepWheel", 10);

			StepWheelShift = Global.theIniFile.GetPrivateProfileInt("Debug",
				"StepWheelShift", 100);	// ms

			// メインのスコープ窓
			setupScopeWindow(0);
			// サブのスコープ窓
			setupScopeWindow(1);

			// ＭＵＬＴＩ
			setupMultiWindow(0);
			// ＭＵＬＴＩ
			setupMultiWindow(1);
		}
		#endregion
	}

}
