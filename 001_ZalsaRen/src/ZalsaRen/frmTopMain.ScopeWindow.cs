/*
 * Drives the per-channel spectrum scope on the main form: tuning by click and wheel on the scope
 * graph, the three-step split of the 2D view, drag-resizing the audio scope frame, RX/TX markers,
 * the narrow filter bar under the scope, and the per-channel settings popup. Most methods take a
 * channel index of 0 or 1, which selects entries in ChWindow_G2_3, chParam and the other
 * per-channel arrays. Markers and the narrow bar share one frequency-to-pixel mapping. That
 * mapping uses the span's width and a start frequency, taken from chParam start_freq or, in centre
 * mode 0, derived from the centre frequency. setupScopeWindow loads the ini limits that
 * UpdateScope2D_Height reads. setup_smenuPopup builds the popup and then wires its controls
 * through setup_smenuEvent; an open popup is linked to the Smenu button that opened it through Tag
 * values on both.
 */
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using System.Drawing;
using System.Text.RegularExpressions;
using System.IO.Ports;
using System.Timers;

using NAudio.CoreAudioApi;
using NAudio.Wave;


using Timer = System.Timers.Timer;

namespace ZalsaRen {
	partial class frmTopMain : System.Windows.Forms.Form {

		#region SENDMESSAGE
		/// <summary>
		/// Hooks the scope graph's mouse and resize events for one channel and loads the 2D split
		/// limits from the Debug section of the ini file, with defaults of 70 percent, 80 and 220
		/// pixels.
		/// </summary>
		private void setupScopeWindow(int ch) {
			ScopeWindow scopeWindow = ChWindow_G2_3[ch].ChScope_G4_1;

			S_2DSPE_RATE = Global.theIniFile.GetPrivateProfileInt("Debug", "S_2DSPE_RATE", 70);
			S_2DSPE_MIN = Global.theIniFile.GetPrivateProfileInt("Debug", "S_2DSPE_MIN", 80);
			S_2DSPE_MAX = Global.theIniFile.GetPrivateProfileInt("Debug", "S_2DSPE_MAX", 220);

			// Recomputes the split on every resize, because the largest split is a percentage of
			// the current layer height.
			ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer_2D.ClientSizeChanged += (object so, EventArgs ea) => {
				UpdateScope2D_Height(ch);
			};
			// These 50 and 180 pixel limits are the same bounds that ChScope_AF_Title_MouseMove
			// enforces while dragging.
			ChWindow_G2_3[ch].ChScope_AF_Frame.MinimumSize = new System.Drawing.Size(0, 50);
			ChWindow_G2_3[ch].ChScope_AF_Frame.MaximumSize = new System.Drawing.Size(0, 180);

			//-----------------------------
			// ポップアップメニュー
			//-----------------------------
			scopeWindow.SetGraphMouseDown(GraphLayer_MouseDown);
			scopeWindow.SetGraphMouseWheel(GraphLayer_MouseWheel);
			// The narrow bar's pixel position depends on the footer width, so it is rebuilt
			// whenever the footer is resized.
			scopeWindow.ScopeFooter.ClientSizeChanged += (object so, EventArgs ea) => {
				UpdateNarrowBar(ch);
			};
		}

		// 新Scopeポップアップメニュー
		private void GraphLayer_MouseDown(int ch, object so, MouseEventArgs ea) {
			// A right click opens the tuning popup 5 pixels above the pointer and does not tune.
			// Every other button beeps and continues.
			if (ea.Button == MouseButtons.Right) {
				PlaySoundAsync(Beep.Normal);
				Point p = ea.Location;
				p.Y -= 5;
				ShowChTuningPopupForScope(ch, (System.Windows.Forms.Control)so, p);
				return;
			}
			this.PlaySoundAsync(Beep.Normal);

			KameScopeLayer scope = so as KameScopeLayer;
			// On the 2D layer, a click below UpperHeight only cycles the split height to the next
			// step and does not change frequency.
			if (scope is KameScopeLayer2D) {
				KameScopeLayer2D scope2D = scope as KameScopeLayer2D;
				if (ea.Y > scope2D.UpperHeight) {
					this.SetScope2D_Height_Next(ch);
					return;
				}
			}

			if (scope.ClientSize.Width > 0) {
				int span = chParam[ch].span;
				int freq_width = SpanClass.FreqWidth(span);
				if (freq_width > 0) {
					// Maps the click's x position to a frequency inside the span. For example,
					// x=300 on a 600 pixel scope with a 100000 wide span gives 50000.
					double center_point = (Math.Round((double)ea.X / (double)scope.ClientSize.Width * freq_width));

					if (chParam[ch].center_cursor_fix.CenterMode == 0) {
						// センターカーソル
						int offset = (int)System.Math.Round(center_point - (freq_width / 2));
						FreqOffset_Local(ch, offset);
					} else if (chParam[ch].center_cursor_fix.CenterMode == 1) {
						// In modes 1 and 2 the clicked absolute frequency is start_freq plus the
						// click position. Subtracting the current dial value turns it into the
						// offset that FreqOffset_Local expects.
						int t = (int)(chParam[ch].start_freq + center_point);
						int t5 = (t - theFreq[ch].DataValue);		// ｵﾌｾｯﾄ値に変換
						FreqOffset_Local(ch, t5);
					} else if (chParam[ch].center_cursor_fix.CenterMode == 2) {
						int t = (int)(chParam[ch].start_freq + center_point);
						int t5 = (t - theFreq[ch].DataValue);		// ｵﾌｾｯﾄ値に変換
						FreqOffset_Local(ch, t5);
					}
				}
			}
		}

		/// <summary>
		/// Steps the frequency field once per wheel notch. Nothing happens when the span width is
		/// not positive.
		/// </summary>
		private void GraphLayer_MouseWheel(int ch, object so, MouseEventArgs ea) {
			int span = chParam[ch].span;
			int freq_width = SpanClass.FreqWidth(span);
			if (freq_width > 0) {
				int delta = ea.Delta;
				int count = 0;
				// Converts the delta to a notch count of 120 units each, regardless of direction.
				// A delta smaller than 120 in size, such as 60, gives 0 steps.
				if (delta < 0) {
					count = (delta / -120);
				} else {
					count = (delta / 120);
				}
				AFreqCtrl.FiledID fieldNo;
				// Holding Shift steps the sec_digit field; otherwise the khz_digit field is
				// stepped.
				if ((Control.ModifierKeys & Keys.Shift) == (Keys.Shift)) {
					fieldNo = AFreqCtrl.FiledID.sec_digit;
				} else {
					fieldNo = AFreqCtrl.FiledID.khz_digit;
				}
				{
					{
						// The raw delta is passed unchanged on every step. The FT710 model uses
						// AddValueSpecial2 and every other model uses AddValueSpecial.
						for (int wCnt = 0; wCnt < count; wCnt++) {
							if (modelParam.radio == RadioType.FT710) {
								this.AddValueSpecial2(ch, ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption, fieldNo, delta);
							} else {
								this.AddValueSpecial(ch, ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption, fieldNo, delta);
							}
						}
					}
				}
			}
		}

		#region Scope FFT 拡大縮小
		private void SetScope2D_Height(int ch, int index) {
			// Any index outside 0 to 2 is reset to 0 before it is stored.
			if (index < 0 || index > 2) { index = 0; }

			Scope2d_height_index[ch] = index;
			UpdateScope2D_Height(ch);
		}
		private void SetScope2D_Height_Next(int ch) {
			// Cycles the index 0, 1, 2, 0 on each call. The modulo keeps the stored value within
			// the range that UpdateScope2D_Height's switch handles.
			Scope2d_height_index[ch]++;			// Mod 3 しているので足していって良い
			Scope2d_height_index[ch] = Scope2d_height_index[ch] % 3;		// index桁上がり抑制
			UpdateScope2D_Height(ch);
		}
		private void UpdateScope2D_Height(int ch) {
			KameScopeLayer2D gl = ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer_2D;
			// The largest step is S_2DSPE_RATE percent of the layer height, capped at S_2DSPE_MAX.
			// The smallest step is S_2DSPE_MIN, lowered to the largest if the layer is too short,
			// and the middle step is their average. For example, a height of 300 with the defaults
			// gives 210, 80 and 145; a height of 100 gives 70 for all three steps.
			int mai = (int)((double)gl.Height * S_2DSPE_RATE / 100);
			if (mai > S_2DSPE_MAX) { mai = S_2DSPE_MAX; }
			int shou = S_2DSPE_MIN;
			if (shou > mai) { shou = mai; }
			int naka = (shou + mai) / 2;
			switch (Scope2d_height_index[ch]) {
				default:
					gl.UpperHeight = shou;
					break;
				case 1:
					gl.UpperHeight = naka;
					break;
				case 2:
					gl.UpperHeight = mai;
					break;
			}
			// The layer is redrawn after UpperHeight changes so the new split appears at once.
			gl.Image0_Update();
			gl.Invalidate();
		}
		#endregion
		#endregion

		//***************************************************************************************
		// 波形窓２連出しのドラッグイベント作成
		//***************************************************************************************
		#region setupMultiWindow
		private void setupMultiWindow(int ch) {
			// The OSC and FFT headers both resize the same ChScope_AF_Frame, so dragging either
			// header changes the shared frame height.
			setup_ChScope_AF_Title_MouseDragEvents(ChWindow_G2_3[ch].ChScope_AF_OSC.Header_G1, ch);
			setup_ChScope_AF_Title_MouseDragEvents(ChWindow_G2_3[ch].ChScope_AF_FFT.Header_G1, ch);
		}

		/// <summary>
		/// Gives the control a vertical-resize cursor and the drag handlers, then recurses into its
		/// child controls so that a press on any label inside the header also starts a drag.
		/// </summary>
		private void setup_ChScope_AF_Title_MouseDragEvents(Control target, int ch) {
			target.Cursor = System.Windows.Forms.Cursors.SizeNS;

			target.MouseDown += (object so, MouseEventArgs ea) => {
				ChScope_AF_Title_MouseDown(so, ea, ch);
			};
			target.MouseMove += (object so, MouseEventArgs ea) => {
				ChScope_AF_Title_MouseMove(so, ea, ch);
			};
			target.MouseCaptureChanged += (object so, EventArgs ea) => {
				ChScope_AF_Title_MouseCaptureChanged(so, ea, ch);
			};
			foreach (Control item in target.Controls) {
				setup_ChScope_AF_Title_MouseDragEvents(item, ch);
			}
		}

		/// <summary>
		/// Losing mouse capture, including on button release, ends the drag for this channel.
		/// </summary>
		private void ChScope_AF_Title_MouseCaptureChanged(object so, EventArgs ea, int ch) {
			_Multi_isDrugging[ch] = false;
		}

		private void ChScope_AF_Title_MouseDown(object so, MouseEventArgs ea, int ch) {
			if (ea.Button != MouseButtons.Left) { return; }
			// Remembers where inside the header the press happened; later moves are measured
			// against this point.
			_Multi_startMouseOffset[ch] = ea.Location;
			(so as System.Windows.Forms.Control).Capture = true;
			_Multi_isDrugging[ch] = true;
		}

		/// <summary>
		/// Dragging upward (a negative y delta) grows the frame and dragging downward shrinks it.
		/// Any move that would leave the 50 to 180 range is ignored rather than clamped.
		/// </summary>
		private void ChScope_AF_Title_MouseMove(object so, MouseEventArgs ea, int ch) {
			if (_Multi_isDrugging[ch]) {
				Point p = ea.Location;
				p.Y -= _Multi_startMouseOffset[ch].Y;

				int h = (ChWindow_G2_3[ch].ChScope_AF_Frame.Height - p.Y);
				if (50 <= h && h <= 180) {
					ChWindow_G2_3[ch].ChScope_AF_Frame.Height = h;
				}
			}
		}
		#endregion

		#region MarkerClass
		/// <summary>
		/// Stores the transmit flag that RX_MarkerUpdate reads to hide the RX marker.
		/// </summary>
		private void ChangeMarkerFT(bool tx_now) {
			this.TXnow = tx_now;
		}

		/// <summary>
		/// Snapshots the current frequency for the markers. The TX marker includes the clarifier
		/// offset only while ClarData TxOn is set, and uses 0 otherwise.
		/// </summary>
		private void MarkerDataSave(int ch) {
			MarkerRxFreq[ch].DataValue = theFreq[ch].DataValue;
			MarkerRxFreq[ch].OffsetData = theFreq[ch].OffsetData;

			MarkerTxFreq[ch].DataValue = theFreq[ch].DataValue;
			MarkerTxFreq[ch].OffsetData = (ClarData[ch].TxOn) ? ClarData[ch].OffsetData : 0;
		}
		/// <summary>
		/// Marker visibility on both channels follows the single _is_marker flag. Positions are
		/// recomputed only while markers are on.
		/// </summary>
		private void MarkerUpdate() {
			ChWindow_G2_3[0].ChScope_G4_1.GraphLayer.Marker.Visible = ChWindow_G2_3[1].ChScope_G4_1.GraphLayer.Marker.Visible = this._is_marker;

			if (this._is_marker) {
				this.RX_MarkerUpdate(0);
				this.RX_MarkerUpdate(1);
				this.TX_MarkerUpdate();
			}
		}
		private void RX_MarkerUpdate(int ch) {
			ScopeWindow scopeWindow = ChWindow_G2_3[ch].ChScope_G4_1;

			// The RX marker is hidden while transmitting and in centre mode 0. Each other case
			// first resets the side indicators, and later steps set only the one that applies.
			if (TXnow || chParam[ch].center_cursor_fix.CenterMode == 0) {
				scopeWindow.GraphLayer.Marker.RX_Visible = false;
				return;
			} else {
				scopeWindow.GraphLayer.Marker.RX_Visible = true;
				scopeWindow.GraphLayer.Marker.RX_2_Position = SideMarkerPosition.None;
			}
			scopeWindow.GraphLayer.Marker.RX_1_Visible = false;
			scopeWindow.GraphLayer.Marker.RX_3_Position = SideMarkerPosition.None;

			int freq = MarkerRxFreq[ch].DispData;
			int start_freq = chParam[ch].start_freq;
			int span = chParam[ch].span;
			int freq_width = SpanClass.FreqWidth(span);
			if (freq_width > 0) {
				int end_freq = start_freq + freq_width;
				// In mode 1 the marker is always shown. A frequency at or beyond either edge pins
				// it to the first or last pixel and adds an RX_3 arrow on that side.
				if (chParam[ch].center_cursor_fix.CenterMode == 1) {
					scopeWindow.GraphLayer.Marker.RX_1_Visible = true;
					if (freq <= start_freq) {
						scopeWindow.GraphLayer.Marker.RX_1_Center = 0;
						scopeWindow.GraphLayer.Marker.RX_3_Position = SideMarkerPosition.Left;

					} else if (end_freq <= freq) {
						scopeWindow.GraphLayer.Marker.RX_1_Center = scopeWindow.GraphLayer.ClientSize.Width - 1;
						scopeWindow.GraphLayer.Marker.RX_3_Position = SideMarkerPosition.Right;
					} else {
						int pix = FreqToPix(freq, start_freq, freq_width, scopeWindow.GraphLayer.ClientSize.Width);
						scopeWindow.GraphLayer.Marker.RX_1_Center = pix;
					}
				} else if (chParam[ch].center_cursor_fix.CenterMode == 2) {
					// In mode 2 the marker is drawn only inside the span; otherwise an RX_2
					// indicator shows on the side where the frequency lies.
					if ((start_freq <= freq) && (freq <= end_freq)) {
						scopeWindow.GraphLayer.Marker.RX_1_Visible = true;
						int pix = FreqToPix(freq, start_freq, freq_width, scopeWindow.GraphLayer.ClientSize.Width);
						scopeWindow.GraphLayer.Marker.RX_1_Center = pix;
					} else if (freq < start_freq) {
						scopeWindow.GraphLayer.Marker.RX_2_Position = SideMarkerPosition.Left;
					} else {
						scopeWindow.GraphLayer.Marker.RX_2_Position = SideMarkerPosition.Right;
					}
				}
			}
		}
		private void TX_MarkerUpdate() {
			int which_tx = -1;
			// Uses channel 0's TX frequency when both channels are flagged for TX. If neither is
			// flagged, it returns without touching the TX marker state. The chosen frequency is
			// drawn on both channels' scopes.
			if (chParam[0].is_function_tx) { which_tx = 0; } else if (chParam[1].is_function_tx) { which_tx = 1; } else { return; }

			int freq = MarkerTxFreq[which_tx].DispData;
			this.TX_MarkerUpdate(0, freq);
			this.TX_MarkerUpdate(1, freq);
		}
		private void TX_MarkerUpdate(int ch, int freq) {
			ScopeWindow scopeWindow = ChWindow_G2_3[ch].ChScope_G4_1;

			scopeWindow.GraphLayer.Marker.TX_Visible = true;
			scopeWindow.GraphLayer.Marker.TX_1_Visible = false;
			scopeWindow.GraphLayer.Marker.TX_2_Position = SideMarkerPosition.None;

			int span = chParam[ch].span;
			int freq_width = SpanClass.FreqWidth(span);

			if (freq_width > 0) {
				// Mode 0 derives the span start from the centre frequency minus half the width;
				// other modes use start_freq directly.
				int start_freq = 0;
				if (chParam[ch].center_cursor_fix.CenterMode == 0) {
					// センターカーソル
					int center_freq = chParam[ch].center_freq;
					start_freq = center_freq - (freq_width / 2);
				} else {
					start_freq = chParam[ch].start_freq;
				}
				int end_freq = start_freq + freq_width;
				// Inside the span the TX marker is positioned by pixel. Outside it, only a left or
				// right side indicator is shown.
				if (start_freq <= freq && freq <= end_freq) {
					scopeWindow.GraphLayer.Marker.TX_1_Visible = true;
					int pix = FreqToPix(freq, start_freq, freq_width, scopeWindow.GraphLayer.ClientSize.Width);
					scopeWindow.GraphLayer.Marker.TX_1_Center = pix;
				} else if (freq < start_freq) {
					scopeWindow.GraphLayer.Marker.TX_2_Position = SideMarkerPosition.Left;
				} else {
					scopeWindow.GraphLayer.Marker.TX_2_Position = SideMarkerPosition.Right;
				}
			}
		}
		/// <summary>
		/// Linear map from the span to 0..window_width, measured from the middle. For example, with
		/// a width of 1000 pixels, a span width of 100000 and freq 25000 above start:
		/// (25000-50000)/50000 = -0.5, so the result is 500-250 = 250. A frequency exactly at the
		/// span end maps to 1000, which is moved back to 999 so it stays on screen.
		/// </summary>
		private static int FreqToPix(int freq, int start_freq, int freq_width, int window_width) {
			double center_pix = window_width / 2.0;
			double half_freq_width = freq_width / 2.0;
			double cent_minus_start_minus_half_freq = (freq - start_freq) - half_freq_width;
			double cent_minus_start_minus_half_freq__rate = (cent_minus_start_minus_half_freq / half_freq_width);
			double t = center_pix * cent_minus_start_minus_half_freq__rate;
			double pix = center_pix + t;
			if (pix == window_width) {
				pix = window_width - 1;
			}
			return (int)pix;
		}
		#endregion

		/// <summary>
		/// The centre line shows only in centre mode 0 and when select_mode is outside 0..1;
		/// otherwise it is cleared for both channels.
		/// </summary>
		private void ScopeCenterLine() {
			for (int ch = 0; ch < 2; ch++) {
				ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer.CenterLineVisible = false;

				int selectNo = chParam[ch].select_mode;
				if ((selectNo < 0 || 1 < selectNo) && chParam[ch].center_cursor_fix.CenterMode == 0) {
					ChWindow_G2_3[ch].ChScope_G4_1.GraphLayer.CenterLineVisible = true;
				}
			}
		}

		#region NarrowBar
		private void UpdateNarrowBar(int ch) {
			// While transmitting, and always on the FTDX10 and FT710 models, the bar is cleared on
			// screen and a zero range is sent to MUST_FAST2.
			if (chParam[ch].is_txon || modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
				KameScopeFooter scopeFooter = ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter;
				scopeFooter.NarrowBar_Rect = System.Drawing.Rectangle.Empty;
				scopeFooter.Invalidate();
				MUST_FAST2.SetNarrow(ch, 0, 0);
				return;
			}

			// Copies the current frequency into NarrowFreq so that DispData yields the value the
			// bar is centred on.
			NarrowFreq[ch].DataValue = theFreq[ch].DataValue;
			NarrowFreq[ch].OffsetData = theFreq[ch].OffsetData;

			int freq = NarrowFreq[ch].DispData;
			int span = chParam[ch].span;
			int freq_width = SpanClass.FreqWidth(span);

			if (freq_width > 0) {
				int start_freq = 0;
				if (chParam[ch].center_cursor_fix.CenterMode == 0) {
					int center_freq = chParam[ch].center_freq;
					start_freq = center_freq - (freq_width / 2);
				} else {
					start_freq = chParam[ch].start_freq;
				}

				int end_freq = start_freq + freq_width;

				var r = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.GetNarrowBar();
				// The filter's lower and upper edges are relative to the displayed frequency, so
				// adding freq gives absolute edges.
				int filter_low = r.Lower + freq;
				int filter_high = r.Upper + freq;

				// The bar is drawn only when the filter has positive width and overlaps the
				// visible span. Otherwise the else branch clears it.
				if (filter_low < filter_high && start_freq < filter_high && filter_low < end_freq) {
					KameScopeFooter scopeFooter = ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter;
					Size size = scopeFooter.ClientSize;
					int window_width = size.Width;
					if (window_width > 0) {
						int pix_center = FreqToPix2(freq, start_freq, freq_width, window_width);
						int pix_lo = FreqToPix2(filter_low, start_freq, freq_width, window_width);
						int pix_hi = FreqToPix2(filter_high, start_freq, freq_width, window_width);
						// The footer rectangle is 4 pixels tall, running from the low edge to the
						// high edge. FreqToPix2 does not clamp, so its ends may fall outside the
						// footer.
						Rectangle rect = new System.Drawing.Rectangle(pix_lo, 0, (pix_hi - pix_lo), 4);

						scopeFooter.NarrowBar_Rect = rect;
						scopeFooter.Invalidate();
					}

					int bandWidth = 1500;
					// The same edges are mapped onto a fixed scale of bandWidth-1 for MUST_FAST2,
					// then clipped to it below.
					int pix_center_band = FreqToPix2(freq, start_freq, freq_width, bandWidth - 1);
					int pix_lo_band = FreqToPix2(filter_low, start_freq, freq_width, bandWidth - 1);
					int pix_hi_band = FreqToPix2(filter_high, start_freq, freq_width, bandWidth - 1);

					int pix_tmpWidth = pix_hi_band - pix_lo_band;
					// Clips the start to 0 and shortens the width to match. For example, lo -100
					// with width 300 becomes lo 0 with width 200. The end is then limited to
					// bandWidth-1.
					if (pix_lo_band < 0) {
						pix_tmpWidth += pix_lo_band;
						pix_lo_band = 0;
					}
					if ((pix_tmpWidth + pix_lo_band) > (bandWidth - 1)) {
						pix_tmpWidth = (bandWidth - 1) - pix_lo_band;
					}
					MUST_FAST2.SetNarrow(ch, pix_lo_band, pix_tmpWidth);

				} else {
					KameScopeFooter scopeFooter = ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter;
					scopeFooter.NarrowBar_Rect = System.Drawing.Rectangle.Empty;
					scopeFooter.Invalidate();
					MUST_FAST2.SetNarrow(ch, 0, 0);
				}
			}
		}
		/// <summary>
		/// Same mapping as FreqToPix but without the end-pixel adjustment. Callers must handle
		/// results below 0 or beyond the width.
		/// </summary>
		private static int FreqToPix2(int freq, int start_freq, int freq_width, int window_width) {
			double center_pix = window_width / 2.0;
			double half_freq_width = freq_width / 2.0;
			double cent_minus_start_minus_half_freq = (freq - start_freq) - half_freq_width;
			double cent_minus_start_minus_half_freq__rate = (cent_minus_start_minus_half_freq / half_freq_width);
			double t = center_pix * cent_minus_start_minus_half_freq__rate;
			double pix = center_pix + t;
			return (int)pix;
		}
		#endregion

		#region smenuPopup
		//***************************************************************************************
		// smenuPopup
		//***************************************************************************************
		private void setup_smenuPopup(int ch) {
			// Each channel gets its own frame, which wraps the popup with a 1 pixel cyan border.
			container_Smenu[ch] = new KameFrame("container_Smenu");
			this.SmenuPopup[ch] = new SmenuWindow("SmenuPopup", ch);

			container_Smenu[ch].FramePadding = new Padding(1);
			container_Smenu[ch].FrameColor = ColorStore.FrameCyan;

			this.SmenuPopup[ch].Dock = DockStyle.Fill;
			this.SmenuPopup[ch].MinimumSize = this.SmenuPopup[ch].Size;
			container_Smenu[ch].Controls.Add(this.SmenuPopup[ch]);
			container_Smenu[ch].Anchor = AnchorStyles.Right | AnchorStyles.Top;
			// Keeps the frame's client size equal to the popup size plus the padding, both now and
			// whenever the popup resizes.
			container_Smenu[ch].ClientSize = Size.Add(this.SmenuPopup[ch].Size, container_Smenu[ch].Padding.Size);
			this.SmenuPopup[ch].SizeChanged += (object so, EventArgs ea) => {
				container_Smenu[ch].ClientSize = Size.Add(this.SmenuPopup[ch].Size, container_Smenu[ch].Padding.Size);
			};

			// クローズ属性をセット
			this.SmenuPopup[ch].Close_Button.MouseClick += (object so, MouseEventArgs ea) => {
				container_Smenu[ch].MyClose();
			};
			container_Smenu[ch].KeyDown += (object so, KeyEventArgs ea) => {
				if (container_Smenu[ch].Parent != null) {
					if (ea.KeyCode == Keys.Escape) {
						container_Smenu[ch].MyClose();
					}
				}
			};

			// When the frame is removed from its parent, a non-null Tag holds the channel whose
			// Smenu button opened it. That button's AllowFocus is restored and the Tag is cleared
			// so this runs once per close.
			container_Smenu[ch].ParentChanged += (object so, EventArgs ea) => {
				KamePanel tool = so as KamePanel;

				// tag が残っていたら、sモード変更ボタンの許可を再開する
				if ((tool.Parent == null) && (tool.Tag != null)) {
					int sender_ch = (int)tool.Tag;
					ButtonStore.GetChButtons(sender_ch).Smenu_Button.AllowFocus = true;
					tool.Tag = null;
				}
			};

			MyChButtons ToolButtons = ButtonStore.GetChButtons(ch);
			ToolButtons.Smenu_Button.MouseDown += (object so, MouseEventArgs ea) => {

				// While a popup is open, the opening button has AllowFocus false and its Tag set
				// to the shown popup's channel. A press with any mouse button then closes that
				// popup instead of opening one.
				if ((!ToolButtons.Smenu_Button.AllowFocus) && (ToolButtons.Smenu_Button.Tag != null)) {
					int arg_ch = (int)(ToolButtons.Smenu_Button.Tag);

					container_Smenu[arg_ch].MyClose();
					return;
				}
				if (ea.Button != MouseButtons.Left) { return; }
				System.Console.WriteLine("Smenu_Button_MouseDown");

				// Opens the popup only if it is not already on screen.
				if (container_Smenu[ch].Parent == null) {
					show_smenuWindow(ch, normal_location:true, location:new Point(), sender_ch:ch);
					PlaySoundAsync(Beep.Normal);
				}
			};

			this.SmenuPopup[ch].TitleBar.MouseCaptureChanged += (object so, EventArgs ea) => {
				_Smenu_isDrugging[ch] = false;
			};
			// Moves the frame by how far the pointer has travelled from the spot pressed in the
			// title bar.
			this.SmenuPopup[ch].TitleBar.MouseMove += (object so, MouseEventArgs ea) => {
				if (_Smenu_isDrugging[ch]) {
					System.Drawing.Point p = ea.Location;
					p.X -= _Smenu_startMouseOffset[ch].X;
					p.Y -= _Smenu_startMouseOffset[ch].Y;

					System.Drawing.Point l = container_Smenu[ch].Location;
					l.Offset(p);
					container_Smenu[ch].Location = l;
				}
			};
			this.SmenuPopup[ch].TitleBar.MouseDown += (object so, MouseEventArgs ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				_Smenu_startMouseOffset[ch] = ea.Location;
				(so as System.Windows.Forms.Control).Capture = true;
				_Smenu_isDrugging[ch] = true;
			};
			setup_smenuEvent(ch);
		}

		private void show_smenuWindow(int ch, bool normal_location, System.Drawing.Point location, int sender_ch) {
			// 作動中はlocationをモニタしていないのでロケーションは初期化してから出す
			this.SmenuPopup[ch].FullWindow = MySmenuButtons.shareColorPanelVisible;

			// Converting the header's origin with the top-level layer's screen origin subtracted
			// gives the header's position in that layer's coordinates. Adding the header width
			// then gives its right edge.
			KamePanel TopLevelLayer = this.TopLevel_Ground.GetTopLevelLayer();
			System.Drawing.Point topLocation = TopLevelLayer.PointToScreen(System.Drawing.Point.Empty);

			KameFrame tool1 = this.ChWindow_G2_3[ch].ChHeader1_G3_1;
			System.Drawing.Point toolLocation = this.ChWindow_G2_3[ch].ChHeader1_G3_1.PointToScreen(new System.Drawing.Point(-topLocation.X, -topLocation.Y));
			toolLocation.X += tool1.Width;

			TopLevelLayer.Controls.Add(container_Smenu[ch]);
			container_Smenu[ch].BringToFront();
			Global.ActivePopup = container_Smenu[ch];

			if (normal_location) {
				// The normal placement aligns the popup's right edge with the header's right edge,
				// just below the header. Otherwise the caller's location is used, as when
				// switching channels.
				container_Smenu[ch].Location = new System.Drawing.Point(toolLocation.X - container_Smenu[ch].Width, toolLocation.Y + tool1.Height);
			} else {
				container_Smenu[ch].Location = location;
			}

			this.SmenuPopup[ch].AveragingSlider.Current = this._avg_mode;
			this.SmenuPopup[ch].AveragingSlider.DoDraw();
			container_Smenu[ch].Focus();

			// Links the popup and its button through their Tags, so that ParentChanged and the
			// button's MouseDown handler can find each other on close.
			Y6Button arg_smenub = ButtonStore.GetChButtons(sender_ch).Smenu_Button;
			container_Smenu[ch].Tag = sender_ch;
			arg_smenub.Tag = ch;
			arg_smenub.AllowFocus = false;
			// Registers the frame with the automatic close-on-focus-change handling.
			container_Smenu[ch].ActiveControlChanging = container_Smenu[ch].cre_ActiveChangingAutoCloseHandler();
			Global.KameEvent.ActiveChangingWaitControl = container_Smenu[ch];
		}

		private void setup_smenuEvent(int ch) {
			// ピークコントロール
			MUST_FAST2.SetPeakTable(0, Global.theIniFile.GetPrivateProfileInt("Debug", "Peak1", 100));
			MUST_FAST2.SetPeakTable(1, Global.theIniFile.GetPrivateProfileInt("Debug", "Peak2", 80));
			MUST_FAST2.SetPeakTable(2, Global.theIniFile.GetPrivateProfileInt("Debug", "Peak3", 60));
			MUST_FAST2.SetPeakTable(3, Global.theIniFile.GetPrivateProfileInt("Debug", "Peak4", 40));
			MUST_FAST2.SetPeakTable(4, Global.theIniFile.GetPrivateProfileInt("Debug", "Peak5", 20));

			MySmenuButtons MyButtons = ButtonStore.GetSmenuButtons(ch);

			MyButtons.Marker_Button.MouseDown += (object so, MouseEventArgs ea) => {
				Y6Button item = so as Y6Button;
				if (ea.Button != MouseButtons.Left) { return; }
				item.ON = !item.ON;

				this._is_marker = item.ON;
				// The marker flag is form-wide, so both channels' marker buttons are set to match
				// it.
				ButtonStore.GetSmenuButtons(0).Marker_Button.ON = ButtonStore.GetSmenuButtons(1).Marker_Button.ON = this._is_marker;

				PlaySoundAsync(Beep.Normal);
			};
			MyButtons.MainSub_Button.MouseDown += (object so, MouseEventArgs ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				System.Console.WriteLine("MainSub_Button_MouseDown({0})", ch);
				Y6Button item = so as Y6Button;
				// Reads the Tag and location before MyClose, because closing clears the Tag in
				// ParentChanged. The other channel's popup opens in the same place and keeps the
				// original sender, so the same button can still close it.
				int sender_ch = (int)container_Smenu[ch].Tag;
				System.Drawing.Point location = container_Smenu[ch].Location;
				container_Smenu[ch].MyClose();

				int next_ch = (ch == 0) ? 1 : 0;
				show_smenuWindow(next_ch, false, location, sender_ch);
				PlaySoundAsync(Beep.Normal);
			};

			// ピーク設定
			this.SmenuPopup[ch].PeakSlider.CurrentChanged = (object so, int peak) => {
				this.chParam[ch].peak_level = peak;
				MUST_FAST2.SetPeak(ch, peak);
			};

			// The starting peak index works out to 0. The clamp keeps it within the slider's 0..4
			// range, and the value goes to the slider, chParam and MUST_FAST2 so all three agree.
			int peak_default = 1 - 1;
			if (peak_default < 0) { peak_default = 0; }
			if (peak_default > 4) { peak_default = 4; }
			this.SmenuPopup[ch].PeakSlider.Current = peak_default;
			this.SmenuPopup[ch].PeakSlider.DoDraw();
			chParam[ch].peak_level = peak_default;
			MUST_FAST2.SetPeak(ch, peak_default);

			// レベル設定
			this.SmenuPopup[ch].LevelSlider.CurrentChanged = (object so, int level) => {
				// A level change from the slider is sent to the radio through SetLevel_Remote.
				this.SetLevel_Remote(ch, level);
			};

			// avgセット
			this.SmenuPopup[ch].AveragingSlider.Current = this._avg_mode;
			this.SmenuPopup[ch].AveragingSlider.DoDraw();
			// Averaging is kept in one form-wide field shared by both channels' popups.
			this.SmenuPopup[ch].AveragingSlider.CurrentChanged = (object so, int averaging) => {
				this._avg_mode = averaging;
			};

			// 波形色指定（直接選択・モニタ分縁無し）
			for (int p = 0; p < MyButtons.DirectColor_Buttons.Length; p++) {
				Y6Button btn1 = MyButtons.DirectColor_Buttons[p];
				btn1.MouseDown += (object so, MouseEventArgs ea) => {
					this.DirectColor_Buttons_MouseDown(ch, so, ea);
				};
			}

			// 波形色指定（直接選択・モニタ分縁色付き）
			for (int p = 0; p < MyButtons.NarrowColor_Buttons.Length; p++) {
				Y6Button btn2 = MyButtons.NarrowColor_Buttons[p];
				btn2.MouseDown += (object so, MouseEventArgs ea) => {
					this.NarrowColor_Buttons_MouseDown(ch, so, ea);
				};
			}

			// 波形色指定（直接選択・モニタ分縁付き）
			for (int m = 0; m < MyButtons.M123_Buttons.Length; m++) {
				this.setup_Smenu_M123(ch, m);
			}

			// 波形色指定
			for (int p = 0; p < MyButtons.AH076H_Color_Buttons.Length; p++) {
				Y6Button btn3 = MyButtons.AH076H_Color_Buttons[p];
				btn3.MouseDown += (object so, MouseEventArgs ea) => {
					this.AH076H_Color_Buttons_MouseDown(ch, so, ea);
				};
			}
			// The starting colour works out to 4 and the narrow colour to 1. SetColorNarrowColor
			// applies both and sets the matching buttons.
			int colNo = 5;
			colNo--;
			int narrowNo = 13;
			narrowNo -= 12;
			SetColorNarrowColor(ch, colNo, narrowNo);

			// 縦拡大
			MyButtons.Hisens2D_Button.MouseDown += (object so, MouseEventArgs ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				Y6Button item = so as Y6Button;

				item.ON = !item.ON;
				// Each toggle stores the new state in chParam and sends it to MUST_FAST2. Both
				// zoom modes start switched off.
				chParam[ch].is_2dhight = item.ON;
				MUST_FAST2.SetZoom2D(ch, item.ON);
				PlaySoundAsync(Beep.Normal);
			};
			int is_2dph = 0;
			MyButtons.Hisens2D_Button.ON = (is_2dph != 0);
			MUST_FAST2.SetZoom2D(ch, is_2dph != 0);
			MyButtons.Hisens3D_Button.MouseDown += (object so, MouseEventArgs ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				Y6Button item = so as Y6Button;

				item.ON = !item.ON;
				chParam[ch].is_3dhight = item.ON;
				MUST_FAST2.SetZoom3D(ch, item.ON);
				PlaySoundAsync(Beep.Normal);
			};
			int is_3dph = 0;
			MyButtons.Hisens3D_Button.ON = (is_3dph != 0);
			MUST_FAST2.SetZoom3D(ch, is_3dph != 0);
		}

		private void setup_Smenu_M123(int ch, int m) {
			Y6Button M123btn = ButtonStore.GetSmenuButtons(ch).M123_Buttons[m];
			SetupMouseDownBeep(M123btn, Beep.Normal);
			// A normal click applies the colour pair stored in memory slot m. The stored narrow
			// value is reduced by 11 before it is applied.
			M123btn.MouseClick += (object so, MouseEventArgs ea) => {
				if (ea.Button != MouseButtons.Left) { return; }
				int colNo = chParam[ch].mcolor_ch.MColors[m].color;
				int narrowNo = chParam[ch].mcolor_ch.MColors[m].narrow_color;
				narrowNo -= 11;
				SetColorNarrowColor(ch, colNo, narrowNo);
			};

			const int LONG_PRESS_MSEC = 700;
			M123btn.Interval = LONG_PRESS_MSEC;
			M123btn.LongPressEnable = true;
			M123btn.ClickMaskAfterLongPress = true;
			// After a 700 ms hold, the handler stops the button's timer and copies the channel's
			// current colour and narrow colour into slot m, then plays the notify sound.
			M123btn.PressTimerTickEvent = (APaintCtrl so) => {
				M123btn.StopTimer();
				chParam[ch].mcolor_ch.MColors[m].color = chParam[ch].color;
				chParam[ch].mcolor_ch.MColors[m].narrow_color = chParam[ch].narrow_color;
				PlaySoundAsync(Beep.Notify);
			};
		}

		private void SetAveraging(int averaging) {
			int ch = 0;
			// The counter follows the order of container_Smenu, so ch matches each frame. Only
			// popups currently on screen are redrawn.
			foreach (KameFrame item in container_Smenu) {
				if (item.Parent != null) {
					this.SmenuPopup[ch].AveragingSlider.Current = averaging;
					this.SmenuPopup[ch].AveragingSlider.DoDraw();
				}
				ch++;
			}
		}

		private void SetLevel_Remote(int ch, int level) {
			chParam[ch].level = level;

			// Converts the slider index into the radio's CAT level value and queues it for
			// writing, then updates the level label image.
			string cat_level = ScopeLevelConverter.Table.IndexToCatValue(level);
			_catWriteParam.Request(CatDataScope.CreateVal(ch, 4, cat_level));

			SmenuPopup[ch].LevelValue.NewBackgroundImage = TextImages.LevelValue.GetTextImage(level);
		}
		private void SetLevel_Local(int ch, string cat_level) {
			// Reverse of SetLevel_Remote for a value read from the radio. A value that is not in
			// the table gives a negative index and is ignored.
			int index = ScopeLevelConverter.Table.FindIndex(cat_level);
			if (index >= 0) {
				chParam[ch].level = index;
				this.SmenuPopup[ch].LevelSlider.Current = index;
				this.SmenuPopup[ch].LevelSlider.DoDraw();

				SmenuPopup[ch].LevelValue.NewBackgroundImage = TextImages.LevelValue.GetTextImage(index);
			}
		}

		private void SetColorNarrowColor(int ch, int color, int narrow_color) {
			MySmenuButtons MyButtons = ButtonStore.GetSmenuButtons(ch);

			// ON状態のボタンが排他になっていないので修正
			if (color < 0) { color = 0; } else if (color > 10) { color = 10; }
			for (int p = 0; p < MyButtons.DirectColor_Buttons.Length; p++) {
				MyButtons.DirectColor_Buttons[p].ON = false;
			}
			for (int p = 0; p < MyButtons.AH076H_Color_Buttons.Length; p++) {
				MyButtons.AH076H_Color_Buttons[p].ON = false;
			}
			SetColorIndex(ch, color, 1);
			// ON状態のボタンが排他になっていないので修正
			for (int p = 0; p < MyButtons.NarrowColor_Buttons.Length; p++) {
				MyButtons.NarrowColor_Buttons[p].ON = false;
			}
			// A narrow colour of 0..6 is applied through SetColorIndex. Any other value makes the
			// narrow colour equal to the main colour, and that pair is sent to MUST_FAST2.
			if (0 <= narrow_color && narrow_color <= 6) {
				SetColorIndex(ch, color, narrow_color);
			} else {
				chParam[ch].narrow_color = chParam[ch].color;
				MUST_FAST2.SetColor(ch, chParam[ch].color, chParam[ch].narrow_color);
			}
		}
		#endregion
	}
}
