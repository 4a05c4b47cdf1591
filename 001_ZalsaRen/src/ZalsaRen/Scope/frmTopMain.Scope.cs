/*
 * Runs on the UI timer. It drains every scope frame queued in RemoteShare, stores each one, and
 * adopts the span and centre settings the radio reports. Channels that received data are marked
 * fresh and redrawn once after the queue is empty, not once per frame.
 */
using System.Windows.Forms;

namespace ZalsaRen
{
	// スコープ: 受信したフレーム (RemoteShare.ScopeSave) を描画へ渡す (UI タイマから)
	internal partial class frmTopMain : Form
	{
		/// <summary>
		/// All reads reuse one 4096-byte buffer, so each frame must be fully consumed before the
		/// next ScopeRead.
		/// </summary>
		private byte[] _scopeFrame = new byte[4096];

		private void ScopeUpdate()
		{
			if (!_RemoteRunning || RemoteShare.GetScopeCount() == 0) {
				return;
			}
			bool[] fresh = new bool[2];
			// The loop reads until ScopeRead returns 0, so a backlog is drained in one tick.
			while (RemoteShare.ScopeRead(_scopeFrame, _scopeFrame.Length) > 0) {
				MUST_FAST2.SaveStore(_scopeFrame, _avg_mode);
				for (int ch = 0; ch < 2; ch++) {
					byte span = MUST_FAST2.GetSpan(_scopeFrame, ch);
					// A span byte of 0xFF skips that channel and leaves it unmarked.
					if (span == 0xFF) {
						continue;
					}
					fresh[ch] = true;
					// スパン・表示モードは無線機の値に合わせる
					bool changed = false;
					if (span != chParam[ch].span) {
						SetSpan_Local(ch, span);
						changed = true;
					}
					// Byte 2 of the frame is compared against both channels' centre setting.
					if (_scopeFrame[2] != chParam[ch].center_cursor_fix.CatValue) {
						SetCenter_Local(ch, _scopeFrame[2]);
						ScopeCenterLine();
						// カーソル・フィックスの開始周波数 (FD x01 / x02) を読む
						int mode = chParam[ch].center_cursor_fix.CenterMode;
						// In centre mode no start-frequency read is requested.
						if (mode != DispModeClass.DISP_CENTER) {
							_catWriteParam.Request(CatDataFreqData.CreateRead(ch, mode));
						}
						changed = true;
					}
					if (changed) {
						UpdateNarrowBar(ch);
					}
				}
			}
			// Markers update on every tick that got past the early return, even when no channel is
			// fresh.
			MarkerUpdate();
			for (int ch = 0; ch < 2; ch++) {
				if (!fresh[ch]) {
					continue;
				}
				var w = ChWindow_G2_3[ch];
				w.ChScope_G4_1.Draw3D2D();
				w.ChScope_G4_1.GraphLayer.Invalidate();
				// フィルタのグラフの波 (左上から等倍で表示される; expand: 大きいグラフ)
				var filter = w.ChOpeWindow_G1.FilterArea_G4;
				// The filter graph is written straight into the panel's pixel buffer, so only an
				// invalidate follows. The last argument is 1 for the large layout.
				MUST_FAST2.DrawAudioFilter(filter.GraphVram.scan0, ch, 0, 0, filter.SizeMode == FilterSizeMode.Large ? 1 : 0);
				filter.GraphArea_G2_1.Invalidate(true);
				// The AF FFT and oscilloscope are drawn only while their frame is visible.
				if (w.ChScope_AF_Frame.Visible) {
					w.ChScope_AF_FFT.DrawAF_FFT();
					w.ChScope_AF_FFT.GraphLayer.Invalidate();
					w.ChScope_AF_OSC.DrawOSC();
					w.ChScope_AF_OSC.GraphLayer.Invalidate();
				}
			}
		}
	}

	// 描画バッファを消す: Graphics を作ると libgdiplus は以後レンダラの書いた画素を表示しない
	static class ScopeBitmap
	{
		public static void Clear(System.Drawing.Image img)
		{
			var bmp = (System.Drawing.Bitmap)img;
			var rect = new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height);
			var data = bmp.LockBits(rect, System.Drawing.Imaging.ImageLockMode.ReadWrite, bmp.PixelFormat);
			// The row pitch is passed in pixels as stride/4, so the bitmap must use a 4-byte pixel
			// format.
			MUST_FAST2.ClearRect(data.Scan0, data.Stride / 4, 0, 0, bmp.Width, bmp.Height);
			bmp.UnlockBits(data);
		}
	}
}
