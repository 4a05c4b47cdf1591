/*
 * Checks the memory-channel bank both as bytes and as the main window uses it. MemoryTests builds
 * a bank with Bank, encodes it, wraps it as an E8 reply and feeds it through CatFormat.Pump. It
 * then decodes the payload and reads channel 1's frequency both from a fixed byte offset and
 * through the bank classes, and flips a bit to show DataValidation then fails. It also round-trips
 * the memory-list and QMB files. MemoryFormTests drives a real frmTopMain by reflection: it sets
 * private flags, calls private handlers such as CatDispatch, drains queued CAT requests with Sent,
 * and reads private fields back. Its constructor and Dispose save and restore the settings files
 * around each test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Text;
using Xunit;
using ZalsaRen;

// Memory channels and QMB below the main window: the radio's bank (E8/E9 layouts and checksum) and the two files.
public class MemoryTests
{
	// FTDX10 (AH068H) bank with M-02 = 14.074 MHz LSB "HAMTAG", as the program writes it
	internal static AH068H_MemCatData Bank(uint freq = 14074000)
	{
		// Only channel index 1 gets data. SetSUM runs after every other write so that
		// DataValidation accepts the result; flipping any covered byte afterwards makes it fail.
		var cat = new AH068H_MemCatData();
		var item = new MemChItem(1, clsEle_ENUM.MemChDataStatus.VALID) {
			freq = (int)freq, mode = Mode.LSB, tag = "HAMTAG", display = clsEle_ENUM.DisplayType.NAME, scan = clsEle_ENUM.ScanType.SKIP };
		cat.m_MemUserData.SetMemChItem(1, item, new ChParam(false));
		cat.m_MemUserData.EquipData = AH068H_MemUserData.EquipID_FTDX10;
		cat.m_MemUserData.SetSUM();
		return cat;
	}

	// the radio's answer "E8" + encoded bank + ";" through the program's CAT parser
	static CatData Answer(byte[] encoded, RadioType radio)
	{
		var fmt = new CatFormat();
		// Builds the reply as E8, then the encoded bank, then ';', and parses it for the given
		// radio type. The first test shows Pump returns null when the length does not fit that
		// type.
		fmt.AddData(Encoding.ASCII.GetBytes("E8").Concat(encoded).Concat(new byte[] { (byte)';' }).ToArray());
		return fmt.Pump(radio);
	}

	/// <summary>
	/// Reads four bytes big-endian. For example, 00 D6 C0 90 gives 0x00D6C090 = 14074000.
	/// </summary>
	static uint FreqAt(byte[] decoded, int offset)
	{
		return (uint)(decoded[offset] << 24 | decoded[offset + 1] << 16 | decoded[offset + 2] << 8 | decoded[offset + 3]);
	}

	[Fact]
	public void Ftdx10AnswerDecodesAndItsChecksumRejectsADamagedBank()
	{
		var cat = Answer(AH068H_MemCatData.Encode(Bank().GetData(), 0x5A), RadioType.FTDX10) as CatDataMemoryCh;
		Assert.NotNull(cat);
		byte[] dec = AH068H_MemCatData.Decode(cat.Payload);
		// 1 + 38 + 90 × 1 + 74 = 203 is channel 1's frequency in the decoded AH068H bank. Reading
		// through GetChParam must give the same value.
		Assert.Equal(14074000u, FreqAt(dec, 1 + 38 + 90 * 1 + 74));   // 1 + CH0 + 90 i, frequency at +74 (stand-in layout)
		var data = new AH068H_MemCatData(dec).m_MemUserData;
		Assert.True(data.DataValidation());
		uint f;
		data.GetChParam(1, out f);
		Assert.Equal(14074000u, f);

		// The length stays right, but the checksum no longer matches, so validation fails.
		dec[1 + 38 + 90 * 1 + 74] ^= 0x10;		// 周波数の 1 バイト
		Assert.False(new AH068H_MemCatData(dec).m_MemUserData.DataValidation());
		// 長さの違う (FT-710 の) 応答は FTDX10 の応答として受け取らない
		Assert.Null(Answer(new byte[AH080H_MemCatData.MEMCATALL_SIZE], RadioType.FTDX10));
	}

	[Fact]
	public void Ft710AnswerHasItsOwnLayoutAndChecksum()
	{
		// RequestSendMemoryChannelData の FT-710 の作り方
		var ft710 = new AH080H_MemCatData();
		// The AH080H bank is filled from an AH068H bank, zeroed with ZeroFieldFT710, and given its
		// checksum last. Decoding still goes through AH068H_MemCatData.Decode.
		ft710.m_MemUserData.ImportFrom_AH068H_MemUserData(Bank(21074000).m_MemUserData);
		ft710.m_MemUserData.ZeroFieldFT710();
		ft710.m_MemUserData.SetSUM();
		var cat = Answer(ft710.GetEcodeData(), RadioType.FT710) as CatDataMemoryChV2;
		Assert.NotNull(cat);
		byte[] dec = AH068H_MemCatData.Decode(cat.Payload);
		// Here channel 0 starts at 1 + 6 + 117 + 16 = 140. With the same 90-byte channels and +74
		// frequency offset, channel 1's frequency sits at 304.
		Assert.Equal(21074000u, FreqAt(dec, 1 + 6 + 117 + 16 + 90 * 1 + 74));

		// RecvMemoryChannelList の FT-710 の読み方
		var back = new AH080H_MemCatData(dec);
		Assert.True(back.m_MemUserData.DataValidation());
		var ftdx = new AH068H_MemCatData();
		// Reading goes the other way: after validation, the AH080H data is exported into an AH068H
		// bank, and channel 1 must come back VALID with 21074000.
		back.m_MemUserData.ExportTo_AH068H_MemUserData(ftdx.m_MemUserData);
		uint f;
		var p = ftdx.m_MemUserData.GetChParam(1, out f);
		Assert.Equal(21074000u, f);
		Assert.Equal(clsEle_ENUM.MemChDataStatus.VALID, ftdx.m_MemUserData.GetMemChItem(1, p).status);

		dec[1 + 6 + 117 + 16 + 90 * 1 + 74] ^= 0x10;
		Assert.False(new AH080H_MemCatData(dec).m_MemUserData.DataValidation());
	}

	[Fact]
	public void ChannelSurvivesEncodeAndDecode()
	{
		byte[] sent = Bank().GetEcodeData();
		// CreateVal adds three bytes around the encoded data, so this also shows GetEcodeData
		// returns exactly MEMCATALL_SIZE bytes.
		Assert.Equal(AH068H_MemCatData.MEMCATALL_SIZE + 3, CatDataMemoryCh.CreateVal(sent).Length);   // E9 + bank + ;
		var mem = new AH068H_MemCatData(AH068H_MemCatData.Decode(sent)).m_MemUserData;
		uint f;
		var item = mem.GetMemChItem(1, mem.GetChParam(1, out f));
		Assert.Equal(clsEle_ENUM.MemChDataStatus.VALID, item.status);
		Assert.Equal(14074000, item.freq);
		Assert.Equal(Mode.LSB, item.mode);
		// The stored tag is padded, so trailing NULs and spaces are trimmed before comparing.
		// Channel 2 was never set and must not be VALID.
		Assert.Equal("HAMTAG", item.tag.TrimEnd('\0', ' '));
		Assert.Equal(clsEle_ENUM.DisplayType.NAME, item.display);
		Assert.Equal(clsEle_ENUM.ScanType.SKIP, item.scan);
		Assert.NotEqual(clsEle_ENUM.MemChDataStatus.VALID, mem.GetMemChDataStatus(2));
	}

	[Fact]
	public void MemoryListFileKeepsTheBankAndAForeignFileCountsAsMissing()
	{
		// Each run uses its own folder under temp, deleted with its contents in finally.
		string dir = Path.Combine(Path.GetTempPath(), "memtest-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		try {
			var file = new RestoreMemoryChannelListFile { FullName = dir + "/m.bin", TimeFullName = dir + "/m.ini" };
			file.binaryData = Bank().GetData();
			file.MemChLastGetTime = "2026-12-10 19:00:00";
			// DoSave writes binaryData to FullName and the last-get time to TimeFullName; a fresh
			// object loads both back.
			file.DoSave();
			var back = new RestoreMemoryChannelListFile { FullName = file.FullName, TimeFullName = file.TimeFullName };
			Assert.True(back.DoLoad());
			Assert.Equal(file.binaryData, back.binaryData);
			Assert.Equal("2026-12-10 19:00:00", back.MemChLastGetTime);

			// Text in the binary file makes DoLoad return false and clear binaryData instead of
			// keeping the earlier load.
			File.WriteAllText(file.FullName, "not a memory list");
			Assert.False(back.DoLoad());
			Assert.Null(back.binaryData);
		} finally {
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void QmbListFileKeepsTheListAndAForeignFileCountsAsMissing()
	{
		// The QMB file has a fixed path under SavePath, so the user's copy is read first and
		// written back in finally; if none existed, the test's file is deleted.
		string path = new RestoreQmbListFile().SavePath + "\\LAN10RemoteQmbList.dat";
		byte[] kept = File.Exists(path) ? File.ReadAllBytes(path) : null;
		try {
			var file = new RestoreQmbListFile();
			file.QmbDataList.Add(new QmbDataItem(7074000, Mode.USB, new BandDataItem { FREQ = 7074000, ANT = 1 }));
			file.QmbDataList.Add(new QmbDataItem(14250000, Mode.LSB, new BandDataItem { FREQ = 14250000, ANT = 2 }));
			Assert.True(file.DoSave());

			var back = new RestoreQmbListFile();
			back.DoLoad();
			// After save and load, the item added later is at index 0 and the first one at index
			// 1. Index 2 was never filled and is not valid.
			Assert.Equal(new[] { 14250000, 7074000 }, new[] { 0, 1 }.Select(i => back.QmbDataList.GetItem(i).Freq));
			Assert.Equal(Mode.LSB, back.QmbDataList.GetItem(0).Mode);
			Assert.Equal(1, back.QmbDataList.GetItem(1).BandData.ANT);
			Assert.False(back.QmbDataList.GetItem(2).IsValidData);

			// A text file in INI form with one item section is not taken as a list, so item 0
			// stays invalid.
			File.WriteAllText(path, "[QMB_LIST_ITEM_1]\nVALID=1\nFREQ=1\n");
			var foreign = new RestoreQmbListFile();
			foreign.DoLoad();
			Assert.False(foreign.QmbDataList.GetItem(0).IsValidData);
		} finally {
			if (kept != null) File.WriteAllBytes(path, kept); else File.Delete(path);
		}
	}

	[Fact]
	public void ListsStepAndScrollWithNothingSelected()
	{
		// QMB up from the last slot of a list with no valid item comes back to the first slot
		int index = QmbConst.MAX_COUNT - 1;
		// With no valid item, stepping up from the last slot, MAX_COUNT - 1, wraps index to 0.
		new QmbDataCollection().GetNextItem(ref index, true);
		Assert.Equal(0, index);

		// the memory list scrolled before a row is picked keeps no active row
		var list = new MemoryChListView("list");
		list.Add(new MemChItemButton("M-01") { Height = 31 });
		list.Add(new MemChItemButton("M-02") { Height = 31 });
		// Called with every argument equal to the 31-pixel row height before any row is chosen;
		// GetActiveItem must still return null.
		list.ActiveVpos(31, 31, 31);
		Assert.Null(list.GetActiveItem());
	}
}

// The memory jobs on the real main window (as MainFormTests builds it): the radio's answers go through CatFormat and
// the form's CAT dispatch; the settings files in YAESU\SCU-LAN10 are kept and put back.
public class MemoryFormTests : IDisposable
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;
	/// <summary>
	/// Besides the two window-settings files, the memory-list .bin and .ini and the QMB list are
	/// kept, because the test's Exit writes them and the second start reads them.
	/// </summary>
	static readonly string[] Files = { @"\Restore.ini", @"\RestoreFormRect.ini", @"\MemoryChannelList.bin", @"\MemoryChannelList.ini", @"\LAN10RemoteQmbList.dat" };
	readonly byte[][] _saved;

	static MemoryFormTests()
	{
		// Runs MainFormTests' static constructor, which loads the colours, fonts and images the
		// window needs, whichever class xUnit runs first.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainFormTests).TypeHandle);
	}

	public MemoryFormTests()
	{
		// Saved as bytes so the binary list file comes back exactly. The files are then deleted so
		// each window starts without them.
		_saved = Files.Select(f => File.Exists(Doc(f)) ? File.ReadAllBytes(Doc(f)) : null).ToArray();
		foreach (var f in Files) File.Delete(Doc(f));
	}

	public void Dispose()
	{
		for (int i = 0; i < Files.Length; i++) {
			if (_saved[i] != null) File.WriteAllBytes(Doc(Files[i]), _saved[i]); else File.Delete(Doc(Files[i]));
		}
	}

	static string Doc(string name) { return VBX.App.DocPath + name; }
	static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
	static void Set(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
	/// <summary>
	/// GetMethod by name alone needs each name to have a single overload among these members; Any
	/// here has no Static flag.
	/// </summary>
	static object Call(object o, string name, params object[] a) { return o.GetType().GetMethod(name, Any).Invoke(o, a); }

	static frmTopMain Start()
	{
		var form = new frmTopMain();
		form.Show();
		Application.DoEvents();
		// Set after the form has loaded; the JP reply later in the test changes which layout the
		// sends use.
		Get<ModelParam>(form, "modelParam").radio = RadioType.FTDX10;
		return form;
	}

	// 無線機へ送る CAT (送り待ちの列から取り出す)
	static string Sent(frmTopMain form)
	{
		var cat = Get<CatWriteParam>(form, "_catWriteParam");
		var sb = new StringBuilder();
		// Calls PumpRequest until it returns null and joins the pieces, so calling Sent also
		// empties the queue. The test calls it once beforehand to discard earlier requests.
		for (byte[] b; (b = cat.PumpRequest()) != null; ) sb.Append(Encoding.ASCII.GetString(b));
		return sb.ToString();
	}

	// 無線機の E8 の答えを CAT の読み取りと同じく CatFormat に通す
	static CatData Answer(byte[] encoded)
	{
		var fmt = new CatFormat();
		fmt.AddData(Encoding.ASCII.GetBytes("E8").Concat(encoded).Concat(new byte[] { (byte)';' }).ToArray());
		return fmt.Pump(RadioType.FTDX10);
	}

	static MemChItem Item(frmTopMain form, int i) { return Get<MemoryChListView>(form, "memchListView").Items[i].GetItemData(); }

	[Fact]
	public void MemoryListAndQmbJobsOnTheMainWindowAndTheirFilesAtTheNextStart()
	{
		var form = Start();

		// GET DATA: E8 の答え (壊れたものは捨てる)
		byte[] bank = MemoryTests.Bank().GetData();
		// The flag is set before each answer, as a GET DATA request would set it. One bit of the
		// encoded answer is flipped, and the form must drop it, leaving channel 1 not VALID.
		Set(form, "isGettingMemoryChannelData", true);
		byte[] damaged = AH068H_MemCatData.Encode(bank, 7);
		damaged[1 + 38 + 90 + 74] ^= 1;
		Call(form, "CatDispatch", Answer(damaged));
		Assert.NotEqual(clsEle_ENUM.MemChDataStatus.VALID, Item(form, 1).status);
		Set(form, "isGettingMemoryChannelData", true);
		Call(form, "CatDispatch", Answer(AH068H_MemCatData.Encode(bank, 7)));
		Assert.Equal(14074000, Item(form, 1).freq);
		// The intact answer fills channel 1 with 14074000 and sets isSetDateTime on gettingDlg.
		Assert.True(Get<GettingDataDialog>(form, "gettingDlg").isSetDateTime);

		// SEND DATA: E9 で送り、読み戻しが同じなら完了
		Call(form, "RequestSendMemoryChannelData");
		byte[] sent = Get<byte[]>(form, "_sending_MemCatDataBin");
		// The exact bytes sent are echoed back as the E8 answer, which is what sets isSetDateTime
		// on sendingDlg.
		Call(form, "CatDispatch", Answer(AH068H_MemCatData.Encode(sent, 9)));
		Assert.True(Get<SendingDataDialog>(form, "sendingDlg").isSetDateTime);
		// 無線機が FT-710 と答えた (JP) あとは FT-710 の並びで送る
		var jp = new CatFormat();
		jp.AddData(Encoding.ASCII.GetBytes("JP07100108FEF7;"));
		// After a JP reply parsed for RadioType.FT710, the next send builds a bank of AH080H's
		// MEMCATALL_SIZE.
		Call(form, "CatDispatch", jp.Pump(RadioType.FT710));
		Call(form, "RequestSendMemoryChannelData");
		Assert.Equal(AH080H_MemCatData.MEMCATALL_SIZE, Get<byte[]>(form, "_sending_MemCatDataBin").Length);

		// 呼び出し (メモリーモード, VFO へ): 無線機へ周波数とモードを送る
		var freq = Get<FreqFormat2[]>(form, "theFreq");
		// Discards earlier requests so the next Sent holds only what the recall queued.
		Sent(form);
		// Recalling channel 1 into panel 0 sets mode[0] to MTag and queues FA with 14074000 and an
		// MD request. Recalling it to the VFO sets mode[0] to Vfo and queues the frequency again.
		Call(form, "SetMemoryChannelListToMch", 0, 1, false);
		Assert.Equal(OperationMode.MTag, form.mode[0]);
		string cat = Sent(form);
		Assert.Contains("FA014074000;", cat);
		Assert.Contains("MD01;", cat);
		Call(form, "SetMemoryChannelListToVfo", 0, 1, false);
		Assert.Equal(OperationMode.Vfo, form.mode[0]);
		Assert.Contains("FA014074000;", Sent(form));

		// 今の周波数を M-05 へ書き込み, チャンネル送り, 消去と復活
		freq[0].DataValue = 7000000;
		Call(form, "SetActive", 4);
		Call(form, "SetPanelDataToMemoryChannel", 0, false);
		Assert.Equal(7000000, Item(form, 4).freq);
		// M-05 の NAME の編集: 別の行のクリックは編集を閉じてからその行を選ぶ; 名前は M-05 のメモリーへ
		var style = Get<MemChShareStyle>(form, "memchShareStyle");
		// Opens the name edit on row 4, column 3, types, closes the popup and selects row 1. The
		// text must land in O_TAG of bank index 4, not of the newly selected row.
		style.NotifyFromItem_TextEdit(Get<MemoryChListView>(form, "memchListView").Items[4], 3);
		Get<TextBox>(style, "textBoxName").Text = "DXPED";
		Get<PopupBox>(style, "popupName").Close(ToolStripDropDownCloseReason.AppClicked);
		Call(form, "SetActive", 1);
		Assert.StartsWith("DXPED", Get<AH068H_MemCatData>(form, "_MemCatData").m_MemUserData.m_MR_CH_AREA[4].OTHER.O_TAG);
		// From channel 1, stepping up lands on 4 because 2 and 3 hold nothing. Erasing marks row 4
		// DELETE, and restoring brings it back with its frequency.
		Get<LastMChItem>(form, "lastMChItem")[0] = 1;
		Call(form, "ChangeMemCh", 0, true);
		Assert.Equal(4, Get<MemoryChListView>(form, "memchListView").ActiveIndex());
		Call(form, "EraseMemoryChannelList");
		Assert.Equal(clsEle_ENUM.MemChDataStatus.DELETE, Item(form, 4).status);
		Call(form, "RestoreMemoryChannelList");
		Assert.Equal(clsEle_ENUM.MemChDataStatus.VALID, Item(form, 4).status);
		Assert.Equal(7000000, Item(form, 4).freq);

		// グループ送り (メモリー呼び出しのあと): 空のグループを飛ばして一巡, チャンネル送りはグループの中だけ
		var last = Get<LastMChItem>(form, "lastMChItem");
		// Row 39 gets 10100000 so that it is not empty. After the recall and ChangeGroup, a group
		// step goes to 39 and queues its frequency, and the next wraps to 1. A channel step down
		// from 1 gives 4, and a group step down gives 39.
		freq[0].DataValue = 10100000;
		Call(form, "SetActive", 39);
		Call(form, "SetPanelDataToMemoryChannel", 0, false);
		Call(form, "SetMemoryChannelListToMch", 0, 1, false);
		Call(form, "ChangeGroup", 0, true);
		Sent(form);
		Call(form, "ChangeMemChGroup", 0, true);
		Assert.Equal(39, last[0]);
		Assert.Contains("FA010100000;", Sent(form));
		Call(form, "ChangeMemChGroup", 0, true);
		Assert.Equal(1, last[0]);
		Call(form, "ChangeMemCh", 0, false);
		Assert.Equal(4, last[0]);
		Call(form, "ChangeMemChGroup", 0, false);
		Assert.Equal(39, last[0]);
		Call(form, "ChangeGroup", 0, false);

		// QMB: 書き込み, 呼び出し, リストで選んで消す
		var qmb = Get<QmbListWindow>(form, "QmbListPopup");
		// 14074000 is added last, and SelectQmb returns 0 and loads it.
		qmb.AddQmbListItem(new QmbDataItem(21074000, Mode.USB, new BandDataItem { FREQ = 21074000 }));
		qmb.AddQmbListItem(new QmbDataItem(14074000, Mode.LSB, new BandDataItem { FREQ = 14074000 }));
		var status = Get<QmbStatus[]>(form, "qmbStatus")[0];
		var vfo = Get<BandDataItem[]>(form, "vfoBandData");
		Assert.Equal(0, status.SelectQmb(new BandDataItem(), ref form.mode[0], ref vfo[0]));
		Assert.Equal(14074000, status.freq);
		qmb.InitialSetting();
		// Choosing the first row and deleting it removes 14074000, so 21074000 moves to index 0
		// and index 1 is empty.
		qmb.ClickQmbRecord(qmb.QmbListButton[0], new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
		qmb.DeleteCh(qmb.DeleteButton, new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0));
		Assert.Equal(21074000, qmb.QmbList.GetItem(0).Freq);
		Assert.False(qmb.QmbList.GetItem(1).IsValidData);

		// 終了で両方のリストをファイルへ, 次の起動で戻る
		Get<ToolStripMenuItem>(form, "menu1_3_Exit").PerformClick();
		// Exit writes both lists; the second window must read M-05, M-02 and the QMB entry back
		// from them.
		Assert.True(form.IsDisposed);
		var again = Start();
		try {
			Assert.Equal(7000000, Item(again, 4).freq);
			Assert.Equal(14074000, Item(again, 1).freq);
			Assert.Equal(21074000, Get<QmbListWindow>(again, "QmbListPopup").QmbList.GetItem(0).Freq);

			// 全消去: M-01 だけが残る
			Call(again, "AllMemoryClearChannelList");
			Assert.NotEqual(clsEle_ENUM.MemChDataStatus.VALID, Item(again, 1).status);
			Assert.Equal(clsEle_ENUM.MemChDataStatus.VALID, Item(again, 0).status);
			Get<ToolStripMenuItem>(again, "menu1_3_Exit").PerformClick();
		} finally {
			// Disposes the second window even if an assertion fails, so the next test can open its
			// own.
			again.Dispose();
		}
	}
}
