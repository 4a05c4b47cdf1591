/*
 * Connects the form to a remote station over four session paths (control, CAT, audio and scope),
 * then keeps that connection alive and runs its data flows; it also builds the layout popup under
 * the layout menu button. doRemote toggles the connection. To connect, it resolves the host and
 * calls doLogin, which opens the paths and waits on a modal working form. On success it sets the
 * running flags, wakes the CAT worker events and queues the first CAT requests. Liveness is
 * checked by a heartbeat: sessionWatchTimer_Tick sends an HCHK, asyncSock_DataArrivalEvent takes
 * the answer, and loginTimeoutTimer_Tick retries. The scope thread has its own HCHK and alert
 * logic, and all paths share _session.sid. closeSession must run after doLogout because it
 * releases the control path and signals the session threads to die.
 */
using System;
using System.Text;
using System.Runtime.ExceptionServices;
using System.Timers;
using System.Diagnostics;
using System.Threading;
using System.Net;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using System.Drawing;
using System.Management;
using WS2;
using NAudio.Wave;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace ZalsaRen {
	// TopLevel Form
	internal partial class frmTopMain : Form {
		/// <summary>
		/// Builds the layout chooser as a callout below AppLayoutMenuButton. The handlers share
		/// press_flg, the timers and the callout through closures. On FTDX10 and FT710 models only,
		/// a short press toggles the popup and a press held for 300 ms resets the splitter
		/// positions instead.
		/// </summary>
		private void setup_SingleLayoutPopup() {
			// The layout-finish timer is only created and wired here; it is not started in this
			// method.
			_LayoutFinishTimer = new System.Windows.Forms.Timer();
			_LayoutFinishTimer.Interval = 1;
			_LayoutFinishTimer.Tick += LayoutFinishTimer_Tick;


			MySingleLayoutPopupButtons layoutPageButtons = ButtonStore.GetMySingleLayoutPopupButtons();
			// The order of this array decides the layout each button selects in the click handler
			// below.
			Y6EnaButton[] SingleLayoutPopup_buttons = ButtonStore.GetMySingleLayoutPopupButtons().Layout_Buttons;
			KamePanel SepChannel = ButtonStore.GetMySingleLayoutPopupButtons().Layout_Split;

			// Gives the buttons radio-group behaviour: the clicked button is switched on and every
			// other one is switched off. Its index picks the layout, so clicking the fourth button
			// (index 3) selects Quad, and any index past 4 falls back to Normal.
			// LayoutChangePrepare runs before LayoutButton_Selected.
			MouseEventHandler Button_MouseClick = (so, ea) => {
				if (ea.Button != MouseButtons.Left) {
					return;
				};
				// This handler is attached only to the popup buttons, so the sender is one of
				// them.
				var b = so as Y6EnaButton;

				b.ON = true;
				for (var n = 0; n < SingleLayoutPopup_buttons.Length; n++) {
					var c = SingleLayoutPopup_buttons[n];
					if (b.Equals(c)) {
						LayoutChangePrepare();
						var layout = 0;
						switch (n) {
							case 0: layout = layout_n.Normal; break;
							case 1: layout = layout_n.Double; break;
							case 2: layout = layout_n.DoubleQ; break;
							case 3: layout = layout_n.Quad; break;

							case 4: layout = layout_n.SingleL; break;
							default: layout = layout_n.Normal; break;
						}
						LayoutButton_Selected(layout);
					} else {
						c.ON = false;
					}
				}
			};



			// Auto-close timer: it is stopped while the pointer is over the popup or any of its
			// buttons and restarted when the pointer leaves. After 500 ms outside, its tick closes
			// the callout.
			System.Windows.Forms.Timer local_Timer = new System.Windows.Forms.Timer();
			local_Timer = new System.Windows.Forms.Timer();
			local_Timer.Interval = 500;
			EventHandler local_Timer_Stop = (so, ea) => {
				local_Timer.Stop();
			};
			EventHandler local_Timer_Start = (so, ea) => {
				// Stopping before starting restarts the full 500 ms countdown instead of keeping
				// the time already elapsed.
				local_Timer.Stop();
				local_Timer.Start();
			};
			KameBasicBox PopWindow = new KameBasicBox("layout_box");
			PopWindow.BackColor = ColorStore.AreaGray204;
			PopWindow.Size = new Size(169, 31);
			var b_pos = new Point(4, 4);
			// Places the buttons left to right in 33 px steps from (4,4). Five buttons land at x =
			// 4, 37, 70, 103 and 136, which fits the 169 px box.
			for (int n = 0; n < SingleLayoutPopup_buttons.Length; n++) {
				var c = SingleLayoutPopup_buttons[n];
				c.Location = b_pos;
				c.DoDraw();
				PopWindow.Controls.Add(c);
				b_pos.Offset(33, 0);
				c.MouseClick += Button_MouseClick;
				c.MouseEnter += local_Timer_Stop;
				c.MouseLeave += local_Timer_Start;
			}

			PopWindow.MouseEnter += local_Timer_Stop;
			PopWindow.MouseLeave += local_Timer_Start;


			// The arrow points up at an offset of half the menu button's width minus 5, so the
			// callout hangs under the button.
			var calloutWindow = CalloutHelper.GenNew(PopWindow,
				AppLayoutMenuButton.Width / 2 - 5,
				ArrowDirection.Up);

			SingleLayoutPopupWindow = calloutWindow;

			// Every close path works by setting Parent to null, which lets the ParentChanged
			// handler below do the shared cleanup in one place.
			local_Timer.Tick += (so, ea) => {
				calloutWindow.Parent = null;
			};
			calloutWindow.ParentChanged += (so, ea) => {
				if (calloutWindow.Parent == null) {
					// AllowFocus being true again is how the MouseUp handler knows the popup is
					// closed.
					AppLayoutMenuButton.AllowFocus = true;
					local_Timer.Stop();
				}
			};
			calloutWindow.LostFocus += (so, ea) => {
				calloutWindow.Parent = null;
			};
			calloutWindow.KeyDown += (so, ea) => {
				if (ea.KeyCode == Keys.Escape) {
					calloutWindow.Parent = null;
				}
			};


			// press_flg records that the hold timer fired during the current press, so the
			// following MouseUp does not also toggle the popup.
			bool press_flg = false;
			System.Windows.Forms.Timer pressTimer = new System.Windows.Forms.Timer();
			pressTimer.Enabled = false;
			pressTimer.Interval = 300;
			pressTimer.Tick += (so, ea) => {
				// Both branches use a split rate of 0.5; a layout other than Normal also resets
				// the horizontal rate to 0.46. The scope frames of both channel windows are then
				// set back to 180 px.
				if (_WindowLayout == layout_n.Normal) {
					_SplitterPosRate = 0.5;
				} else {
					_SplitterPosRate = 0.5;
					_SplitterPosRate_h = 0.46;
				}

				Splitter_PosRefresh();
				ChWindow_G2_3[0].ChScope_AF_Frame.Height = 180;
				ChWindow_G2_3[1].ChScope_AF_Frame.Height = 180;
				SetScope2D_Height(0, 1);
				SetScope2D_Height(1, 1);

				press_flg = true;
				pressTimer.Stop();
			};

			// pressTimer is stopped first, so a press released within 300 ms never triggers the
			// reset. While the popup is open (AllowFocus false), any button click closes it.
			// Otherwise only a left click opens it.
			AppLayoutMenuButton.MouseUp += (so,ea) => {
				if ((modelParam.radio != RadioType.FTDX10) && (modelParam.radio != RadioType.FT710))
				{
					return;
				}
				var b = so as Y6EnaButton;

				pressTimer.Stop();
				if (press_flg) {
					return;
				}
				

				if (b.AllowFocus == false) {
					calloutWindow.Parent = null;
				} else {
					if (ea.Button != MouseButtons.Left) {
						return;
					}

					Console.WriteLine("AppLayoutMenuButton_MouseUp");
					if (calloutWindow.Parent == null) {
						KamePanel t_Wnd = TopLevel_Ground.GetTopLevelLayer();

						Point xy_t_Wnd = t_Wnd.PointToScreen(Point.Empty);


						// Passing the negated screen origin of the top-level layer gives the
						// button's position relative to that layer. Example: with the layer at
						// screen (100,50) and the button at screen (300,80), xy_This is (200,30),
						// and the callout is placed at (195, 30 + button height).
						Point xy_This = b.PointToScreen(new Point(0 - xy_t_Wnd.X, 0 - xy_t_Wnd.Y));
						Size ologo_size = b.Size;

						this.Controls.Add(calloutWindow);
						calloutWindow.BringToFront();
						Global.ActivePopup = calloutWindow;
						calloutWindow.Location = new Point(xy_This.X - 5, xy_This.Y + ologo_size.Height);

						calloutWindow.Focus();
						// AllowFocus false marks the popup as open until ParentChanged resets it.
						b.AllowFocus = false;
						local_Timer.Stop();
					}
				}
			};
			AppLayoutMenuButton.MouseDown += (so,ea) => {
				if ((modelParam.radio != RadioType.FTDX10) && (modelParam.radio != RadioType.FT710))
				{
					return;
				}
				// Every press clears the long-press flag and starts the 300 ms hold timer.
				press_flg = false;
				pressTimer.Start();
			};
		}



		/// <summary>
		/// The session watch timer fires after _latencyLimitTime, and each HCHK then gets 3000 ms
		/// to be answered before loginTimeoutTimer_Tick runs. The Remote and Power buttons react to
		/// left clicks only.
		/// </summary>
		private void setup_Login() {
			_sessionWatchTimer.Interval = _latencyLimitTime;
			_sessionWatchTimer.Tick += sessionWatchTimer_Tick;

			_hchkTimer.Interval = 3000;
			_hchkTimer.Tick += loginTimeoutTimer_Tick;

			_CatDev.Select(RemoteShare.device_index_n.USB_CAT);

			_AudioDev.Select(RemoteShare.device_index_n.USB_AUDIO);

			_reportWindow = new ReportWindow("reportWindow");

			RemoteShare.Setup(VBX.App.Path, CAT_COUNT_MAX);
			AppToolButtons.Remote_Button.MouseClick += (so, ea) => { if (ea.Button == MouseButtons.Left) doRemote(); };
			AppToolButtons.Power_Button.MouseClick += (so, ea) => { if (ea.Button == MouseButtons.Left) doPower(); };
		}

		/// <summary>
		/// Returns the first address DNS resolves for the name, or null after logging the exception
		/// if resolution throws. If the lookup returns no addresses, PeerHost is returned instead.
		/// doRemote treats null as a bad remote address.
		/// </summary>
		private string GetHostaddr(string hostName) {
			_yLog.WriteLineLev(0, "HostName: {0}", hostName);
			try {
				IPAddress[] hostAddresses = Dns.GetHostAddresses(hostName);
				// The loop returns on its first element, so only the first resolved address is
				// ever used.
				for (int n = 0; n < hostAddresses.Length; n++) {
					Console.WriteLine(hostAddresses[n].ToString());
					return (hostAddresses[n].ToString());
				}
			} catch (Exception ex) {
				_yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, ex.Message);
				return (null);
			}
			return (PeerHost);
		}

		/// <summary>
		/// While not connected, the power button starts a login instead; once connected, it toggles
		/// power with the ASCII CAT commands queued on the write worker.
		/// </summary>
		private void doPower() {
			if (!_RemoteRunning) {
				Console.WriteLine("POWER:doRemote");
				doRemote();
				return;
			}
			byte[] bstr;

			if (_PowerOn == true) {
				Console.WriteLine("POWER:OFF");
				// Power off updates the flag and button, mutes audio and greys out both channel
				// windows and the sub frequency window. The update timer is not stopped here; a
				// request flag is set for it instead.
				bstr = Encoding.ASCII.GetBytes("PS0;");
				_catWriteParam.Request(bstr);
				_PowerOn = false;

				AppToolButtons.Power_Button.ON = _PowerOn;

				Audio_MutePlay();
				if (updateTimer.Enabled) {
					_TimerStopRequest = true; // call send thread ok now
				}
				ChWindow_G2_3[0].ChOpeWindow_G1.SetSmokeRX(true);
				ChWindow_G2_3[1].ChOpeWindow_G1.SetSmokeRX(true);
				_SubFreqWindow.SetSmoke(true, false);
			} else {
				Console.WriteLine("POWER:ON");
				// Power on sends the command twice, 300 ms apart, then blocks the calling thread
				// for 3 s before marking the radio as on. It then restarts the timers and queues
				// the same initial CAT sequence that a successful login sends.
				bstr = Encoding.ASCII.GetBytes("PS1;");
				_catWriteParam.Request(bstr);
				Thread.Sleep(300);
				_catWriteParam.Request(bstr);
				//
				Thread.Sleep(3000);

				_PowerOn = true;
				AppToolButtons.Power_Button.ON = _PowerOn;
				//
				Audio_MuteOff(0);
				//
				updateTimer.Start();
				FpsTimer.Start();
				//
				_catWriteParam.Request(CatData.AutoInfomation(1));
				_catWriteParam.Request(CatData.ZeroData());
				FirstCat = CreateCatDataReadAll();
				FirstCat.CatSendStep(_catWriteParam, 5);
			}
		}

		/// <summary>
		/// Toggles the connection. Each call first clears all alerts and resets the heartbeat
		/// timeout count.
		/// </summary>
		private void doRemote() {
			_AlertInfo.ClearAll();
			_loginTimeoutCount = 0;

			if (!_RemoteRunning) {
				var HostName = Global.theConnectionSetup.RemoteAddress;
				var User = Global.theConnectionSetup.User;
				var Password = Global.theConnectionSetup.Password;

				var ControlPort = Global.theConnectionSetup.ControlPort;
				var CATPort = Global.theConnectionSetup.CATPort;
				var AudioPort = Global.theConnectionSetup.AudioPort;
				var ScopePort = Global.theConnectionSetup.ScopePort;
				var connSetup = Global.theConnectionSetup;

				// If the host, user or password is missing or blank, the connection setup dialog
				// opens and no login is tried.
				if ((HostName == null) || (HostName.Trim() == string.Empty) ||
						(User == null) || (User.Trim() == string.Empty) ||
						(Password == null) || (Password.Trim() == string.Empty)) {
					OpenConnectionSetup();
					return;
				}
				//
				if (ModifierKeys == Keys.Shift) {
					string tHostname = Global.theIniFile.GetPrivateProfileString("Debug", "host2", null);
					if (tHostname != null) {
						HostName = tHostname;
					}
				}
				//
				_playbackLatency = connSetup.AudioSendBufSize * 10;
				_AppDesiredLatency = connSetup.AudioRecvBufSize;

				// Quality 0 is linear 16 kHz, 1 is linear 8 kHz, 2 is u-law 16 kHz and 3 is u-law
				// 8 kHz. Any other value leaves the previous settings in place.
				switch (connSetup.AudioQuality) {
					case 0: is_ulaw = false; _sampleRate = 16000; break;
					case 1: is_ulaw = false; _sampleRate = 8000; break; // low quality
					case 2: is_ulaw = true; _sampleRate = 16000; break;
					case 3: is_ulaw = true; _sampleRate = 8000; break;
				}
				// A RESEND_MODE of 1, the default when the key is absent, makes every audio frame
				// go out twice.
				RESEND_MODE = (byte)Global.theIniFile.GetPrivateProfileInt("Debug", "RESEND_MODE", 1);
				//	
				_yLog = new YLogClass();
				_yDetailLog = new YLogClass();
				try {
					Console.WriteLine("[Login]");
					Console.WriteLine(" Host = {0}", HostName);
					Console.WriteLine(" User = {0}", User);
					Console.WriteLine(" Password = {0}", "***");
					Console.WriteLine(" Control Port = {0}", ControlPort);
					Console.WriteLine(" CAT Port = {0}", CATPort);
					Console.WriteLine(" Audio Port = {0}", AudioPort);
					Console.WriteLine(" Scope Port = {0}", ScopePort);

					Boolean login_cancel = false;
					Boolean first_ret = true;

					// An unresolved host skips doLogin and goes straight to the failure report.
					var ipaddr = GetHostaddr(HostName);
					if (ipaddr == null) {
						_yDetailLog.WriteLine("Check entered Remote Address: {0}", HostName);
						first_ret = false;
					}

					if (first_ret) {
						first_ret = doLogin(ipaddr, User, Password, ControlPort, CATPort, AudioPort, ScopePort, ref login_cancel);
						ResetTxw();
					}

					if (first_ret) {
						_yLog.WriteLineLevStat(0, YLOG_STATUS.OK, "LOGIN OK");

						_RemoteRunning = true;
						_PowerOn = true;
						AppToolButtons.Power_Button.ON = _PowerOn;
						AppToolButtons.Remote_Button.ON = true;
						AppToolButtons.Remote_Button.DoDraw();

						// Setting the wake-up events lets the CAT worker threads start pumping the
						// requests queued below.
						_catReadParam.wup_event.Set();
						_catWriteParam.wup_event.Set();
						updateTimer.Start();
						FpsTimer.Start();

						// Initialize transceiver
						_catWriteParam.Request(CatData.AutoInfomation(1));
						_catWriteParam.Request(CatData.ZeroData());
						//
						FirstCat = CreateCatDataReadAll();

						// A 200 ms pause separates the auto-information and zero-data requests
						// from the stepped read-all sequence.
						System.Threading.Thread.Sleep(200);
						FirstCat.CatSendStep(_catWriteParam, 5);

						MeterPolling(true);
						if ((modelParam.radio == RadioType.FTDX10) || (modelParam.radio == RadioType.FT710)) {
							chParam[0].rx_mute = false;
							UpdateRxMuteState(0, true);
						}

					} else {
						// The report appears only when the user did not cancel the login. It
						// combines the timed log and the detail log in a 600x300 dialog under the
						// Remote button. Detaching _reportWindow before the using block disposes
						// the form keeps the control from being disposed with it, so the next
						// failure can reuse it.
						if (login_cancel == false) {
							_reportWindow.TitleLabel.Text = "NETWORK ERROR";
							_reportWindow.MessageTextBox.Text = _yLog.GetTimeLines() + _yDetailLog.GetLines();
							_reportWindow.Dock = DockStyle.Fill;
							using (var f = new frmReport()) {
								f.Text = "NETWORK ERROR";
								 f.Controls.Add(_reportWindow);
								f.ShowInTaskbar = false;
								f.StartPosition = FormStartPosition.Manual;
								var window = ButtonStore.GetAppToolButtons().Remote_Button;
								var pos = window.PointToScreen(new Point(0, 0));
								pos.Y += window.Height;
								f.Location = pos;
								f.Size = new System.Drawing.Size(600, 300);
								_reportWindow.MessageTextBox.SelectionStart = 0;
								_reportWindow.MessageTextBox.SelectionLength = 0;
								f.ShowDialog();
								_reportWindow.Parent = null;
							}
						}
					}
				} finally {
					// The finally block writes the log to the console even when the login path
					// throws.
					_yLog.ConsolePut();
				}
			} else {
				// doLogout uses the control path handle, which closeSession then releases, so the
				// logout has to be sent first.
				_RemoteRunning = false;
				_PowerOn = false;
				AppToolButtons.Power_Button.ON = _PowerOn;
				MeterPolling(false);
				doLogout();
				closeSession();
				AppToolButtons.Remote_Button.ON = false;
				AppToolButtons.Remote_Button.DoDraw();
				ScopeStop();

				ChWindow_G2_3[0].ChOpeWindow_G1.SetSmokeRX(true);
				ChWindow_G2_3[1].ChOpeWindow_G1.SetSmokeRX(true);
				_SubFreqWindow.SetSmoke(true, false);

				// Clearing FirstCat makes the next login build a fresh read-all sequence.
				FirstCat = null;

			}
		}

		/// <summary>
		/// Sends a logout for the current session id only when the control path exists and has a
		/// non-zero handle; the result is not checked.
		/// </summary>
		private void doLogout() {
			if ((_control_path != null) && (_control_path.Handle != IntPtr.Zero)) {
				int result;
				uint lockOption = 0;
				result = RemoteShare.SendLogout(_control_path.Handle, _session.sid, lockOption);

				// issue logout on _session.sid
			}
		}

		/// <summary>
		/// Stops both heartbeat timers, releases the control path and signals the die events of the
		/// CAT, audio and scope threads. The events are null-checked because each is created only
		/// after its thread starts.
		/// </summary>
		private void closeSession() {
			_sessionWatchTimer.Stop();
			_hchkTimer.Stop();

			if (_control_path != null) {
				_control_path.Release();
			}
			if (CatSession_die != null) {
				CatSession_die.Set();
			}
			if (AudioSession_die != null) {
				AudioSession_die.Set();
			}
			if (ScopeSession_die != null) {
				ScopeSession_die.Set();
			}
		}

		private void startSessionWatch() {
			_sessionWatchTimer.Start();
			_control_path.AsyncSock.DataArrivalEvent += asyncSock_DataArrivalEvent;
		}

		/// <summary>
		/// The watch timer is one-shot: it stops itself, sends an HCHK and starts the 3 s answer
		/// timer. An answer handled in asyncSock_DataArrivalEvent restarts this cycle.
		/// </summary>
		private void sessionWatchTimer_Tick(object sender, EventArgs e) {
			_sessionWatchTimer.Stop();
			if (_control_path.Handle != IntPtr.Zero) {
				RemoteShare.SendHchk(_control_path.Handle, _session.sid, 0);
				_hchkTimer.Start();
			}
		}

		private void asyncSock_DataArrivalEvent() {
			// Reads and validates up to 256 bytes. When Debug_D0 is set, everything received is
			// dropped, so answers never reset the timeout count.
			byte[] buff = new byte[256];
			int code = RemoteShare.RecvFrameValidation(_control_path.Handle, buff, 256);
			if (Debug_D0)
				return;

			if (code == (int)RemoteShare.CTRL_CODE.HCHK_ANSWER) {
				// if got the vaild data on session
				_loginTimeoutCount = 0;
				_hchkTimer.Stop();
				_sessionWatchTimer.Start();
				AlertSetSafe(AlertID.ControlPort, false);
			}
		}

		/// <summary>
		/// Each 3 s without an answer raises the count and resends the HCHK. The 10th consecutive
		/// timeout sets the control-port alert and closes the session. An answer or a new doRemote
		/// resets the count.
		/// </summary>
		private void loginTimeoutTimer_Tick(object sender, EventArgs e) {
			Console.WriteLine("HCHK Timeout");
			_hchkTimer.Stop();
			if (_control_path.Handle != IntPtr.Zero) {
				_loginTimeoutCount++;
				if (_loginTimeoutCount < 10) {
					Console.WriteLine("HCHK Send");
					RemoteShare.SendHchk(_control_path.Handle, _session.sid, 0);
					_hchkTimer.Start();
				} else {
					AlertSetSafe(AlertID.ControlPort, true);
					Console.WriteLine("Close Seesion");
					closeSession();
				}
			}
		}

		/// <summary>
		/// The path's asynchronous reader is stopped before the dedicated CAT session thread is
		/// started.
		/// </summary>
		private void catSessionThread_Start() {
			_usbcat_path.AsyncSock.AsyncClose();
			Thread l_CatAmpSessionThread = new Thread(new ThreadStart(catSessionThread));
			l_CatAmpSessionThread.Name = "CAT Session";
			l_CatAmpSessionThread.Start();
		}

		/// <summary>
		/// Sleeps on the wake-up event and exits once terminate is set. After each wake it drains
		/// every queued request until PumpRequest returns null. Requests are sent only while
		/// running with a live CAT handle; otherwise they are drained without sending. Each request
		/// goes out twice with the same sequence number, which wraps from 65535 to 0, followed by a
		/// 10 ms pause.
		/// </summary>
		[HandleProcessCorruptedStateExceptions]
		private void thread_waitCatWrite(object arg) {
			try {
				UInt16 seq = 0;
				while (true) {
					_catWriteParam.wup_event.WaitOne();
					if (_catWriteParam.terminate)
						return;

					while (true) {
						byte[] rb = _catWriteParam.PumpRequest();
						if (rb == null) {
							break;
						}

						if (_RemoteRunning) {
							if (_usbcat_path != null) {
								if (_usbcat_path.Handle != IntPtr.Zero) {
									seq++;
									int result = RemoteShare.SendCatWrite(_usbcat_path.Handle, _session.sid, _CatDev.Dev, rb, rb.Length, seq, 0);
									if (result == 0) {
										_UsbCatSendCount++;
									}

									result = RemoteShare.SendCatWrite(_usbcat_path.Handle, _session.sid, _CatDev.Dev, rb, rb.Length, seq, 0);
									if (result == 0) {
										_UsbCatSendCount++;
									}

									System.Threading.Thread.Sleep(10);
								}
							}
						}
					}
				}
			} catch (Exception ex) {
				Program.LogAndExit(ex);
			}
		}




		/* ------------------------------------------- */
		/* SEGMENT ID=8 *****  Control Audio  ********* */
		/* ------------------------------------------- */

		[HandleProcessCorruptedStateExceptions]
		unsafe private void myRecorder_DataAvailable(object sender, WaveInEventArgs e) {
			// Scales the 16-bit samples in place by the record volume, or by the preset TX volume
			// (0 when muted) if presets are in use. For example, at a volume of 0.5 a sample of
			// 1000 becomes 500. It then sends the frame, twice with the same _seqNo when
			// RESEND_MODE is 1.
			try {
				if ((_usbaudio_path == null)) { return; }
				if (_usbaudio_path.Handle == IntPtr.Zero) { return; }

				// Dividing by 2 treats the buffer as 16-bit samples; an odd trailing byte is left
				// unscaled.
				var recordCount = e.BytesRecorded / 2;
				var vol = Rec_Volume;
				if (_UsePreSetting) {
					vol = _AudioParam.TxVolume.Volume;
					if (_AudioParam.TxVolume.Mute) {
						vol = 0f;
					}
				}
				fixed (byte* buff_p = e.Buffer) {
					short* buff_s = (short*)buff_p;
					for (int n = 0; n < recordCount; n++) {
						buff_s[n] = (short)(buff_s[n] * vol);
					}
				}

				RemoteShare.SendAudioWave(_usbaudio_path.Handle, _session.sid, _AudioDev.Dev, _seqNo, (uint)_sampleRate, (byte)_channels, RESEND_MODE, (ushort)_playbackLatency, (ushort)_recordLatency, e.Buffer, (ushort)e.BytesRecorded, is_ulaw);
				if (RESEND_MODE == 1) {
					RemoteShare.SendAudioWave(_usbaudio_path.Handle, _session.sid, _AudioDev.Dev, _seqNo, (uint)_sampleRate, (byte)_channels, RESEND_MODE, (ushort)_playbackLatency, (ushort)_recordLatency, e.Buffer, (ushort)e.BytesRecorded, is_ulaw);
				}

				_seqNo++;
				_AudioSendCount++;
			} catch (Exception ex) {
				Program.LogAndExit(ex);
			}
		}

		/// <summary>
		/// Pushes one 640-byte all-zero frame (320 silent samples) through the normal send path.
		/// </summary>
		private void AudioCodecSend() {
			WaveInEventArgs l_withEventField_e = new WaveInEventArgs(new byte[640], 640);
			myRecorder_DataAvailable(null, l_withEventField_e);
		}

		/// <summary>
		/// Does nothing without an output device. It first sends an empty frame to announce the
		/// format, then sets up capture, sends one silent frame and records only if an input device
		/// exists. It then prepares playback, drains stale socket data, hands reception to the
		/// audio session thread and starts playing.
		/// </summary>
		private void audioSessionThread_Start() {
			if (WaveOut.DeviceCount == 0) {
				return;
			}

			_PreStop = false;
			PlayStatistics temp = new PlayStatistics();
			_PlayStatistics = temp;


			Int32 recordBufferMilliseconds = 10;

			next_recv_seq = 0;

			RemoteShare.SendAudioWave(_usbaudio_path.Handle, _session.sid, _AudioDev.Dev, _seqNo, (uint)_sampleRate, (byte)_channels, RESEND_MODE, (ushort)_playbackLatency, (ushort)_recordLatency, null, 0, is_ulaw);
			if (RESEND_MODE == 1) {
				RemoteShare.SendAudioWave(_usbaudio_path.Handle, _session.sid, _AudioDev.Dev, _seqNo, (uint)_sampleRate, (byte)_channels, RESEND_MODE, (ushort)_playbackLatency, (ushort)_recordLatency, null, 0, is_ulaw);
			}
			_seqNo++;

			_myWaveFormat = new WaveFormat(_sampleRate, _bitsPerSample, _channels);

			// Example: at 16 kHz, 16-bit mono (32000 bytes per second), a 100 ms limit is 3200
			// bytes.
			_latencyLimitBytes = _myWaveFormat.ConvertLatencyToByteSize(_latencyLimitTime);
			Console.WriteLine("_latencyLimitBytes={0}", _latencyLimitBytes);

			myRecorder = new WaveInEvent();
			myRecorder.WaveFormat = _myWaveFormat;
			myRecorder.BufferMilliseconds = recordBufferMilliseconds;
			myRecorder.DataAvailable += myRecorder_DataAvailable;
			// The recorder disposes itself once recording stops.
			myRecorder.RecordingStopped += (s, a) => {
				myRecorder.Dispose();
			};
			AudioCodecSend();
			if (WaveInEvent.DeviceCount != 0) {
				myRecorder.StartRecording();
			}

			_playBuffer = new BufferedWaveProvider(_myWaveFormat);
			// When the playback buffer is full, incoming audio is discarded instead of raising an
			// error.
			_playBuffer.DiscardOnBufferOverflow = true;

			myPlayer = new WaveOutEvent();
			myPlayer.DesiredLatency = _AppDesiredLatency;
			myPlayer.Init(_playBuffer);


			_shareRecvStream = new System.IO.MemoryStream(2048);

			byte[] voice2 = new byte[4];
			// Reads 4-byte chunks until RecvRaw returns a negative value, so bytes left over from
			// before start-up do not reach the session thread.
			while (true) {
				int n = RemoteShare.RecvRaw(_usbaudio_path.Handle, voice2, voice2.Length);
				if (n < 0)
					break;
				Console.WriteLine("RecvRaw={0}", n);
			}
			_usbaudio_path.AsyncSock.AsyncClose();
			Thread l_AudioSessionThread = new Thread(new ThreadStart(audioSessionThread));
			l_AudioSessionThread.Name = "Audio Session";
			l_AudioSessionThread.Start();

			Console.WriteLine("DesiredLatency={0}", myPlayer.DesiredLatency);
			UseTxMoni = false;
			myPlayer.Play();
			myPlayer.PlaybackStopped += myPlayer_PlaybackStopped;
		}



		private void scopeSessionThread_Start() {
			_dinspi_path.AsyncSock.AsyncClose();
			Thread l_ScopeSessionThread = new Thread(new ThreadStart(scopeSessionThread));
			l_ScopeSessionThread.Name = "Scope Session";
			l_ScopeSessionThread.Start();
		}

		[HandleProcessCorruptedStateExceptions]
		private void scopeSessionThread() {
			Console.WriteLine("scopeSessionThread begin");
			try {
				MultiEvent multiEvent;
				int packetLength;
				uint sendCount = _ScopeSendCount;
				int packetRecvCount = _ScopePacketRecvCount;
				int dataRecvCount = _ScopeDataRecvCount;
				int saveCount = 0;
				// The buffer is 16640 bytes, the same size as the login buffer, and is passed to
				// RecvFrameValidation as the limit.
				byte[] buff = new byte[16640];
				IntPtr pHandle;

				multiEvent = new MultiEvent();

				{
					ScopeSession_die = new EventFD();
					ScopeSession_die.Create();
				}

				pHandle = _dinspi_path.Handle;
				SockFD S_sockfd = new SockFD(_dinspi_path.Sock);
				S_sockfd.Create(1);
				TimerFD hchktimerfd;
				hchktimerfd = new TimerFD(_latencyLimitTime);

				multiEvent.Add(ScopeSession_die);
				multiEvent.Add(S_sockfd);
				multiEvent.Add(hchktimerfd);

				hchktimerfd.StartOnce();

				while (true) {
					FDBase e;
					e = multiEvent.Wait();
					// A null result from the wait is treated as spurious and the thread simply
					// waits again.
					if (e == null) {
						continue;
					}
					if (e.evobj == ScopeSession_die.evobj) {
						multiEvent.Release();
						return;
					} else if (e.evobj == hchktimerfd.evobj) {
						if (sendCount == _ScopeSendCount) { // fail send
							if (Debug_F1)
								Console.WriteLine("SCOPE HCHK Send");
							RemoteShare.SendHchk(pHandle, _session.sid, (int)RemoteShare.SCOPE_CODE.HCHK);
						}
						sendCount = _ScopeSendCount;
						hchktimerfd.StartOnce();

						if (packetRecvCount == _ScopePacketRecvCount) { // alert!
							AlertSetSafe(AlertID.ScopePort, true);
							AlertSetSafe(AlertID.ScopeData, false);
						} else { // cation:packet revc 
							AlertSetSafe(AlertID.ScopePort, false);
							if (dataRecvCount == _ScopeDataRecvCount) { // alert
								if (_PowerOn) {
									AlertSetSafe(AlertID.ScopeData, true);
								} else {
									AlertSetSafe(AlertID.ScopeData, false);
								}

							} else {
								AlertSetSafe(AlertID.ScopeData, false);
							}
						}
						packetRecvCount = _ScopePacketRecvCount;
						dataRecvCount = _ScopeDataRecvCount;
					} else if (e.evobj == S_sockfd.evobj) {
						_ScopePacketRecvCount++;
						// The validation result is compared with protocol codes: PK_DATA frames
						// are counted and saved, and HCHK answers are only logged. With Debug_D3
						// set, the packet count is rolled back and the frame is dropped.
						packetLength = RemoteShare.RecvFrameValidation(pHandle, buff, 16640);
						if (Debug_D3) {
							_ScopePacketRecvCount--;
							continue;
						}
						if (packetLength == (int)RemoteShare.SCOPE_CODE.PK_DATA) {
							_ScopeDataRecvCount++;
							RemoteShare.ScopeSave(buff);
							saveCount++;
						} else if (packetLength == (int)RemoteShare.SCOPE_CODE.HCHK_ANSWER) {
							if (Debug_F1)
								Console.WriteLine("SCOPE HCHK Ans");
						}

					}
				}
			} catch (Exception e) {
				Program.LogAndExit(e);
			}
			Console.WriteLine("SCOPE thread Terminate");
		}

		/// <summary>
		/// Collects the login inputs in __df and opens all four session paths. If any handle is
		/// zero, the login fails at once and the network adapters are reported. The CAT rate list
		/// depends on the model. The work itself runs from the Shown handler of an invisible modal
		/// form, and the result is read from df.done_success after the form closes.
		/// </summary>
		private bool doLogin(string addr, string user, string pass, int control_port, int cat_port, int audio_port, int scope_port, ref bool login_cancel) {
			var df = new __df();
			df.acr = this;
			df.user = user;
			df.pass = pass;
			df.addr = addr;
			df.control_port = control_port;
			df.cat_port = cat_port;
			df.audio_port = audio_port;
			df.scope_port = scope_port;
			df.buff = new byte[16640];
			df.done_success = false;
			df.was_login = false;

			_control_path = new SessionPath(df.addr, df.control_port);
			_usbcat_path = new SessionPath(df.addr, df.cat_port);
			_usbaudio_path = new SessionPath(df.addr, df.audio_port);
			_dinspi_path = new SessionPath(df.addr, df.scope_port);

			df.theAsync_control = new Shared<VSockAsync>(_control_path.AsyncSock);
			df.theAsync_usbcat = new Shared<VSockAsync>(_usbcat_path.AsyncSock);
			df.theAsync_usbaudio = new Shared<VSockAsync>(_usbaudio_path.AsyncSock);
			df.theAsync_dinspi = new Shared<VSockAsync>(_dinspi_path.AsyncSock);

			var loginDone_success = new Action(df.loginDone_success);
			var loginDone_fail = new Action(df.loginDone_fail);

			if (_control_path.Handle == IntPtr.Zero ||
					_usbcat_path.Handle == IntPtr.Zero ||
					_usbaudio_path.Handle == IntPtr.Zero ||
					_dinspi_path.Handle == IntPtr.Zero) {
				loginDone_fail();
				_yLog.WriteLineLevStat(0, YLOG_STATUS.INFO, "CONNECTION FAILED");
				_yDetailLog.WriteLine("");
				_yDetailLog.WriteLine("Check your PC's Network Settings");
				NetworkAdapterReport();

				return false;
			}

			df.cat_rate_list = _CatRateList;
			if (modelParam.radio == RadioType.FT710)
			{
				df.cat_rate_list = _CatRateListv2;
			}
			var cf = new __cf();
			cf.df = df;
			cf.working_form = new frmWorking();
			try {
				var s = new __sf();
				s.cf = cf;
				s.wait = new WaitCancel(cf.working_form.btnCancel);
				cf.working_form.Shown += s.Working_Form_Shown;
				// The working form is fully transparent and borderless, placed just below the
				// Remote button; its cancel button feeds WaitCancel.
				cf.working_form.Opacity = 0;
				cf.working_form.ShowInTaskbar = false;
				cf.working_form.FormBorderStyle = FormBorderStyle.None;
				cf.working_form.StartPosition = FormStartPosition.Manual;
				var window = ButtonStore.GetAppToolButtons().Remote_Button;
				var pos = window.PointToScreen(new Point(0, 0));
				pos.Y += window.Height;
				cf.working_form.Location = pos;
				cf.working_form.ShowDialog();

				login_cancel = s.wait.UserCancelled;
				s.wait.Dispose();
			} finally {
				if (cf.working_form != null) { ((IDisposable)cf.working_form).Dispose(); }
			}

			if (df.done_success == true) {
				Console.WriteLine("SESSION OK");
				loginDone_success();
				return true;
			} else {
				Console.WriteLine("SESSION NG");
				loginDone_fail();
				return false;
			}
		}

		/// <summary>
		/// Sends one ping and logs the address, buffer size, round-trip time and TTL on success, or
		/// the status otherwise.
		/// </summary>
		private bool do_ping(string host) {
			using (var p = new Ping()) {
				PingReply reply;
				reply = p.Send(host);
				if (reply.Status == IPStatus.Success) {
					_yLog.WriteLine("Ping Reply from {0}:bytes={1} time={2}ms TTL={3}",
						reply.Address, reply.Buffer.Length, reply.RoundtripTime, reply.Options.Ttl);
					return true;
				} else {
					_yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "Ping Status: {0}", reply.Status);
					return false;
				}
			}
		}

		/// <summary>
		/// Queries WMI for all network adapters and skips any with no connection name. For each
		/// remaining adapter it logs the name, enabled state, MAC address and description, printing
		/// "null" for missing values, and writes the detailed configuration reports keyed by GUID
		/// and interface index.
		/// </summary>
		private void NetworkAdapterReport() {
			string query = ("SELECT * FROM Win32_NetworkAdapter");
			ManagementObjectSearcher searcher = new ManagementObjectSearcher(query);
			ManagementObjectCollection adapters = searcher.Get();

			foreach (ManagementObject adapter in adapters) {
				// Get the Network Interface Name
				string networkinterfacename = ((string)adapter["NetConnectionID"]);
				if (networkinterfacename == null) {
					continue;
				}
				_yDetailLog.WriteLine("");
				_yDetailLog.WriteLine("{0}: {1}", "Interface", adapter["NetConnectionID"] ?? "null");

				object index = adapter["InterfaceIndex"];
				object guid = adapter["GUID"];
				object enabled = adapter["NetEnabled"];
				object macaddr = adapter["MACAddress"];
				object desc = adapter["Description"];

				network_config_report(guid.ToString());

				_yDetailLog.WriteLine("  Net Enabled: {0}", enabled ?? "null");
				// Passes a WQL condition such as "InterfaceIndex = 12" to select the matching
				// adapter configuration.
				Win32_NetworkAdapterConfiguration("InterfaceIndex = " + index);
				_yDetailLog.WriteLine("  MAC Address: {0}", macaddr ?? "null");
				_yDetailLog.WriteLine("  Description: {0}", desc ?? "null");
			}
		}
	}
}
