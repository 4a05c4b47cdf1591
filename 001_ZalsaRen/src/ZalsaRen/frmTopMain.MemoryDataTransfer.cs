/*
 * Builds and drives the memory-channel transfer popups: two timestamp popups (last data got, last
 * data sent), a borderless modal "getting data" dialog, a send confirmation dialog and a "sending
 * data" dialog. The setup methods must run before any NotifyFromButton method, and
 * setup_LastGotDataBoxOnMenu must run before setup_GettingDataBoxOnMenu because it creates
 * gettingDlg; setup_LastSentDataBoxOnMenu creates sendingDlg in the same way. Progress is shared
 * through iGettingDataPrgValue and iSendingDataPrgValue: the set*Progress methods store a
 * percentage and invalidate the form, and each form's Paint handler turns it into a bar width. The
 * *Complete and *Error callbacks go through Invoke so their view changes run on the form's thread.
 * The set*Failed and set*Complete methods switch the visible panels and the two buttons that share
 * one position.
 */
using System;
using System.Drawing;
using System.Management;
using System.Windows.Forms;

namespace ZalsaRen {
	partial class frmTopMain : Form {

		//メモリチャンネルデータ取得開始

		#region メニューのポップアップ'と'メモリチャンネルリスト'

		public void NotifyFromButton_LastGotDataSelect(Y6Button sender) {

			// isSetDateTime is true only when setup_LastGotDataBoxOnMenu parsed a stored
			// timestamp, so with no valid date the popup is never shown and only the error beep
			// plays.
			if (gettingDlg.isSetDateTime) {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				// The label text is rebuilt from dtLastGotData on each open, so a date changed
				// after setup shows up the next time the popup opens.
				gettingDlg.lblLastGotDataDateTime.Text
					= gettingDlg.dtLastGotData.ToString("yyyy-MM-dd HH:mm:ss");
				// The popup is shown at offset (0, -40) from the pressed button, so it appears
				// above the button.
				popupLastGotData.Show(sender, new Point(0, -40));
			}
			else {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
			}
		}

		private void setup_LastGotDataBoxOnMenu() {

				//-----------------------------------------------
				//　Layoutボックス
				//-----------------------------------------------

			layout_box_LastGotData = new WellavioFrame("layout_box_LastGotData") {
				MaximumSize	= new Size(192, 44)
			};
			layout_box_LastGotData.BackColor		= ColorStore.AreaBlack;
			layout_box_LastGotData.FramePadding		= new Padding(2);
			layout_box_LastGotData.FrameColor		= ColorStore.TextGreen;
			layout_box_LastGotData.Fill				= true;

				//-----------------------------------------------
				// イメージ
				//-----------------------------------------------

			var image_Title = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_LAST-GOT-DATA_142x12.png");

			// The title image is placed at (25, 8) inside the 192x44 frame, and its panel takes
			// the image's own pixel size.
			var pmImage = new WellavioPanel("LastGotDataPopupImage") {
				Location = new Point(25, 8),
				Size = new Size(image_Title.Size.Width, image_Title.Size.Height),
				BackgroundImage = image_Title
			};
			layout_box_LastGotData.Controls.Add(pmImage);


				//-----------------------------------------------

			gettingDlg = new GettingDataDialog();
			// gettingDlg is created just above, in this method; setup_GettingDataBoxOnMenu later
			// adds buttons and images to the same object, so running it first would fail on a null
			// gettingDlg.
			gettingDlg.lblLastGotDataDateTime = new WellavioLabelFixPitch(
				"lblLastGotDataDateTime", FontStore.Table.font15, 0, 0, 10, -2, true);
			gettingDlg.lblLastGotDataDateTime.Location	= new Point(20, 26);
			gettingDlg.lblLastGotDataDateTime.Size		= new Size(170, HTBOTTOM);
			
			gettingDlg.lblLastGotDataDateTime.BackColor	= ColorStore.AreaBlack;
			gettingDlg.lblLastGotDataDateTime.ForeColor	= ColorStore.TextWhite;
			// The stored text is parsed only when it is non-empty. When TryParse fails,
			// isSetDateTime becomes false and dtLastGotData gets the default DateTime, which keeps
			// the popup disabled.
			if (theRestoreMemoryChannelListFile.MemChLastGetTime.Length > 0) {
				gettingDlg.isSetDateTime = DateTime.TryParse(
					theRestoreMemoryChannelListFile.MemChLastGetTime, out gettingDlg.dtLastGotData);
			}
			// The label goes below the title image (y = 26 against 8), inside the same frame.
			layout_box_LastGotData.Controls.Add(gettingDlg.lblLastGotDataDateTime);
			//-----------------------------------------------

			popupLastGotData = new PopupBox(layout_box_LastGotData);
			// The popup takes focus as soon as it opens.
			popupLastGotData.Opened += (so, ea) => { popupLastGotData.Focus(); };
		}

		public void NotifyFromButton_GettingDataSelect(Y6Button sender) {

			// The view is reset to the in-progress state before each open, so panels left showing
			// a failure from an earlier run are hidden again.
			setGettingDataFailed(false);	// ビュー

			// ShowDialog blocks here until one of the dialog's buttons calls ForceClose.
			frmGettingData.ShowDialog();
		}

		private void setup_GettingDataBoxOnMenu() {

				//-----------------------------------------------
				//　Layoutボックス
				//-----------------------------------------------

			layout_box_GettingData = new WellavioFrame("layout_box_GettingData") {
				MaximumSize = new Size(192, 87)};
			layout_box_GettingData.BackColor		= ColorStore.AreaGray77;
			layout_box_GettingData.FramePadding		= new Padding(2);
			layout_box_GettingData.FrameColor		= ColorStore.FrameBlack;
			layout_box_GettingData.Fill				= true;

				//-----------------------------------------------
				// ボタン
				//-----------------------------------------------

			gettingDlg.SelectButtons = ButtonStore.Get_Select_MListGettingDataButtons();

				//-----------------------------------------------
				// イメージ
				//-----------------------------------------------

			var image_Title = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_GETTING-DATA_142x12.png");

			// The title sits at y = 11, above the progress slot that starts at y = 31.
			var pmImage = new WellavioPanel("GettingDataImage") {
				Location = new Point(25, 11),
				Size = new Size(image_Title.Size.Width, image_Title.Size.Height),
				BackgroundImage = image_Title
			};
			layout_box_GettingData.Controls.Add(pmImage);

			
			//---------- プログレス ----------

			gettingDlg.ProgressImage = new WellavioPanel("GettingDataProgressImage") {
				Location = new Point(6, 33)
			};
			// ProgressImage is added before ProgressBackImage. In Windows Forms the earlier
			// control in a Controls collection is drawn on top, so the bar shows over the slot
			// image.
			layout_box_GettingData.Controls.Add(gettingDlg.ProgressImage);

			var image_BackProgress = ResourceData.Load(
				@"\M-LIST\Image-Progress\Prog_Slot_Bk_184x14R2.png");

			// The slot starts 2 pixels up and to the left of the bar at (6, 33), so the bar sits
			// inside the slot's border.
			gettingDlg.ProgressBackImage = new WellavioPanel("GettingDataProgressBackImage") {
				Location = new Point(4, 31),
				Size = new Size(image_BackProgress.Size.Width, image_BackProgress.Size.Height),
				BackgroundImage = image_BackProgress
			};
			layout_box_GettingData.Controls.Add(gettingDlg.ProgressBackImage);

				//---------- 受信失敗時 ----------

			var image_MaruX = ResourceData.Load(
				@"\M-LIST\Image-TopOfBtn\T_M-LIST_MARU-X_24x24Red.png");

			// The red mark and the failed text take the place of the progress slot when a run
			// fails; both start hidden.
			gettingDlg.FailedMaruImage = new WellavioPanel("GettingDataFailedImage") {
				Location = new Point(29, 27),
				Size = new Size(image_MaruX.Size.Width, image_MaruX.Size.Height),
				BackgroundImage = image_MaruX
			};
			layout_box_GettingData.Controls.Add(gettingDlg.FailedMaruImage);

			var image_Failed = ResourceData.Load(
				@"\M-LIST\Image-TopOfBtn\T_M-LIST_FAILED_80x12Red.png");

			gettingDlg.FailedTextImage = new WellavioPanel("GettingDataFailedImage") {
				Location = new Point(56, 33),
				Size = new Size(image_Failed.Size.Width, image_Failed.Size.Height),
				BackgroundImage = image_Failed
			};
			
			// Both failure images stay hidden until setGettingDataFailed(true) shows them.
			gettingDlg.FailedMaruImage.Visible = false;
			gettingDlg.FailedTextImage.Visible = false;
			
			layout_box_GettingData.Controls.Add(gettingDlg.FailedTextImage);

			//-----------------------------------------------
			gettingDlg.SelectButtons.GettingData_Buttons[0].Location = new Point(100, 52);
			// Both buttons use the same point (100, 52). Only one is visible at a time: button 0
			// is the cancel control during a run, button 1 closes the dialog after failure or
			// completion.
			layout_box_GettingData.Controls.Add(gettingDlg.SelectButtons.GettingData_Buttons[0]);
			//-----------------------------------------------
			gettingDlg.SelectButtons.GettingData_Buttons[1].Location = new Point(100, 52);
			layout_box_GettingData.Controls.Add(gettingDlg.SelectButtons.GettingData_Buttons[1]);
			// Button 1 starts hidden so the dialog opens with only the cancel button.
			gettingDlg.SelectButtons.GettingData_Buttons[1].Visible = false;
			//-----------------------------------------------
			frmGettingData = new frmForbiddenUserClose { Name = "frmGettingData" };
			// The form's client area is sized to the layout frame, and the border and control box
			// are removed, so the frame is the whole visible dialog.
			frmGettingData.ClientSize = new Size(layout_box_GettingData.Width, layout_box_GettingData.Height);
			frmGettingData.Controls.Add(layout_box_GettingData);
			frmGettingData.ControlBox = false;
			frmGettingData.Text = "";
			frmGettingData.ShowInTaskbar = false;
			frmGettingData.FormBorderStyle = FormBorderStyle.None;

			// This reset stops memch_get_Timer, so that timer must already exist when this setup
			// runs.
			setGettingDataFailed(false);

			// Each showing clears the buttons' pressed state from the last run, sets progress,
			// starts the timer and places the dialog over the list window's get-data button.
			frmGettingData.Shown += ((so, ea) => {

				gettingDlg.SelectButtons.GettingData_Buttons[0].Pressed = false;
				gettingDlg.SelectButtons.GettingData_Buttons[1].Pressed = false;

				// If a get is in progress, this sets the bar to 50 percent; otherwise the progress
				// value is left as it was.
				GetMemoryChannelRequestComplete();
				memch_get_Timer.Start();

				// The dialog's top-left is the list form's location plus the button's location,
				// raised by 88 pixels; with the form at (300, 200) and the button at (10, 400),
				// the dialog opens at (310, 512).
				frmGettingData.Location = new Point(
					memchListFrm.Location.X + memchListWindow.GetData_Button.Location.X,
					memchListFrm.Location.Y + memchListWindow.GetData_Button.Location.Y - 88);
				frmGettingData.Focus();
				frmGettingData.Invalidate();
			});

			BeepPlayer.Instance.SetupMouseDownBeep(gettingDlg.SelectButtons.GettingData_Buttons[0],
				Beep.Normal);

			// Cancel works only for the left button: it stops the timer before cancelling, so no
			// timer tick follows the closed dialog.
			gettingDlg.SelectButtons.GettingData_Buttons[0].MouseDown += ((so, ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				memch_get_Timer.Stop();
				CancelGetMemoryChannelData();

				frmGettingData.ForceClose();
			});

			// 受信終了
			BeepPlayer.Instance.SetupMouseDownBeep(gettingDlg.SelectButtons.GettingData_Buttons[1],
				Beep.Normal);

			// The close button only closes the dialog; the transfer state is left as it is.
			gettingDlg.SelectButtons.GettingData_Buttons[1].MouseDown += ((so, ea) => {
				if (ea.Button != MouseButtons.Left) { return; }

				frmGettingData.ForceClose();
			});

			//===============================================================

			//-----------------------------------------------
			// On Paint.
			//-----------------------------------------------
			
			frmGettingData.Paint += ((so, ea) => {

				// The bar bitmap is rebuilt on each paint from the current iGettingDataPrgValue.
				var image_Progress = ResourceData.Load(@"\M-LIST\Image-Progress\Prog_Bar_Bl_1x10.png");

				// Integer math maps the percentage to at most 180 pixels: 50 gives 180 * 50 / 100
				// = 90, and 33 gives 5940 / 100 = 59.
				int iW = 180 * iGettingDataPrgValue / 100;
				gettingDlg.ProgressImage.Location = new Point(6, 33);
				gettingDlg.ProgressImage.BackgroundImage = image_Progress;

				// The work bitmap is 180x10, the full width of the bar, and columns past iW stay
				// transparent.
				Bitmap work	= new Bitmap(180, 10);
				Graphics g	= Graphics.FromImage(work);
				// The 1-pixel-wide bar image is drawn once per column, from 0 to iW - 1, so the
				// filled part grows one pixel per step.
				for (int i = 0; i < iW; ++i) {

					g.DrawImage(image_Progress, i, 0, image_Progress.Width, image_Progress.Height);
				}

				gettingDlg.ProgressImage.BackgroundImage = work;
				// The panel width is set to iW, so only the filled columns are shown; at 0 percent
				// the panel has no width.
				gettingDlg.ProgressImage.Size = new Size(iW, image_Progress.Size.Height);
				g.Dispose();
			});
		}

		/// <summary>
		/// The sending view is set to 50 percent before RequestGetMemoryChannelData(false) is
		/// called, inside Invoke so both run on the form's thread.
		/// </summary>
		private void SendMemoryChannelRequestComplete() {

			Invoke((MethodInvoker)delegate {

				// この表示順番は厳守すること
				setSendingDataProgress(50);	// ビュー

				RequestGetMemoryChannelData(false);
			});
		}
		/// <summary>
		/// This runs only while isGettingMemoryChannelData is set, so it cannot raise the bar after
		/// a failure has cleared that flag.
		/// </summary>
		private void GetMemoryChannelRequestComplete() {

			if (isGettingMemoryChannelData) {
				Invoke((MethodInvoker)delegate {

					setGettingDataProgress(	50);	// ビュー
				});
			}
		}

		/// <summary>
		/// The failure view is set through Invoke, so a caller on another thread still gets its
		/// changes made on the form's thread.
		/// </summary>
		private void GetMemoryChannelError() {
			Invoke((MethodInvoker)delegate {

				setGettingDataFailed(true);
			});
		}
		/// <summary>
		/// This is the same Invoke path as GetMemoryChannelError, for the sending dialog.
		/// </summary>
		private void SendMemoryChannelError() {
			Invoke((MethodInvoker)delegate {

				setSendingDataFailed(true);
			});
		}
		/// <summary>
		/// Shows either the failed view or the in-progress view of the getting dialog. The timer is
		/// stopped in both cases, so it is left to the caller (the Shown handler) to restart it.
		/// </summary>
		public void setGettingDataFailed(bool failed) {

			memch_get_Timer.Stop();
			// On failure the busy flag is cleared, the progress slot is swapped for the red mark
			// and text, and the close button replaces the cancel button.
			if (failed) {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
				isGettingMemoryChannelData		= false;

				gettingDlg.ProgressImage.Visible		= false;
				gettingDlg.ProgressBackImage.Visible	= false;
				gettingDlg.FailedMaruImage.Visible		= true;
				gettingDlg.FailedTextImage.Visible		= true;
				gettingDlg.SelectButtons.GettingData_Buttons[0].Visible	= false;
				gettingDlg.SelectButtons.GettingData_Buttons[1].Visible	= true;
			}
			else {
	
				// The in-progress view reverses each of those: progress shown, failure images
				// hidden, cancel button shown.
				gettingDlg.ProgressImage.Visible		= true;
				gettingDlg.ProgressBackImage.Visible	= true;
				gettingDlg.FailedMaruImage.Visible		= false;
				gettingDlg.FailedTextImage.Visible		= false;
				gettingDlg.SelectButtons.GettingData_Buttons[0].Visible	= true;
				gettingDlg.SelectButtons.GettingData_Buttons[1].Visible	= false;
			}
			
			// All six controls are invalidated whichever branch ran, so each one repaints in its
			// new state.
			gettingDlg.ProgressImage.Invalidate();
			gettingDlg.ProgressBackImage.Invalidate();
			gettingDlg.FailedMaruImage.Invalidate();
			gettingDlg.FailedTextImage.Invalidate();
			gettingDlg.SelectButtons.GettingData_Buttons[0].Invalidate();
			gettingDlg.SelectButtons.GettingData_Buttons[1].Invalidate();
		}
		/// <summary>
		/// Completion keeps the progress bar showing but swaps the cancel button for the close
		/// button and plays the notify beep. Unlike the failed view, this method does not stop the
		/// timer or clear the busy flag.
		/// </summary>
		public void setGettingDataComplete() {

			BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);

			gettingDlg.ProgressImage.Visible		= true;
			gettingDlg.ProgressBackImage.Visible	= true;
			gettingDlg.FailedMaruImage.Visible		= false;
			gettingDlg.FailedTextImage.Visible		= false;
			gettingDlg.SelectButtons.GettingData_Buttons[0].Visible	= false;
			gettingDlg.SelectButtons.GettingData_Buttons[1].Visible	= true;

			gettingDlg.ProgressImage.Invalidate();
			gettingDlg.ProgressBackImage.Invalidate();
			gettingDlg.FailedMaruImage.Invalidate();
			gettingDlg.FailedTextImage.Invalidate();
			gettingDlg.SelectButtons.GettingData_Buttons[0].Invalidate();
			gettingDlg.SelectButtons.GettingData_Buttons[1].Invalidate();
		}

		/// <summary>
		/// This is the same completion view as setGettingDataComplete, applied to sendingDlg and
		/// its buttons.
		/// </summary>
		public void setSendingDataComplete() {

			BeepPlayer.Instance.PlaySoundAsync(Beep.Notify);

			sendingDlg.ProgressImage.Visible		= true;
			sendingDlg.ProgressBackImage.Visible	= true;
			sendingDlg.FailedMaruImage.Visible		= false;
			sendingDlg.FailedTextImage.Visible		= false;
			sendingDlg.SelectButtons.SendingData_Buttons[0].Visible	= false;
			sendingDlg.SelectButtons.SendingData_Buttons[1].Visible	= true;

			sendingDlg.ProgressImage.Invalidate();
			sendingDlg.ProgressBackImage.Invalidate();
			sendingDlg.FailedMaruImage.Invalidate();
			sendingDlg.FailedTextImage.Invalidate();
			sendingDlg.SelectButtons.SendingData_Buttons[0].Invalidate();
			sendingDlg.SelectButtons.SendingData_Buttons[1].Invalidate();
		}

		/// <summary>
		/// Only stores the value and invalidates the form; the Paint handler reads it and works out
		/// the bar width. The value is expected to be 0 to 100, since 180 * value / 100 is used as
		/// the bar width.
		/// </summary>
		public void setGettingDataProgress(int value) {

			iGettingDataPrgValue = value;
			frmGettingData.Invalidate();
		}

		/// <summary>
		/// The sending view is reset to non-failed before the send confirmation dialog opens.
		/// </summary>
		public void NotifyFromButton_SendDataSelect(Y6Button sender) {

			setSendingDataFailed(false);	// ビュー

			// The confirmation dialog is modal; its start button closes it and then opens the
			// sending dialog.
			frmSendData.ShowDialog();
		}

		private void setup_SendDataBoxOnMenu() {

				//-----------------------------------------------
				//　Layoutボックス
				//-----------------------------------------------

			layout_box_SendData = new WellavioFrame("layout_box_SendData") {
				MaximumSize = new Size(192, 71)
			};
			layout_box_SendData.BackColor		= ColorStore.AreaBlack;
			layout_box_SendData.FramePadding	= new Padding(2);
			layout_box_SendData.FrameColor		= ColorStore.ShapeRed;
			layout_box_SendData.Fill			= true;

				//-----------------------------------------------
				// ボタン
				//-----------------------------------------------

			var selectButtons = ButtonStore.Get_Select_MListSendDataButtons();

				//-----------------------------------------------
				// イメージ
				//-----------------------------------------------

			var image_Title = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SEND-DATA-Q_182x30.png");

			// The 182x30 title sets where the buttons go: both sit 6 pixels below its height.
			var pmImage = new WellavioPanel("GetDataPopupImage") {
				Location = new Point(6, 3),
				Size = new Size(image_Title.Size.Width, image_Title.Size.Height),
				BackgroundImage = image_Title
			};
			layout_box_SendData.Controls.Add(pmImage);

			//-----------------------------------------------
			selectButtons.SendData_Buttons[0].Location = new Point(4, image_Title.Size.Height + 6);
			// With a 30-pixel title, the two buttons sit at y = 36, at x = 4 and x = 100.
			layout_box_SendData.Controls.Add(selectButtons.SendData_Buttons[0]);
			//-----------------------------------------------
			selectButtons.SendData_Buttons[1].Location = new Point(100, image_Title.Size.Height + 6);
			layout_box_SendData.Controls.Add(selectButtons.SendData_Buttons[1]);

			//-----------------------------------------------
			frmSendData = new frmForbiddenUserClose();
			// Like the getting dialog, this form is borderless and sized to its layout frame.
			frmSendData.ClientSize = new Size(layout_box_SendData.Width, layout_box_SendData.Height);
			frmSendData.Controls.Add(layout_box_SendData);
			frmSendData.ControlBox = false;
			frmSendData.Text = "";
			frmSendData.ShowInTaskbar = false;
			frmSendData.FormBorderStyle = FormBorderStyle.None;

			// Pressed states are cleared on each showing, and the dialog is placed 72 pixels above
			// the list window's send button.
			frmSendData.Shown += ((so, ea) => {

				selectButtons.SendData_Buttons[0].Pressed = false;
				selectButtons.SendData_Buttons[1].Pressed = false;

				frmSendData.Location = new Point(
					memchListFrm.Location.X + memchListWindow.SendData_Button.Location.X,
					memchListFrm.Location.Y + memchListWindow.SendData_Button.Location.Y - 72);
				frmSendData.Focus();
				frmSendingData.Invalidate();
			});

			//-----------------------
			// 送信するか？
			//-----------------------
			memch_send_Timer.Interval = 10000;

			// 送信開始
			BeepPlayer.Instance.SetupMouseDownBeep(selectButtons.SendData_Buttons[0],
				Beep.Normal);

			// Start send: the confirmation closes first, then the send is requested, then the
			// modal sending dialog opens and blocks this handler until it closes.
			selectButtons.SendData_Buttons[0].MouseDown += ((so, ea) => {

				if (ea.Button != MouseButtons.Left) {
					return;
				}

				frmSendData.ForceClose();

				RequestSendMemoryChannelData();
				NotifyFromButton_SendingDataSelect(selectButtons.SendData_Buttons[0]);
			});

			// 送信終了
			BeepPlayer.Instance.SetupMouseDownBeep(selectButtons.SendData_Buttons[1],
				Beep.Normal);

			// The cancel button only closes the confirmation; nothing is sent.
			selectButtons.SendData_Buttons[1].MouseDown += ((so, ea) => {
				if (ea.Button != MouseButtons.Left) {
					return;
				}

				frmSendData.ForceClose();
			});

			// If memch_send_Timer reaches its 10000 interval before something stops it, the two
			// CAT alert holds are cleared and the send is marked failed. setSendingDataFailed
			// stops the timer, so each run gets at most one tick.
			memch_send_Timer.Tick += ((so, ea) => {

				AlertHold(AlertID.CatPort, false);
				AlertHold(AlertID.CatData, false);
				setSendingDataFailed(true);
			});
		}

		/// <summary>
		/// This works like NotifyFromButton_LastGotDataSelect, using the timestamp parsed in
		/// setup_LastSentDataBoxOnMenu.
		/// </summary>
		public void NotifyFromButton_LastSentDataSelect(Y6Button sender) {

			if (sendingDlg.isSetDateTime) {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Normal);
				sendingDlg.lblLastSentDataDateTime.Text
					= sendingDlg.dtLastSentData.ToString("yyyy-MM-dd HH:mm:ss");

				popupLastSentData.Show(sender, new Point(0, -40));
			}
			else {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
			}
		}

		/// <summary>
		/// Creates sendingDlg, so this must run before setup_SendingDataBoxOnMenu and before any
		/// call to setSendingDataFailed.
		/// </summary>
		private void setup_LastSentDataBoxOnMenu() {

				//-----------------------------------------------
				//　Layoutボックス
				//-----------------------------------------------

			layout_box_LastSentData = new WellavioFrame("layout_box_LastSentData") {
				MaximumSize = new Size(192, 44)
			};
			layout_box_LastSentData.BackColor		= ColorStore.AreaBlack;
			layout_box_LastSentData.FramePadding	= new Padding(2);
			layout_box_LastSentData.FrameColor		= ColorStore.TextGreen;
			layout_box_LastSentData.Fill			= true;

				//-----------------------------------------------
				// イメージ
				//-----------------------------------------------

			var image_Title = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_LAST-SENT-DATA_142x12.png");

			var pmImage = new WellavioPanel("LastSentDataPopupImage") {
				Location = new Point(25, 8),
				Size = new Size(image_Title.Size.Width, image_Title.Size.Height),
				BackgroundImage = image_Title
			};
			layout_box_LastSentData.Controls.Add(pmImage);


				//-----------------------------------------------

			sendingDlg = new SendingDataDialog();
			// The label settings match the last-got label, so the two popups look the same.
			sendingDlg.lblLastSentDataDateTime = new WellavioLabelFixPitch(
				"lblLastSentDataDateTime", FontStore.Table.font15, 0, 0, 10, -2, true);
			sendingDlg.lblLastSentDataDateTime.Location	= new Point(20, 26);
			sendingDlg.lblLastSentDataDateTime.Size		= new Size(170, HTBOTTOM);
			
			sendingDlg.lblLastSentDataDateTime.BackColor	= ColorStore.AreaBlack;
			sendingDlg.lblLastSentDataDateTime.ForeColor	= ColorStore.TextWhite;
			// An empty stored send time leaves isSetDateTime at its default, and an unparseable
			// one sets it to false; in both cases the popup is not shown.
			if (theRestoreMemoryChannelListFile.MemChLastSendTime.Length > 0) {
				sendingDlg.isSetDateTime = DateTime.TryParse(
					theRestoreMemoryChannelListFile.MemChLastSendTime, out sendingDlg.dtLastSentData);
			}
			layout_box_LastSentData.Controls.Add(sendingDlg.lblLastSentDataDateTime);
			//-----------------------------------------------

			popupLastSentData = new PopupBox(layout_box_LastSentData);
			// The popup takes focus when it opens.
			popupLastSentData.Opened += (so, ea) => { popupLastSentData.Focus(); };
		}

		/// <summary>
		/// Shown modally. Its Shown handler starts the timer that ends the run as failed if no stop
		/// comes within the timer interval.
		/// </summary>
		public void NotifyFromButton_SendingDataSelect(Y6Button sender) {

			frmSendingData.ShowDialog();
		}

		/// <summary>
		/// Builds the sending dialog the same way as the getting dialog, using sendingDlg's fields
		/// and the send-side timer and progress value.
		/// </summary>
		private void setup_SendingDataBoxOnMenu() {

				//-----------------------------------------------
				//　Layoutボックス
				//-----------------------------------------------

			layout_box_SendingData = new WellavioFrame("layout_box_SendingData") {
				MaximumSize = new Size(192, 87)};
			layout_box_SendingData.BackColor		= ColorStore.AreaGray77;
			layout_box_SendingData.FramePadding		= new Padding(2);
			layout_box_SendingData.FrameColor		= ColorStore.FrameBlack;
			layout_box_SendingData.Fill				= true;

				//-----------------------------------------------
				// ボタン
				//-----------------------------------------------

			sendingDlg.SelectButtons = ButtonStore.Get_Select_MListSendingDataButtons();

				//-----------------------------------------------
				// イメージ
				//-----------------------------------------------

			var image_Title = ResourceData.Load(@"\M-LIST\Image-TopOfBtn\T_M-LIST_SENDING-DATA_142x12.png");

			// Unlike the getting dialog, the title panel here is kept in
			// sendingDlg.SendingDataImage.
			sendingDlg.SendingDataImage = new WellavioPanel("SendingDataImage") {
				Location = new Point(25, 11),
				Size = new Size(image_Title.Size.Width, image_Title.Size.Height),
				BackgroundImage = image_Title
			};
			layout_box_SendingData.Controls.Add(sendingDlg.SendingDataImage);

			
			//---------- プログレス ----------

			sendingDlg.ProgressImage = new WellavioPanel("SendingDataProgressImage") {
				Location = new Point(6, 33)
			};
			// The bar is added before the slot so that it is drawn on top of it.
			layout_box_SendingData.Controls.Add(sendingDlg.ProgressImage);

			var image_BackProgress = ResourceData.Load(
				@"\M-LIST\Image-Progress\Prog_Slot_Bk_184x14R2.png");

			sendingDlg.ProgressBackImage = new WellavioPanel("SendingDataProgressBackImage") {
				Location = new Point(4, 31),
				Size = new Size(image_BackProgress.Size.Width, image_BackProgress.Size.Height),
				BackgroundImage = image_BackProgress
			};
			layout_box_SendingData.Controls.Add(sendingDlg.ProgressBackImage);

			var image_MaruX = ResourceData.Load(
				@"\M-LIST\Image-TopOfBtn\T_M-LIST_MARU-X_24x24Red.png");

			// The failure images start hidden and appear only through setSendingDataFailed(true).
			sendingDlg.FailedMaruImage = new WellavioPanel("GettingDataFailedImage") {
				Location = new Point(29, 27),
				Size = new Size(image_MaruX.Size.Width, image_MaruX.Size.Height),
				BackgroundImage = image_MaruX
			};
			layout_box_SendingData.Controls.Add(sendingDlg.FailedMaruImage);

			var image_Failed = ResourceData.Load(
				@"\M-LIST\Image-TopOfBtn\T_M-LIST_FAILED_80x12Red.png");

			sendingDlg.FailedTextImage = new WellavioPanel("GettingDataFailedImage") {
				Location = new Point(56, 33),
				Size = new Size(image_Failed.Size.Width, image_Failed.Size.Height),
				BackgroundImage = image_Failed
			};
			sendingDlg.FailedMaruImage.Visible = false;
			sendingDlg.FailedTextImage.Visible = false;
			layout_box_SendingData.Controls.Add(sendingDlg.FailedTextImage);

			//-----------------------------------------------
			sendingDlg.SelectButtons.SendingData_Buttons[0].Location = new Point(100, 52);
			// Both sending buttons share (100, 52); button 1 is hidden until a failure or
			// completion swaps them.
			layout_box_SendingData.Controls.Add(sendingDlg.SelectButtons.SendingData_Buttons[0]);
			//-----------------------------------------------
			sendingDlg.SelectButtons.SendingData_Buttons[1].Location = new Point(100, 52);
			layout_box_SendingData.Controls.Add(sendingDlg.SelectButtons.SendingData_Buttons[1]);
			sendingDlg.SelectButtons.SendingData_Buttons[1].Visible = false;
			//-----------------------------------------------
			frmSendingData = new frmForbiddenUserClose { Name = "frmSendingData" };
			frmSendingData.ClientSize = new Size(layout_box_SendingData.Width, layout_box_SendingData.Height);
			frmSendingData.Controls.Add(layout_box_SendingData);
			frmSendingData.ControlBox = false;
			frmSendingData.Text = "";
			frmSendingData.ShowInTaskbar = false;
			frmSendingData.FormBorderStyle = FormBorderStyle.None;

			// Needs memch_send_Timer and all sendingDlg panels in place, since the reset stops the
			// timer and invalidates each panel.
			setSendingDataFailed(false);
			frmSendingData.Shown += ((so, ea) => {
				
				sendingDlg.SelectButtons.SendingData_Buttons[0].Pressed = false;
				sendingDlg.SelectButtons.SendingData_Buttons[1].Pressed = false;

				// The bar is set to 50 percent before the timer starts, so a stalled send shows
				// half progress until the timeout marks it failed.
				SendMemoryChannelRequestComplete();
				memch_send_Timer.Start();

				// Placed 88 pixels above the send button, the same offset the getting dialog uses
				// above the get button.
				frmSendingData.Location = new Point(
					memchListFrm.Location.X + memchListWindow.SendData_Button.Location.X,
					memchListFrm.Location.Y + memchListWindow.SendData_Button.Location.Y - 88);
				frmSendingData.Focus();
			});

			//-----------------------
			// 送信中止
			//-----------------------

			BeepPlayer.Instance.SetupMouseDownBeep(sendingDlg.SelectButtons.SendingData_Buttons[0],
				Beep.Error);

			sendingDlg.SelectButtons.SendingData_Buttons[0].MouseDown += ((so, ea) => {

				if (ea.Button != MouseButtons.Left) {
					return;
				}
			});

			// 送信終了
			BeepPlayer.Instance.SetupMouseDownBeep(sendingDlg.SelectButtons.SendingData_Buttons[1],
				Beep.Normal);

			// Close works only for the left button and only closes the form; transfer state is
			// left alone.
			sendingDlg.SelectButtons.SendingData_Buttons[1].MouseDown += ((so, ea) => {
				if (ea.Button != MouseButtons.Left) {
					return;
				}

				frmSendingData.ForceClose();
			});

			//===============================================================

			//-----------------------------------------------
			// On Paint.
			//-----------------------------------------------
			
			frmSendingData.Paint += ((so, ea) => {

				// This works like the getting dialog's Paint handler but reads
				// iSendingDataPrgValue; 100 percent fills all 180 columns.
				var image_Progress = ResourceData.Load(@"\M-LIST\Image-Progress\Prog_Bar_Bl_1x10.png");

				// For example, a value of 50 gives 180 * 50 / 100 = 90 filled pixels.
				int iW = 180 * iSendingDataPrgValue / 100;
				sendingDlg.ProgressImage.Location = new Point(6, 33);
				sendingDlg.ProgressImage.BackgroundImage = image_Progress;

				Bitmap work	= new Bitmap(180, 10);
				Graphics g	= Graphics.FromImage(work);
				// One 1-pixel column is drawn per filled pixel, up to iW - 1.
				for (int i = 0; i < iW; ++i) {

					g.DrawImage(image_Progress, i, 0, image_Progress.Width, image_Progress.Height);
				}

				sendingDlg.ProgressImage.BackgroundImage = work;
				sendingDlg.ProgressImage.Size = new Size(iW, image_Progress.Size.Height);
				g.Dispose();
			});
		}

		/// <summary>
		/// Shows either the failed or the in-progress view of the sending dialog. Both branches
		/// stop memch_send_Timer, which is how the timeout tick ends itself.
		/// </summary>
		public void setSendingDataFailed(bool failed) {

			memch_send_Timer.Stop();
			// On failure isSendingMemoryChannelData is cleared and the close button replaces the
			// cancel button.
			if (failed) {

				BeepPlayer.Instance.PlaySoundAsync(Beep.Error);
				isSendingMemoryChannelData		= false;

				sendingDlg.ProgressImage.Visible		= false;
				sendingDlg.ProgressBackImage.Visible	= false;
				sendingDlg.FailedMaruImage.Visible		= true;
				sendingDlg.FailedTextImage.Visible		= true;
				sendingDlg.SelectButtons.SendingData_Buttons[0].Visible	= false;
				sendingDlg.SelectButtons.SendingData_Buttons[1].Visible	= true;
			}
			else {
	
				sendingDlg.ProgressImage.Visible		= true;
				sendingDlg.ProgressBackImage.Visible	= true;
				sendingDlg.FailedMaruImage.Visible		= false;
				sendingDlg.FailedTextImage.Visible		= false;
				sendingDlg.SelectButtons.SendingData_Buttons[0].Visible	= true;
				sendingDlg.SelectButtons.SendingData_Buttons[1].Visible	= false;
			}

			sendingDlg.ProgressImage.Invalidate();
			sendingDlg.ProgressBackImage.Invalidate();
			sendingDlg.FailedMaruImage.Invalidate();
			sendingDlg.FailedTextImage.Invalidate();
			sendingDlg.SelectButtons.SendingData_Buttons[0].Invalidate();
			sendingDlg.SelectButtons.SendingData_Buttons[1].Invalidate();
		}

		/// <summary>
		/// Stores the percentage for the Paint handler and invalidates the form to trigger a
		/// redraw.
		/// </summary>
		public void setSendingDataProgress(int value) {

			iSendingDataPrgValue = value;
			frmSendingData.Invalidate();
		}

		/// <summary>
		/// Opens frmAllMemoryClear modally; its setup is done elsewhere.
		/// </summary>
		public void NotifyFromButton_AllMemoryClearSelect(Y6Button sender) {

			frmAllMemoryClear.ShowDialog();
		}
		#endregion

		//メモリチャンネルデータ取得おわり
	}
}
