/*
 * Tests the main form's audio code without its window. A form made without running any constructor
 * gets only the audio fields set by reflection, and private methods are then invoked by name. One
 * test drives the audio session thread against a loopback UDP socket that answers like the unit.
 * Other tests call playRecvBufferdData directly with blocks written to the shared receive stream
 * and read back what reached the play buffer. A separate collection runs the real window's Audio
 * Setup dialog and checks the saved INI.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Threading;
using System.Windows.Forms;
using NAudio.Wave;
using Xunit;
using ZalsaRen;

// Audio: the audio session (microphone out, the unit's frames in, played through the play buffer), the volume
// rules of playRecvBufferdData, the volume curve and the button beeps, through frmTopMain's own audio members
// (on a frmTopMain without its window: the form itself is tried by hand, README) and the stand-in sound card.
public class AudioTests
{
	/// <summary>
	/// Includes non-public and static members, so the form's private fields and methods can be
	/// reached by name.
	/// </summary>
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	// BeepPlayer's static start reads the INI that PublicEntry opens first
	static AudioTests()
	{
		// Set only when absent, so an INI already opened in the test run is kept.
		if (Global.theIniFile == null) {
			Global.theIniFile = new IniFile();
		}
	}

	static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }
	static void Set(object o, string name, object v) { o.GetType().GetField(name, Any).SetValue(o, v); }
	static object Call(object o, string name) { return o.GetType().GetMethod(name, Any).Invoke(o, null); }

	// the audio fields as the constructor and setup_Audio leave them; FTDX10 plays its one receiver on both sides
	static frmTopMain Form(float volume)
	{
		// GetUninitializedObject skips every constructor, so only the fields set below have
		// values; suppressing finalization keeps the GC from finalizing this half-built form.
		var f = (frmTopMain)FormatterServices.GetUninitializedObject(typeof(frmTopMain));
		GC.SuppressFinalize(f);
		Set(f, "Audio_Volume", new float[] { volume, 0f });
		Set(f, "_Rx_Button_Mute", new bool[2]);
		Set(f, "_AmpGain", 1.0);
		Set(f, "modelParam", new ModelParam { radio = RadioType.FTDX10 });
		Set(f, "_AudioParam", new AudioParam());
		// 64000 bytes is one second at the play buffer's format: 16000 Hz × 2 channels × 2 bytes.
		Set(f, "_latencyLimitBytes", 64000);
		// DiscardOnBufferOverflow makes a full buffer drop extra samples instead of throwing.
		Set(f, "_playBuffer", new BufferedWaveProvider(new WaveFormat(16000, 16, 2)) { DiscardOnBufferOverflow = true });
		Set(f, "_shareRecvStream", new MemoryStream());
		return f;
	}

	// one received block of 100 stereo frames (left, right) handed to playRecvBufferdData; what reaches the buffer
	static short[] Play(frmTopMain f, short left, short right)
	{
		// 400 bytes hold 100 frames of two 16-bit samples, left then right.
		var pcm = new byte[400];
		for (int i = 0; i < pcm.Length; i += 4) {
			BitConverter.GetBytes(left).CopyTo(pcm, i);
			BitConverter.GetBytes(right).CopyTo(pcm, i + 2);
		}
		Get<MemoryStream>(f, "_shareRecvStream").Write(pcm, 0, pcm.Length);
		Call(f, "playRecvBufferdData");
		return Played(f);
	}

	static short[] Played(frmTopMain f)
	{
		var buf = Get<BufferedWaveProvider>(f, "_playBuffer");
		// Reading drains the buffer, so each Play call sees only its own block.
		var b = new byte[buf.BufferedBytes];
		buf.Read(b, 0, b.Length);
		return Enumerable.Range(0, b.Length / 2).Select(i => BitConverter.ToInt16(b, 2 * i)).ToArray();
	}

	[Fact]
	public void AudioSessionSendsTheMicrophoneAndPlaysTheUnitsFramesInPcmAndUlaw()
	{
		// The whole exchange runs twice, once with PCM and once with u-law.
		foreach (bool ulaw in new[] { false, true }) {
			using (var unit = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp)) {
				// Port 0 lets the system pick a free port, and SessionPath points the session at
				// it.
				unit.Bind(new IPEndPoint(IPAddress.Loopback, 0));
				// ReceiveFrom throws after 3 seconds instead of hanging if the session sends
				// nothing.
				unit.ReceiveTimeout = 3000;
				var f = Form(1f);
				var path = new SessionPath("127.0.0.1", ((IPEndPoint)unit.LocalEndPoint).Port);
				var dev = new SelectableDevice();
				dev.Select(RemoteShare.device_index_n.USB_AUDIO);
				Set(f, "_usbaudio_path", path);
				Set(f, "_session", new SESSION_RS { sid = 7 });
				Set(f, "_AudioDev", dev);
				Set(f, "is_ulaw", ulaw);
				Set(f, "_sampleRate", 16000);
				Set(f, "_channels", 2);
				Set(f, "_bitsPerSample", 16);
				Set(f, "RESEND_MODE", (byte)1);
				Set(f, "_AppDesiredLatency", 100);
				Set(f, "Rec_Volume", 0.5f);
				Set(f, "_AlertInfo", new AlertInfo());
				Call(f, "audioSessionThread_Start");
				try {
					// 開始フレーム 2 つと無音 2 つのあと、マイク (スタンドインの 800 Hz, 振幅 3000) が MIC 音量で届く
					var frame = new byte[2048];
					EndPoint from = new IPEndPoint(IPAddress.Any, 0);
					int n = 0;
					// Five datagrams are read and only the last is kept, which is the first
					// microphone frame.
					for (int i = 0; i < 5; i++) {
						n = unit.ReceiveFrom(frame, ref from);
					}
					Assert.Equal(ulaw ? 1 : 0, frame[17]);
					// The little-endian length at bytes 10–11 is 12 plus the payload: 652 for PCM,
					// 332 for u-law.
					Assert.Equal(12 + (ulaw ? 320 : 640), frame[10] | (frame[11] << 8));

					// 同じフレームを受信データ (0x88) として返す: 再送の重なりは捨て、番号の飛びを数える
					Get<WaveOutEvent>(f, "myPlayer").Pause();
					frame[2] = 0x88;
					unit.SendTo(frame, n, SocketFlags.None, from);
					unit.SendTo(frame, n, SocketFlags.None, from);
					// Bytes 8–9 hold the little-endian sequence number; adding 2 skips one number,
					// which UdpSeqDiff counts as 1.
					int seq = (frame[8] | (frame[9] << 8)) + 2;
					frame[8] = (byte)seq;
					frame[9] = (byte)(seq >> 8);
					unit.SendTo(frame, n, SocketFlags.None, from);
					// Polls for up to 300 × 10 ms until both accepted frames are counted, then
					// waits briefly before checking.
					for (int t = 0; t < 300 && Get<PlayStatistics>(f, "_PlayStatistics").Total < 2; t++) {
						Thread.Sleep(10);
					}
					Thread.Sleep(50);
					var stat = Get<PlayStatistics>(f, "_PlayStatistics");
					// Of the three datagrams, the duplicate is dropped, so two count.
					Assert.Equal(2, stat.Total);
					Assert.Equal(1, stat.UdpSeqDiff);
					int peak = Played(f).Max(s => Math.Abs((int)s));
					// At volume 1 and gain 1 the peak is the microphone amplitude times
					// Rec_Volume, 3000 × 0.5 = 1500, with room for u-law rounding.
					Assert.InRange(peak, 1400, 1600);
				} finally {
					Get<EventFD>(f, "AudioSession_die").Set();	// its end stops the player and recorder
					path.Release();
				}
			}
		}
	}

	[Fact]
	public void PlayedAudioFollowsVolumeRxMuteTxMonitorAmpAndTheAudioSetupPreview()
	{
		// Each step keeps the earlier settings. Main 0.5 gives 500/1000. Two receivers with sub
		// 0.25 give 500/500. Muting main zeroes the left. Gain 2 makes the right 1000. TX monitor
		// 0.1 with gain 2 gives 200/400, ignoring mute and the receiver volumes. The preview's 0.3
		// gives 300/600, so the form's gain of 2 is no longer applied.
		var f = Form(0.5f);
		Assert.Equal(new short[] { 500, 1000 }, Play(f, 1000, 2000).Take(2));      // FTDX10: the main volume on both sides
		Set(f, "modelParam", new ModelParam { radio = RadioType.FTDX101 });
		Get<float[]>(f, "Audio_Volume")[1] = 0.25f;
		Assert.Equal(new short[] { 500, 500 }, Play(f, 1000, 2000).Take(2));       // two receivers: each its own
		Get<bool[]>(f, "_Rx_Button_Mute")[0] = true;
		Assert.Equal(new short[] { 0, 500 }, Play(f, 1000, 2000).Take(2));
		Set(f, "_AmpGain", 2.0);
		Assert.Equal(new short[] { 0, 1000 }, Play(f, 1000, 2000).Take(2));
		Set(f, "_UseTxMoni", true);                                                 // transmitting: the TX monitor volume
		Set(f, "TxMoni_Volume", 0.1f);
		Assert.Equal(new short[] { 200, 400 }, Play(f, 1000, 2000).Take(2));
		var ap = Get<AudioParam>(f, "_AudioParam");                                  // Audio Setup open: its values
		ap.TxMoniVolume.Volume = 0.3f;
		Set(f, "_UsePreSetting", true);
		Assert.Equal(new short[] { 300, 600 }, Play(f, 1000, 2000).Take(2));
	}

	[Fact]
	public void ThePlayBufferIsClearedPastTheLatencyLimit()
	{
		var f = Form(1f);
		// First call: the 800 bytes already buffered are under the limit of 1000, so the block is
		// appended, giving 1200. Second call: 2000 buffered is past the limit, so the buffer is
		// cleared and holds only the new 400.
		Set(f, "_latencyLimitBytes", 1000);
		var buf = Get<BufferedWaveProvider>(f, "_playBuffer");
		var recv = Get<MemoryStream>(f, "_shareRecvStream");
		buf.AddSamples(new byte[800], 0, 800);
		recv.Write(new byte[400], 0, 400);
		Call(f, "playRecvBufferdData");                                             // under the limit: added
		Assert.Equal(1200, buf.BufferedBytes);
		buf.AddSamples(new byte[800], 0, 800);
		recv.Write(new byte[400], 0, 400);
		Call(f, "playRecvBufferdData");                                             // past it: cleared, then the new block
		Assert.Equal(400, buf.BufferedBytes);
		var stat = Get<PlayStatistics>(f, "_PlayStatistics");
		Assert.Equal(2, stat.Total);
		Assert.Equal(1, stat.ClearBuffer);
	}

	[Fact]
	public void VolumeCurveRisesFromSilenceToFullWithAQuietMiddle()
	{
		// The curve has 101 steps from 0 to 1, each higher than the one before, with step 50 at
		// about 0.227 rather than 0.5.
		var list = VolumeConverter.CreateVolumeList(0.2);
		Assert.Equal(101, list.Length);
		Assert.Equal(0.0, list[0], 9);
		Assert.Equal(1.0, list[100], 9);
		Assert.True(list.Zip(list.Skip(1), (a, b) => a < b).All(x => x));
		Assert.Equal(0.227, list[50], 3);
	}

	[Fact]
	public void EachButtonBeepPlaysItsSoundAtTheBeepVolume()
	{
		// The shared player keeps its volume providers and players in lists indexed by the Beep
		// value.
		var bp = BeepPlayer.Instance;
		var vols = Get<List<VolumeWaveProvider16>>(bp, "_VolumeList");
		var players = Get<List<WaveOutEvent>>(bp, "_PlayList");
		double[] list = VolumeConverter.CreateVolumeList(0.2);
		// GainVolume is a step on the same curve, so 50 gives list[50]; Mute sets every provider
		// to 0, and unmuting restores that step.
		bp.GainVolume = 50;
		Assert.All(vols, v => Assert.Equal((float)list[50], v.Volume));
		bp.Mute = true;
		Assert.All(vols, v => Assert.Equal(0f, v.Volume));
		bp.Mute = false;
		Assert.All(vols, v => Assert.Equal((float)list[50], v.Volume));

		var button = new Button();
		bp.SetupMouseDownBeep(button, Beep.Error);
		// OnMouseDown is invoked directly because the button has no window; the beep hooked to it
		// starts the Error player.
		typeof(Control).GetMethod("OnMouseDown", Any).Invoke(button, new object[] { new MouseEventArgs(MouseButtons.Left, 1, 1, 1, 0) });
		Assert.Same(players[(int)Beep.Error], Get<WaveOutEvent>(bp, "_NaudioPlayer"));
		Assert.Equal(PlaybackState.Playing, players[(int)Beep.Error].PlaybackState);
		// Starting another beep stops the one that is playing.
		bp.PlaySoundAsync(Beep.Notify);
		Assert.Equal(PlaybackState.Stopped, players[(int)Beep.Error].PlaybackState);
		Assert.Equal(PlaybackState.Playing, players[(int)Beep.Notify].PlaybackState);
	}
}

// Setup > Audio Setup on the real main window (alone: the window's start fills the shared image stores)
[CollectionDefinition("AudioForm", DisableParallelization = true)]
public class AudioFormCollection { }

[Collection("AudioForm")]
public class AudioFormTests
{
	const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

	static T Get<T>(object o, string name) { return (T)o.GetType().GetField(name, Any).GetValue(o); }

	// Apply and OK change the volumes the program uses, File > Exit keeps them
	[Fact]
	public void AudioSetupApplyAndOkChangeTheVolumesUsedAndTheyAreKeptWithTheSettings()
	{
		// Restore.ini in the document folder holds the kept settings; its content is saved here
		// and put back in finally, or the file is deleted if it did not exist.
		string ini = VBX.App.DocPath + @"\Restore.ini";
		string saved = File.Exists(ini) ? File.ReadAllText(ini) : null;
		ColorStore.LoadDefaultBackColor();                                          // PublicEntry の初期化と同じ
		FontStore.Init();
		TextImages.Init();
		MeterTypeBarImage.Init();
		MeterTypeAnalogImage.Init();
		var form = new frmTopMain();
		try {
			form.Show();
			Application.DoEvents();
			var win = Get<AudioSetupWindow>(form, "_AudioSetupWindow");
			var dlg = Get<frmAudioSetup>(form, "_frmAudioSetup");
			double[] list = VolumeConverter.CreateVolumeList(0.2);
			bool applied = false;
			// The menu handler returns only after the dialog closes, so the slider changes run
			// from this tick 200 ms after it opens.
			var timer = new System.Windows.Forms.Timer { Interval = 200 };
			timer.Tick += (so, ea) => {
				timer.Stop();
				foreach (var sv in new[] { Tuple.Create(win.TX_Slider, 40), Tuple.Create(win.RxCh_Slider[0], 30),
						Tuple.Create(win.TXMONI_Slider, 20), Tuple.Create(win.AMP_Slider, 6), Tuple.Create(win.BEEP_Slider, 60) }) {
					sv.Item1.Current = sv.Item2;
					// CurrentChanged is invoked by hand after Current is set, with the same value.
					sv.Item1.CurrentChanged(sv.Item1, sv.Item2);
				}
				dlg.btnApply.PerformClick();
				// Apply must move every value while the dialog stays open. Volumes are curve steps
				// (40 gives list[40]), and amp setting 6 is a gain of 10^(6/20), about 1.995.
				applied = Get<float>(form, "Rec_Volume") == (float)list[40] && Get<float[]>(form, "Audio_Volume")[0] == (float)list[30]
					&& Get<float>(form, "TxMoni_Volume") == (float)list[20] && Get<double>(form, "_AmpGain") == Math.Pow(10, 6 / 20.0)
					&& BeepPlayer.Instance.GainVolume == 60 && dlg.Visible;
				dlg.btnOK.PerformClick();
			};
			timer.Start();
			form.GetType().GetMethod("menu2_2_AudioSetup_Click", Any).Invoke(form, new object[] { null, EventArgs.Empty });
			Assert.True(applied);
			Assert.False(dlg.Visible);
			// After OK the preview setting is off, so playback uses the applied values.
			Assert.False(Get<bool>(form, "_UsePreSetting"));

			// Exit writes the settings. The INI keeps slider steps rather than curve values, and
			// the first Volume key after [Ch0] holds the main receiver's 30.
			Get<ToolStripMenuItem>(form, "menu1_3_Exit").PerformClick();
			var lines = File.ReadAllLines(ini);
			Assert.Contains("RecGainVolume=40", lines);
			Assert.Contains("TxMoniGainVolume=20", lines);
			Assert.Contains("AmpSetting=6", lines);
			Assert.Contains("BeepGainVolume=60", lines);
			Assert.Equal("Volume=30", lines.SkipWhile(l => l != "[Ch0]").First(l => l.StartsWith("Volume=")));
		} finally {
			form.Dispose();
			if (saved != null) File.WriteAllText(ini, saved);
			else File.Delete(ini);
		}
	}
}
