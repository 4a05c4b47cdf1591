using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Xunit;
using ZalsaRen;

// Bandscope, AF scope and meters through the real frmTopMain: the scope reader on the update timer,
// tuning by a click on the scope, the meters drawn from SPM replies. A process of its own (build.sh).
public class ScopeFormTests
{
	/// <summary>
	/// Reflection lookups in this class go through private and static members as well as public
	/// ones.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	/// <summary>
	/// Runs once, before the first test here, so these Init calls come before the form and meter
	/// images the test builds.
	/// </summary>
	static ScopeFormTests()
	{
		ColorStore.LoadDefaultBackColor();
		FontStore.Init();
		TextImages.Init();
		MeterTypeBarImage.Init();
		MeterTypeAnalogImage.Init();
	}

	/// <summary>
	/// A renamed or missing member makes GetField or GetMethod return null, so the test fails right
	/// here with a NullReferenceException.
	/// </summary>
	static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
	static object Call(object o, string name, params object[] args) { return o.GetType().GetMethod(name, Any).Invoke(o, args); }

	// PK_DATA packet (stubs/lanunit/lanunit.py): 'Z' 'R' 8A ... length, then the frame: ch, span index, display mode, hold, start, span, N, level
	static byte[] ScopePacket(int ch, int span_index, int mode, int start, int span)
	{
		// 12 + 16 + 1024 + 512 = 1564 bytes, and the length field holds 1564 - 12 = 1552, in
		// machine byte order.
		const int N = 1024, HDR = 12;
		var p = new byte[HDR + 16 + N + 512];
		p[0] = (byte)'Z'; p[1] = (byte)'R'; p[2] = 0x8A;
		BitConverter.GetBytes((ushort)(p.Length - HDR)).CopyTo(p, 10);
		// Byte HDR + 3 (hold) stays 0.
		p[HDR] = (byte)ch; p[HDR + 1] = (byte)span_index; p[HDR + 2] = (byte)mode;
		BitConverter.GetBytes(start).CopyTo(p, HDR + 4);
		BitConverter.GetBytes(span).CopyTo(p, HDR + 8);
		BitConverter.GetBytes((ushort)N).CopyTo(p, HDR + 12);
		// 1024 levels of 40 with a single peak of 250 at index 512, so the drawn wave is easy to
		// tell from an empty layer.
		for (int i = 0; i < N; i++) p[HDR + 16 + i] = (byte)(i == N / 2 ? 250 : 40);
		// Only the first 256 of the 512 trailing bytes are set; the rest stay 0.
		for (int i = 0; i < 256; i++) p[HDR + 16 + N + i] = (byte)(i == 64 ? 200 : 20);   // AF FFT: a 1 kHz tone
		return p;
	}

	/// <summary>
	/// Drains every queued request until PumpRequest gives null, so each call sees only what was
	/// queued since the last one.
	/// </summary>
	static string[] Requests(object form)
	{
		var w = Get<CatWriteParam>(form, "_catWriteParam");
		var list = new System.Collections.Generic.List<string>();
		for (byte[] b; (b = w.PumpRequest()) != null;) list.Add(Encoding.ASCII.GetString(b));
		return list.ToArray();
	}

	/// <summary>
	/// Counts pixels with non-zero alpha; GetPixel throws if the rectangle leaves the bitmap.
	/// </summary>
	static int Colored(Bitmap b, Rectangle r)
	{
		int n = 0;
		for (int y = r.Top; y < r.Bottom; y++)
			for (int x = r.Left; x < r.Right; x++)
				if (b.GetPixel(x, y).A != 0) n++;
		return n;
	}

	[Fact]
	public void ScopeShowsTheRadiosFramesTunesOnClickAndMetersFollowSpm()
	{
		var form = new frmTopMain();
		form.Show();
		Application.DoEvents();
		try {
			// Set directly; no login happens in this test.
			typeof(frmTopMain).GetField("_RemoteRunning", Any).SetValue(form, true);
			var chParam = Get<ChParam[]>(form, "chParam");
			var scope = Get<ChWindow[]>(form, "ChWindow_G2_3")[0].ChScope_G4_1;
			// Throws away the requests queued while the form started, so the Contains checks below
			// see only new ones.
			Requests(form);

			Call(form, "ScopeStop");   // ログアウト後の消去の後も描ける
			// 受信フレーム: スパン (10 kHz, SS x5 = 3) と表示モード (カーソル) は無線機に従い、3D に描かれる
			RemoteShare.ScopeSave(ScopePacket(0, 3, 1, 14200000, 10000));
			Call(form, "ScopeUpdate");
			Assert.Equal(3, chParam[0].span);
			// Channel 1 keeps 7: a frame for ch 0 leaves the other channel alone.
			Assert.Equal(7, chParam[1].span);
			Assert.Equal(DispModeClass.DISP_CURSOR, chParam[0].center_cursor_fix.CenterMode);
			Assert.Contains("FD001;", Requests(form));
			Assert.True(Colored((Bitmap)scope.GraphLayer.BackgroundImage, new Rectangle(0, 0, ScopeConst.SCOPE_WIDTH, ScopeConst.SCOPE_HEIGHT)) > 1000);
			// フィルタのグラフにも同じフレームの波; WAVE OFF ではグラフの画像を出さない
			var filter = Get<ChWindow[]>(form, "ChWindow_G2_3")[0].ChOpeWindow_G1.FilterArea_G4;
			Assert.True(Colored((Bitmap)filter.GraphArea_G2_1.BackgroundImage, new Rectangle(0, 0, 396, 104)) > 1000);
			// OnMouseDown is protected, so it is reached by reflection; the handler runs without a
			// real mouse event.
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(ButtonStore.GetSelect_DspWaveButtons(0).DspWave_Buttons[1], new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
			Assert.Null(filter.GraphArea_G2_1.BackgroundImage);
			// MULTI (scope + AF left/right): the AF scope sits at the bottom, under the scope
			var chWindow = Get<ChWindow[]>(form, "ChWindow_G2_3")[0];
			chWindow.SetScopelayout(1);
			Assert.Equal(DockStyle.Bottom, chWindow.ChScope_AF_Frame.Dock);
			// Set back to 0 before the click below, which takes its x from the layer's width in
			// that layout.
			chWindow.SetScopelayout(0);

			// カーソルモードのクリック: 開始周波数 + 幅の 1/4
			chParam[0].start_freq = 14200000;
			var layer = scope.GraphLayer;
			// Span index 3 is 10000 Hz wide, so x at a quarter gives 14200000 + 2500 = 14202500,
			// sent as FA014202500;.
			Call(form, "GraphLayer_MouseDown", 0, layer, new MouseEventArgs(MouseButtons.Left, 1, layer.ClientSize.Width / 4, 10, 0));
			Assert.Contains("FA014202500;", Requests(form));

			// SPM: 受信は S メーター 1 本, 送信中の SWR 選択は PO と SWR の 2 本
			var meter = Get<BarMeterRenderer[]>(form, "BarRenderer")[0];
			// Feeds one SPM reply through the same dispatch the radio's data takes; s, po and swr
			// go into bytes 3, 5 and 6.
			Action<byte, byte, byte> spm = (s, po, swr) => {
				var f = new CatFormat();
				f.AddData(CatData.CreBinDataBcc(new byte[] { (byte)'S', (byte)'P', (byte)'M', s, 0, po, swr, 0, 0, 200, 10, 70, 0, 0 }));
				Call(form, "CatDispatch", f.Pump(RadioType.FTDX10));
			};
			spm(200, 0, 0);
			// Fetched once and checked again after the second reply, so the meter must redraw this
			// same bitmap.
			var img = (Bitmap)meter.BuildImage;
			// Rows 13 to 17 hold the first bar, rows 27 to 31 the second.
			Assert.True(Colored(img, new Rectangle(0, 13, img.Width, 5)) > 0);
			Assert.Equal(0, Colored(img, new Rectangle(0, 27, img.Width, 5)));
			Call(form, "MeterButton_Selected", 0, 2);
			chParam[0].is_txon = true;
			spm(0, 250, 60);
			Assert.True(Colored(img, new Rectangle(0, 27, img.Width, 5)) > 0);

			// SPAN / SPEED / メーター種別 / AF スコープの LEVEL・TIME・ATT: どの項目も枠の中 (SPAN 5/50/500 も押せる)
			var meterArea = Get<ChWindow[]>(form, "ChWindow_G2_3")[0].ChOpeWindow_G1.MeterArea_G1;
			typeof(Control).GetMethod("OnMouseDown", Any).Invoke(meterArea, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0) });
			var sel = ButtonStore.GetSelect_CenSpeSpaButtons(0);
			var meters = ButtonStore.GetMyMeterPopupButtons(0).Meter_Buttons;
			int n = meters[0].Parent.Width < 368 ? 6 : 7;   // FTDX10 / FT-710 は TEMP なし
			var af = ButtonStore.GetSelect_LvlTimeButtons(0);
			// Each button must lie wholly inside its parent's client area; the message names the
			// one that does not.
			foreach (var b in sel.Span_Buttons.Concat(sel.Speed_Buttons).Concat(meters.Take(n))
					.Concat(af.Level_Buttons).Concat(af.txLevel_Buttons).Concat(af.Time_Buttons).Concat(ButtonStore.GetSelect_AttButtons(0).Att_Buttons))
				Assert.True(b.Parent.ClientRectangle.Contains(b.Bounds), b.Name + " " + b.Bounds + " in " + b.Parent.Size);
		} finally {
			// In finally, so the form goes even when an assert fails.
			form.Dispose();
		}
	}
}

public class ScopeTests
{
	// スパン番号 ↔ SS コマンド (SS x5) ↔ 周波数幅
	[Fact]
	public void SpanIndexRoundTripsThroughTheSsCommand()
	{
		int[] width = { 1000, 2000, 5000, 10000, 20000, 50000, 100000, 200000, 500000, 1000000 };
		for (int i = 0; i < width.Length; i++) {
			string cmd = Encoding.ASCII.GetString(CatDataScope.CreateValSpan(1, i));
			// For i = 3 this is "SS1530000;".
			Assert.Equal("SS15" + i + "0000;", cmd);
			// Drops the leading "SS" and the trailing ';' before parsing.
			var back = CatDataScope.TryParse(cmd.Substring(2, cmd.Length - 3));
			Assert.Equal(1, back.Sub);
			Assert.Equal(5, back.Type);
			Assert.Equal(i, back.Span);
			Assert.Equal(width[i], SpanClass.FreqWidth(i));
		}
		// Index 10 is past the table and gives -1.
		Assert.Equal(-1, SpanClass.FreqWidth(10));
	}
}
