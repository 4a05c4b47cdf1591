/*
 * Drives the main window's radio controls end to end against a SessionTests.Unit and checks the
 * CAT rules beneath them. RadioTests reaches private fields and handlers by reflection and presses
 * each control. It then polls the unit's state over UDP, and the panel, until both show the
 * expected value. RadioRuleTests checks tuning steps, frequency limits, mode codes and
 * radio-information parsing directly through the program's classes.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalsaRen;

// Radio controls through CAT: the panel's controls of the running main window against the stand-in unit
// (its state read with UNIT_CMD "state"), and the rules they rest on.
[Collection("MainForm")]
public class RadioTests
{
	/// <summary>
	/// Covers every member kind, so Get and Call also reach private and static fields and methods.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// Looks the field up on the runtime type; a wrong name makes GetField return null, and
	/// GetValue then throws.
	/// </summary>
	static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }
	static object Call(object o, string name, params object[] args)
	{
		// Takes the first method with that name and argument count, so overloads differing only in
		// parameter types are not told apart.
		return o.GetType().GetMethods(Any).First(m => m.Name == name && m.GetParameters().Length == args.Length).Invoke(o, args);
	}
	/// <summary>
	/// Both helpers send a one-click left press at (1,1) straight into the control's protected
	/// handler, with no real mouse input.
	/// </summary>
	static void Touch(Control c) { Call(c, "OnTouch", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)); }
	static void Down(Control c) { Call(c, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0)); }

	// the stand-in radio's state: "FA=014245000 FB=… RA0=2 …" -> one value
	internal static string State(int port, string key)
	{
		// The prefix includes the '=', so key RA0 on "FA=014245000 RA0=2" gives "2" without
		// matching longer keys; an absent key gives null.
		return UnitCmd(port, "state").Split(' ').Where(kv => kv.StartsWith(key + "=")).Select(kv => kv.Substring(key.Length + 1)).FirstOrDefault();
	}

	// UNIT_CMD to the stand-in unit -> its answer
	static string UnitCmd(int port, string cmd)
	{
		// Binds an ephemeral loopback port so the unit's reply comes back to this socket.
		using (var u = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0))) {
			byte[] d = Encoding.ASCII.GetBytes(cmd);
			// The command follows a 12-byte header, and its length goes in the single byte at
			// offset 10, so it must stay under 256 bytes.
			byte[] pkt = new byte[12 + d.Length];
			pkt[0] = (byte)'Z'; pkt[1] = (byte)'R'; pkt[2] = 9; pkt[10] = (byte)d.Length;
			d.CopyTo(pkt, 12);
			u.Send(pkt, pkt.Length, new IPEndPoint(IPAddress.Loopback, port));
			// With this timeout, a unit that never answers makes Receive throw after 3 seconds
			// instead of hanging the test.
			u.Client.ReceiveTimeout = 3000;
			var from = new IPEndPoint(IPAddress.Any, 0);
			byte[] r = u.Receive(ref from);
			// The reply starts with the same 12-byte header, which is skipped; the rest is read as
			// ASCII.
			return Encoding.ASCII.GetString(r, 12, r.Length - 12);
		}
	}

	// UI を回しながら待つ
	static bool WaitFor(Func<bool> cond)
	{
		// Polls at most 500 times at 20 ms, about 10 seconds, pumping the message loop so timers
		// and UI callbacks on this thread can run.
		for (int i = 0; i < 500 && !cond(); i++) {
			Application.DoEvents();
			Thread.Sleep(20);
		}
		// Checked once more after the loop, so the result reflects the final state even when the
		// wait ran out.
		return cond();
	}

	/// <summary>
	/// Waits for the radio first and the panel second; the failure message carries the value
	/// actually read, e.g. "FA=014245000".
	/// </summary>
	static void Expect(SessionTests.Unit unit, string key, string val, Func<bool> panel)
	{
		Assert.True(WaitFor(() => State(unit.Control, key) == val), key + "=" + State(unit.Control, key));
		Assert.True(WaitFor(panel), key + " not shown");
	}

	// One window per process (MainFormTests): every control group, each pressed as the
	// form joins it, then the radio's state and what the panel shows from its answer.
	[Fact]
	public void EachControlGroupReachesTheRadioAndThePanelShowsItsAnswer()
	{
		// Restore.ini is captured here and put back, or deleted if it was absent, in finally.
		string ini = VBX.App.DocPath + @"\Restore.ini";
		string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
		using (var unit = new SessionTests.Unit("ham", "pw")) {
			var form = SessionTests.MainWindow(unit, "pw");
			try {
				// doRemote is called here to start the session and again in finally only while
				// _RemoteRunning is true.
				Call(form, "doRemote");
				var freq = (FreqFormat2[])Get(form, "theFreq");
				var chp = (ChParam[])Get(form, "chParam");
				// Every later expectation starts from this initial state: 14.245 MHz with ATT off.
				Assert.True(WaitFor(() => freq[0].DataValue == 14245000 && chp[0].att == 0));
				var ope = ((ChWindow[])Get(form, "ChWindow_G2_3"))[0].ChOpeWindow_G1;

				// 周波数: ホイール (kHz 桁), テンキー 7.050 ENT
				ope.FreqCaption.FreqWheel(ope.FreqCaption, AFreqCtrl.FiledID.KHZ3, 120);
				// A wheel delta of 120 on the kHz field moves 14 245 000 to 14 246 000; the unit
				// reports nine zero-padded digits, and the caption shows dotted groups.
				Expect(unit, "FA", "014246000", () => ope.FreqCaption.FreqText == "14.246.000");
				var pad = ((FreqInputPopupWindow[])Get(form, "FreqNumericKeyBoardPopup"))[0];
				foreach (Keys k in new[] { Keys.D7, Keys.OemPeriod, Keys.D0, Keys.D5, Keys.D0, Keys.Enter })
					pad.NumericKeyBoardPanel.MyKeyDown(new KeyEventArgs(k));
				// Typing 7.050 then Enter gives 7 050 000 Hz; the caption pads a single-digit MHz
				// with a leading space.
				Expect(unit, "FA", "007050000", () => ope.FreqCaption.FreqText == " 7.050.000");

				// モード: F3 (AM)
				Call(form, "frmTopMain_KeyDown", form, new KeyEventArgs(Keys.F3));
				// F3 goes through the form's own KeyDown handler.
				Expect(unit, "MD0", "5", () => chp[0].select_mode == ModeConverter.MODE_AM);

				// クラリファイア RX
				Touch(ButtonStore.GetClarButtons(0).Clar_RX_Button);
				Expect(unit, "CF000", "10000", () => chp[0].rx_clar == 1);

				// SPLIT, MAIN/SUB 入れ替え
				Touch(ButtonStore.GetAppToolButtons().SPLIT_Button);
				Expect(unit, "ST", "1", () => ButtonStore.GetAppToolButtons().SPLIT_Button.ON);
				Touch(ButtonStore.GetOpeButtons(0).SUB_MAIN_Button);
				// MAIN was 7.050 MHz, so after the swap SUB must hold it while MAIN takes 7.100
				// MHz.
				Expect(unit, "FA", "007100000", () => freq[0].DataValue == 7100000 && freq[1].DataValue == 7050000);

				// ATT 12dB
				Down(ButtonStore.Get_Select_ANT_etc_Buttons(0).ATT_Buttons[2]);
				// Index 2 of the ATT buttons gives att level 2, the 12 dB step.
				Expect(unit, "RA0", "2", () => chp[0].att == 2);

				// NB
				Down(ButtonStore.GetFilterButtons(0).NB_Button);
				Expect(unit, "NB0", "1", () => ButtonStore.GetFilterButtons(0).NB_Button.ON);

				// RF ゲイン
				ope.FilterArea_G4.SliderArea_G1_2.RfSlider.CurrentChanged(null, 50);
				// The slider handler is called directly; the unit reports its own scale while the
				// slider keeps position 50.
				Expect(unit, "RG0", "129", () => ope.FilterArea_G4.SliderArea_G1_2.RfSlider.Current == 50);

				// FUNC: RF 出力
				var power = ((FuncSubPopupWindow[])Get(form, "FuncSubPopup"))[0].RfPowerSlider;
				power.CurrentChanged(null, 45);
				Expect(unit, "PC", "050", () => power.Current == 45);

				// 送信: Space を押して離す (アンテナの SWR 3.5: HI SWR 表示)、送信中は TX 表示と TX モニター
				UnitCmd(unit.Control, "swr 3.5");
				var hiswr = ButtonStore.GetOpeModeButtons(0).HISWR_Button;
				Call(form, "frmTopMain_KeyDown", form, new KeyEventArgs(Keys.Space));
				Expect(unit, "TX", "1", () => chp[0].is_txon && hiswr.Visible && (bool)Get(form, "_UseTxMoni")
					&& ButtonStore.GetOpeModeButtons(0).TxBusy_Button.Visible);
				// Release goes through ptt_KeyControl(false), not a key-up event; TX, HI SWR and
				// the TX monitor flag must then all clear.
				Call(form, "ptt_KeyControl", false);
				Expect(unit, "TX", "0", () => !chp[0].is_txon && !hiswr.Visible && !(bool)Get(form, "_UseTxMoni"));
			} finally {
				if ((bool)Get(form, "_RemoteRunning")) Call(form, "doRemote");
				// The session is awaited to stop before the form closes.
				WaitFor(() => !(bool)Get(form, "_RemoteRunning"));
				form.Close();
				form.Dispose();
				if (saved != null) File.WriteAllText(ini, saved); else File.Delete(ini);
			}
		}
	}
}

// The rules the radio controls rest on, through the program's own classes.
public class RadioRuleTests
{
	/// <summary>
	/// Parses one item from raw CAT text for the given model; text the model does not accept comes
	/// back null.
	/// </summary>
	static CatData Parse(string text, RadioType radio)
	{
		var f = new CatFormat();
		f.AddData(Encoding.ASCII.GetBytes(text));
		return f.Pump(radio);
	}

	[Fact]
	public void TuningSnapsToTheStepAndTheFrequencyStaysInTheRadiosRange()
	{
		// 選局ステップ 5 Hz: 端数は次の倍数へ、倍数からは一つ分
		var f = new FreqFormat2(14245001);
		bool rem = false;
		Assert.Equal(4, f.AddValueSpecial(AFreqCtrl.FiledID.KHZ3, 0, 5, false, ref rem));
		Assert.Equal(14245005, f.DataValue);
		Assert.Equal(-5, f.AddValueSpecial(AFreqCtrl.FiledID.KHZ3, 0, 5, true, ref rem));
		Assert.Equal(14245000, f.DataValue);
		// 上限で止まる
		f.DataValue = FreqConst.MAX;
		// At FreqConst.MAX, a further step up leaves the value unchanged.
		f.AddValueSpecial(AFreqCtrl.FiledID.MHZ_2, 0, 0, false, ref rem);
		Assert.Equal(FreqConst.MAX, f.DataValue);
		// テンキー: 範囲外 (99 MHz) は受け付けない
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainFormTests).TypeHandle);
		var pad = new FreqInputPopupWindow("pad", 0);
		// Handlers are wired by hand because no form does it here.
		pad.NumericKeyBoardPanel.set_Handler(pad.FreqInputKeyboardNumericKeyEventHandler, pad.FreqInputKeyboardBackSpaceEventHandler,
			pad.FreqInputKeyboardEnterKeyEventHandler, pad.FreqInputKeyboardClearKeyEventHandler, pad.FreqInputKeyboardPeriodKeyEventHandler);
		foreach (Keys k in new[] { Keys.D7, Keys.OemPeriod, Keys.D0, Keys.D5, Keys.D0 }) pad.NumericKeyBoardPanel.MyKeyDown(new KeyEventArgs(k));
		Assert.Equal(7050000, pad.GetFreq());
		pad.clear_Value();
		pad.NumericKeyBoardPanel.MyKeyDown(new KeyEventArgs(Keys.D9));
		pad.NumericKeyBoardPanel.MyKeyDown(new KeyEventArgs(Keys.D9));
		// Two nines make 99 MHz, outside the range, so GetFreq returns -1.
		Assert.Equal(-1, pad.GetFreq());
	}

	[Fact]
	public void EachModeGoesOutAsItsCatCodeAndComesBackToTheSameButton()
	{
		// Each mode index is encoded as its CAT value, parsed back, and must map to the same
		// index.
		for (int i = 0; i < ModeConverter.Table.TextList.Length; i++) {
			string sent = Encoding.ASCII.GetString(CatDataMode.CreateVal(0, ModeConverter.Table.IndexToCatValue(i)));
			var back = (CatDataMode)Parse(sent, RadioType.FTDX10);
			Assert.Equal(i, ModeConverter.Table.FindIndex(back.Mode));
		}
	}

	[Fact]
	public void TheRadioInformationIsReadInEachModelsOwnForm()
	{
		// FTDX10: RI + 表示番号 (16進) + 状態, FT-710: RI + 8 桁 (HI SWR, REC/PLAY, TX, ...)
		var dx10 = Assert.IsType<CatDataRadioInformation>(Parse("RID1;", RadioType.FTDX10));
		// "D" read as hexadecimal gives display number 13, and the trailing 1 is the on state.
		Assert.Equal(13, dx10.Indi);
		Assert.Equal(1, dx10.On);
		var ft710 = Assert.IsType<CatDataRadioInformationV2>(Parse("RI00010000;", RadioType.FT710));
		Assert.Equal(1, ft710.TX_RX);
		// The FT-710 eight-digit form is not accepted for FTDX10.
		Assert.Null(Parse("RI00010000;", RadioType.FTDX10));
	}
}
