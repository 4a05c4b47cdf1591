/*
 * Receives audio for the remote session on a worker thread. audioSessionThread waits through
 * MultiEvent on a stop event, the audio socket and a one-shot health-check timer, turns each
 * accepted audio frame into PCM and writes it to the playback stream. On each timer tick it sends
 * a health check only when _AudioSendCount has not changed since the previous tick, and sets the
 * AudioPort alert when no packet arrived in that interval. Signalling AudioSession_die ends the
 * loop and stops playback and recording; ScopeStop clears the scope data and redraws both channel
 * scopes.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;

namespace ZalsaRen
{
	// 音声セッション (LAN ユニットの USB AUDIO) とスコープの停止
	internal partial class frmTopMain : Form
	{
		/// <summary>
		/// Default PCM format of 16 kHz, two channels and 16 bits, i.e. 16000 x 2 x 2 = 64000 bytes
		/// per second.
		/// </summary>
		private int _sampleRate = 16000;
		private int _channels = 2;
		private int _bitsPerSample = 16;
		private int _playbackLatency;
		private int _recordLatency;
		private int _AppDesiredLatency;
		private byte RESEND_MODE = 1;
		private const int AUDIO_WAVE_DATA = 0x88; // 音声フレーム (RecvFrameValidation の戻り値)

		// 受信した音声フレームを PCM にして再生バッファへ渡す
		[HandleProcessCorruptedStateExceptions]
		private unsafe void audioSessionThread()
		{
			Console.WriteLine("audioSessionThread begin");
			try {
				uint sendCount = _AudioSendCount;
				int packetRecvCount = _AudioPacketRecvCount;
				byte[] buff = new byte[RemoteShare.REMOTE_SIZE];
				byte[] pcm = new byte[RemoteShare.PCM_DATA_MAX];
				IntPtr pHandle = _usbaudio_path.Handle;
				int offset = RemoteShare.GetPcmDataOffsetConst();

				var multiEvent = new MultiEvent();
				AudioSession_die = new EventFD();
				AudioSession_die.Create();
				SockFD A_sockfd = new SockFD(_usbaudio_path.Sock);
				A_sockfd.Create(1);
				// One-shot timer, re-armed on every tick so the check repeats at _latencyLimitTime
				// intervals.
				TimerFD hchktimerfd = new TimerFD(_latencyLimitTime);

				multiEvent.Add(AudioSession_die);
				multiEvent.Add(A_sockfd);
				multiEvent.Add(hchktimerfd);
				hchktimerfd.StartOnce();

				while (true) {
					FDBase e = multiEvent.Wait();
					if (e == null) {
						continue;
					}
					if (e.evobj == AudioSession_die.evobj) {
						multiEvent.Release();
						Audio_StopRecPlay();	// セッションの終わりで再生と録音も止める
						return;
					} else if (e.evobj == hchktimerfd.evobj) {
						if (sendCount == _AudioSendCount) {
							RemoteShare.SendHchk(pHandle, _session.sid, _AudioDev.Dev);
						}
						sendCount = _AudioSendCount;
						hchktimerfd.StartOnce();
						// The alert is set true when _AudioPacketRecvCount has not moved since the
						// previous tick, and cleared as soon as packets flow again.
						AlertSetSafe(AlertID.AudioPort, packetRecvCount == _AudioPacketRecvCount);
						packetRecvCount = _AudioPacketRecvCount;
					} else if (e.evobj == A_sockfd.evobj) {
						int id = RemoteShare.RecvFrameValidation(pHandle, buff, buff.Length);
						if (id < 0) {
							continue;
						}
						// Counted before the mute and type checks, so muted or non-audio frames
						// still show the link as alive.
						_AudioPacketRecvCount++;
						if (id != AUDIO_WAVE_DATA || _AudioMute) {
							continue;
						}
						if (_recvIgnore > 0) {
							_recvIgnore--;
							continue;
						}
						// 再送 (RESEND_MODE) で重なった番号は捨て、飛んだ番号を数える (ヘッダ 8-9)
						int seq = buff[8] | (buff[9] << 8);
						// The signed 16-bit difference survives wrap-around: seq 5 when 7 is
						// expected gives -2 and is dropped, while seq 2 when 65534 is expected
						// gives +4 and is kept; next_recv_seq of 0 skips both checks.
						if (next_recv_seq != 0 && (short)(seq - next_recv_seq) < 0) {
							continue;
						}
						if (next_recv_seq != 0 && seq != next_recv_seq) {
							_PlayStatistics.UdpSeqDiff++;
						}
						next_recv_seq = (ushort)(seq + 1);
						// フレーム長 (ヘッダ 10-11) から音声ヘッダを除いたものがサンプル
						int len = (buff[10] | (buff[11] << 8)) - (offset - 12);
						// Drops empty frames and frames whose stated length would run past the
						// receive buffer.
						if (len <= 0 || offset + len > buff.Length) {
							continue;
						}
						int n;
						fixed (byte* p = &buff[offset]) {
							n = RemoteShare.ConvertAudioWave(buff[17], p, (ushort)len, pcm);
						}
						this._shareRecvStream.Write(pcm, 0, n);
						playRecvBufferdData();
					}
				}
			} catch (Exception e) {
				Program.LogAndExit(e);
			}
		}

		// スコープ表示を止めて消す
		private void ScopeStop()
		{
			MUST_FAST2.ClearData();
			for (int ch = 0; ch < 2; ch++) {
				ChWindow_G2_3[ch].ChScope_G4_1.ClearDraw();
				ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer.Invalidate();
			}
		}
	}
}
