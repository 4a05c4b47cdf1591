/*
 * Builds and runs the main window of the remote client. The constructor creates per-channel state
 * for the two channels, builds the borderless title bar and body in setup_TopLevel, creates the
 * MAIN and SUB channel windows, then runs a long chain of shared and per-channel setup calls
 * before hooking Load, Shown and FormClosing. Load reads the saved files, restores window state
 * and settings, pushes the saved receive volumes into sliders and playback, and reapplies a saved
 * radio model; FormClosing ends the remote session, wakes the CAT writer to terminate, and saves.
 * The fields at the end hold popups, state, meters, timers and restore files used across the
 * partial class.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace ZalsaRen
{
	// メインフォームの本体 (フィールド・コンストラクタ・フォームイベント)
	internal partial class frmTopMain : Form
	{
		public frmTopMain()
		{
			this.components = new System.ComponentModel.Container();
			this.Name = "frmTopMain";
			this.Text = VersionUtil.AssemblyTitle;
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.BackColor = ColorStore.AreaGray64;
			this.MinimumSize = new Size(APP_MINIMUM_WIDTH, APP_MINIMUM_HEIGHT);
			this.ClientSize = new Size(APP_MINIMUM_WIDTH, 860);
			// Key events reach the form before the focused control, so form-level keyboard
			// handling sees them first.
			this.KeyPreview = true;

			// 機種・チャンネル毎のパラメータ
			modelParam.radio = RadioType.FTDX101;
			// Both channel slots, index 0 and 1, are filled before any setup call, since the setup
			// code indexes chParam and FilterRefresh by ch.
			for (int ch = 0; ch < 2; ch++) {
				chParam[ch] = new ChParam();
				FilterRefresh[ch] = new CatBurst();
			}
			// Both channels start at frequency 0 in VFO mode until settings or the radio supply
			// real values.
			theFreq = new FreqFormat2[] { new FreqFormat2(0), new FreqFormat2(0) };
			mode = new OperationMode[] { OperationMode.Vfo, OperationMode.Vfo };
			vfoBandData = new BandDataItem[2];
			_vfoAB = new VfoAB();
			lastMChItem = new LastMChItem();
			_AudioParam = new AudioParam();
			OpeButtons = new MyOpeButtons[] { ButtonStore.GetOpeButtons(0), ButtonStore.GetOpeButtons(1) };
			FilterButtons = new MyFilterButtons[2];
			filterviewpopup_timer = new Timer[2];
			FilterPopup_calloutWindow = new WellavioBasicBox[2];
			AppToolButtons = ButtonStore.GetAppToolButtons();
			// メモリーチャンネルリストの動作表 [リスト表示中か][動作モード]
			memChList_VM_Click_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			// Each table has two rows, indexed by whether the list is shown, with seven action
			// slots per row; all slots start null here.
			memChList_V_M_Click_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_Click_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_FT710_Click_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_VM_LongPress_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_V_M_LongPress_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_LongPress_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_FT710_LongPress_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_VM_MouseDown_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_V_M_MouseDown_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_MouseDown_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			memChList_M_V_FT710_MouseDown_ActionTable = new Action<int>[][] { new Action<int>[7], new Action<int>[7] };
			// Timers created with this.components are added to that container; updateTimer starts
			// at POLLING_DEFAULT and ticks into updateTimer_Tick.
			updateTimer = new Timer(this.components) { Interval = POLLING_DEFAULT };
			updateTimer.Tick += updateTimer_Tick;
			FpsTimer = new Timer(this.components) { Interval = 1000 };

			// 画面の骨格
			setup_TopLevel();

			// チャンネル画面 (メイン・サブ)
			ChWindow_G2_3 = new ChWindow[] { new ChOpeWindow(0, "ChWindow_G2_3[0]"), new ChSubWindow(1, "ChWindow_G2_3[1]") };
			// Both channel windows fill whatever container currently holds them.
			ChWindow_G2_3[0].Dock = ChWindow_G2_3[1].Dock = DockStyle.Fill;

			// These calls come after ChWindow_G2_3 and chParam exist because setup code such as
			// setup_filterDspPopup reaches into ChWindow_G2_3[ch] and chParam[ch].
			setup_AppMenu();
			setup_Audio();
			setup_BlinkTimer();
			setup_BlinkTimer300();
			setup_Alert();
			setup_SubFreqWindow();
			setup_QmbListPopup();
			setup_moniPopup();
			setup_MicAmcPopup();
			setup_SpeedPitchPopup();
			setup_SplitPopup();
			setup_VoxPopup();
			// Per-channel setup runs once for ch 0 and once for ch 1, in the same order for each.
			for (int ch = 0; ch < 2; ch++) {
				setup_ChTuningPopup(ch);
				setup_FreqNumericKeyBoardPopup(ch);
				setup_FixStartFreqNumericKeyBoardPopup(ch);
				setup_CwIndicator(ch);
				setup_funcsubPopup(ch);
				setup_funcPopup(ch);
				setup_smenuPopup(ch);
				setup_lvltimePopup(ch);
				setup_MeterPopup(ch);
				setup_attPopup(ch);
				setup_bandPopup(ch);
				setup_modePopup(ch);
				setup_spanPopup(ch);
				setup_speedPopup(ch);
				setup_filter(ch);
				setup_ANT_etc_Popup(ch);
				setup_centerPopup(ch);
				setup_Clar(ch);
				setup_ENC_TSQ(ch);
				setup_GainSlider(ch);
				setup_MemButton(ch);
				setup_QmbEvent(ch);
				setup_REC(ch);
				setup_RfSqlPopup(ch);
				setup_RTP(ch);
				setup_pttMoxPopup(ch);
				setup_VCT(ch);
				setup_FunctionSubPopupMouseEvents(ch);
			}
			setup_freq();
			setup_vfo();
			setup_PTT();
			setup_RXTX();
			setup_TX_BUSY();
			setup_TUNE_etc();
			setup_Split();
			setup_SUB_MAIN();
			setup_SYNC();
			setup_TXW();
			setup_Version();
			setup_ChTitle();
			setup_meter();
			setup_Memch();
			setup_AudioSetup();
			setup_KeyBoard();
			setup_LayoutPopup();
			setup_SingleLayoutPopup();
			setup_WindowLayout();
			setupScopeWindow();
			setup_Login();
			setup_Test1();

			// Form events are attached last, so Load cannot run before every control and popup
			// above exists.
			this.Load += frmTopMain_Load;
			this.Shown += frmTopMain_Shown;
			this.FormClosing += frmTopMain_FormClosing;
		}

		// タイトルバー・ツールバー・本体
		private void setup_TopLevel()
		{
			// The ground panel fills the form; the body and title bar are added to it at the end
			// of this method.
			TopLevel_Ground = new WellavioPanelNoDraw("TopLevel_Ground") { Dock = DockStyle.Fill, BackColor = ColorStore.AreaGray64 };

			// Title bar 36 pixels high, docked to the top, with its width taken from the client
			// width at this point.
			AppTitleBar_G1 = new WellavioUL("AppTitleBar_G1") { Dock = DockStyle.Top, Height = 36, Width = this.ClientSize.Width, BackColor = ColorStore.AreaGray51 };

			AppLogoBar_G1_1 = new WellavioBasicBox("AppLogoBar_G1_1");
			AppLogoBar_G1_1.BackgroundImage = AppToolButtons.TopHeaderIcon[0];
			AppLogoBar_G1_1.Size = AppLogoBar_G1_1.BackgroundImage.Size;
			AppLogoBar_G1_1.Location = new Point(0, 0);
			AppTitleBar_G1.Controls.Add(AppLogoBar_G1_1);

			AppLayoutMenuButton = new Y6EnaButton("AppLayoutMenuButton");
			AppLayoutMenuButton.ButtonImages = ButtonStore.GetMyLayoutMenuButtons().Layout_Buttons[0].ButtonImages;
			AppLayoutMenuButton.Size = AppLayoutMenuButton.ButtonImages.OffNormal.Size;
			AppLayoutMenuButton.Location = new Point(AppLogoBar_G1_1.Right + 4, 2);
			AppTitleBar_G1.Controls.Add(AppLayoutMenuButton);

			AppMessgeArea_G1_3 = new WellavioLabel("AppMessgeArea_G1_3", FontStore.Table.font015Text, 0, 0, 16, false);
			AppMessgeArea_G1_3.Location = new Point(AppLayoutMenuButton.Right + 8, 2);
			AppMessgeArea_G1_3.Size = new Size(160, 32);
			AppTitleBar_G1.Controls.Add(AppMessgeArea_G1_3);

			// ツールボタン
			AppToolBar_G1_4 = new WellavioBasicBox("AppToolBar_G1_4");
			// Buttons are laid left to right with a 6-pixel gap and centred in the 36-pixel bar,
			// e.g. a 30-pixel-high button goes to y = 3.
			int x = 0;
			// 機種の切り替え (ConnectionSetup_RadioChange) は SPLIT / SYNC (/ TXW) 以外を 56 右へずらして
			// 隠したボタンの場所を詰める: ずれるボタンが左、SPLIT が右端、間隔は 56 - 50
			foreach (Control c in new Control[] {
				AppToolButtons.Alert_Button, AppToolButtons.Remote_Button, AppToolButtons.Power_Button,
				AppToolButtons.TUNE_Button, AppToolButtons.VOX_Button, AppToolButtons.MICGAIN_Button,
				AppToolButtons.BKIN_Button, AppToolButtons.MONI_Button, AppToolButtons.SPOT_Button, AppToolButtons.PITCH_Button,
				AppToolButtons.TXW_Button, AppToolButtons.SYNC_Button, AppToolButtons.SPLIT_Button }) {
				c.Location = new Point(x, (36 - c.Height) / 2);
				x += c.Width + 6;
				AppToolBar_G1_4.Controls.Add(c);
			}
			// The toolbar width includes the trailing 6-pixel gap after the last button.
			AppToolBar_G1_4.Size = new Size(x, 36);
			AppToolBar_G1_4.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			// Right-anchored, and placed so its right edge stops 8 pixels left of the three
			// 45-pixel window buttons.
			AppToolBar_G1_4.Location = new Point(AppTitleBar_G1.Width - 45 * 3 - 8 - x, 0);
			AppTitleBar_G1.Controls.Add(AppToolBar_G1_4);
			AppMessgeArea_G1_3.SendToBack();	// 最小幅では伝言欄がツールボタンに重なる: ボタンを上に
			// Each tool button's left position, in the order added, recorded before anything moves
			// them.
			FT710_ToolCtrlLeft = AppToolBar_G1_4.Controls.Cast<Control>().Select(c => c.Left).ToArray();

			// ウィンドウボタン
			AppSizeBox_G1_5 = new WellavioBasicBox("AppSizeBox_G1_5");
			// Room for three 45-pixel window buttons: minimize, maximize or restore, close.
			AppSizeBox_G1_5.Size = new Size(45 * 3, 29);
			AppSizeBox_G1_5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			AppToolButtons.MinimizeButton.Location = new Point(0, 0);
			// Maximize and Normalize share one slot; the SizeChanged handler below shows only one
			// of them at a time.
			AppToolButtons.MaximizeButton.Location = AppToolButtons.NormalizeButton.Location = new Point(45, 0);
			AppToolButtons.CloseButton.Location = new Point(90, 0);
			AppToolButtons.NormalizeButton.Visible = false;
			AppSizeBox_G1_5.Controls.AddRange(new Control[] { AppToolButtons.MinimizeButton, AppToolButtons.MaximizeButton, AppToolButtons.NormalizeButton, AppToolButtons.CloseButton });
			AppSizeBox_G1_5.Location = new Point(AppTitleBar_G1.Width - AppSizeBox_G1_5.Width, 0);
			AppTitleBar_G1.Controls.Add(AppSizeBox_G1_5);
			AppToolButtons.CloseButton.Click += (so, ea) => { this.Close(); };
			AppToolButtons.MinimizeButton.Click += (so, ea) => { this.WindowState = FormWindowState.Minimized; };
			AppToolButtons.MaximizeButton.Click += (so, ea) => { this.WindowState = FormWindowState.Maximized; };
			AppToolButtons.NormalizeButton.Click += (so, ea) => { this.WindowState = FormWindowState.Normal; };
			// 最小化中は、終了時に保存する位置として直前の位置を残す (RestoreFileSave)
			EventHandler place_changed = (so, ea) => {
				// The flag is refreshed on every size or move, and the remembered state only while
				// the window is not minimized.
				minimized_flg = (this.WindowState == FormWindowState.Minimized);
				if (!minimized_flg) {
					preWindowState = this.WindowState;
					// Only normal-state bounds are recorded, so after maximizing the last normal
					// rectangle is still what gets saved.
					if (this.WindowState == FormWindowState.Normal) preForm_Rect = this.DesktopBounds;
				}
			};
			this.SizeChanged += place_changed;
			this.LocationChanged += place_changed;
			this.SizeChanged += (so, ea) => {
				// Shows Maximize in normal state and Normalize while maximized.
				AppToolButtons.MaximizeButton.Visible = this.WindowState != FormWindowState.Maximized;
				AppToolButtons.NormalizeButton.Visible = this.WindowState == FormWindowState.Maximized;
			};

			// タイトルバーのドラッグでウィンドウを移動
			MouseEventHandler title_down = (so, ea) => {
				// Dragging starts only with the left button and not while maximized; the offset is
				// the press point in the pressed control's coordinates.
				if (ea.Button != MouseButtons.Left || this.WindowState == FormWindowState.Maximized) return;
				_title_drag_offset = ea.Location;
				((Control)so).Capture = true;
				_title_dragging = true;
			};
			MouseEventHandler title_move = (so, ea) => {
				if (!_title_dragging) return;
				// Moves the form by how far the pointer is from the press point, e.g. an offset of
				// (20, 5) and a move event at (30, 5) shifts the form 10 pixels right; the control
				// moves with the form, so the next event measures from the new position.
				this.Location = new Point(this.Left + ea.X - _title_drag_offset.X, this.Top + ea.Y - _title_drag_offset.Y);
			};
			// Losing mouse capture, such as on button release, ends the drag.
			EventHandler title_up = (so, ea) => { _title_dragging = false; };
			// The bar and the two non-button controls on it can all start a drag; each uses its
			// own coordinates for offset and movement consistently.
			foreach (Control c in new Control[] { AppTitleBar_G1, AppLogoBar_G1_1, AppMessgeArea_G1_3 }) {
				c.MouseDown += title_down;
				c.MouseMove += title_move;
				c.MouseCaptureChanged += title_up;
			}
			AppTitleBar_G1.DoubleClick += (so, ea) => {
				// Double-clicking the bar toggles between maximized and normal.
				this.WindowState = (this.WindowState == FormWindowState.Maximized) ? FormWindowState.Normal : FormWindowState.Maximized;
			};

			AppBody_G2 = new WellavioFrame("AppBody_G2") { Dock = DockStyle.Fill, BackColor = ColorStore.AreaGray64 };

			// Docking is applied in reverse z-order, so adding the Fill body before the Top title
			// bar lets the bar claim its strip first and the body take what remains.
			TopLevel_Ground.Controls.Add(AppBody_G2);
			TopLevel_Ground.Controls.Add(AppTitleBar_G1);
			this.Controls.Add(TopLevel_Ground);
		}
		private bool _title_dragging;
		private Point _title_drag_offset;

		#region フィルター表示ポップアップ (NOTCH/CONT/APF の値)
		private void setup_filterViewPopup(int ch)
		{
			filterviewpopup_timer[ch] = new Timer();
			// The value popup closes 800 ms after the last ShowFilterViewPopup call.
			filterviewpopup_timer[ch].Interval = 800;

			WellavioBasicBox layout_box = new WellavioBasicBox("filterviewpopup_box");
			layout_box.BackColor = ColorStore.AreaBlack;
			layout_box.Size = new Size(178, 37);

			filterviewpopup_Title[ch] = new WellavioLabelFixPitch("filterviewpopup_Title", FontStore.Table.font03Text, -2, 0, 24, -4, false);
			filterviewpopup_Title[ch].BackColor = ColorStore.AreaBlack;
			filterviewpopup_Title[ch].ForeColor = ColorStore.TextWhite;
			filterviewpopup_Title[ch].Size = new Size(40, 32);
			filterviewpopup_Title[ch].Location = new Point(12, 6);
			layout_box.Controls.Add(filterviewpopup_Title[ch]);

			filterviewpopup_Val[ch] = new WellavioLabelFixPitch("filterviewpopup_Val", FontStore.Table.fontMemTagItalic, -2, 0, 24, -8, false);
			filterviewpopup_Val[ch].BackColor = ColorStore.AreaBlack;
			filterviewpopup_Val[ch].ForeColor = ColorStore.TextWhite;
			filterviewpopup_Val[ch].Size = new Size(120, 32);
			filterviewpopup_Val[ch].Location = new Point(filterviewpopup_Title[ch].Right + 2, 6);
			layout_box.Controls.Add(filterviewpopup_Val[ch]);

			// For the 178-pixel box the second argument works out to (178 + 2) / 2 - 5 = 85.
			FilterPopup_calloutWindow[ch] = CalloutHelper.GenNewNon(layout_box, (layout_box.Width + 2) / 2 - 5);

			filterviewpopup_timer[ch].Tick += (so, ea) => {
				// Hiding is done by detaching from the parent, which the ParentChanged handler
				// below also relies on.
				FilterPopup_calloutWindow[ch].Parent = null;
			};
			FilterPopup_calloutWindow[ch].ParentChanged += (so, ea) => {
				// Stops the timer whichever path removed the popup, so a later tick does nothing
				// stale.
				if (FilterPopup_calloutWindow[ch].Parent == null) {
					filterviewpopup_timer[ch].Stop();
				}
			};
			FilterPopup_calloutWindow[ch].LostFocus += (so, ea) => {
				FilterPopup_calloutWindow[ch].Parent = null;
			};
		}

		// フィルター形状の波形表示 ON/OFF (is_filter_waveon, FilterWindow.WaveOn) の選択ポップアップ
		// 表示あり/なしで 2 種類 (DspWave / DspWaveNashi: 今の状態が ON)、フィルター形状の右クリックで開く
		private void setup_filterDspPopup(int ch)
		{
			// Set 0 is the popup used while the waveform is on, set 1 the one used while it is
			// off.
			Y6Button[][] sets = new Y6Button[][] {
				ButtonStore.GetSelect_DspWaveButtons(ch).DspWave_Buttons,
				ButtonStore.GetSelect_DspWaveNashiButtons(ch).DspWaveNashi_Buttons };
			KameBasicBox[] popups = new KameBasicBox[2];
			// Each popup lays its buttons in one row with 2-pixel gaps, e.g. two 60-pixel buttons
			// give a width of 2 + 62 + 62 = 126.
			for (int n = 0; n < 2; n++) {
				var layout_box = new WellavioBasicBox("filterDspPopup_box");
				layout_box.BackColor = ColorStore.AreaGray128;
				int x = 2;
				foreach (Y6Button b in sets[n]) {
					b.Location = new Point(x, 2);
					x += b.Width + 2;
					layout_box.Controls.Add(b);
				}
				layout_box.Size = new Size(x, sets[n][0].Height + 4);
				popups[n] = CalloutHelper.GenNew(layout_box, (layout_box.Width + 2) / 2 - 5, ArrowDirection.Up);
				KameBasicBox popup = popups[n];
				// Either popup closes when it loses focus or when Escape is pressed.
				popup.LostFocus += (so, ea) => { popup.Parent = null; };
				popup.KeyDown += (so, ea) => { if (ea.KeyCode == Keys.Escape) popup.Parent = null; };
			}
			// Button i in both sets stands for the same choice, waveform on only for i == 0, so
			// both sets must have the same count.
			for (int i = 0; i < sets[0].Length; i++) {
				// Declared inside the loop, so each handler captures its own on value.
				bool on = (i == 0);
				// Set 0 lights the on button and set 1 lights the other buttons, marking the
				// current state in each popup.
				sets[0][i].ON = on;
				sets[1][i].ON = !on;
				MouseEventHandler select = (so, ea) => {
					if (ea.Button != MouseButtons.Left) return;
					chParam[ch].is_filter_waveon = on;
					ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.WaveOn = on;
					// Both popups are detached, whichever one was open.
					for (int n = 0; n < 2; n++) {
						popups[n].Parent = null;
					}
					PlaySoundAsync(Beep.Normal);
				};
				sets[0][i].MouseDown += select;
				sets[1][i].MouseDown += select;
			}
			FilterShapeArea2 shape = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
			shape.MouseDown += (so, ea) => {
				if (ea.Button != MouseButtons.Right) return;
				// Picks the popup matching the current waveform state, so the lit button shows
				// what is in force.
				KameBasicBox popup = popups[chParam[ch].is_filter_waveon ? 0 : 1];
				var top = TopLevel_Ground.GetTopLevelLayer();
				Point obp = top.PointToScreen(Point.Empty);
				// Subtracting the top layer's screen origin before PointToScreen gives the click
				// position relative to the top layer.
				Point pt = shape.PointToScreen(new Point(ea.X - obp.X, ea.Y - obp.Y));
				top.Controls.Add(popup);
				popup.BringToFront();
				Global.ActivePopup = popup;
				// The popup is centred horizontally on the click, with its top at the click point.
				popup.Location = new Point(pt.X - popup.Width / 2, pt.Y);
				popup.Focus();
			};
		}

		// フィルター形状の上に値を表示する (一定時間で閉じる)
		private void ShowFilterViewPopup(int ch, Control shape, WellavioBasicBox calloutWindow, Timer local_Timer)
		{
			// The popup is placed only when not already shown; later calls just update the
			// countdown, so repeated value changes keep it open.
			if (calloutWindow.Parent == null) {
				var top = TopLevel_Ground.GetTopLevelLayer();
				Point obp = top.PointToScreen(Point.Empty);
				Point pt1 = shape.PointToScreen(new Point(-obp.X, -obp.Y));

				top.Controls.Add(calloutWindow);
				calloutWindow.BringToFront();
				// Centred over the shape horizontally and raised by half its own height plus 8
				// pixels.
				calloutWindow.Location = new Point(pt1.X + shape.Width / 2 - calloutWindow.Width / 2
												 , pt1.Y - calloutWindow.Height / 2 - 8);
			}
			// Stop then Start restarts the 800 ms countdown from now.
			local_Timer.Stop();
			local_Timer.Start();
		}

		// title: 記号フォントの文字 (f:NOTCH g:CONT h:APF)
		private void SetFilterViewPopupText(int ch, string title, string val)
		{
			filterviewpopup_Title[ch].Text = title;
			filterviewpopup_Val[ch].Text = val;
		}
		#endregion

		#region フォームイベント
		private void frmTopMain_Load(object sender, EventArgs e)
		{
			// Files are loaded first because the maximized flag and RestoreSettings read from
			// them.
			RestoreFileLoad();
			if (theRestoreFormRectFile.Form_IsMaximized) {
				this.WindowState = FormWindowState.Maximized;
			}
			RestoreSettings();

			// 受信音量をスライダーと再生音量へ
			for (int ch = 0; ch < 2; ch++) {
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainSlider.Current = chParam[ch].gain_volume;
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.SliderArea_G1_2.GainVolume(chParam[ch].gain_volume, chParam[ch].gain_mute);
				speakerIconChange(ch, chParam[ch].gain_volume, chParam[ch].gain_mute);
				// The saved volume is an index into _volumeList; when muted the playback volume is
				// 0.
				Audio_Volume[ch] = chParam[ch].gain_mute ? 0 : (float)_volumeList[chParam[ch].gain_volume];
			}
			// 保存されていた無線機の機種
			if (!string.IsNullOrEmpty(Global.theConnectionSetup.Transceiver)) {
				// Runs only when RestoreSettings left a saved model name in Transceiver.
				ConnectionSetup_RadioChange();
			}
		}

		private void frmTopMain_Shown(object sender, EventArgs e)
		{
			this.Activate();
		}

		private void frmTopMain_FormClosing(object sender, FormClosingEventArgs e)
		{
			// ログイン中ならログアウトしてセッションのスレッドを止める
			if (_RemoteRunning) doRemote();
			// terminate is set before the wake-up, so whatever waits on wup_event sees it when it
			// wakes.
			_catWriteParam.terminate = true;
			_catWriteParam.wup_event.Set();
			// Saving comes after the session is stopped.
			RestoreFileSave();
		}

		// 前回終了時の設定を反映する
		private void RestoreSettings()
		{
			// Connection fields are copied even when the file did not load, so the RestoreFile's
			// own defaults reach the connection setup.
			Global.theConnectionSetup.Transceiver = theRestoreFile.Transceiver;
			Global.theConnectionSetup.User = theRestoreFile.User;
			Global.theConnectionSetup.Password = theRestoreFile.Pass;
			Global.theConnectionSetup.RemoteAddress = theRestoreFile.RemoteAddress;
			Global.theConnectionSetup.ControlPort = theRestoreFile.ControlPort;
			Global.theConnectionSetup.CATPort = theRestoreFile.CatPort;
			Global.theConnectionSetup.AudioPort = theRestoreFile.AudioPort;
			Global.theConnectionSetup.ScopePort = theRestoreFile.ScopePort;
			Global.theConnectionSetup.AudioQuality = theRestoreFile.AudioQuality;
			Global.theConnectionSetup.AudioSendBufSize = theRestoreFile.AudioSendBuffSize;
			Global.theConnectionSetup.AudioRecvBufSize = theRestoreFile.AudioRecvBuffSize;
			// Everything below applies only to a file that actually loaded.
			if (!theRestoreFile.Loaded) {
				return;
			}
			_SplitterPosRate = theRestoreFile.Splitter1;
			_SplitterPosRate_h = theRestoreFile.Splitter2;
			_SplitFreqDisplay = theRestoreFile.SplitFreqDisplay;
			_SplitFreq = theRestoreFile.SplitFreq;
			_avg_mode = theRestoreFile.SMENU_Averaging;
			_is_marker = theRestoreFile.SMENU_Marker;
			MySmenuButtons.shareColorPanelVisible = theRestoreFile.SMENU_shareColorPanelVisible;
			for (int ch = 0; ch < 2; ch++) {
				RestoreCh p = theRestoreFile.RestoreCh[ch];
				chParam[ch].is_3dss = p.Is3DSS;
				chParam[ch].is_Multi = p.IsMulti;
				chParam[ch].MultiLayoutMode = p.MultiLayoutMode;
				chParam[ch].speed = p.Speed;
				chParam[ch].gain_mute = p.IsMute;
				chParam[ch].gain_volume = p.Volume;
				chParam[ch].is_sql = p.IsSql;
				chParam[ch].is_mox = p.IsMox;
				chParam[ch].is_filter_waveon = p.IsFilterWaveOn;
				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.WaveOn = p.IsFilterWaveOn;
				chParam[ch].meter_type = p.MeterType;
				// Saved colours are stored one higher, so 0 keeps the current colour; a saved 3
				// becomes colour 2.
				if (p.SMENU_Color > 0) chParam[ch].color = p.SMENU_Color - 1;
				if (p.SMENU_NarrowColor > 0) chParam[ch].narrow_color = p.SMENU_NarrowColor - 1;
				chParam[ch].peak_level = p.SMENU_PeakLevel;
				chParam[ch].is_2dhight = p.SMENU_2dHigh;
				chParam[ch].is_3dhight = p.SMENU_3dHigh;
				// Only entries with a non-negative colour replace the current ones; others keep
				// their defaults.
				for (int m = 0; m < p.SMENU_MColorCh.MColors.Length; m++) {
					if (p.SMENU_MColorCh.MColors[m].color >= 0) chParam[ch].mcolor_ch.MColors[m] = p.SMENU_MColorCh.MColors[m];
				}
				// Zero or negative heights keep the current scope frame height.
				if (p.ChScope_AF_Frame_Height > 0) ChWindow_G2_3[ch].ChScope_AF_Frame.Height = p.ChScope_AF_Frame_Height;
				SetScope2D_Height(ch, p.Scope2d_height_index);
				// A saved 0 leaves the popup's current choice in place.
				if (theRestoreFile.SelectedChSetting[ch] != 0) ChTuningPopup[ch].SelectedChValue = theRestoreFile.SelectedChSetting[ch];
				if (theRestoreFile.SelectedTuningSetting[ch] != 0) ChTuningPopup[ch].SelectedTuningValue = theRestoreFile.SelectedTuningSetting[ch];
			}
			BeepPlayer.Instance.GainVolume = theRestoreFile.BeepGainVolume;
			BeepPlayer.Instance.Mute = theRestoreFile.BeepMute;
			_AmpSetting = theRestoreFile.AmpSetting;
			// Converts the decibel setting to a linear amplitude factor: 0 gives 1.0, 6 gives
			// about 1.995, -6 about 0.501.
			_AmpGain = Math.Pow(10, _AmpSetting / 20.0);
			SetMicGainVolume(theRestoreFile.RecGainVolume);             // MIC/AMC ポップアップにも
			SetMoniLevelGainVolume(theRestoreFile.TxMoniGainVolume);    // MONI ポップアップと FUNC の MONI LEVEL にも

			// レイアウト
			_LayoutPrimaryCh = theRestoreFile.Primary_Ch;
			// A negative Mono_Ch means no single-channel layout, and then _MonoCh keeps its
			// current value.
			_MonoLayout = theRestoreFile.Mono_Ch >= 0;
			if (_MonoLayout) _MonoCh = theRestoreFile.Mono_Ch;
			// The saved layout is applied and then the layout button is set to match.
			LayoutButton_Selected(theRestoreFile.Panel_Layout);
			SetLayoutButton(theRestoreFile.Panel_Layout);
		}
		#endregion

		// レイアウト番号 (シングルレイアウトポップアップ): BasicProp.LayoutPattern の値, Change_Mono_WindowLayout の画像 8..12 の順
		static class layout_n
		{
			public const int Normal = 0;
			public const int Double = 2;
			public const int DoubleQ = 3;
			public const int Quad = 5;
			public const int SingleL = 1;
		}

		#region ポップアップ
		private FuncWindow[] FuncPopup = new FuncWindow[2];
		private KameFrame[] container_Func = new KameFrame[2];
		/// <summary>
		/// Per-channel drag state for the function popup: whether a drag is active and where the
		/// pointer started.
		/// </summary>
		private bool[] _Func_isDrugging = new bool[2];
		private Point[] _Func_startMouseOffset = new Point[2];
		private FuncSubPopupWindow[] FuncSubPopup = new FuncSubPopupWindow[2];
		private KameBasicBox[] FuncSubPopupWindow = new KameBasicBox[2];
		private KameBasicBox[] FuncSubPopup_layout_box = new KameBasicBox[2];
		private Point[] FuncSubPopup_UndoPoint = new Point[2];
		private Timer[] FuncSubPopup_local_Timer = new Timer[2];
		private Size FuncSubPopupSizeBackup;
		/// <summary>
		/// Default size of one group in the function sub-popup.
		/// </summary>
		private Size FuncSubPopupGroupSize = new Size(190, 42);
		private ChTuningPopupWindow[] ChTuningPopup = new ChTuningPopupWindow[2];
		/// <summary>
		/// Per-channel flags recording that the tuning popup was closed by losing focus.
		/// </summary>
		private bool[] isChTuningPopupClosedByLostFocus = new bool[2];
		private FixStartFreqInputPopupWindow[] FixStartFreqNumericKeyBoardPopup = new FixStartFreqInputPopupWindow[2];
		private FreqInputPopupWindow[] FreqNumericKeyBoardPopup = new FreqInputPopupWindow[2];
		private bool[] isFreqMouseDownWithShift = new bool[2];
		private SmenuWindow[] SmenuPopup = new SmenuWindow[2];
		private KameFrame[] container_Smenu = new KameFrame[2];
		private LvlTimePopupWindow[] LvlTimePopup = new LvlTimePopupWindow[2];
		private AttPopupWindow[] AttPopup = new AttPopupWindow[2];
		private ContPopupWindow[] ContPopup = new ContPopupWindow[2];
		private DnrPopupWindow[] DnrPopup = new DnrPopupWindow[2];
		private NbPopupWindow[] NbPopup = new NbPopupWindow[2];
		private NotchPopupWindow[] NotchPopup = new NotchPopupWindow[2];
		private ApfPopupWindow[] ApfPopup = new ApfPopupWindow[2];
		private KameBasicBox[] bandPopupWindow = new KameBasicBox[2];
		private bool[] isBandPopupClosedByLostFocus = new bool[2];
		private KameBasicBox[] modePopupWindow = new KameBasicBox[2];
		private CatBurst[] FilterRefresh = new CatBurst[2];
		private WellavioLabelFixPitch[] filterviewpopup_Title = new WellavioLabelFixPitch[2];
		private WellavioLabelFixPitch[] filterviewpopup_Val = new WellavioLabelFixPitch[2];
		private bool[] _Smenu_isDrugging = new bool[2];
		private Point[] _Smenu_startMouseOffset = new Point[2];
		#endregion

		#region 状態
		private SplitTxwState _SplitTxwState = new SplitTxwState();
		private QmbStatus[] qmbStatus = new QmbStatus[2];
		private AlertInfo _AlertInfo = new AlertInfo();
		/// <summary>
		/// One busy state per channel plus a separate one for the sub side.
		/// </summary>
		private TxBusyStatus[] _txBusy = new TxBusyStatus[] { new TxBusyStatus(), new TxBusyStatus() };
		private TxBusyStatus _sub_txBusy = new TxBusyStatus();
		private bool[] _HiSWR_on = new bool[2];
		private bool[] _Rx_Button_Mute = new bool[2];
		private ClarData[] ClarData = new ClarData[] { new ClarData(), new ClarData() };
		private ClarData[] DispClarData = new ClarData[] { new ClarData(), new ClarData() };
		private FreqFormat2[] NarrowFreq = new FreqFormat2[] { new FreqFormat2(0), new FreqFormat2(0) };
		private FreqFormat2[] MarkerRxFreq = new FreqFormat2[] { new FreqFormat2(0), new FreqFormat2(0) };
		private FreqFormat2[] MarkerTxFreq = new FreqFormat2[] { new FreqFormat2(0), new FreqFormat2(0) };
		private CwIndicator[] CwIndicatorControl = new CwIndicator[2];
		private int[] Scope2d_height_index = new int[2];
		/// <summary>
		/// Splitter ratios used until RestoreSettings replaces them from a loaded file.
		/// </summary>
		private double _SplitterPosRate = 0.5;
		private double _SplitterPosRate_h = 0.46;
		private int _SplitFreqDisplay;
		private bool _is_marker;
		private SpanClass SpanMain = new SpanClass();
		private bool[] _Multi_isDrugging = new bool[2];
		private Point[] _Multi_startMouseOffset = new Point[2];
		private Point[] VFO_last_point = new Point[2];
		private bool[] VFO_drag_updown = new bool[2];
		private int StepWheel;
		private int StepWheelShift;
		private bool isMemChFirst = true;
		private int lastScrollPos = -1;
		#endregion

		#region メーター
		private MeterValueClass _meter_value = new MeterValueClass();
		/// <summary>
		/// METER_HIST slots, each null until something assigns it.
		/// </summary>
		private MeterValueClass[] _meter_hist = new MeterValueClass[METER_HIST];
		private int[] _needle_id = new int[2];
		private int[] _tx_needle_id = new int[2];
		private BarMeterRenderer[] BarRenderer = new BarMeterRenderer[2];
		#endregion

		#region タイマー
		private Timer _BlinkTimer = new Timer();
		private Timer _BlinkTimer300 = new Timer();
		private List<string> _Blink300List = new List<string>();
		private Timer meterTimer = new Timer();
		private Timer[] VCT_Plus_Minus_pressTimer = new Timer[2];
		private Timer Tune_PollingTimer = new Timer();
		private Timer Tune_RcvTimeoutTimer = new Timer();
		private Timer memch_get_Timer = new Timer();
		private Timer memch_send_Timer = new Timer();
		#endregion

		#region 終了時の設定
		/// <summary>
		/// Filled by RestoreFileLoad in Load and read by RestoreSettings afterwards.
		/// </summary>
		private RestoreFile theRestoreFile;
		private RestoreFormRectFile theRestoreFormRectFile;
		private RestoreMemoryChannelListFile theRestoreMemoryChannelListFile;
		#endregion
	}
}
