/*
 * Handles two things for the main form: the audio setup dialog and the per-channel ANT, ATT, IPO
 * and RFIL popup menus. OpenAudioSetup copies the form's levels into the _AudioParam working copy
 * and onto the dialog, then shows it modally. OK and Apply write _AudioParam back through
 * frmAudioSetup_Commmit, and the closing handler resets the beep gain. Each setup_*_Popup wires an
 * opener button that attaches a callout box to the top-level layer, and the box is detached by a
 * second press, a timer tick, lost focus or Escape. A selection in a popup stores the value in
 * chParam and queues a CAT write, while the *_Selected_Remote methods only move the button
 * highlight.
 */
using NAudio.CoreAudioApi;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Windows.Forms;

namespace ZalsaRen
{
	partial class frmTopMain : Form
	{



		/// <summary>
		/// Per-channel playback level as a linear value looked up from _volumeList, forced to 0
		/// while the channel is muted; written by frmAudioSetup_Commmit.
		/// </summary>
		private float[] Audio_Volume = new float[Define.CH_MAX];
		/// <summary>
		/// Rec_* and TxMoni_* come in pairs: the int is a step index into _volumeList and the float
		/// is the value looked up from it; frmAudioSetup_Commmit sets both members of each pair
		/// together.
		/// </summary>
		private float Rec_Volume;
		private int Rec_GainVolume;
		private float TxMoni_Volume;
		private int TxMoni_GainVolume;
		/// <summary>
		/// Amp setting shown as the AMP slider value; copied into _AudioParam on open and back on
		/// commit.
		/// </summary>
		private int _AmpSetting;
		/// <summary>
		/// Working copy the setup dialog displays; OpenAudioSetup fills it from the fields, and
		/// only frmAudioSetup_Commmit copies it back, so dialog edits take effect on OK or Apply.
		/// </summary>
		private AudioParam _AudioParam;

		/// <summary>
		/// Holds the RFIL callout last opened for each channel, indexed by channel number, so only
		/// channels 0 and 1 fit.
		/// </summary>
		Control[] RFIL_Callout = new Control[2];


		private ModelParam modelParam = new ModelParam();
		private ChParam[] chParam = new ChParam[Define.CH_MAX];
		/// <summary>
		/// Each *_Selected_Local method passes its new value here through Request.
		/// </summary>
		private CatWriteParam _catWriteParam = new CatWriteParam();

		/// <summary>
		/// Loads current levels into _AudioParam, mirrors them onto the dialog's sliders, labels
		/// and speaker icons, then shows the dialog modally; ShowDialog returns only after the
		/// dialog closes.
		/// </summary>
		private void OpenAudioSetup()
		{
			_AudioParam.TxVolume.GainVolume = Rec_GainVolume;
			// GainVolume is used as an index into _volumeList, so it must lie within that list's
			// range.
			_AudioParam.TxVolume.Volume = (float)_volumeList[_AudioParam.TxVolume.GainVolume];
			// Only channels 0 and 1 are loaded, matching the two RxCh sliders.
			for (int ch = 0; ch < 2; ch++)
			{
				_AudioParam.RxChVolume[ch].GainVolume = chParam[ch].gain_volume;
				_AudioParam.RxChVolume[ch].Mute = chParam[ch].gain_mute;
				// A muted channel gets Volume 0 but keeps its GainVolume, so the slider still
				// shows the stored level.
				if (_AudioParam.RxChVolume[ch].Mute)
					_AudioParam.RxChVolume[ch].Volume = 0;
				else
					_AudioParam.RxChVolume[ch].Volume = (float)_volumeList[_AudioParam.RxChVolume[ch].GainVolume];
			}
			_AudioParam.TxMoniVolume.GainVolume = TxMoni_GainVolume;
			_AudioParam.TxMoniVolume.Volume = (float)_volumeList[_AudioParam.TxMoniVolume.GainVolume];
			_AudioParam.AmpSetting = _AmpSetting;
			_AudioParam.AmpGain = _AmpGain;
			_AudioParam.BeepVolume.Mute = BeepPlayer.Instance.Mute;
			_AudioParam.BeepVolume.GainVolume = BeepPlayer.Instance.GainVolume;

			// Current is set before DoDraw so the redraw shows the new position.
			_AudioSetupWindow.TX_Slider.Current = _AudioParam.TxVolume.GainVolume;
			_AudioSetupWindow.TX_Slider.DoDraw();
			_frmAudioSetup.TX_Value.Text = _AudioParam.TxVolume.GainVolume.ToString();
			for (int ch = 0; ch < 2; ch++)
			{
				_AudioSetupWindow.RxCh_Slider[ch].Current = _AudioParam.RxChVolume[ch].GainVolume;
				_AudioSetupWindow.RxCh_Slider[ch].DoDraw();
				_frmAudioSetup.RxCh_Value[ch].Text = _AudioParam.RxChVolume[ch].GainVolume.ToString();
				speakerIconChange(_AudioSetupWindow.RxCh_Icon[ch], _AudioParam.RxChVolume[ch].GainVolume, _AudioParam.RxChVolume[ch].Mute);

			}
			_AudioSetupWindow.TXMONI_Slider.Current = _AudioParam.TxMoniVolume.GainVolume;
			_AudioSetupWindow.TXMONI_Slider.DoDraw();
			_frmAudioSetup.TXMONI_Value.Text = _AudioParam.TxMoniVolume.GainVolume.ToString();

			_AudioSetupWindow.AMP_Slider.Current = _AudioParam.AmpSetting;
			_AudioSetupWindow.AMP_Slider.DoDraw();
			_frmAudioSetup.AMP_Value.Text = _AudioParam.AmpSetting.ToString();

			_AudioSetupWindow.BEEP_Slider.Current = _AudioParam.BeepVolume.GainVolume;
			_AudioSetupWindow.BEEP_Slider.DoDraw();
			_frmAudioSetup.BEEP_Value.Text = _AudioParam.BeepVolume.GainVolume.ToString();
			speakerIconChange(_AudioSetupWindow.BEEP_Icon, _AudioParam.BeepVolume.GainVolume, _AudioParam.BeepVolume.Mute);

			// Set before ShowDialog because that call does not return until the dialog has closed.
			_UsePreSetting = true;
			_frmAudioSetup.ShowDialog(this);
		}

		/// <summary>
		/// Commits first, then closes with DialogResult.OK; FormClosed still runs afterwards and
		/// resets the beep gain.
		/// </summary>
		private void frmAudioSetup_OK(object sender, EventArgs e)
		{

			frmAudioSetup_Commmit();

			_UsePreSetting = false;
			_frmAudioSetup.DialogResult = DialogResult.OK;
			_frmAudioSetup.Close();
		}

		/// <summary>
		/// Commits the same values as OK but leaves the dialog open, so later edits can be applied
		/// again.
		/// </summary>
		private void frmAudioSetup_Apply(object sender, EventArgs e)
		{
			frmAudioSetup_Commmit();
		}

		/// <summary>
		/// Runs on every close, OK or not, so the beep gain reset and the flag clear happen even
		/// when nothing was committed.
		/// </summary>
		private void frmAudioSetup_FormClosed(object sender, FormClosedEventArgs e)
		{
			BeepPlayer.Instance.GainVolumeReset();
			_UsePreSetting = false;
		}

		/// <summary>
		/// Copies _AudioParam back into the form's fields and channel params, recomputes each
		/// linear volume from its gain step, and pushes the levels to the audio side and the
		/// main-window controls; called by both OK and Apply.
		/// </summary>
		private void frmAudioSetup_Commmit()
		{
			Rec_GainVolume = _AudioParam.TxVolume.GainVolume;
			// Recomputed from the step so the copy in _AudioParam matches the Rec_Volume set next.
			_AudioParam.TxVolume.Volume = (float)_volumeList[_AudioParam.TxVolume.GainVolume];
			Rec_Volume = (float)_volumeList[Rec_GainVolume];
			// The gain step, not the linear value, is what SetMicGainVolume receives.
			SetMicGainVolume(Rec_GainVolume);

			for (int ch = 0; ch < 2; ch++)
			{
				chParam[ch].gain_volume = _AudioParam.RxChVolume[ch].GainVolume;
				chParam[ch].gain_mute = _AudioParam.RxChVolume[ch].Mute;

				// Muting zeroes the linear level, but chParam keeps gain_volume, as in
				// OpenAudioSetup.
				if (chParam[ch].gain_mute)
					Audio_Volume[ch] = 0;
				else
					Audio_Volume[ch] = (float)_volumeList[chParam[ch].gain_volume];
				// The channel's main-window gain slider is updated too, so it agrees with the
				// dialog after commit.
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.Current
					 = chParam[ch].gain_volume;
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(chParam[ch].gain_volume, chParam[ch].gain_mute);
				speakerIconChange(ch, chParam[ch].gain_volume, chParam[ch].gain_mute);
			}

			TxMoni_GainVolume = _AudioParam.TxMoniVolume.GainVolume;
			_AudioParam.TxMoniVolume.Volume = (float)_volumeList[_AudioParam.TxMoniVolume.GainVolume];
			TxMoni_Volume = (float)_volumeList[TxMoni_GainVolume];
			// As with the mic, the monitor level is passed on as its step index.
			SetMoniLevelGainVolume(TxMoni_GainVolume);

			_AmpSetting = _AudioParam.AmpSetting;
			_AmpGain = _AudioParam.AmpGain;

			// Beep settings live in the BeepPlayer singleton rather than in a field of this form.
			BeepPlayer.Instance.Mute = _AudioParam.BeepVolume.Mute;
			BeepPlayer.Instance.GainVolume = _AudioParam.BeepVolume.GainVolume;
		}

		/// <summary>
		/// Picks one of five images: muted gives 4; above 65 gives 0; 33 to 65 gives 1; 1 to 32
		/// gives 2; 0 or below gives 3. For example, vol 40 with mute false fails the 65 test,
		/// passes the 32 test and selects image 1. Mute is checked first, so a muted channel shows
		/// image 4 at any level.
		/// </summary>
		private static void speakerIconChange(Y6ImageListButton speaker_icon, int vol, bool mute)
		{
			if (mute)
				speaker_icon.ImageIndex = 4;
			else if (vol > 65)
				speaker_icon.ImageIndex = 0;
			else if (vol > 32)
				speaker_icon.ImageIndex = 1;
			else if (vol > 0)
				speaker_icon.ImageIndex = 2;
			else
				speaker_icon.ImageIndex = 3;

			speaker_icon.DoDraw();
		}

		/// <summary>
		/// Each setup method subscribes new handlers with +=, so running this twice for one channel
		/// leaves two sets attached.
		/// </summary>
		private void setup_ANT_etc_Popup(int ch)
		{
			setup_ANT_Popup(ch);
			setup_ATT_Popup(ch);
			setup_IPO_Popup(ch);
			setup_RFIL_Popup(ch);
			setup_AGC_Popup(ch);
		}

		/// <summary>
		/// Builds the antenna callout once, with a fixed-size three-column grid, and makes the
		/// channel's ANT button toggle it on the top-level layer.
		/// </summary>
		private void setup_ANT_Popup(int ch)
		{
			// ポップアップのメニュー出現時のマウスダウンのサウンド
			SetupMouseDownBeep(OpeButtons[ch].ANT_Button, Beep.Normal);

			// ANT_etcボタン取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).ANT_Buttons;

			// ボタンクリックハンドラ作成
			MouseEventHandler Button_on_Click = delegate (object so, MouseEventArgs ea)
			{
				// Only a left press selects an antenna.
				if (ea.Button != MouseButtons.Left) return;		// 左ボタンクリック以外終了

				Y6Button clicked_button = (so as Y6Button);
				PlaySoundAsync(Beep.Normal);
				// Finds the clicked control's position in the array; antenna numbers are 1-based,
				// so index i becomes antenna i + 1.
				for (int i = 0; i < buttons.Length; i++)
				{
					Y6Button button_list = buttons[i];
					if (clicked_button.Equals(button_list))
						ANT_Selected_Local(ch, i + 1);		// アンテナ設定
				}
			};

			// ANTコールポップアップタイマー作成
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			// Entering the box or any button restarts a 500 ms countdown and leaving stops it;
			// when a countdown completes, Tick detaches the callout.
			local_Timer.Interval = 500;         // タイマー時間
			EventHandler Button_Leave = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();			// タイマー停止
			};
			EventHandler Button_Enter = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();			// タイマー停止
				local_Timer.Start();		// 再スタート
			};

			// ANTコールポップアップ中身作成
			KameBasicBox layout_box = new KameBasicBox("layout_box");
			layout_box.BackColor = ColorStore.AreaGray77;
			layout_box.Size = new Size(158, 32);
			int start_x = 1;
			int start_y = 1;
			int in_line = 0;
			int x_count = 0;

			for (int i = 0; i < buttons.Length; i++)                // 各ボタンにマウスイベント登録
			{
				Y6Button butt = buttons[i];
				// Three buttons per row, each overlapping the previous one by 3 px, rows 2 px
				// apart, inset 1 px from the box edge. For i = 4: x_count 1 and row 1, so x =
				// Width - 2 and y = Height + 3.
				Point p = new Point(x_count * (butt.Width - 3) + start_x, in_line * (butt.Height + 2) + start_y);
				butt.Location = p;

				// All buttons start unselected; ANT_Selected_Remote sets the highlight later.
				butt.ON = false;
				butt.DoDraw();
				layout_box.Controls.Add(butt);

				x_count++;
				if (x_count == 3)
				{
					in_line++;
					x_count = 0;
				}

				butt.MouseDown += Button_on_Click;
				butt.MouseEnter += Button_Enter;
				butt.MouseLeave += Button_Leave;
			}
			// The box itself also gets enter and leave, so the pointer over gaps between buttons
			// still drives the countdown.
			layout_box.MouseEnter += Button_Enter;
			layout_box.MouseLeave += Button_Leave;


			// ポップアップ作成
			KameBasicBox calloutWindow = CalloutHelper.GenNew(layout_box, 25, ArrowDirection.Up);  // コールアウトウィンドウ作成

			// タイマー到達
			local_Timer.Tick += (object so, EventArgs ea) =>
			{
				// Every close path works by detaching the callout; the ParentChanged handler below
				// reacts to it.
				calloutWindow.Parent = null;        // 削除
			};

			// ポップアップ消失イベント
			calloutWindow.ParentChanged += (object so, EventArgs ea) =>
			{
				// Runs after any close path: it re-enables the opener so its next press opens the
				// popup again, and it stops the countdown.
				if (calloutWindow.Parent == null)
				{
					OpeButtons[ch].ANT_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};

			// Clicking elsewhere takes focus away and closes the popup.
			calloutWindow.LostFocus += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			calloutWindow.KeyDown += (object so, KeyEventArgs ea) =>
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;    // 削除
				}
			};

			// Toggles the popup: AllowFocus false marks it as open, so a press then closes it.
			// This check comes before the left-button test, so any mouse button closes it.
			OpeButtons[ch].ANT_Button.MouseDown += (object so, MouseEventArgs ea) =>
			{
				Y6Button clickButton = (so as Y6Button);

				if (clickButton.AllowFocus == false)
				{
					calloutWindow.Parent = null;    // 削除
					return;
				}

				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("ANT_Button_MouseDown");
				// Opens only when the callout is not already attached.
				if (calloutWindow.Parent == null)   // ポップアップが未登録
				{
					KamePanel topPanel = TopLevel_Ground.GetTopLevelLayer();      // ポップアップ用のレイヤーパネルを取得
					Point panel_screen_point = topPanel.PointToScreen(Point.Empty);  // パネルのスクリーン座標
					// Offsetting by the negative panel origin turns the button's client origin
					// into panel coordinates. For a panel at screen (100, 50) and a button at
					// screen (300, 200), this gives (200, 150), and the callout lands at (195, 150
					// + button height).
					Point screen_point = clickButton.PointToScreen(new Point(-panel_screen_point.X, -panel_screen_point.Y));    // ボタンのパネル上での位置
					Size butt_size = clickButton.Size;
					topPanel.Controls.Add(calloutWindow);                             // 通常パネル上にポップアップを移動
					calloutWindow.BringToFront();									// ポップアップ画面最前面へ
					Global.ActivePopup = calloutWindow;
					calloutWindow.Location = new Point(screen_point.X - 5, screen_point.Y + butt_size.Height);   // ボタン下に

					// Focus is needed so the LostFocus and Escape handlers can close the popup.
					calloutWindow.Focus();
					clickButton.AllowFocus = false;         // 選択ボタンをフォーカス不可に
					local_Timer.Stop();
				}
			};
		}


		/// <summary>
		/// Stores the antenna number, queues a CAT write of the same value, then calls
		/// ResetQmbSelectMode; button highlighting is left to ANT_Selected_Remote.
		/// </summary>
		private void ANT_Selected_Local(int ch, int ant)
		{
			chParam[ch].ant = ant;
			_catWriteParam.Request(CatDataAnt.CreateVal(ch, ant));
			ResetQmbSelectMode(ch);
		}

		/// <summary>
		/// Highlights the button for a 1-based antenna number and clears the others; ant outside
		/// 1..buttons.Length makes the array index throw.
		/// </summary>
		private void ANT_Selected_Remote(int ch, int ant)
		{
			// ANTボタン取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).ANT_Buttons;

			// 現在選択中のANTボタンの色を黄緑に()
			Y6Button now_button = buttons[ant - 1];
			now_button.ON = true;

			for (int i = 0; i < buttons.Length; i++)
			{
				// ポップアップモードのモードボタンの色を反映していないものに
				Y6Button button_list = buttons[i];
				if (!now_button.Equals(button_list))
					button_list.ON = false;
			}
		}

		/// <summary>
		/// Places buttons left to right and wraps after buttons_in_line per row; adj_x is added to
		/// each width, so a negative value overlaps neighbours. With buttons_in_line 4, the fifth
		/// button (i = 4) starts row 1 at x = start_x, y = start_y + Height + 2.
		/// </summary>
		private void ChangeButtonsLocation(Y6Button[] buttons, int start_x, int start_y, int buttons_in_line, int adj_x)
		{
			// ボタン位置変更(YXレイアウトとして)
			int in_line = 0;
			int x_count = 0;
			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button button_list = buttons[i];
				button_list.Location = new Point(x_count * (button_list.Width + adj_x) + start_x, in_line * (button_list.Height + 2) + start_y);
				x_count++;
				if (x_count == buttons_in_line)
				{
					in_line++;
					x_count = 0;
				}
			}
		}

		/// <summary>
		/// Unlike ANT, this popup computes its button size, box width and arrow each time it opens,
		/// because these depend on the radio type.
		/// </summary>
		private void setup_ATT_Popup(int ch)
		{
			// ポップアップのメニュー出現時のマウスダウンのサウンド
			SetupMouseDownBeep(OpeButtons[ch].ATT_Button, Beep.Normal);

			// ATT取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).ATT_Buttons;

			// ボタンクリックハンドラ作成
			MouseEventHandler Button_on_Click = delegate (object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;             // 左ボタンクリック以外終了

				Y6Button clicked_button = (so as Y6Button);
				PlaySoundAsync(Beep.Normal);
				for (int i = 0; i < buttons.Length; i++)
				{
					Y6Button button_list = buttons[i];
					if (clicked_button.Equals(button_list))
						ATT_Selected_Local(ch, i);                      // ATT設定
				}
			};

			// タイマー生成
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = 500;         // タイマー時間
			EventHandler Button_Leave = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
			};
			EventHandler Button_Enter = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
				local_Timer.Start();            // 再スタート
			};

			// 中身作成
			KameBasicBox layout_box = new KameBasicBox("layout_box");
			layout_box.BackColor = ColorStore.AreaGray77;

			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button butt = buttons[i];
				butt.ON = false;
				layout_box.Controls.Add(butt);

				butt.MouseDown += Button_on_Click;
				butt.MouseEnter += Button_Enter;
				butt.MouseLeave += Button_Leave;
			}
			layout_box.MouseEnter += Button_Enter;
			layout_box.MouseLeave += Button_Leave;


			// ポップアップ作成
			KameBasicBox calloutWindow = new KameBasicBox("calloutWindow");

			// タイマー到達
			local_Timer.Tick += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			// ポップアップ消失イベント
			calloutWindow.ParentChanged += (object so, EventArgs ea) =>
			{
				if (calloutWindow.Parent == null)
				{
					OpeButtons[ch].ATT_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};

			calloutWindow.LostFocus += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			calloutWindow.KeyDown += (object so, KeyEventArgs ea) =>
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;    // 削除
				}
			};

			// 選択ボタンアクション
			OpeButtons[ch].ATT_Button.MouseDown += (object so, MouseEventArgs ea) =>
			{
				Y6Button clickButton = (so as Y6Button);

				if (clickButton.AllowFocus == false)
				{
					calloutWindow.Parent = null;    // 削除
					return;
				}

				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("ATT_Button_MouseDown");
				if (calloutWindow.Parent == null)   // ポップアップが未登録
				{
					int location_x = 0;
					Point tune_point = Point.Empty;       // 座標補正
					// Two radio types use the Custom1 button size with no overlap, and all others
					// use Normal size overlapped by 3 px. Both use four per row and a box height
					// of 32, and tune_point shifts the final position.
					if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Custom1);
						ChangeButtonsLocation(buttons, 1, 1, 4, 0);
						layout_box.Size = new Size(buttons[0].Width * buttons.Length + 2, 32);
						// The arrow offset is a button's horizontal centre minus 3, passed to
						// GenChange.
						location_x = buttons[0].Left + buttons[1].Width / 2 - 3;
						tune_point = new Point(2, -2);
					}
					else
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Normal);
						ChangeButtonsLocation(buttons, 1, 1, 4, -3);
						layout_box.Size = new Size((buttons[0].Width - 2) * buttons.Length + 1, 32);
						location_x = buttons[1].Left + buttons[1].Width / 2 - 3;
						tune_point = new Point(-51, 0);     // -51
					}
					// The closures read the calloutWindow variable, so assigning the result here
					// changes which box they detach.
					calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, location_x, ArrowDirection.Up);

					KamePanel topPanel = TopLevel_Ground.GetTopLevelLayer();      // ポップアップ用のレイヤーパネルを取得
					Point panel_screen_point = topPanel.PointToScreen(Point.Empty);  // パネルのスクリーン座標
					Point screen_point = clickButton.PointToScreen(new Point(-panel_screen_point.X, -panel_screen_point.Y));    // ボタンのパネル上での位置
					Size butt_size = clickButton.Size;
					topPanel.Controls.Add(calloutWindow);                             // 通常パネル上にポップアップを移動
					calloutWindow.BringToFront();									// ポップアップ画面最前面へ
					Global.ActivePopup = calloutWindow;
					calloutWindow.Location = new Point(screen_point.X - 5 + tune_point.X, screen_point.Y + butt_size.Height + tune_point.Y);   // ボタン下に

					calloutWindow.Focus();
					clickButton.AllowFocus = false;         // 選択ボタンをフォーカス不可に
					local_Timer.Stop();
				}
			};
		}

		/// <summary>
		/// Same flow as ANT_Selected_Local, but with a 0-based value sent through CatDataAtt.
		/// </summary>
		private void ATT_Selected_Local(int ch, int att)
		{
			chParam[ch].att = att;
			_catWriteParam.Request(CatDataAtt.CreateVal(ch, att));
			ResetQmbSelectMode(ch);
		}

		/// <summary>
		/// att is used directly as a 0-based index into the ATT buttons.
		/// </summary>
		private void ATT_Selected_Remote(int ch, int att)
		{
			// ATTボタン取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).ATT_Buttons;
			// 現在選択中のATTボタンの色を黄緑に()
			Y6Button now_button = buttons[att];
			now_button.ON = true;

			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button button_list = buttons[i];
				if (!now_button.Equals(button_list))
					button_list.ON = false;
			}
		}

		/// <summary>
		/// Same structure as the ATT popup, but with a different arrow button and larger left
		/// shifts.
		/// </summary>
		private void setup_IPO_Popup(int ch)
		{
			// ポップアップのメニュー出現時のマウスダウンのサウンド
			SetupMouseDownBeep(OpeButtons[ch].IPO_Button, Beep.Normal);

			// IPO取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).IPO_Buttons;

			// ボタンクリックハンドラ作成
			MouseEventHandler Button_on_Click = delegate (object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;             // 左ボタンクリック以外終了

				Y6Button clicked_button = (so as Y6Button);
				PlaySoundAsync(Beep.Normal);
				for (int i = 0; i < buttons.Length; i++)
				{
					Y6Button button_list = buttons[i];
					if (clicked_button.Equals(button_list))
						IPO_Selected_Local(ch, i);                      // IPO設定
				}
			};

			// タイマー生成
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = 500;         // タイマー時間
			EventHandler Button_Leave = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
			};
			EventHandler Button_Enter = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
				local_Timer.Start();            // 再スタート
			};


			// 中身作成
			KameBasicBox layout_box = new KameBasicBox("layout_box");
			layout_box.BackColor = ColorStore.AreaGray77;

			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button butt = buttons[i];
				butt.ON = false;
				layout_box.Controls.Add(butt);

				butt.MouseDown += Button_on_Click;
				butt.MouseEnter += Button_Enter;
				butt.MouseLeave += Button_Leave;
			}
			layout_box.MouseEnter += Button_Enter;
			layout_box.MouseLeave += Button_Leave;


			// ポップアップ作成
			KameBasicBox calloutWindow = new KameBasicBox("calloutWindow");

			// タイマー到達
			local_Timer.Tick += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			// ポップアップ消失イベント
			calloutWindow.ParentChanged += (object so, EventArgs ea) =>
			{
				if (calloutWindow.Parent == null)
				{
					OpeButtons[ch].IPO_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};

			calloutWindow.LostFocus += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			calloutWindow.KeyDown += (object so, KeyEventArgs ea) =>
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;    // 削除
				}
			};

			// 選択ボタンアクション
			OpeButtons[ch].IPO_Button.MouseDown += (object so, MouseEventArgs ea) =>
			{
				Y6Button clickButton = (so as Y6Button);

				if (clickButton.AllowFocus == false)
				{
					calloutWindow.Parent = null;    // 削除
					return;
				}

				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("IPO_Button_MouseDown");
				if (calloutWindow.Parent == null)   // ポップアップが未登録
				{
					int location_x = 0;
					Point tune_point = Point.Empty;       // 座標補正
					// Compared with ATT, the arrow sits over button 1 or 2 and the popup shifts
					// further left.
					if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Custom1);
						ChangeButtonsLocation(buttons, 1, 1, 4, 0);
						layout_box.Size = new Size(buttons[0].Width * buttons.Length + 2, 32);
						location_x = buttons[1].Left + buttons[1].Width / 2 - 3;
						tune_point = new Point(-64, -2);
					}
					else
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Normal);
						ChangeButtonsLocation(buttons, 1, 1, 4, -3);
						layout_box.Size = new Size((buttons[0].Width - 2) * buttons.Length + 2, 32);
						location_x = buttons[2].Left + buttons[2].Width / 2 - 3;
						tune_point = new Point(-102, 0);     // -102
					}
					calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, location_x, ArrowDirection.Up);

					KamePanel topPanel = TopLevel_Ground.GetTopLevelLayer();      // ポップアップ用のレイヤーパネルを取得
					Point panel_screen_point = topPanel.PointToScreen(Point.Empty);  // パネルのスクリーン座標
					Point screen_point = clickButton.PointToScreen(new Point(-panel_screen_point.X, -panel_screen_point.Y));    // ボタンのパネル上での位置
					Size butt_size = clickButton.Size;
					topPanel.Controls.Add(calloutWindow);                             // 通常パネル上にポップアップを移動
					calloutWindow.BringToFront();									// ポップアップ画面最前面へ
					Global.ActivePopup = calloutWindow;
					calloutWindow.Location = new Point(screen_point.X - 5 + tune_point.X, screen_point.Y + butt_size.Height + tune_point.Y);   // ボタン下に

					calloutWindow.Focus();
					clickButton.AllowFocus = false;         // 選択ボタンをフォーカス不可に
					local_Timer.Stop();
				}
			};
		}

		private void IPO_Selected_Local(int ch, int ipo)
		{
			chParam[ch].ipo = ipo;
			// The IPO value is queued through CatDataPA.
			_catWriteParam.Request(CatDataPA.CreateVal(ch, ipo));
			ResetQmbSelectMode(ch);
		}

		private void IPO_Selected_Remote(int ch, int ipo)
		{
			// IPOボタン取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).IPO_Buttons;
			// 現在選択中のIPOボタンの色を黄緑に()
			Y6Button now_button = buttons[ipo];
			now_button.ON = true;

			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button button_list = buttons[i];
				if (!now_button.Equals(button_list))
					button_list.ON = false;
			}
		}

		/// <summary>
		/// This popup has no SetupMouseDownBeep call: its opener plays its own beeps. The visible
		/// buttons and the layout depend on the channel's RfilOption.
		/// </summary>
		private void setup_RFIL_Popup(int ch)
		{
			// RFIL取得
			Y6Button[] buttons = ButtonStore.Get_Select_ANT_etc_Buttons(ch).RFIL_Buttons;

			// ボタンクリックハンドラ作成
			MouseEventHandler Button_on_Click = delegate (object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;             // 左ボタンクリック以外終了

				Y6Button clicked_button = (so as Y6Button);
				PlaySoundAsync(Beep.Normal);
				for (int i = 0; i < buttons.Length; i++)
				{
					Y6Button button_list = buttons[i];
					if (clicked_button.Equals(button_list))
						RFIL_Selected_Local(ch, i);                      // RFIL設定
				}
			};

			// タイマー生成
			Timer local_Timer = new Timer();
			local_Timer = new Timer();
			local_Timer.Interval = 500;         // タイマー時間
			EventHandler Button_Leave = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
			};
			EventHandler Button_Enter = delegate (object so, EventArgs ea)
			{
				local_Timer.Stop();             // タイマー停止
				local_Timer.Start();            // 再スタート
			};


			// 中身作成
			KameBasicBox layout_box = new KameBasicBox("layout_box");
			layout_box.BackColor = ColorStore.AreaGray77;

			for (int i = 0; i < buttons.Length; i++)
			{
				Y6Button butt = buttons[i];
				butt.ON = false;
				layout_box.Controls.Add(butt);

				butt.MouseDown += Button_on_Click;
				butt.MouseEnter += Button_Enter;
				butt.MouseLeave += Button_Leave;
			}
			layout_box.MouseEnter += Button_Enter;
			layout_box.MouseLeave += Button_Leave;


			// ポップアップ作成
			KameBasicBox calloutWindow = new KameBasicBox("calloutWindow");

			// タイマー到達
			local_Timer.Tick += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			// ポップアップ消失イベント
			calloutWindow.ParentChanged += (object so, EventArgs ea) =>
			{
				if (calloutWindow.Parent == null)
				{
					OpeButtons[ch].RFIL_Button.AllowFocus = true;
					local_Timer.Stop();
				}
			};

			calloutWindow.LostFocus += (object so, EventArgs ea) =>
			{
				calloutWindow.Parent = null;        // 削除
			};

			calloutWindow.KeyDown += (object so, KeyEventArgs ea) =>
			{
				if (ea.KeyCode == Keys.Escape)
				{
					calloutWindow.Parent = null;    // 削除
				}
			};

			// 選択ボタンアクション
			OpeButtons[ch].RFIL_Button.MouseDown += (object so, MouseEventArgs ea) =>
			{
				Y6EnaButton clickButton = (so as Y6EnaButton);

				// A disabled opener ignores the press silently, before the toggle check.
				if (clickButton.MyEnabled == false) return;							// ボタンが押せないならリターン
				if (clickButton.AllowFocus == false)
				{
					calloutWindow.Parent = null;    // 削除
					// Closing by a second press beeps here because no mouse-down beep was
					// registered for this button.
					PlaySoundAsync(Beep.Normal);
					return;
				}

				if (ea.Button != MouseButtons.Left) return;

				Console.WriteLine("RFIL_Button_MouseDown");
				int mode = chParam[ch].select_mode;				// 現在のモード取得
				// In the listed data and digital modes, the popup is refused with the error beep;
				// any other mode beeps normally and goes on to open.
				switch (mode)
				{
					case (int)Mode.DATA:			// 4
					case (int)Mode.PKT_USB:			// 5
					case (int)Mode.OTHER_DATA:		// 6
					case (int)Mode.DATA_MMODE:		// 7
					case (int)Mode.C4FM_VW:			// 10
					case (int)Mode.D_FM_N:			// 11
						PlaySoundAsync(Beep.Error);
						return;

					default:
						PlaySoundAsync(Beep.Normal);
						break;
				}

				if (calloutWindow.Parent == null)   // ポップアップが未登録
				{
					int location_x = 0;
					Point tune_point = Point.Empty;       // 座標補正
					if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Custom1);
						List<Y6Button> button_list = new List<Y6Button>();
						// Each button is hidden first and shown only when its 1-based option
						// number is in use, so button_list keeps array order with only the usable
						// buttons.
						for (int i = 0; i < buttons.Length; i++)
						{
							buttons[i].Visible = false;
							if (chParam[ch].RfilOption.IsUse(i + 1))
							{
								buttons[i].Visible = true;
								button_list.Add(buttons[i]);
							}
						}
						ChangeButtonsLocation(button_list.ToArray(), 1, 1, 5, 0);
						int now_count = chParam[ch].RfilOption.UseCount;
						// Box width, arrow button and shift follow the number of filters in use.
						// With 3 in use: width = 3 * Width + 2, the arrow sits over the second
						// listed button, and the shift is (-64, -2). The default covers any other
						// count and reads button_list[0], so at least one filter must be in use.
						switch (now_count)
						{
							case 4:
								layout_box.Size = new Size(button_list[0].Width * 4 + 2, 32);
								location_x = button_list[2].Left + button_list[2].Width / 2 - 3;
								tune_point = new Point(-130, -2);
								break;
							case 5:
								layout_box.Size = new Size(button_list[0].Width * 5 + 2, 32);
								location_x = button_list[2].Left + button_list[2].Width / 2 - 3;
								tune_point = new Point(-130, -2);
								break;
							case 3:
								layout_box.Size = new Size(button_list[0].Width * 3 + 2, 32);
								location_x = button_list[1].Left + button_list[1].Width / 2 - 3;
								tune_point = new Point(-64, -2);
								break;
							default:
								layout_box.Size = new Size(button_list[0].Width * 2 + 2, 32);
								location_x = button_list[0].Left + button_list[0].Width / 2 - 3;
								tune_point = new Point(2, -2);
								break;
						}
						calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, location_x, ArrowDirection.Up);
					}
					else
					{
						Y6Button_VS.ChangeButtonsVSize(buttons, VSize.Normal);
						List<Y6Button> button_list = new List<Y6Button>();
						for (int i = 0; i < buttons.Length; i++)
						{
							buttons[i].Visible = false;
							if (chParam[ch].RfilOption.IsUse(i + 1))
							{
								buttons[i].Visible = true;
								button_list.Add(buttons[i]);
							}
						}
						ChangeButtonsLocation(button_list.ToArray(), 1, 1, 5, -3);
						// Normal size has no case 3; that count falls to default, which also sizes
						// the box for three buttons and centres the arrow on the second.
						switch (chParam[ch].RfilOption.UseCount)
						{
							case 4:
								layout_box.Size = new Size((button_list[0].Width - 2) * 4 + 1, 32);
								location_x = button_list[2].Left + button_list[2].Width / 2 - 3;
								tune_point = new Point(-102, 0);
								break;
							case 5:
								layout_box.Size = new Size((button_list[0].Width - 2) * 5, 32);
								location_x = button_list[3].Left + button_list[3].Width / 2 - 3;
								tune_point = new Point(-153, 0);
								break;
							default:
								layout_box.Size = new Size((button_list[0].Width - 2) * 3 + 2, 32);
								location_x = button_list[1].Left + button_list[1].Width / 2 - 3;
								tune_point = new Point(-51, 0);
								break;
						}
						calloutWindow = CalloutHelper.GenChange(calloutWindow, layout_box, location_x, ArrowDirection.Up);
					}

					KamePanel topPanel = TopLevel_Ground.GetTopLevelLayer();      // ポップアップ用のレイヤーパネルを取得
					Point panel_screen_point = topPanel.PointToScreen(Point.Empty);  // パネルのスクリーン座標
					Point screen_point = clickButton.PointToScreen(new Point(-panel_screen_point.X, -panel_screen_point.Y));    // ボタンのパネル上での位置
					Size butt_size = clickButton.Size;
					topPanel.Controls.Add(calloutWindow);                             // 通常パネル上にポップアップを移動
					calloutWindow.BringToFront();									// ポップアップ画面最前面へ
					Global.ActivePopup = calloutWindow;
					// Recorded per channel; RFIL_Callout has two slots, so ch must be 0 or 1 here.
					RFIL_Callout[ch] = calloutWindow;
					calloutWindow.Location = new Point(screen_point.X - 5 + tune_point.X, screen_point.Y + butt_size.Height + tune_point.Y);   // ボタン下に

					calloutWindow.Focus();
					clickButton.AllowFocus = false;         // 選択ボタンをフォーカス不可に

					local_Timer.Stop();

				}
			};
		}

		/// <summary>
		/// Turns the 0-based button index into a 1-based filter number before storing and sending
		/// it, so index 0 becomes 1.
		/// </summary>
		private void RFIL_Selected_Local(int ch, int rfil)
		{
			chParam[ch].rfil = rfil + 1;
			_catWriteParam.Request(CatDataRF.CreateVal(ch, rfil + 1));
			ResetQmbSelectMode(ch);
		}

	}
}
