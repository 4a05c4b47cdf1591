/*
 * Runs the session with the LAN unit on the form's side: login, CAT reception and feeding received
 * data to the display. __sf.Working_Form_Shown copies the closure state (__df, the working form
 * and WaitCancel) into form fields and calls CreateParam. During the login steps, the recv_*
 * handlers parse answer frames and set end_flg. On success, loginDone_success starts the session
 * watch and the CAT, audio, scope and write threads; on failure, loginDone_fail releases whatever
 * paths and sockets were opened. catSessionThread passes each raw CAT frame to ParseCat and
 * signals wup_event. updateTimer_Tick, on the UI thread, drains the parsed responses through
 * CatFormat and CatDispatch. The receive counters are shared between these two threads.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using WS2;

namespace ZalsaRen
{
	// LAN ユニットとのセッション (ログイン、CAT 受信、セッション監視)
	internal partial class frmTopMain
	{
		private System.Windows.Forms.Timer _sessionWatchTimer = new System.Windows.Forms.Timer();
		private System.Windows.Forms.Timer _hchkTimer = new System.Windows.Forms.Timer();
		private PingAsync _pingAsync = new PingAsync();
		private CatFormat catFormat = new CatFormat();
		private CatReadParam _catReadParam = new CatReadParam();
		private string PeerHost;
		private uint[] _CatRateList = new uint[] { 38400, 19200, 9600, 4800 };
		/// <summary>
		/// Differs from _CatRateList only by the 115200 entry in second place.
		/// </summary>
		private uint[] _CatRateListv2 = new uint[] { 38400, 115200, 19200, 9600, 4800 };
		/// <summary>
		/// Created at most once: loginDone_success only starts it while it is null, so later logins
		/// do not start a second write thread.
		/// </summary>
		private Thread _catWriteThread;

		// CreateParam (frmTop.cs) が読む、ログイン中の閉包
		private __df theApplication;
		private frmWorking working_form;
		private WaitCancel wait;

		// doLogin の閉包: ログインの引数と結果
		class __df
		{
			public frmTopMain acr;
			public string user;
			public string pass;
			public string addr;
			public int control_port;
			public int cat_port;
			public int audio_port;
			public int scope_port;
			public byte[] buff;
			public bool done_success;
			public bool was_login;
			public int ret;
			public uint[] cat_rate_list;
			public Shared<VSockAsync> theAsync_control;
			public Shared<VSockAsync> theAsync_usbcat;
			public Shared<VSockAsync> theAsync_usbaudio;
			public Shared<VSockAsync> theAsync_dinspi;

			// CreateParam が theApplication から読むフォームのメンバ
			public SessionPath _control_path { get { return acr._control_path; } }
			public SessionPath _usbcat_path { get { return acr._usbcat_path; } }
			public SessionPath _usbaudio_path { get { return acr._usbaudio_path; } }
			public SessionPath _dinspi_path { get { return acr._dinspi_path; } }
			/// <summary>
			/// SESSION_RS is a struct, so this returns a copy; that is why recv_login writes
			/// acr._session.sid directly.
			/// </summary>
			public SESSION_RS _session { get { return acr._session; } }
			public SelectableDevice _CatDev { get { return acr._CatDev; } }
			public SelectableDevice _AudioDev { get { return acr._AudioDev; } }
			public YLogClass _yLog { get { return acr._yLog; } }
			public YLogClass _yDetailLog { get { return acr._yDetailLog; } }
			public PingAsync _pingAsync { get { return acr._pingAsync; } }
			public CatFormat catFormat { get { return acr.catFormat; } }
			public CatReadParam theCatBuffer { get { return acr._catReadParam; } }
			public ModelParam modelParam { get { return acr.modelParam; } }

			public void NetworkAdapterReport()
			{
				acr.NetworkAdapterReport();
			}

			// ログイン応答
			public void recv_login(object so, tclsBase.tagRecvMessage rb)
			{
				// A negative code means this frame is not the login answer, so it is ignored and
				// end_flg stays false, which keeps the wait going.
				int code = RemoteShare.ParseOpen(rb.bytes, rb.Length);
				if (code < 0)
				{
					return;     // ログイン応答ではない
				}
				// Any answer ends the wait, whether it reports success or rejection.
				rb.end_flg = true;
				was_login = (code == CmdError.SUCCESS);
				if (was_login)
				{
					// The session ID taken from the frame is later passed to SendHchk in
					// catSessionThread.
					acr._session.sid = RemoteShare.GetFrameSid(rb.bytes);
					Console.WriteLine("LOGIN sid={0}", acr._session.sid);
				}
				else
				{
					acr._yLog.WriteLineLevStat(0, YLOG_STATUS.ERROR, "LOGIN REJECTED ({0})", code);
					acr._yDetailLog.WriteLine("");
					acr._yDetailLog.WriteLine("Check entered User Name: {0}", user);
					acr._yDetailLog.WriteLine("Check entered Password");
				}
			}

			public void recv_connect_usbaudio(object so, tclsBase.tagRecvMessage rb)
			{
				recv_connect(rb, "AUDIO CONNECT");
			}

			public void recv_connect_dinspiin(object so, tclsBase.tagRecvMessage rb)
			{
				recv_connect(rb, "SCOPE CONNECT");
			}

			private void recv_connect(tclsBase.tagRecvMessage rb, string name)
			{
				// Only a SUCCESS answer ends the wait; rejection codes and -1 both leave end_flg
				// false.
				if (RemoteShare.ParseOpen(rb.bytes, rb.Length) == CmdError.SUCCESS)
				{
					Console.WriteLine(name);
					rb.end_flg = true;
				}
			}

			// ログイン成功: セッション監視と各スレッドを開始
			public void loginDone_success()
			{
				// The session watch starts before the CAT, audio and scope threads, and the CAT
				// write thread starts last.
				acr.startSessionWatch();
				acr.catSessionThread_Start();
				acr.audioSessionThread_Start();
				acr.scopeSessionThread_Start();
				if (acr._catWriteThread == null)
				{
					acr._catWriteThread = new Thread(acr.thread_waitCatWrite);
					acr._catWriteThread.Name = "CAT Write";
					acr._catWriteThread.Start(null);
				}
			}

			// ログイン失敗: 作ったパスを閉じる
			public void loginDone_fail()
			{
				foreach (var p in new[] { acr._control_path, acr._usbcat_path, acr._usbaudio_path, acr._dinspi_path })
				{
					// Paths that were never created, or that have no handle, are skipped.
					if ((p != null) && (p.Handle != IntPtr.Zero))
					{
						p.Release();
					}
				}
				foreach (var a in new[] { theAsync_control, theAsync_usbcat, theAsync_usbaudio, theAsync_dinspi })
				{
					// Only Shared wrappers that still hold a value are disposed.
					if ((a != null) && (a.T != null))
					{
						a.Dispose();
					}
				}
			}
		}

		/// <summary>
		/// Part of the closure chain __sf → __cf → __df, which carries login state into the Shown
		/// handler.
		/// </summary>
		class __cf
		{
			public __df df;
			public frmWorking working_form;
		}

		class __sf
		{
			public __cf cf;
			public WaitCancel wait;

			// 待機フォームが出たらログイン手順 (frmTop.cs) を始める
			public void Working_Form_Shown(object so, EventArgs ea)
			{
				var acr = cf.df.acr;
				// These fields must be set before CreateParam, because CreateParam reads them from
				// the form.
				acr.theApplication = cf.df;
				acr.working_form = cf.working_form;
				acr.wait = wait;
				acr.CreateParam(so, ea);
			}
		}

		// 全状態の読み出し (ログイン後、電源 ON 後)
		private CatBurst CreateCatDataReadAll()
		{
			// Each command string ends with ';'. They are encoded as ASCII and kept in this order
			// in the burst.
			var cmds = new List<string>() {
				"ID;", "IF;", "OI;", "MD0;", "MD1;", "FD000;", "FD001;", "FD100;", "FD101;",
				"VS;", "ST;", "SY;", "FT;", "FR;", "TX;", "PC;",
				"AN0;", "RA0;", "RA1;", "PA0;", "PA1;", "RF0;", "RF1;", "GT0;", "GT1;",
				"NB0;", "NB1;", "NR0;", "NR1;", "BC0;", "BC1;", "IS0;", "IS1;", "SH0;", "SH1;",
				"RG0;", "RG1;", "SQ0;", "SQ1;", "PR0;", "PR1;", "ML0;", "ML1;",
				"KP;", "KS;", "BI;", "VX;", "VG;", "AV;", "VD;",
				"RL0;", "RL1;", "OS0;", "OS1;", "CT0;", "CT1;", "CN00;", "CN10;",
			};
			var list = new List<byte[]>();
			foreach (var c in cmds)
			{
				list.Add(Encoding.ASCII.GetBytes(c));
			}
			// 機種とスペック (メモリーチャンネルを書くときの EquipData)
			list.Add(modelParam.radio == RadioType.FT710 ? CatDataJp.CreateRead3() : modelParam.radio == RadioType.FTDX10 ? CatDataJp.CreateRead2() : CatDataJp.CreateRead1());
			var burst = new CatBurst();
			burst.CatList = list;
			return burst;
		}

		// CAT パスの受信スレッド: 受信を CAT バッファへ、応答監視
		[HandleProcessCorruptedStateExceptions]
		private void catSessionThread()
		{
			Console.WriteLine("catSessionThread begin");
			// Because of HandleProcessCorruptedStateExceptions, this catch also receives
			// corrupted-state exceptions raised in the native calls. Every exception ends the
			// process through LogAndExit.
			try
			{
				// Snapshots of the shared counters. Each timer tick compares the live counters
				// with these snapshots to see whether anything happened during the last interval.
				uint sendCount = _UsbCatSendCount;
				int packetRecvCount = _CatPacketRecvCount;
				int dataRecvCount = _CatDataRecvCount;
				byte[] buff = new byte[RemoteShare.REMOTE_SIZE];
				IntPtr pHandle = _usbcat_path.Handle;

				var multiEvent = new MultiEvent();
				// Another thread signals CatSession_die to stop this loop, which then releases
				// multiEvent and returns.
				CatSession_die = new EventFD();
				CatSession_die.Create();
				SockFD C_sockfd = new SockFD(_usbcat_path.Sock);
				C_sockfd.Create(1);
				TimerFD hchktimerfd = new TimerFD(_latencyLimitTime);

				multiEvent.Add(CatSession_die);
				multiEvent.Add(C_sockfd);
				multiEvent.Add(hchktimerfd);
				// The timer fires once per start and is restarted on each tick, so it acts as a
				// periodic check with an interval of _latencyLimitTime.
				hchktimerfd.StartOnce();

				while (true)
				{
					FDBase e = multiEvent.Wait();
					if (e == null)
					{
						// A null result from Wait carries no event, so the loop simply waits
						// again.
						continue;
					}
					if (e.evobj == CatSession_die.evobj)
					{
						multiEvent.Release();
						return;
					}
					else if (e.evobj == hchktimerfd.evobj)
					{
						// 書き込みには応答が無いこともあるので毎回 HCHK を送る
						RemoteShare.SendHchk(pHandle, _session.sid, _CatDev.Dev);
						hchktimerfd.StartOnce();

						// If no packet arrived since the last tick, the CatPort alert is raised
						// and CatData is cleared. Otherwise CatPort is cleared, and CatData is
						// raised only when the power is on, something was sent and nothing was
						// parsed. For example, with a send snapshot of 10, a live count of 12 and
						// an unchanged data count, CatData is raised.
						if (packetRecvCount == _CatPacketRecvCount)
						{
							AlertSetSafe(AlertID.CatPort, true);
							AlertSetSafe(AlertID.CatData, false);
						}
						else
						{
							AlertSetSafe(AlertID.CatPort, false);
							// 書いたのに CAT データが返らない
							AlertSetSafe(AlertID.CatData, _PowerOn && (sendCount != _UsbCatSendCount) && (dataRecvCount == _CatDataRecvCount));
						}
						sendCount = _UsbCatSendCount;
						packetRecvCount = _CatPacketRecvCount;
						dataRecvCount = _CatDataRecvCount;
					}
					else if (e.evobj == C_sockfd.evobj)
					{
						int n = RemoteShare.RecvRaw(pHandle, buff, buff.Length);
						// Empty reads and errors are not counted as packets.
						if (n <= 0)
						{
							continue;
						}
						_CatPacketRecvCount++;
						int length;
						unsafe
						{
							// fixed pins buff so the pointer stays valid while ParseCat runs.
							fixed (byte* p = buff)
								length = RemoteShare.ParseCat(p, n, _catReadParam.HINST);
						}
						// A positive result means at least one response was queued in HINST, so
						// the UI is woken through wup_event.
						if (length > 0)
						{
							_CatDataRecvCount++;
							_catReadParam.wup_event.Set();
						}
					}
				}
			}
			catch (Exception e)
			{
				Program.LogAndExit(e);
			}
		}

		// UI タイマ: 受信した CAT 応答を CatFormat を通して画面へ
		private void updateTimer_Tick(object sender, EventArgs e)
		{
			// This is a one-shot request: the flag is cleared, the timer stops, and nothing is
			// processed on this tick.
			if (_TimerStopRequest)
			{
				_TimerStopRequest = false;
				updateTimer.Stop();
				return;
			}
			// The scope is updated on every tick, before the CAT check and whether or not any CAT
			// data is pending.
			ScopeUpdate();
			// WaitOne(0) polls without blocking, and the method returns at once when no data has
			// been signalled.
			if (!_catReadParam.wup_event.WaitOne(0))
			{
				return;
			}
			// Drains every pending response until pop_cat_response leaves packet empty.
			while (true)
			{
				catFormat.pop_cat_response(_catReadParam.HINST);
				if (catFormat.packet == "")
				{
					break;
				}
				// The same code page turns the string back into the original bytes. AddData
				// accumulates them, and Pump returns null while no complete response is available.
				catFormat.AddData(Encoding.GetEncoding(28591).GetBytes(catFormat.packet));
				CatData cat = catFormat.Pump(modelParam.radio);
				if (cat != null)
				{
					CatDispatch(cat);
				}
			}
		}

		// 応答一つを各 Change* へ
		private void CatDispatch(CatData cat)
		{
			// The first matching case wins, so the order of the cases matters if any of these
			// types derive from one another. Types not listed here are ignored.
			switch (cat)
			{
				case CatDataInfomationSpecial c:
					// An OI command passes 1 to ChangeFreq; every other command passes 0.
					ChangeFreq((c.Cmd == CatData.CMD.OI) ? 1 : 0, c);
					break;
				case CatDataFreqData c:
					ChangeFreq(c);
					break;
				case CatDataMode c:
					ChangeMode(c);
					ChangeMode_FuncSubPopup(c);
					ChangeMode_MicAmcPopup(c);
					break;
				case CatDataSpecialMeter c:
					ChangeMeterValue(c);
					ChangeCwIndicator(c);
					MeterLevelDraw();
					break;
				case CatDataScope c:
					ChangeOSCLevel(c);
					ChangeOSCTime(c);
					ChangeOSCTxLevel(c);
					ChangeAtt(c);
					ChangeHold(c);
					// A Type 4 result also updates the local level with c.Sub and c.Value.
					if (c.Type == 4) SetLevel_Local(c.Sub, c.Value);
					break;
				case CatDataRadioInformationV2 c:
					ChangeRadioInfoV2(c);
					ChangeRadioInfoV2_Tune(c);
					ChangeBusy(c);
					ChangeTX(c);
					break;
				case CatDataJp c:
					// The response is only stored for later use and does not update the display.
					_last_CatDataJp = c;
					break;
				case CatDataMemoryCh c:
					RecvMemoryChannelList(c.Payload);
					break;
				case CatDataMemoryChV2 c:
					RecvMemoryChannelList(c.Payload);
					break;
				case CatDataRadioInformation c:
					ChangeRadioInfomation(c);
					ChangeTX(c);
					break;
				case CatDataTxSet c:
					ChangeTX(c);
					ChangePTT(c);
					break;
				case CatDataFuncTx c:
					ChangeFuncTX(c);
					ChangeFuncTX_MicAmcPopup(c);
					break;
				case CatDataProc c:
					ChangeProc(c);
					ChangeProc_FuncSubPopup(c);
					ChangeProc_MicAmcPopup(c);
					break;
				case CatDataRF c:
					ChangeRfil(c);
					ChangeRfil_FuncSubPopup(c);
					break;
				case CatDataRptOffset c:
					ChangeRptShift(c);
					ChangeRptShift_FuncSubPopup(c);
					break;
				case CatDataCTCSS c:
					ChangeCTCSS(c);
					ChangeCTCSS_FuncSubPopup(c);
					break;
				case CatDataCONT_APF c:
					ChangeCONT(c);
					ChangeAPF(c);
					break;
				case CatDataKeyPitch c:
					ChangeKP(c);
					ChangeCwPitch(c);
					break;
				case CatDataCTCSS_Number c: ChangeToneFreq_FuncSubPopup(c); break;
				case CatDataBusy c: ChangeBusy(c); break;
				case CatDataAnt c: ChangeAnt(c); break;
				case CatDataAtt c: ChangeAtt(c); break;
				case CatDataPA c: ChangeIpo(c); break;
				case CatDataAGC c: ChangeAgc(c); break;
				case CatDataNB c: ChangeNB(c); break;
				case CatDataNL c: ChangeNBLevel(c); break;
				case CatDataDNR c: ChangeDNR(c); break;
				case CatDataRL c: ChangeDnrLevel(c); break;
				case CatDataDNF c: ChangeDNF(c); break;
				case CatDataNOTCH c: ChangeNOTCH(c); break;
				case CatDataShift c: ChangeSHIFT(c); break;
				case CatDataWidth c: ChangeWIDTH(c); break;
				case CatDataVct c: ChangeVCT(c); break;
				case CatDataRfGain c: ChangeRfGain(c); break;
				case CatDataSql c: ChangeSql(c); break;
				case CatDataFuncRx c: ChangeRX(c); break;
				case CatDataTune c: ChangeTune(c); break;
				case CatDataVox c: ChangeVox(c); break;
				case CatDataVoxGain c: ChangeVoxGain(c); break;
				case CatDataAntiVox c: ChangeAntiVox(c); break;
				case CatDataVoxDelay c: ChangeVoxDelay(c); break;
				case CatDataBreakIn c: ChangeBkin(c); break;
				case CatDataMonitorLevel c: ChangeMoni(c); break;
				case CatDataCwSpot c: ChangeSpot(c); break;
				case CatDataSync c: ChangeSync(c); break;
				case CatDataSplit c: ChangeSplit(c); break;
				case CatDataTxw c: ChangeTxw(c); break;
				case CatDataVfoSel c: ChangeVS(c); break;
				case CatDataKeySpeed c: ChangeCwSpeed(c); break;
				case CatDataAmcOut c: ChangeAmcOut(c); break;
				case CatDataProcLevel c: ChangeProcLevel(c); break;
				case CatDataMicGain c: ChangeMicGain(c); break;
				case CatDataPowerControl c: ChangeRfPower_FuncSubPopup(c); break;
				case CatDataAess c:
					ChangeAess_FuncSubPopup(c);
					ChangeAesscf_FuncSubPopup(c);
					break;
				case CatDataID c: ChangeID_FuncSubPopup(c); break;
				case CatDataEx c:
					CatDispatchEx(c);
					break;
			}
		}

		// EX メニューの応答
		private void CatDispatchEx(CatDataEx ex)
		{
			// Each check is independent: the id is matched, then TryParse runs, and a null result
			// is ignored. The three BPF ids all feed ChangeTxBpf.
			int id = ex.id_num;
			if (id == CatDataEx_NB_WIDTH.EXID) { var c = CatDataEx_NB_WIDTH.TryParse(ex); if (c != null) ChangeNBWidth(c); }
			if (id == CatDataEx_NB_REJECTION.EXID) { var c = CatDataEx_NB_REJECTION.TryParse(ex); if (c != null) ChangeNBRejection(c); }
			if (id == CatDataEx_IF_NOTCH_WIDTH.EXID) { var c = CatDataEx_IF_NOTCH_WIDTH.TryParse(ex); if (c != null) ChangeNotchWidth(c); }
			if (id == CatDataEx_COUNTOUR_LEVEL.EXID) { var c = CatDataEx_COUNTOUR_LEVEL.TryParse(ex); if (c != null) ChangeContLevel(c); }
			if (id == CatDataEx_COUNTOUR_WIDTH.EXID) { var c = CatDataEx_COUNTOUR_WIDTH.TryParse(ex); if (c != null) ChangeContWidth(c); }
			if (id == CatDataEx_APF_WIDTH.EXID) { var c = CatDataEx_APF_WIDTH.TryParse(ex); if (c != null) ChangeApfWidth(c); }
			if (id == CatDataEx_AMC_RELEASE_TIME.EXID) { var c = CatDataEx_AMC_RELEASE_TIME.TryParse(ex); if (c != null) ChangeAmcReleaseTime(c); }
			if (id == CatDataEx_DATA_SHIFT_SSB.EXID) { var c = CatDataEx_DATA_SHIFT_SSB.TryParse(ex); if (c != null) ChangeDataShift(c); }
			if (id == CatDataEx_MARK_FREQUENCY.EXID) { var c = CatDataEx_MARK_FREQUENCY.TryParse(ex); if (c != null) ChangeMarkFreq(c); }
			if (id == CatDataEx_SHIFT_FREQUENCY.EXID) { var c = CatDataEx_SHIFT_FREQUENCY.TryParse(ex); if (c != null) ChangeShiftFreq(c); }
			if (id == CatDataEx_PSK_TONE.EXID) { var c = CatDataEx_PSK_TONE.TryParse(ex); if (c != null) ChangePskTone(c); }
			if (id == CatDataEx_QUICK_SPLIT_FREQ.EXID) { var c = CatDataEx_QUICK_SPLIT_FREQ.TryParse(ex); if (c != null) ChangeQSFreq(c); }
			if (id == CatDataEx_QUICK_SPLIT_INPUT.EXID) { var c = CatDataEx_QUICK_SPLIT_INPUT.TryParse(ex); if (c != null) ChangeQSInput(c); }
			if (id == CatDataEx_SSB_TX_BPF_SEL.EXID) { var c = CatDataEx_SSB_TX_BPF_SEL.TryParse(ex); if (c != null) ChangeTxBpf(c); }
			if (id == CatDataEx_AM_TX_BPF_SEL.EXID) { var c = CatDataEx_AM_TX_BPF_SEL.TryParse(ex); if (c != null) ChangeTxBpf(c); }
			if (id == CatDataEx_PSK_DATA_TX_BPF_SEL.EXID) { var c = CatDataEx_PSK_DATA_TX_BPF_SEL.TryParse(ex); if (c != null) ChangeTxBpf(c); }
		}
	}
}
