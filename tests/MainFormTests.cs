using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;
using ZalsaRen;

namespace System.Runtime.CompilerServices
{
	[AttributeUsage(AttributeTargets.Method)]
	sealed class ModuleInitializerAttribute : Attribute { }
}

static class MainFormTestsStart
{
	// PublicEntry が最初に読む INI (BeepPlayer などの静的初期化が使う): どのテストより先に
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void Init() { Global.theIniFile = new IniFile(); }
}

// The remote-control program's main window and its start, through the real frmTopMain on Xvfb.
// The settings files live in the user's YAESU\SCU-LAN10 folder: each test keeps the ones it finds.
[Collection("MainForm")]
public class MainFormTests : IDisposable
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;
	static readonly string[] SettingFiles = { @"\Restore.ini", @"\RestoreFormRect.ini" };
	readonly string[] _saved;

	static MainFormTests()
	{
		// PublicEntry の初期化と同じ
		ColorStore.LoadDefaultBackColor();
		FontStore.Init();
		TextImages.Init();
		MeterTypeBarImage.Init();
		MeterTypeAnalogImage.Init();
	}

	public MainFormTests()
	{
		_saved = SettingFiles.Select(f => File.Exists(Doc(f)) ? File.ReadAllText(Doc(f)) : null).ToArray();
		foreach (var f in SettingFiles) File.Delete(Doc(f));
	}

	public void Dispose()
	{
		for (int i = 0; i < SettingFiles.Length; i++) {
			if (_saved[i] != null) File.WriteAllText(Doc(SettingFiles[i]), _saved[i]);
			else File.Delete(Doc(SettingFiles[i]));
		}
	}

	static string Doc(string name) { return VBX.App.DocPath + name; }

	static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

	// 押して離した (APaintCtrl の OnTouch: MouseClick を出す)
	static void Click(Control c)
	{
		typeof(APaintCtrl).GetMethod("OnTouch", Any).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
	}

	static void Down(Control c)
	{
		typeof(Control).GetMethod("OnMouseDown", Any).Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
	}

	static frmTopMain Start()
	{
		var form = new frmTopMain();
		form.Show();
		Application.DoEvents();
		return form;
	}

	// The program keeps one main window per process (ButtonStore's button sets are shared), so the jobs of the
	// running window are tried in order on one window, and the next start is a second window after it closed.
	[Fact]
	public void MainWindowStartsWorksFromItsMenuAndPopupsAndIsRestoredAtTheNextStart()
	{
		// 起動: 両チャンネルのパネル, ツールバー, メニュー
		var form = Start();
		var ch = Get<ChWindow[]>(form, "ChWindow_G2_3");
		Assert.All(ch, w => Assert.True(w.Visible && w.Parent.Visible && w.Width > 400 && w.Height > 200));
		Assert.True(Get<Control>(form, "AppToolBar_G1_4").Controls.Cast<Control>().Any(c => c.Visible));
		var menu = Get<MenuStrip>(form, "menu0_ground");
		Assert.True(menu.Visible);
		Assert.Equal(3, menu.Items.Count);

		// Help > マニュアル (PDF はない: 何もしない), Help > About (モーダル: Close ボタンで閉じる)
		Get<ToolStripMenuItem>(form, "menu3_1_ImJp").PerformClick();
		bool shown = false;
		var timer = new Timer { Interval = 200 };
		timer.Tick += (so, ea) => {
			timer.Stop();
			var ver_form = Get<Form>(form, "ver_form");
			shown = ver_form.Visible && Get<Control>(form, "ver_panel").Parent == ver_form;
			Click(ButtonStore.GetMyVersionButtons().Close_Button);
		};
		timer.Start();
		Get<ToolStripMenuItem>(form, "menu3_5_About").PerformClick();
		Assert.True(shown);

		// MONO ボタン: 片方のチャンネルだけを全面に、もう一度で元に
		var mono = ButtonStore.GetChButtons(0).Mono_Button;
		Down(mono);
		Assert.True(Get<bool>(form, "_MonoLayout"));
		Assert.Equal(1, ch.Count(w => w.Parent.Visible));
		Down(mono);
		Assert.False(Get<bool>(form, "_MonoLayout"));
		Assert.Equal(2, ch.Count(w => w.Parent.Visible));

		// チャンネル名のクリックで上下 (左右) を入れ替える
		Down(ch[0].ChTilte_G3_1_1);
		Assert.Equal(1, Get<int>(form, "_LayoutPrimaryCh"));
		Down(ch[0].ChTilte_G3_1_1);
		Assert.Equal(0, Get<int>(form, "_LayoutPrimaryCh"));

		// FUNC のサブポップアップ: MONI LEVEL のあとに開いた VOX GAIN も元の大きさ
		Down(ButtonStore.GetFuncButtons(0).MoniLevel_Button);
		Down(ButtonStore.GetFuncButtons(0).VoxGain_Button);
		Assert.Equal(new Size(284, 42), Get<Control[]>(form, "FuncSubPopup_layout_box")[0].Size);

		// MONI LEVEL のホイール: TX モニターの音量とボタンの表示も一段下がる
		var moniLevel = ButtonStore.GetFuncButtons(0).MoniLevel_Button;
		int moniBefore = Get<int>(form, "TxMoni_GainVolume");
		typeof(Control).GetMethod("OnMouseWheel", Any).Invoke(moniLevel, new object[] { new MouseEventArgs(MouseButtons.None, 0, 1, 1, -120) });
		Assert.Equal(moniBefore - 1, Get<int>(form, "TxMoni_GainVolume"));
		Assert.Equal((moniBefore - 1).ToString(), moniLevel.ValueText);

		// 選局ステップ: MAIN だけ 10 Hz を選ぶ (SUB は選ばない: 桁どおり)
		Down(Get<ChTuningPopupWindow[]>(form, "ChTuningPopup")[0].TuningSetUpButton[2]);

		// レイアウトのポップアップで左右 (Vertical) を選び、ウィンドウを動かして File > Exit
		Click(ButtonStore.GetMyLayoutPopupButtons().Layout_Buttons[3]);
		Assert.Equal(WindowLayout.LeftRight, Get<WindowLayout>(form, "_WindowLayout"));
		form.DesktopBounds = new Rectangle(40, 30, 1250, 900);
		Application.DoEvents();
		Get<ToolStripMenuItem>(form, "menu1_3_Exit").PerformClick();
		Assert.True(form.IsDisposed);

		// 次の起動: レイアウトと位置が戻る
		var again = Start();
		try {
			Assert.Equal(3, Get<int>(again, "_PanelLayout"));
			Assert.Equal(WindowLayout.LeftRight, Get<WindowLayout>(again, "_WindowLayout"));
			Assert.Equal(new Rectangle(40, 30, 1250, 900), again.DesktopBounds);
			Assert.Equal(new[] { 10, 0 }, Get<ChTuningPopupWindow[]>(again, "ChTuningPopup").Select(p => p.SelectedTuningValue));

			// タイトルバーの閉じるボタン
			typeof(Control).GetMethod("OnClick", Any).Invoke(ButtonStore.GetAppToolButtons().CloseButton, new object[] { EventArgs.Empty });
			Assert.True(again.IsDisposed);
		} finally {
			again.Dispose();
		}
	}

	[Fact]
	public void AnExceptionAtTheStartWritesTheErrorReport()
	{
		// 壊れた Restore.ini (レイアウトの番号が範囲外) では、メインフォームの Load (ウィンドウのスレッド) で例外になる
		File.WriteAllText(Doc(@"\Restore.ini"), "[Layout]\nPanel_Layout=9\n");
		string log = VBX.App.DocPath + @"\Log";
		var before = Directory.Exists(log) ? Directory.GetFiles(log, "Error_*.log") : new string[0];

		string bin = Path.GetDirectoryName(typeof(frmTopMain).Assembly.Location);
		var psi = new ProcessStartInfo("mono", "ZalsaRen.exe") { WorkingDirectory = bin, UseShellExecute = false, RedirectStandardOutput = true };
		using (var p = Process.Start(psi)) {
			p.BeginOutputReadLine();
			if (!p.WaitForExit(60000)) p.Kill();
			p.WaitForExit();
			Assert.Equal(1, p.ExitCode);
		}
		var report = Directory.GetFiles(log, "Error_*.log").Except(before).Single();
		var lines = File.ReadAllLines(report);
		File.Delete(report);
		Assert.StartsWith(VersionUtil.AssemblyTitle + " ", lines[1]);
		Assert.EndsWith("Exception", lines[4]);                 // 例外の型
		Assert.Contains("[Dump]", lines);
		Assert.StartsWith("Report1=", lines[lines.Length - 2]);
	}
}
