/*
 * Handles the main window's received-audio playback, network alert indicator and per-channel scope
 * center button, plus the Win32 message and hit-test constants the window uses. setup_Audio reads
 * audio settings and builds the volume table. Received audio collects in _shareRecvStream, and
 * playRecvBufferdData drains it, scales each 16-bit stereo frame by the current channel volumes
 * and feeds the NAudio playback buffer while keeping latency bounded. Alert flags in _AlertInfo
 * are set through AlertSetSafe, shown by the blink-timer tick and listed in a popup on click. The
 * center button sends the chosen mode to the radio, and the button image changes only when
 * SetCenter_Local applies the radio's answer.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Management;
using NAudio.Wave;
using StoppedEventArgs = NAudio.Wave.StoppedEventArgs;
using System.Runtime.CompilerServices;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Microsoft.Win32;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
		private const int SEND_INTERVAL = 10;
		/// <summary>
		/// Linear playback gain taken from a dB setting as 10^(dB/20). For example, a setting of 0
		/// gives 1.0 and 6 gives about 2.0.
		/// </summary>
		private double _AmpGain = 0;
		/// <summary>
		/// When true, playRecvBufferdData stops the player the next time it finds the playback
		/// buffer empty, then clears this flag.
		/// </summary>
		private bool _PreStop = false;

		private WaveFormat _myWaveFormat;
		private WaveOutEvent myPlayer;
		private BufferedWaveProvider _playBuffer;
		private const int _latencyLimitTime = 1000;
		/// <summary>
		/// Byte threshold that playRecvBufferdData compares against BufferedBytes. Anything above
		/// it clears the whole playback buffer.
		/// </summary>
		private int _latencyLimitBytes;

		private WaveInEvent myRecorder;
		private WaveStream fileReader;

		/// <summary>
		/// Set to the delay_recv argument by Audio_MuteOff when unmuting.
		/// </summary>
		public int _recvIgnore;

		/// <summary>
		/// Accumulates raw received audio until playRecvBufferdData copies it out and resets its
		/// length to zero.
		/// </summary>
		private MemoryStream _shareRecvStream;
		private PlayStatistics _PlayStatistics;

		/// <summary>
		/// Table of float volumes indexed by a gain step. setup_Audio reads index 100, so the table
		/// holds at least 101 entries.
		/// </summary>
		private double[] _volumeList;

		public Action<int, Control> ShowChTuningPopup;
		public Action<int, Control, Point> ShowChTuningPopupForScope;
		public Action<int> CloseChTuningPopup;
		private bool _ChTuningPopup_isDrugging;
		private Point _ChTuningPopup_startMouseOffset;
		private int currentCh;
		public Action<APaintCtrl, int> ShowFixStartFreqNumericKeyBoardPopupLongPress;
		public Action<APaintCtrl, int> ShowFreqNumericKeyBoardPopup;
		private AH068H_MemCatData _MemCatData;
		private byte[] _sending_MemCatDataBin;
		private MemoryChListWindow memchListWindow;
		private frmMemoryChList memchListFrm;
		private MemoryChListView memchListView;
		private MemChShareStyle memchShareStyle;
		private GettingDataDialog gettingDlg;
		private SendingDataDialog sendingDlg;
		private bool isGettingMemoryChannelData;
		private bool isSendingMemoryChannelData;
		private frmForbiddenUserClose frmGetData;
		private WellavioFrame layout_box_GetData;
		private PopupBox popupLastGotData;
		private WellavioFrame layout_box_LastGotData;
		private frmForbiddenUserClose frmGettingData;
		private WellavioFrame layout_box_GettingData;
		private int iGettingDataPrgValue;
		private frmForbiddenUserClose frmSendData;
		private WellavioFrame layout_box_SendData;
		private PopupBox popupLastSentData;
		private WellavioFrame layout_box_LastSentData;
		private frmForbiddenUserClose frmSendingData;
		private WellavioFrame layout_box_SendingData;
		private int iSendingDataPrgValue;
		private frmForbiddenUserClose frmAllMemoryClear;
		private WellavioFrame layout_box_AllMemoryClear;
		private QmbListWindow QmbListPopup;
		public Action<int, Control> ShowQmbListPopup;
		public Action CloseQmbListPopup;
		public Action<QmbDataItem> AddQmbListItem;
		private bool _QmbList_isDrugging;
		private Point _QmbList_startMouseOffset;
		private WellavioPanel qmbSelectPopup_title;
		private WellavioLabelFixPitch qmbSelectPopup_Val;
		private WellavioBasicBox qmbCalloutWindow;
		private System.Windows.Forms.Timer qmbPopup_Timer;
		private Action<int, bool> ChangeQmbFocusAllow;
		private int _SplitFreq;
		private SubFreqWindow _SubFreqWindow;
		private bool _SyncOn;
		private WellavioPanel tunepopup_title;
		private System.Windows.Forms.Timer tunepopup_timer;
		private WellavioBasicBox TunePopup_calloutWindow;
		private bool _is_txw_action;
		private Form ver_form;
		private VersionWindow ver_panel;
		private bool _Version_isDrugging;
		private Point _Version_startMouseOffset;
		private bool needSwap;
		private BandDataItem RestoreBandItem;
		private const int SCOPE_WIDTH_MIN_SIZE = 579;
		private const int SCOPE_FOOTER_NARROW_WIDTH = 700;
		private const int OPE_HEIGHT_MAX_SIZE = 389;
		private int _PanelLayout;
		private WindowLayout _WindowLayout;
		private OpeLayout _OpeLayout;
		private bool _MonoLayout;
		private bool _SingleLayout;
		private int _LayoutPrimaryCh;
		private int _MonoCh;
		private WellavioPanelNoDraw UpSideWindow;
		private WellavioPanelNoDraw DownSideWindow;
		private WellavioFrame H1_Splitter;
		private WellavioFrame H1b_Splitter;
		private WellavioPanelNoDraw LeftSideWindow;
		private WellavioPanelNoDraw RightSideWindow;
		private WellavioFrame V1_Splitter;
		private WellavioFrame V1b_Splitter;
		private WellavioFrame V1_H_Splitter;
		private WellavioFrame V1b_H_Splitter;
		private const int SPLITTER_CORE = 3;
		private const int SPLITTER_MARGIN = 1;
		private bool _splitter_on_moving;
		private int _splitter_mouse_offset;
		private const bool MEMCH_TEST = false;
		private const bool MEMCH_BINSAVE = false;
		private MenuStrip menu0_ground;
		private ToolStripMenuItem menu1_File;
		private ToolStripMenuItem menu1_3_Exit;
		private ToolStripMenuItem menu2_Setup;
		private ToolStripMenuItem menu2_1_ConnectionSetup;
		private ToolStripMenuItem menu2_2_AudioSetup;
		private ToolStripMenuItem menu3_Help;
		private ToolStripMenuItem menu3_1_ImJp;
		private ToolStripMenuItem menu3_2_OmJp;
		private ToolStripMenuItem menu3_3_ImEn;
		private ToolStripMenuItem menu3_4_OmEn;
		private ToolStripMenuItem menu3_5_About;
		private ToolStripMenuItem[] menu3_Debug;
		private AH068H_MemUserData testMemUserData;
		private frmAudioSetup _frmAudioSetup;
		private AudioSetupWindow _AudioSetupWindow;
		private bool _UsePreSetting;
		private bool _UseTxMoni;
		public Action<int, Control> ShowBandPopup;
		public Action<int> CloseBandPopup;
		private bool _Blink_500ms;
		private bool _Blink_1sec;
		private bool _Blink_300ms;
		private bool IsHold;
		private const int DEF_CONT_LEVEL_VAL = -15;
		private const int DEF_CONT_WIDTH_VAL = 10;
		private const int DEF_DNR_LEVEL_VAL = 1;
		private Action<int> BandPopupClosedByLostFocus;
		private Action<int> ChTuningPopupClosedByLostFocus;
		private const int DEF_TONE_FREQ_VAL = 0;
		private const int DEF_AESS_VAL = 0;
		private Action<int> CloseFuncPopup;
		private System.Windows.Forms.Timer _LayoutFinishTimer;
		private WellavioBasicBox LayoutPopupWindow;
		private WellavioBasicBox SingleLayoutPopupWindow;
		private const bool LOGIN_DATA = true;
		private uint sleep_flg;
		private const bool GHOST = true;
		private bool is_ulaw;
		private const bool CAT_NEGO = true;
		private const int CAT_NEGO_TIMER = 2;
		private const bool AUDIO_CONNECT = true;
		private const bool DIN_SPI_CONNECT = true;
		private SelectableDevice _CatDev;
		private SelectableDevice _AudioDev;
		private const int ALIVE_TIMER = 2;
		private const int LOGIN_ANS_TIMER = 3;
		private const int LOGIN_TRY_COUNT = 2;
		private const int HCHK_POLLING = 1;
		private const int HCHK_ANS_TIMER = 3;
		private const int HCHK_TRY_COUNT = 10;
		private const int REQ_SEND_COUNT = 2;
		private const int REQ_SEND_TIME = 10;
		private const int CAT_DELAY_MS = 0;
		private SESSION_RS _session;
		private SessionPath _control_path;
		private SessionPath _usbcat_path;
		private SessionPath _usbaudio_path;
		private SessionPath _dinspi_path;
		private int _loginTimeoutCount;
		private YLogClass _yLog;
		private YLogClass _yDetailLog;
		private ReportWindow _reportWindow;
		private EventFD CatSession_die;
		private volatile int UsbCatStatus;
		private uint _UsbCatSendCount;
		private int _CatPacketRecvCount;
		private int _CatDataRecvCount;
		private EventFD AudioSession_die;
		private uint _AudioSendCount;
		private int _AudioPacketRecvCount;
		private ushort _seqNo;
		private int next_recv_seq;
		private bool _AudioMute;
		private EventFD ScopeSession_die;
		private uint _ScopeSendCount;
		private int _ScopePacketRecvCount;
		private int _ScopeDataRecvCount;
		private const bool METER_CAT_ENABLE = true;
		private const int METER_TIMER = 100;
		private const int METER_HIST = 3;
		private int _po_needle_id;
		private int _meter_hist_pos;
		private AnalogMeterClass AnalogMeterResource;
		private bool MicAmcPopup_Pin;
		private MicAmcPopupWindow MicAmcPopup;
		private const int DEF_MONI_LEVEL_VAL = 50;
		private MoniPopupWindow MoniPopup;
		private Y6ImageListButton _blinking_HISWR_Button;
		private Y6ImageListButton _blinking_HISWR_Button2;
		private bool _sub_HiSWR_on;
		private int S_2DSPE_RATE;
		private int S_2DSPE_MIN;
		private int S_2DSPE_MAX;
		private bool TXnow;
		private const int DEF_CW_SPEED_VAL = 4;
		private const int DEF_CW_PITCH_VAL = 300;
		private SpeedPitchPopupWindow SpeedPitchPopup;
		private const int DEF_QS_INPUT_VAL = 1;
		private const int DEF_QS_FREQ_VAL = 5;
		private SplitPopupWindow SplitPopup;
		private const string BLINKTIM_TUNE = "TUNE";
		private int _VCT_Plus_Minus_Pressed;
		private const int DEF_VOX_GAIN_VAL = 0;
		private const int DEF_VOX_DELAY_VAL = 0;
		private const int DEF_ANTI_VOX_VAL = 0;
		private VoxPopupWindow VoxPopup;
		private Y6ImageListButton _blinking_TX_Button;
		private Y6ImageListButton _blinking_TX_Button2;
		private const int CAT_COUNT_MAX = 128;
		private bool DRAW_DEBUG;
		private bool DRAW_FPS;
		private bool Debug_F1;
		private bool Debug_D0;
		private bool Debug_D1;
		private bool Debug_D2;
		private bool Debug_D3;
		private int _avg_mode;
		private CatDataJp _last_CatDataJp;
		private const int POLLING_DEFAULT = 10;
		private const int APP_MINIMUM_WIDTH = 1201;
		private const int APP_MINIMUM_HEIGHT = 74;
		private AppToolButtonsClass AppToolButtons;
		private WellavioPanelNoDraw TopLevel_Ground;
		private WellavioUL AppTitleBar_G1;
		private WellavioBasicBox AppLogoBar_G1_1;
		private Y6EnaButton AppLayoutMenuButton;
		private WellavioLabel AppMessgeArea_G1_3;
		private WellavioBasicBox AppToolBar_G1_4;
		private WellavioBasicBox AppSizeBox_G1_5;
		private FocusLabel FpsLabel_G1_3;
		private WellavioBasicBox DebugBox_G1_4;
		private FocusLabel DebugLabel_G1_4_1;
		private WellavioFrame AppBody_G2;
		private ChWindow[] ChWindow_G2_3;
		private System.Windows.Forms.Timer updateTimer;
		private System.Windows.Forms.Timer FpsTimer;
		/// <summary>
		/// One byte array holding the FA read command followed by the FB read command, so both VFO
		/// frequencies can be requested in one send.
		/// </summary>
		private byte[] _CatFreqAB = CatDataInfomationSpecial.CreateRead(CatData.CMD.FA).Concat(CatDataInfomationSpecial.CreateRead(CatData.CMD.FB)).ToArray();
		private int[] FT710_ToolCtrlLeft;
		private const int NARROW_COLOR_BASE = 11;
		private bool _RemoteRunning;
		private bool _TimerStopRequest;
		private bool _PowerOn;
		private ulong _TotalFrames;
		private ulong _fps_last_frame;
		private CatBurst FirstCat;
		/// <summary>
		/// Win32 window-message and system-command values, compared against incoming messages.
		/// </summary>
		private const int WM_SYSCOMMAND = 0x0112;
		private const long SC_MINIMIZE = 0xF020L;
		private const long SC_MAXIMIZE = 0xF030L;
		private const long SC_CLOSE = 0xF060L;
		private const int WM_SIZE = 0x0005;
		private const int SIZE_RESTORED = 0;
		private const int SIZE_MINIMIZED = 1;
		private const int SIZE_MAXIMIZED = 2;
		private const int WM_NCLBUTTONDOWN = 0x00A1;
		private const int WM_NCRBUTTONDOWN = 0x00A4;
		private const int WM_NCMBUTTONDOWN = 0x00A7;
		private const int WM_NCHITTEST = 0x0084;
		/// <summary>
		/// WM_NCHITTEST result codes. HTSIZE repeats HTGROWBOX, HTREDUCE and HTZOOM repeat the min
		/// and max buttons, and HTSIZEFIRST..HTSIZELAST span the eight border-resize codes from
		/// HTLEFT to HTBOTTOMRIGHT.
		/// </summary>
		private const int HTERROR = -2;
		private const int HTTRANSPARENT = -1;
		private const int HTNOWHERE = 0;
		private const int HTCLIENT = 1;
		private const int HTCAPTION = 2;
		private const int HTSYSMENU = 3;
		private const int HTGROWBOX = 4;
		private const int HTSIZE = 4;
		private const int HTMENU = 5;
		private const int HTHSCROLL = 6;
		private const int HTVSCROLL = 7;
		private const int HTMINBUTTON = 8;
		private const int HTMAXBUTTON = 9;
		private const int HTLEFT = 10;
		private const int HTRIGHT = 11;
		private const int HTTOP = 12;
		private const int HTTOPLEFT = 13;
		private const int HTTOPRIGHT = 14;
		private const int HTBOTTOM = 15;
		private const int HTBOTTOMLEFT = 16;
		private const int HTBOTTOMRIGHT = 17;
		private const int HTBORDER = 18;
		private const int HTREDUCE = 8;
		private const int HTZOOM = 9;
		private const int HTSIZEFIRST = 10;
		private const int HTSIZELAST = 17;
		private bool minimized_flg;
		private Rectangle preForm_Rect;
		private FormWindowState preWindowState;
		private IContainer components;

		void Debug_setup() {
		}

		/// <summary>
		/// Reads the whole file into memory and returns it as a MemoryStream, so the file handle is
		/// closed before the caller uses the data. The name is appended straight after "img_res",
		/// so it must begin with its own path separator.
		/// </summary>
		Stream LoadWavFile( string name ) {
			using( FileStream fs = new FileStream( VBX.App.Path + "\\img_res" + name, FileMode.Open, FileAccess.Read ) ) {
				byte[] buf = new byte[fs.Length];
				fs.Read( buf, 0, buf.Length );
				return new MemoryStream( buf );
			}
		}

		void SetupMouseDownBeep( Control ctrl, Beep beep = Beep.Normal ) {
			BeepPlayer.Instance.SetupMouseDownBeep( ctrl, beep );
		}

		public void PlaySoundAsync( Beep beep ) {
			BeepPlayer.Instance.PlaySoundAsync( beep );
		}

		/// <summary>
		/// Sets up playback defaults: latency and volume curve come from the ini file, the
		/// amplifier starts at 0 dB, and both receive channels start at volume 0.
		/// </summary>
		void setup_Audio()
		{
			this._recordLatency = Global.theIniFile.GetPrivateProfileInt( "Audio", "recordLatency", 2000 );

			// The ini value is a percentage, so the default 20 becomes an alpha of 0.2 for the
			// volume curve.
			double alpha = Global.theIniFile.GetPrivateProfileInt( "Audio", "AppVolumeAlpha", 20 ) / 100.0;

			_volumeList = VolumeConverter.CreateVolumeList( alpha );

			_AmpSetting = 0;
			// With _AmpSetting at 0 this yields a gain of exactly 1.0.
			_AmpGain = Math.Pow( 10, _AmpSetting / 20.0 );


			Audio_Volume[0] = 0.0f;
			Audio_Volume[1] = 0.0f;

			Rec_GainVolume = 100;
			Rec_Volume = (float)_volumeList[Rec_GainVolume];

			TxMoni_GainVolume = 50;
			TxMoni_Volume = (float)_volumeList[TxMoni_GainVolume];

			Winmm.DeviceItem di = new Winmm.DeviceItem();
			Winmm.WaveOutCaps myWaveOutCaps = new Winmm.WaveOutCaps();
			// Prints each output device to the console. waveOutGetDevCaps returns 0 on success,
			// and any other result gives the name "No Name".
			for( int n = 0; n < WaveOut.DeviceCount; n++ ) {
				var capabilities = WaveOut.GetCapabilities( n );
				System.Console.WriteLine( "WaveOutDevice[{0}]:{1}", n, capabilities.ProductName );
				int ret = Winmm.API.waveOutGetDevCaps( n, ref myWaveOutCaps, Marshal.SizeOf( typeof( Winmm.WaveOutCaps ) ) );
				di = new Winmm.DeviceItem();
				di.Name = (ret == 0) ? myWaveOutCaps.szPname : "No Name";
				di.ID = n;
			}
			for( int n = 0; n < WaveInEvent.DeviceCount; n++ ) {
				var capabilities = WaveInEvent.GetCapabilities( n );
				System.Console.WriteLine( "WaveInDevice[{0}]:{1}", n, capabilities.ProductName );
			}
		}
		//
		// Turn off any audio playing, and rec
		//
		void Audio_StopRecPlay() {

			// Disposes the player and recorder together. The player handler is detached first
			// because myPlayer_PlaybackStopped calls back into this method.
			UseTxMoni = false;
			if( myPlayer != null ) {
				myPlayer.PlaybackStopped -= myPlayer_PlaybackStopped;	// this stop does not come back here
				myPlayer.Stop();
				_playBuffer.ClearBuffer();
				myPlayer.Dispose();

				myRecorder.StopRecording();	// async
				if( fileReader != null ) {
					fileReader.Dispose();
					fileReader = null;
				}
				myRecorder.Dispose();
			}
		}



		/// <summary>
		/// NAudio may raise PlaybackStopped off the UI thread, so the teardown is marshalled
		/// through Invoke. Nothing is done once the form is disposed.
		/// </summary>
		private void myPlayer_PlaybackStopped( object sender, StoppedEventArgs e ) {
			if (this.IsDisposed) return;

			if( InvokeRequired ) {
				Invoke( (MethodInvoker)(() => {
					Audio_StopRecPlay();
				}) );
			} else {
				Audio_StopRecPlay();
			}
		}
		// Mute playing out the audio data
		void Audio_MutePlay() {
			// Only sets the flag. The buffers and devices keep running.
			_AudioMute = true;
		}

		// Unmute playing out the audio data
		void Audio_MuteOff( int delay_recv ) {
			_AudioMute = false;
			_recvIgnore = delay_recv;
		}
		/// <summary>
		/// Moves pending received audio into the playback buffer once at least 70% of it is free.
		/// Otherwise the data stays in _shareRecvStream for a later call and WaitBuffer is counted.
		/// The counters in _PlayStatistics record total calls, empty buffers, latency clears and
		/// waits.
		/// </summary>
		void playRecvBufferdData() {
			_PlayStatistics.Total++;


			int bytes = _playBuffer.BufferedBytes;
			if( bytes == 0 ) {
				_PlayStatistics.ZeroBuffer++;
			}
			// Latency cap: if more is queued than _latencyLimitBytes, the backlog is dropped
			// instead of played late, and bytes becomes 0 so the free-space test below sees an
			// empty buffer.
			if( bytes > _latencyLimitBytes ) {
				_playBuffer.ClearBuffer();
				bytes = 0;
				_PlayStatistics.ClearBuffer++;

				System.Console.WriteLine( "########## ClearBuffer" );
			}

			int FreeSpace = _playBuffer.BufferLength - bytes;
			// Example: with a 100000-byte buffer the limit is 70000. At 20000 bytes buffered,
			// 80000 are free and the data is drained. At 40000 bytes buffered, only 60000 are free
			// and the call waits.
			int limit = (int)(_playBuffer.BufferLength * 0.7);

			if( FreeSpace > limit ) {
				Byte[] daBuffer = _shareRecvStream.ToArray();
				_shareRecvStream.SetLength( 0 );

				// The length check also keeps the fixed pointer below from taking the address of
				// element 0 of an empty array.
				if( daBuffer.Length != 0 ) {
					// Volume precedence: channel volume, then a muted channel becomes 0, then TX
					// monitor overrides both channels even when muted, then the amplifier gain.
					// With _UsePreSetting the same order runs again using the values in
					// _AudioParam.
					float r_vol = Audio_Volume[0];
					float l_vol = Audio_Volume[1];
					if( _Rx_Button_Mute[0] ) {
						r_vol = 0;
					}
					if( _Rx_Button_Mute[1] ) {
						l_vol = 0;
					}
					if( _UseTxMoni ) {
						r_vol = TxMoni_Volume;
						l_vol = TxMoni_Volume;
					}
					r_vol *= (float)_AmpGain;
					l_vol *= (float)_AmpGain;
					if( _UsePreSetting ) {
						r_vol = _AudioParam.RxChVolume[0].Volume;
						l_vol = _AudioParam.RxChVolume[1].Volume;
						if( _Rx_Button_Mute[0] ) {
							r_vol = 0;
						}
						if( _Rx_Button_Mute[1] ) {
							l_vol = 0;
						}
						if( _UseTxMoni ) {
							r_vol = _AudioParam.TxMoniVolume.Volume;
							l_vol = _AudioParam.TxMoniVolume.Volume;
						}
						r_vol *= (float)_AudioParam.AmpGain;
						l_vol *= (float)_AudioParam.AmpGain;
					}

					// On these radios both output channels use the channel-0 volume.
					if( modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710 ) {
						// FTDX-10/FT-710 Main(a Sub) Only
						l_vol = r_vol; // for FTDX-10/M
					}

					// Each frame is 4 bytes: two 16-bit samples, channel-0 volume first and
					// channel-1 second. Any trailing bytes that don't fill a frame are left
					// unscaled.
					int cnt = daBuffer.Length / 4;
					int n;

					unsafe {
						fixed( byte* p = &daBuffer[0] ) {
							short* wp = (short*)p;

							for( n = 0; n < cnt; n++ ) {
								// Samples are scaled in place. For example, a volume of 0.5 turns
								// a sample of 1000 into 500, and the float result is truncated
								// back to short.
								float rx_r = r_vol * (*wp);
								float rx_l = l_vol * wp[1];
								*wp = (short)rx_r;
								wp[1] = (short)(rx_l);
								wp += 2;
							}
						}
					}

					// The drained data is added only if it fits strictly within the free space
					// measured above. Otherwise this chunk is not queued, because the share stream
					// has already been emptied.
					if( daBuffer.Length < FreeSpace ) {
						_playBuffer.AddSamples( daBuffer, 0, daBuffer.Length );
					}
				}
			}
			else {
				_PlayStatistics.WaitBuffer++;
			}

			if( _PreStop ) {
				// bytes holds the level measured before this call's samples were added, or 0 after
				// a latency clear.
				if( bytes == 0 ) {
					System.Console.WriteLine( "STOP" );
					myPlayer.Stop();
					_PreStop = false;
				}
			}


		}
		//
		// --- report
		//
		void setup_Alert() {

			AppToolButtons.Alert_Button.Visible = false;
			_BlinkTimer.Tick += Alert_BlinkTimer_Tick;

			var report_textbox = new TextBox() {
				MinimumSize = new Size( 400, 200 ),
				MaximumSize = new Size( 400, 200 ),
				Size = new Size( 400, 200 ),
				Font = new Font( "Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel ),
				ReadOnly = true,
				Multiline = true,
				WordWrap = false,
				BorderStyle = BorderStyle.None,
				BackColor = Color.FromArgb( 70, 70, 70 ),
				ForeColor = Color.FromArgb( 230, 230, 230 ),
			};


			var popup = new PopupBox( report_textbox );

			// Clearing the selection on open keeps the report text from appearing highlighted when
			// the box takes focus.
			popup.Opened += (so, ea) => {
				// Avoid being highlight character string
				report_textbox.SelectionStart = 0;
				report_textbox.SelectionLength = 0;
				report_textbox.Focus();
			};

			// The popup opens only on a left press while the remote session runs and at least one
			// alert is on. It works from a copy of the alert status, so its text matches a single
			// snapshot.
			AppToolButtons.Alert_Button.MouseDown += (so, ea) => {
				if( ea.Button != MouseButtons.Left ) {
					return;
				}
				if( !_RemoteRunning ) {
					return;
				}

				AlertInfo info = _AlertInfo.GetCopyStatus();

				if( !info.GetAnyAlert() ) {
					return;
				}

				StringBuilder sb = new StringBuilder();
				sb.AppendLine( "Network problems detected." );
				if( info.ControlPort.On ) {
					sb.AppendLine( " Control Port: timedout" );
				}
				if( info.CatPort.On ) {
					sb.AppendLine( " CAT Port: timedout" );
				}
				if( info.CatData.On ) {
					sb.AppendLine( " CAT Data: timedout" );
				}
				if( info.CatUsb.On ) {
					sb.AppendLine( " LAN-UNIT USB Port: timedout" );
				}
				if( info.AudioPort.On ) {
					sb.AppendLine( " Audio Port: timedout" );
				}
				if( info.ScopePort.On ) {
					sb.AppendLine( " Scope Port: timedout" );
				}
				if( info.ScopeData.On ) {
					sb.AppendLine( " Scope Data: timedout" );
				}

				report_textbox.Text = sb.ToString();

				var ctrl = so as Y6Button;
				// Anchored below the button, offset by the button's height.
				popup.Show( ctrl, new Point( 0, ctrl.Height ) );
			};

		}
		//
		void Alert_BlinkTimer_Tick(object sender , EventArgs e) {
			// Runs on every blink tick. While any alert is on during a session, the button is
			// shown and its ON state follows the 500 ms blink phase. Otherwise it is hidden, and
			// it is repainted only when it was visible, so idle ticks cause no redraw.
			var ctrl = AppToolButtons.Alert_Button;
			if ( _RemoteRunning && _AlertInfo.GetAnyAlert()) {
				ctrl.Visible = true;
				ctrl.ON = _Blink_500ms;
				ctrl.Invalidate();
			} else {
				if( ctrl.Visible ) {
					ctrl.Visible = false;
					ctrl.Invalidate();
				}
			}
		}

		//
		// on/off should be control by _BlinkTimer_Tick
		void AlertSetSafe(AlertID alert_id, bool on) {
			// Sets the On flag of the matching alert entry. IDs not listed are ignored.
			switch( alert_id ) {
			case AlertID.ControlPort:	_AlertInfo.ControlPort.On = on;	break;
			case AlertID.CatPort:		_AlertInfo.CatPort.On = on;		break;
			case AlertID.CatData:		_AlertInfo.CatData.On = on;		break;
			case AlertID.CatUsb:		_AlertInfo.CatUsb.On = on;		break;
			case AlertID.AudioPort:		_AlertInfo.AudioPort.On = on;	break;
			case AlertID.ScopePort:		_AlertInfo.ScopePort.On = on;	break;
			case AlertID.ScopeData:		_AlertInfo.ScopeData.On = on;	break;

			default:												break;
			}
		}
		void AlertHold(AlertID alert_id, bool hold) {
			// Sets the DontUpdate flag of the matching alert entry. IDs not listed are ignored.
			switch( alert_id ) {
			case AlertID.ControlPort:	_AlertInfo.ControlPort.DontUpdate = hold;	break;
			case AlertID.CatPort:		_AlertInfo.CatPort.DontUpdate = hold;		break;
			case AlertID.CatData:		_AlertInfo.CatData.DontUpdate = hold;		break;
			case AlertID.CatUsb:		_AlertInfo.CatUsb.DontUpdate = hold;		break;
			case AlertID.AudioPort:		_AlertInfo.AudioPort.DontUpdate = hold;		break;
			case AlertID.ScopePort:		_AlertInfo.ScopePort.DontUpdate = hold;		break;
			case AlertID.ScopeData:		_AlertInfo.ScopeData.DontUpdate = hold;		break;

			default:																break;
			}
		}



		/// <summary>
		/// Wires the center button of channel ch. Left click cycles the display mode, right press
		/// in fix mode opens the start-frequency keypad, and a 500 ms long press recenters or
		/// retunes. The other-channel logic assumes ch is 0 or 1.
		/// </summary>
		void setup_centerPopup( int ch ) {
			// Fix CenterFreq & StartFreq
			var ToolButtons = ButtonStore.GetChButtons( ch );

			ToolButtons.Center_Button.MouseDown += (so, ea) => {
				Console.WriteLine("Center_Button_MouseDown");

				// Detaching the callout from its parent closes the other channel's keypad, so only
				// one keypad is open at a time.
				if (ch == 0)	FixStartFreqNumericKeyBoardPopup[1].calloutWindow.Parent = null;
				else			FixStartFreqNumericKeyBoardPopup[0].calloutWindow.Parent = null;

				// Pressing again while this channel's keypad is open closes it, so the button
				// toggles the keypad.
				if ( FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent != null) {
					FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
				} else {
					if (ToolButtons.Center_Button.ImageIndex == 2 /*DISP_FIX*/ && ea.Button == MouseButtons.Right) {
						ShowFixStartFreqNumericKeyBoardPopupLongPress(so as APaintCtrl, ch);
						PlaySoundAsync( Beep.Normal );
					}
				}
			};
			SetupMouseDownBeep( ToolButtons.Center_Button, Beep.Normal );

			ToolButtons.Center_Button.MouseClick += (so, ea) => {

				var sender = so as Y6ImageListButton;
				if( ea.Button != MouseButtons.Left ) {
					return;
				}

				System.Console.WriteLine("Center_Button_MouseClick");
				// Cycles the mode 0→1→2→0. The image is not changed here; it updates when the
				// radio's reply reaches SetCenter_Local.
				int curImg = sender.ImageIndex + 1;
				curImg = curImg % 3;
				Center_Selected(ch, curImg);
			};

			ToolButtons.Center_Button.LongPressEnable = true;
			ToolButtons.Center_Button.Interval = 500;
			// After a long press, the following click is suppressed, so a long press never also
			// cycles the mode.
			ToolButtons.Center_Button.ClickMaskAfterLongPress = true;
			ToolButtons.Center_Button.PressTimerTickEvent = (so) => {
				var sender = (Y6ImageListButton)so;
				// Stopping the timer makes the long-press action fire once per press.
				sender.StopTimer();
				switch (sender.ImageIndex) {
				case 0:	// DISP_CENTER
				case 1: {
					// Drops the part of the frequency below a multiple of 1000. For example,
					// 14074321 has offset 321, and FreqOffset_Local(ch, -321) moves it to
					// 14074000.
					int offsetFreq = theFreq[ch].DataValue % 1000;
					FreqOffset_Local(ch, -offsetFreq);
					break;
				}
				case 2: { // DISP_FIX
					// In fix mode, the channel's stored start frequency is written as the
					// frequency of the VFO that channel maps to.
					int fix_freq = chParam[ch].start_freq;
					_catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(ch), fix_freq));
					break;
				}
				default:
					break;
				}
				PlaySoundAsync(Beep.Notify);
			};
		}
		/// <summary>
		/// Only sends the request. Local state follows when the radio reports back through
		/// SetCenter_Local.
		/// </summary>
		void Center_Selected(int ch, int center) {
			Debug.Assert(center >= 0, "center >= 0");
			int cat_val = chParam[ch].center_cursor_fix.MakeCatValue(center);
			_catWriteParam.Request(CatDataScope.CreateValMode(ch, cat_val));	// 0:DISP_CENTER / 1:DISP_CURSOR
		}
		/// <summary>
		/// Updates only the button image and redraws it. No request is sent.
		/// </summary>
		void Center_Selected_Remote(int ch, int center) {
			var ToolButtons = ButtonStore.GetChButtons(ch);
			ToolButtons.Center_Button.ImageIndex = center;
			ToolButtons.Center_Button.DoDraw();
		}
		/// <summary>
		/// Applies a mode value from the radio. The raw value is stored first, then the decoded
		/// CenterMode picks the footer style: StyleA for center, StyleB for cursor and fix. Any
		/// other mode leaves the style unchanged, but the button image is still set from it.
		/// </summary>
		void SetCenter_Local(int ch, int center) {
			chParam[ch].center_cursor_fix.CatValue = center;

			switch (chParam[ch].center_cursor_fix.CenterMode) {
			case 0:	// DISP_CENTER
				Console.WriteLine("DISP_CENTER");
				ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.Style = ScopeFooterStyle.StyleA;
				break;
			case 1:	// DISP_CURSOR
				Console.WriteLine("DISP_CURSOR");
				ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.Style = ScopeFooterStyle.StyleB;
				break;
			case 2:	// DISP_FIX
				Console.WriteLine("DISP_FIX");
				ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.Style = ScopeFooterStyle.StyleB;
				break;
			}
			Center_Selected_Remote(ch, chParam[ch].center_cursor_fix.CenterMode);
		}
	}
}
