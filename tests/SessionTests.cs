using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using ZalsaRen;

// The stand-in unit, and the main window set up for it, that the tests that log in use (SessionFormTests below, RadioTests).
public class SessionTests
{
	// the stand-in unit (stubs/lanunit/lanunit.py) on free ports of 127.0.0.1
	internal sealed class Unit : IDisposable
	{
		public readonly int Control, Cat, Audio, Scope;
		readonly Process _p;

		public Unit(string user, string password)
		{
			int[] ports = new int[4];
			var socks = new Socket[4];
			// All four sockets are bound before any is closed, so the four ports differ.
			for (int i = 0; i < 4; i++)
			{
				socks[i] = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
				socks[i].Bind(new IPEndPoint(IPAddress.Loopback, 0));
				ports[i] = ((IPEndPoint)socks[i].LocalEndPoint).Port;
			}
			// Closed so that the unit can bind the same ports.
			foreach (var s in socks) s.Close();
			Control = ports[0]; Cat = ports[1]; Audio = ports[2]; Scope = ports[3];

			var dir = AppDomain.CurrentDomain.BaseDirectory;
			while (!Directory.Exists(Path.Combine(dir, "stubs", "lanunit"))) dir = Path.GetDirectoryName(dir);
			var psi = new ProcessStartInfo("python3", string.Format(
				"\"{0}\" --user {1} --password {2} --control {3} --cat {4} --audio {5} --scope {6}",
				Path.Combine(dir, "stubs", "lanunit", "lanunit.py"), user, password, Control, Cat, Audio, Scope));
			psi.UseShellExecute = false;
			psi.RedirectStandardOutput = true;
			_p = Process.Start(psi);
			// Blocks until the unit says it listens, so a login right after is not sent to an
			// unbound port.
			_p.StandardOutput.ReadLine();   // "lanunit: 127.0.0.1 control ..." once it listens
			// Keeps reading the redirected output so the unit never stalls on a full pipe;
			// background, so it does not keep the test process alive.
			var reader = new Thread(() => { string l; while ((l = _p.StandardOutput.ReadLine()) != null) lock (Lines) Lines.Add(l); });
			reader.IsBackground = true;
			reader.Start();
		}

		// what the unit printed since it listens ("login ham sid=…", "login refused", "logout sid=…")
		public readonly System.Collections.Generic.List<string> Lines = new System.Collections.Generic.List<string>();
		public bool Printed(string start)
		{
			// Locked because the reader thread adds lines at the same time.
			lock (Lines) return Lines.Exists(l => l.StartsWith(start));
		}

		public void Dispose()
		{
			if (!_p.HasExited) _p.Kill();
			_p.Dispose();
		}
	}

	// the main window with the unit's address, user "ham" and ports set, as Connection Setup keeps them
	internal static frmTopMain MainWindow(Unit unit, string password)
	{
		if (Global.theIniFile == null) Global.theIniFile = new IniFile();
		// Runs MainFormTests' static constructor, at most once per process, without making an
		// instance.
		System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(MainFormTests).TypeHandle);
		var form = new frmTopMain();
		form.Show();
		Application.DoEvents();
		var cs = Global.theConnectionSetup;
		cs.Transceiver = "FTDX10"; cs.RemoteAddress = "127.0.0.1"; cs.User = "ham"; cs.Password = password;
		cs.ControlPort = unit.Control; cs.CATPort = unit.Cat; cs.AudioPort = unit.Audio; cs.ScopePort = unit.Scope;
		// Called after every field is set, so it sees the new model and ports.
		typeof(frmTopMain).GetMethod("ConnectionSetup_RadioChange", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, null);
		return form;
	}
}

// Remote on the real main window (made and logged in as RadioTests does, one window a process: build.sh `forms`):
// doRemote's checks (a field left empty, a wrong password, a port where nothing answers), then a login (Remote off
// stops the login's player and recorder) and the window closed while logged in.
[Collection("MainForm")]
public class SessionFormTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

	static object Get(object o, string name) { return o.GetType().GetField(name, Any).GetValue(o); }

	static bool WaitFor(Func<bool> cond)
	{
		// Up to 500 × 20 ms, about 10 s, pumping messages in between so work on the UI thread goes
		// on.
		for (int i = 0; i < 500 && !cond(); i++) {
			Application.DoEvents();
			Thread.Sleep(20);
		}
		return cond();
	}

	static void Remote(frmTopMain form) { typeof(frmTopMain).GetMethod("doRemote", Any).Invoke(form, null); }

	// Remote pressed; the modal window it opens (T) is handed to act
	static T Remote<T>(frmTopMain form, Action<T> act) where T : Form
	{
		T seen = null;
		var timer = new System.Windows.Forms.Timer { Interval = 100 };
		// doRemote blocks in a modal loop; this timer ticks inside that loop, stops first so act
		// runs once, and act must close the window so doRemote returns.
		timer.Tick += (so, ea) => {
			var f = Application.OpenForms.OfType<T>().FirstOrDefault(w => w.Visible);
			if (f != null) { timer.Stop(); seen = f; act(f); }
		};
		timer.Start();
		Remote(form);
		timer.Stop();
		// Null when no visible window of type T came up.
		return seen;
	}

	// the session's threads by their names ("CAT Session", "Audio Session", "Scope Session", "CAT Write")
	static int SessionThreads()
	{
		// Linux only: reads each thread's name; IOException means the thread ended between the
		// listing and the read.
		return Directory.GetDirectories("/proc/self/task").Count(t => {
			try { return File.ReadAllText(t + "/comm").StartsWith("CAT ") || File.ReadAllText(t + "/comm").Contains(" Session"); } catch (IOException) { return false; }
		});
	}

	static string Report(frmReport f)
	{
		string text = f.Controls.OfType<ReportWindow>().Single().MessageTextBox.Text;
		// Closing the report ends the modal loop doRemote waits in.
		f.Close();
		return text;
	}

	[Fact]
	public void RemoteChecksTheSettingsAndTheLoginAndClosingTheWindowLogsOut()
	{
		string ini = VBX.App.DocPath + @"\Restore.ini";
		// Put back (or removed) in finally, so the run leaves the file as it found it.
		string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
		using (var unit = new SessionTests.Unit("ham", "pw")) {
			// The empty password takes doRemote to Connection Setup first.
			var form = SessionTests.MainWindow(unit, "");
			try {
				var cs = Global.theConnectionSetup;

				// パスワードが空: Connection Setup が開く (ログインしない); そこで入れたものが設定に残る
				var dlg = Remote<frmConnectSetup>(form, d => { d.txtPassword.Text = "wrong"; d.btnOK.PerformClick(); });
				Assert.NotNull(dlg);
				Assert.Equal("wrong", cs.Password);
				Assert.False(unit.Printed("login"));

				// パスワード違い: NETWORK ERROR の報告
				string text = null;
				Remote<frmReport>(form, f => text = Report(f));
				Assert.Contains("LOGIN REJECTED", text);
				Assert.Contains("Check entered Password", text);
				Assert.True(unit.Printed("login refused"));

				// 何も答えないポート: 時間切れ
				cs.Password = "pw";
				// Bound but never read, so nothing answers; kept open through the attempt so no
				// other socket takes the port.
				using (var silent = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)) {
					silent.Bind(new IPEndPoint(IPAddress.Loopback, 0));
					cs.ControlPort = ((IPEndPoint)silent.LocalEndPoint).Port;
					text = null;
					Remote<frmReport>(form, f => text = Report(f));
				}
				Assert.Contains("LOGIN Timedout", text);
				Assert.False((bool)Get(form, "_RemoteRunning"));

				// ログインして、ログイン中にウィンドウを閉じる: ユニットはログアウトを受け、セッションのスレッドは終わる
				cs.ControlPort = unit.Control;
				Remote(form);
				Assert.True((bool)Get(form, "_RemoteRunning"));
				Assert.True(unit.Printed("login ham"));
				// 4 = CAT Session, Audio Session, Scope Session and CAT Write.
				Assert.True(WaitFor(() => SessionThreads() == 4));

				// Remote オフ・オンを二度: そのログインの再生と録音は止まり、三度目のログインでもユニットへのマイクは一つ分 (100 フレーム/秒)
				for (int n = 0; n < 2; n++) {
					var player = (NAudio.Wave.WaveOutEvent)Get(form, "myPlayer");
					Remote(form);
					Assert.True(WaitFor(() => player.PlaybackState == NAudio.Wave.PlaybackState.Stopped && SessionThreads() == 1));	// CAT Write stays
					Remote(form);
					Assert.True(WaitFor(() => SessionThreads() == 4));
				}
				int mic = int.Parse(RadioTests.State(unit.Control, "MIC"));
				Thread.Sleep(2000);
				// One mic at 100 frames/s gives about 200 in 2 s; two left running would give
				// about 400, above 300.
				Assert.InRange(int.Parse(RadioTests.State(unit.Control, "MIC")) - mic, 100, 300);

				// 監視の警告 (HCHK の時間切れ): ツールバーの中に、何にも覆われずに出る
				typeof(frmTopMain).GetMethod("AlertSetSafe", Any).Invoke(form, new object[] { AlertID.ControlPort, true });
				var alert = ButtonStore.GetAppToolButtons().Alert_Button;
				Assert.True(WaitFor(() => alert.Visible));
				var bar = alert.Parent;
				Assert.True(bar.ClientRectangle.Contains(alert.Bounds));
				var center = bar.Parent.PointToClient(alert.PointToScreen(new System.Drawing.Point(alert.Width / 2, alert.Height / 2)));
				// The alert's centre, seen from the bar's parent, must hit the bar itself, so no
				// sibling covers it.
				Assert.Same(bar, bar.Parent.GetChildAtPoint(center));
				((ToolStripMenuItem)Get(form, "menu1_3_Exit")).PerformClick();
				Assert.True(form.IsDisposed);
				Assert.True(WaitFor(() => unit.Printed("logout")));
				// 0: CAT Write ends too once the window is gone.
				Assert.True(WaitFor(() => SessionThreads() == 0));
			} finally {
				form.Dispose();
				if (saved != null) File.WriteAllText(ini, saved); else File.Delete(ini);
			}
		}
	}
}
