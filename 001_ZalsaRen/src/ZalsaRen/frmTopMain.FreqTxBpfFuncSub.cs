/*
 * Keeps the two channel windows' filter shapes, frequency captions and function sub-popups in step
 * with the radio, in both directions. Inbound handlers (ChangeTxBpf, ChangeFreq,
 * ChangeRptShift_FuncSubPopup and similar) take parsed data, map its Sub number to channel 0 or 1,
 * and redraw or re-label controls. Outbound paths start from mouse, wheel and long-press handlers
 * wired in setup_freq_ex and setup_FuncSubPopupEvent, change theFreq or button state locally, then
 * queue a write on _catWriteParam. The isBandPopupClosedByLostFocus,
 * isChTuningPopupClosedByLostFocus and isFreqMouseDownWithShift arrays carry state across these
 * events, and the two setup methods must run before any event arrives.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Drawing;
using ZalsaRen;

#endregion

namespace ZalsaRen
{
	// ############################################################################
	// ############################################################################
	// ############################################################################
	partial class frmTopMain : Form
	{
		// ========================================================================
		#region ChangeTxBpf(CatDataEx_SSB_TX_BPF_SEL cat_txbpf)
		// ========================================================================
		private void ChangeTxBpf(CatDataEx_SSB_TX_BPF_SEL cat_txbpf)
		{
			// Applies one index to both channel windows, since the same filter shape is shown on
			// each. An index outside 0..4 is ignored with no redraw.
			int sel_index = cat_txbpf.Sel_index;
			
			if (0 <= sel_index && sel_index <= 4)
			{
				// Both channels get the value before either redraws, so neither window draws with
				// a stale selection.
				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_SSB(cat_txbpf.Sel_index);
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_SSB(cat_txbpf.Sel_index);
				
				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			}
		}
		// ========================================================================
		private void ChangeTxBpf(CatDataEx_AM_TX_BPF_SEL cat_txbpf)
		{
			// Same flow as the other overloads but calls cat_TXBPF_AM; an index outside 0..4 is
			// dropped.
			int sel_index = cat_txbpf.Sel_index;
			
			if (0 <= sel_index && sel_index <= 4)
			{
				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_AM (cat_txbpf.Sel_index);
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_AM (cat_txbpf.Sel_index);

				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			}
		}
		
		// ========================================================================
		private void ChangeTxBpf(CatDataEx_PSK_DATA_TX_BPF_SEL cat_txbpf)
		{
			// Same flow again, routed to cat_TXBPF_PSK_DATA; only indexes 0..4 reach the shape
			// area.
			int sel_index = cat_txbpf.Sel_index;
			
			if (0 <= sel_index && sel_index <= 4)
			{
				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_PSK_DATA(cat_txbpf.Sel_index);
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_TXBPF_PSK_DATA(cat_txbpf.Sel_index);
				
				ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
				ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			}
		}
		#endregion

		// ========================================================================
		#region ChangeFilterTx
		// ========================================================================
		private void ChangeFilterTx(int ch, bool txon)
		{
			// Switches one channel's shape area between transmit and receive layout and redraws it
			// at once.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.IsTxLayout = txon;
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
		}

        /// <summary>
        /// Only channel 0's window is updated here; the drawn mode comes from chParam[1] while
        /// transmitting and from chParam[0] while receiving, so channel 0 shows the other channel's
        /// mode during TX.
        /// </summary>
        private void ChangeFilterTx_AH076H(bool txon)
        {
            var cws = ChWindow_G2_3[0];

            //==============================
            cws.ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.IsTxLayout = txon;

            if (txon == true)
            {
                // Transmitting: the shape takes the mode stored for channel 1.
                cws.ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.Mode = chParam[1].select_mode;
            }
            else
            {
                cws.ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.Mode = chParam[0].select_mode;
            }

            //==============================
            cws.ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.LayoutRefresh();
            // LayoutRefresh runs first so DoDraw uses the new layout and mode.
            cws.ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
        }


        /// <summary>
        /// Sets IsAH076H on both channels from the radio type and redraws each, then refreshes the
        /// narrow bar for that channel.
        /// </summary>
        private void Filter_Refresh()
        {
            for (int i = 0; i < 2; i++)
            {
                // Only the two radio types tested here turn IsAH076H on; every other type turns it
                // off.
                if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
                {
                    ChWindow_G2_3[i].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.IsAH076H = true;
                }
                else
                {
                    ChWindow_G2_3[i].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.IsAH076H = false;
                }
                ChWindow_G2_3[i].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
                // Runs after the redraw so the narrow bar follows the refreshed filter state.
                UpdateNarrowBar(i);
            }
        }
		#endregion

		// ========================================================================
		#region setup_freq
		// ========================================================================
		private void setup_freq()
		{
			// Wires both channel captions; each call also assigns the shared lost-focus actions.
			setup_freq_ex(0);
			setup_freq_ex(1);
		}

		// ========================================================================
		private void setup_freq_ex(int ch)
		{
			// Every press on the caption beeps, in addition to the handlers added further down.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				PlaySoundAsync(Beep.Normal);
			};
			
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqInput.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				PlaySoundAsync(Beep.Normal);
			};

			// Assigned again on the second channel's call with the same body; the delegate uses
			// its own _ch argument, so one instance serves both channels.
			BandPopupClosedByLostFocus = new Action<int>(delegate(int _ch)
			{
				// Set when the band popup closes through losing focus; ClickFreqCaption then
				// refuses to reopen it until a MouseEnter or ClearBandChTuningLostFocusFlag resets
				// the flag.
				isBandPopupClosedByLostFocus[_ch] = true;
			});

			// Same role for the channel tuning popup; RightClickFreqCaption checks this flag.
			ChTuningPopupClosedByLostFocus = new Action<int>(delegate(int _ch)
			{
				isChTuningPopupClosedByLostFocus[_ch] = true;
			});

			// Entering the caption again re-arms both popups for this channel.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.MouseEnter += delegate(object so, EventArgs ea)
			{
				isBandPopupClosedByLostFocus[ch] = false;
				isChTuningPopupClosedByLostFocus[ch] = false;
			};
			
			// --------------------------------------------------------------------
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = theFreq[ch].DispString;
			// The scope footer shows the same display string as the caption.
			ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.Freq(theFreq[ch].DispString);
			
			// --------------------------------------------------------------------
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqWheel = delegate (AFreqCtrl aFreq, AFreqCtrl.FiledID field, int Delta)
			{
				// Open popups are closed and the lost-focus flags cleared before tuning, so the
				// wheel never leaves a popup over a changed frequency.
				CloseChTuningPopup(ch);
				CloseBandPopup(ch);
				ClearBandChTuningLostFocusFlag();

				// One wheel notch is 120 in Windows Forms; Delta -240 gives delta_abs 2, two
				// downward steps, and Delta 60 gives 0, so a partial notch does nothing.
				int delta_abs = (Delta < 0 ? Delta / -120 : Delta / 120);

				// Each pass steps once; the direction comes from the sign of Delta inside the
				// called method, not from its size.
				for (int i = 0; i < delta_abs; i++)
				{
                    // The one radio type tested here uses AddValueSpecial2, which can send an
                    // offset instead of a full frequency.
                    if (modelParam.radio == RadioType.FT710)
                    {
                        AddValueSpecial2(ch, aFreq, field, Delta);
                    }
                    else
                    {
                        AddValueSpecial(ch, aFreq, field, Delta);
                    }
				}
			};
			
			// --------------------------------------------------------------------
			int freq_long_timer = Global.theIniFile.GetPrivateProfileInt("Debug", "FreqLongTimer", 150);
			// The ini value is halved before use; the default 20 gives a neutral drag band of 10.
			int freq_drag_neutral = Global.theIniFile.GetPrivateProfileInt("Debug", "FreqDragNeutral", 20) / 2;

			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.LongPressEnable = true;
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.ClickMaskAfterLongPress = true;
			// The press timer period comes from the ini file, 150 by default.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.Interval = freq_long_timer;
			// Fires repeatedly while the caption is held, stepping the field under the cursor once
			// per tick.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				isBandPopupClosedByLostFocus[ch] = false;
				isChTuningPopupClosedByLostFocus[ch] = false;

				// With Shift held the tick only records the shift press and steps nothing.
				if ((ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					isFreqMouseDownWithShift[ch] = true;
					return;
				}
				
				// Once a shift press is recorded, later ticks of the same hold are ignored even if
				// Shift is released; the flag is cleared by a MouseDown without Shift.
				if (isFreqMouseDownWithShift[ch])
				{
					return;
				}
				
				AFreqCtrl aFreq = so as AFreqCtrl;
				
				Point PointPosition = aFreq.PointToClient(Cursor.Position);
				// Uses the drag variant with the neutral band, so small cursor moves near the
				// middle can yield no status.
				AFreqCtrl.AFreqCtrlMouseEventStatus Status = aFreq.GetAFreqCtrlMouseDragEventStatus(PointPosition, freq_drag_neutral);
				
				// No status means the cursor is outside any field or inside the neutral band, so
				// this tick does nothing.
				if (Status == null)
				{
					return;
				}
				
				// The MHZ3 field is not stepped by long press; it opens the band popup on click
				// instead.
				if (Status.Filed != AFreqCtrl.FiledID.MHZ3)
				{
					if (Status.ClickRange == AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP)
					{
						// A delta of 0 counts as upward because AddValueSpecial only tests delta <
						// 0.
						AddValueSpecial(ch, aFreq, Status.Filed, 0);
					}
					else
					{
						AddValueSpecial(ch, aFreq, Status.Filed, -1);
					}
				}
			};
			// --------------------------------------------------------------------
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				// A shift press clears the lost-focus flags and, for the left button only,
				// truncates the lower digits through ShiftClickFreqCaption.
				if ((ModifierKeys & Keys.Shift) == Keys.Shift)
				{
					ClearBandChTuningLostFocusFlag();
					switch (ea.Button)
					{
						case (MouseButtons.Left):
							// The flag is set before the call so press-timer ticks from this same
							// hold do nothing.
							isFreqMouseDownWithShift[ch] = true;
							ShiftClickFreqCaption(ch, so as AFreqCtrl, ea);
							break;

						default:
							break;
					}
				}
				else
				{
					// A plain press ends any earlier shift state so the press timer can step
					// again.
					isFreqMouseDownWithShift[ch] = false;
					switch (ea.Button)
					{
						case (MouseButtons.Right):
							// Right button opens the keypad or tuning popup depending on the
							// highlighted part.
							RightClickFreqCaption(ch, so as AFreqCtrl);
							ClearBandChTuningLostFocusFlag();
							break;

						case (MouseButtons.Left):
							// Left clicks are handled in MouseClick, not here.
							break;

						default:
							break;
					}
				}
			};
			// --------------------------------------------------------------------
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.MouseCaptureChanged += delegate(object so, EventArgs ea)
			{
				AFreqCtrl aFreq = so as AFreqCtrl;
				// Re-arms long-press handling whenever the caption gains or loses mouse capture.
				aFreq.PressEnabled = true;
			};
			
			// --------------------------------------------------------------------
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.MouseClick += delegate(object so, MouseEventArgs ea)
			{
				// A shift click was already handled on MouseDown, so MouseClick skips it to avoid
				// acting twice.
				if ((ModifierKeys & Keys.Shift) != Keys.Shift)
				{
					ClickFreqCaption(ch, so as AFreqCtrl, ea);
				}
				// Cleared after every click, so a click only skips reopening a popup once.
				ClearBandChTuningLostFocusFlag();
			};
			
			// --------------------------------------------------------------------
		}
		
		// ========================================================================
		private void FreqOffset_Local(int ch, int offset)
		{
			// Runs the mode transition before the value changes, then the display, then the sync
			// and write, in that order.
			TransitionOperationModeByFreqOperation(ch, false);

			// ------------------------
			theFreq[ch].AddValue(offset);
			string str = theFreq[ch].DispString;
			// Traces each local offset to the console.
			Console.WriteLine("FreqOffset_Local=\"{0}\"", str);
			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = str;
			// SubFreqRefresh runs after the caption text so both show the same value.
			SubFreqRefresh(ch);

			// ------------------------
			Sync_Local(ch, offset);
			// The write uses the outbound channel from _vfoAB, which may differ from the window
			// index ch, and sends the full value rather than the offset.
			_catWriteParam.Request2( CatDataFreq.CreateVal( _vfoAB.GetVfoOutboundCh(ch), theFreq[ch].DataValue ) );
		}
		
		// ========================================================================
		private void _Freq_Local(int ch, int freq)
		{
		}
		#endregion
		
		// ========================================================================
		#region ChangeFreq
		// ========================================================================
		private void ChangeFreq(int ch, CatDataInfomationSpecial cat_info)
		{
			// ########################
			ch = _vfoAB.GetVfoInboundCh(ch);

			// ########################
			ClarData[ch].Import(cat_info);
			
			if( chParam[ch].is_txon )
			{
				// While transmitting only the TX clarifier offset counts; if TX clarifier is off
				// the offset is 0 even when RX clarifier is on.
				theFreq[ch].OffsetData = ClarData[ch].TxOn ? ClarData[ch].OffsetData : 0;
			}
			else
			{
				theFreq[ch].OffsetData = ClarData[ch].RxOn ? ClarData[ch].OffsetData : 0;
			}

			// ########################
			DrawClarOffset(ch, false);
			
			// ########################
			DrawClarStat(ch);

			// ########################
			chParam[ch].rx_clar = ClarData[ch].RxOn ? 1 : 0;
			// chParam keeps the clarifier flags as 1 or 0 and the raw offset, whichever side was
			// applied.
			chParam[ch].tx_clar = ClarData[ch].TxOn ? 1 : 0;
			chParam[ch].offset_clar = ClarData[ch].OffsetData;

			// ------------------------
			theFreq[ch].ResetLimit(true);
			// ResetLimit(true) runs before DataValue is set, so the incoming value is not held by
			// an earlier limit state.
			theFreq[ch].DataValue = cat_info.Freq;
			
			string str = theFreq[ch].DispString;

			// The caption is only rewritten, and logged, when the text differs, so repeated
			// identical reports do not touch it.
			if (ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText != str)
			{
				Console.WriteLine("ChangeFreq=\"{0}\"", str);
				ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = str;
			}
			
			// Refreshed even when the text is unchanged.
			SubFreqRefresh(ch);
			
			// ------------------------
			MarkerDataSave(ch);
			
			// ------------------------
			ChangeTxFreq_FuncSubPopup(ch);
			
			// ------------------------
			UpdateNarrowBar(ch);
			// ------------------------
			SetRestoreBandItemChangeFreq(ch);
			
		}
		
		// ========================================================================
		private void ChangeFreq(CatDataFreqData cat_freq)
		{
			// Sub is folded onto two channels: Sub 3 gives channel 1, Sub 2 gives channel 0.
			int ch = cat_freq.Sub % 2;
			
			// Type 0 is a center frequency; types 1 and 2 are start frequencies used only when the
			// channel's CenterMode matches them.
			if (cat_freq.Type == 0)
			{
				chParam[ch].center_freq = cat_freq.Freq;
				// The center value is stored and shown on the scope footer whatever CenterMode is.
				ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.Freq(FreqFormat2.GetDispString(cat_freq.Freq));

				// ------------------------
				UpdateNarrowBar(ch);
			}
			else if (cat_freq.Type == 1)
			{
				// A type-1 report is ignored unless CenterMode is 1.
				if (chParam[ch].center_cursor_fix.CenterMode == 1)
				{
					Console.WriteLine("FD.CURSOR.START({0})={1}", cat_freq.Sub, cat_freq.Freq);
					int start_freq = cat_freq.Freq;
					chParam[ch].start_freq = start_freq;
					
					int span = chParam[ch].span;
					// The stop edge is start plus the span width; start 7000000 with width 100000
					// shows 7000000 to 7100000.
					int freq_width = SpanClass.FreqWidth(span);
					
					// A width of 0 or less leaves the footer unchanged, but start_freq is already
					// stored and markers are still saved.
					if (freq_width > 0)
					{
						int stop_freq = start_freq + freq_width;
						ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.FreqLR(FreqFormat2.GetDispString(start_freq), FreqFormat2.GetDispString(stop_freq));
					}
					
					MarkerDataSave(ch);

					// ------------------------
					UpdateNarrowBar(ch);					
				}
			}
			else if (cat_freq.Type == 2)
			{
				// A type-2 report is ignored unless CenterMode is 2; the rest matches the type-1
				// branch.
				if (chParam[ch].center_cursor_fix.CenterMode == 2)
				{
					Console.WriteLine("FD.FIX.START({0})={1}", cat_freq.Sub, cat_freq.Freq);
					int start_freq = cat_freq.Freq;
					chParam[ch].start_freq = start_freq;
					
					int span = chParam[ch].span;
					int freq_width = SpanClass.FreqWidth(span);
					
					if (freq_width > 0)
					{
						int stop_freq = start_freq + freq_width;
						ChWindow_G2_3[ch].ChScope_G4_1.ScopeFooter.FreqLR(FreqFormat2.GetDispString(start_freq), FreqFormat2.GetDispString(stop_freq));
					}
					
					MarkerDataSave(ch);

					// ------------------------
					UpdateNarrowBar(ch);					
				}
			}
		}
		#endregion
		
		// ========================================================================
		private void RightClickFreqCaption(int ch, AFreqCtrl so)
		{
			AFreqCtrl aFreq = so;
			
			// The highlighted part of the caption picks the action; any index other than 2..9 does
			// nothing.
			switch (aFreq.HilightIndex)
			{
				// --------------------------------------------------------------------
				case 2:
					// Tag holds a second frequency control that takes the caption's place during
					// keypad entry.
					var prenew = (AFreqCtrl)aFreq.Tag;
					
					// ##############################
					aFreq.Visible = false;
					prenew.FreqText = "  .   .   ";
					prenew.Visible = true;
					ShowFreqNumericKeyBoardPopup(so, ch);
					break;
				
				// --------------------------------------------------------------------
				case 3:
				case 4:
				case 5:
				case 6:
				case 7:
				case 8:
				case 9:
					// The tuning popup is not reopened when it just closed by losing focus.
					if(isChTuningPopupClosedByLostFocus[ch] == false)
					{
						ShowChTuningPopup(ch, so);
					}

					break;
			}
		}
		
		// ========================================================================
		private void AddValueSpecial(int ch, AFreqCtrl aFreq, AFreqCtrl.FiledID filed, int delta)
		{
			// The NiCat flag is filled by AddValueSpecial on theFreq but not read here; this path
			// always writes the full frequency.
			bool NiCat = false;

			TransitionOperationModeByFreqOperation(ch, false);
			
			// Steps the chosen field using the tuning popup's channel and tuning values; only the
			// sign of delta is used, so 0 steps up and -1 steps down, and the returned offset
			// feeds Sync_Local.
			int offset = theFreq[ch].AddValueSpecial(filed, ChTuningPopup[ch].SelectedChValue, ChTuningPopup[ch].SelectedTuningValue, (delta < 0), ref NiCat);

			// aFreq may be null, in which case only the stored value changes and the caption is
			// left alone.
			if (aFreq != null)
			{
				aFreq.FreqText = theFreq[ch].DispString;
			}

			Sync_Local(ch, offset);

			_catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(ch), theFreq[ch].DataValue));
		}
        
		/// <summary>
		/// Same steps as AddValueSpecial, but the returned NiCat flag picks which request is
		/// queued.
		/// </summary>
		private void AddValueSpecial2(int ch, AFreqCtrl aFreq, AFreqCtrl.FiledID filed, int delta)
		{
			bool NiCat = false;

			TransitionOperationModeByFreqOperation(ch, false);
			
			int offset = theFreq[ch].AddValueSpecial(filed, ChTuningPopup[ch].SelectedChValue, ChTuningPopup[ch].SelectedTuningValue, (delta < 0), ref NiCat);

			if (aFreq != null)
			{
				aFreq.FreqText = theFreq[ch].DispString;
			}

			Sync_Local(ch, offset);

            if (NiCat)
            {
                // NiCat true: the full frequency is sent on the outbound channel.
                _catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(ch), theFreq[ch].DataValue));
            }
            else
            {
                // Otherwise only the offset is sent, with no channel number.
                _catWriteParam.Request2(CatDataEncOffset.CreateVal(offset));
            }
		}

		// ========================================================================
		private void ClickFreqCaption(int ch, AFreqCtrl so, MouseEventArgs ea)
		{
				
			var aFreq = so;
			// Uses the plain hit test, not the drag variant with a neutral band.
			AFreqCtrl.AFreqCtrlMouseEventStatus status = aFreq.GetAFreqCtrlMouseEventStatus(ea.Location);

			if( status == null )
			{
				return;
			}

			switch( status.Filed )
			{
				// Clicking MHZ3 opens the band popup unless it just closed by losing focus.
				case AFreqCtrl.FiledID.MHZ3:
					if( isBandPopupClosedByLostFocus[ch] == false)
					{
						ShowBandPopup( ch, so);
					}
                    
					break;
                
				case AFreqCtrl.FiledID.KHZ1:
				case AFreqCtrl.FiledID.KHZ2:
				case AFreqCtrl.FiledID.KHZ3:
				case AFreqCtrl.FiledID.HZ1:
				case AFreqCtrl.FiledID.HZ2:
				case AFreqCtrl.FiledID.HZ3:
				// Every other field, listed or not, steps one unit in the half of the field that
				// was clicked.
				default:
					if( status.ClickRange == AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP )
					{
						AddValueSpecial(ch, so, status.Filed, 0);
					}
					else
					{
						AddValueSpecial(ch, so, status.Filed, -1);
					}
                    break;
				
			}
		}
		// ========================================================================
		private void ShiftClickFreqCaption(int ch, AFreqCtrl so, MouseEventArgs ea)
		{
			var aFreq = so;
			// Zeroes every digit below the clicked field by applying a negative offset through
			// FreqOffset_Local.
			AFreqCtrl.AFreqCtrlMouseEventStatus status = aFreq.GetAFreqCtrlMouseEventStatus(ea.Location);

			if (status == null)
			{
				return;
			}

			switch (status.Filed)
			{
				case AFreqCtrl.FiledID.MHZ3:
					// MHZ3 is left unchanged on shift click.
					break;

				case AFreqCtrl.FiledID.KHZ1:
				case AFreqCtrl.FiledID.KHZ2:
				case AFreqCtrl.FiledID.KHZ3:
				case AFreqCtrl.FiledID.HZ1:
				case AFreqCtrl.FiledID.HZ2:
				case AFreqCtrl.FiledID.HZ3:
				default:
					// Example: with 14253678, KHZ3 gives 14253678 % 10000 = 3678 and the result is
					// 14250000; HZ1 gives 678 and 14253000.
					int freq = theFreq[ch].DataValue;
                    int lowData = 0;

					switch (status.Filed)
					{
						case AFreqCtrl.FiledID.KHZ1:
							lowData = freq % 1000000;
							break;
						case AFreqCtrl.FiledID.KHZ2:
							lowData = freq % 100000;
							break;
						case AFreqCtrl.FiledID.KHZ3:
							lowData = freq % 10000;
							break;
						case AFreqCtrl.FiledID.HZ1:
							lowData = freq % 1000;
							break;
						case AFreqCtrl.FiledID.HZ2:
							lowData = freq % 100;
							break;
						case AFreqCtrl.FiledID.HZ3:
							lowData = freq % 10;
							break;
						default:
							break;
					}
                    
                    // A field outside the listed ones leaves lowData at 0, and the call still runs
                    // and sends the unchanged frequency.
                    FreqOffset_Local(ch, -lowData);
					break;
			}
		}
		// ============================================================================
		private void ClearBandChTuningLostFocusFlag()
		{
			// Clears the flags for every channel, not only the one clicked.
			for(int i=0; i < isBandPopupClosedByLostFocus.Length; i++)
			{
				isBandPopupClosedByLostFocus[i]  = false;
			}
			for(int i=0; i < isChTuningPopupClosedByLostFocus.Length; i++)
			{
				isChTuningPopupClosedByLostFocus[i]  = false;
			}

		}
		// ========================================================================
		private void ChangeFreqTx(int ch, bool txon)
		{
			// Rebuilds the caption text for TX or RX with the matching clarifier offset.
			string str = null;
			if(txon)
			{
				// TX uses a separate FreqFormat2 built from the current value, so theFreq keeps
				// its receive offset while the caption shows the TX one.
				FreqFormat2 newFreqData = new FreqFormat2(theFreq[ch].DataValue);
			    if(ClarData[ch].TxOn)
			    {
			    	newFreqData.OffsetData = ClarData[ch].OffsetData;
			    }
			    str = newFreqData.DispString;				
			}
			else
			{
				if(ClarData[ch].RxOn)
				{
					// RX writes the offset into theFreq itself, so later DispString reads include
					// it.
					theFreq[ch].OffsetData = ClarData[ch].OffsetData;
				}
				else
				{
					theFreq[ch].OffsetData = 0;
				}
				str = theFreq[ch].DispString;
			}

			ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = str;
			SubFreqRefresh(ch);
		}
		// ########################################################################
		// ########################################################################
		// ########################################################################
		
		// ========================================================================
		// ========================================================================
		private void setup_funcsubPopup(int ch)
		{
			FuncSubPopup[ch] = new FuncSubPopupWindow("FuncSubPopup", ch, chParam[ch]);
			// Fixes the minimum size at the size the window was created with, so it cannot be
			// shrunk below it.
			FuncSubPopup[ch].MinimumSize = FuncSubPopup[ch].Size;
			
			// Handlers are wired right after creation; they look the popup up through
			// FuncSubPopup[ch] when they run.
			setup_FuncSubPopupEvent(ch);
		}
		
		// ========================================================================
		private void setup_FuncSubPopupEvent(int ch)
		{
			// Button arrays come from ButtonStore per channel; each handler captures ch so both
			// channels share the same code.
			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
			// --------------------------------------------------------------------
			for( int i=0; i < buttons.Rpt_Buttons.Length; i++ )
			{
				Y6Button aRptButton = buttons.Rpt_Buttons[i];
				aRptButton.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					Rpt_Buttons_MouseDown(ch, so, ea);
				};
			}
			
			// --------------------------------------------------------------------
			for (int i = 0; i < buttons.EncDec_Buttons.Length; i++)
			{
				Y6Button aEncDecButton = buttons.EncDec_Buttons[i];
				aEncDecButton.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					EncDec_Buttons_MouseDown(ch, so, ea);
				};
			}
			
			// --------------------------------------------------------------------
			for (int i = 0; i < buttons.RFil_Buttons.Length; i++)
			{
				Y6ImageListButton_VS aRfilButton = buttons.RFil_Buttons[i];
				aRfilButton.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					RFil_Buttons_MouseDown(ch, so, ea);
				};
			}
			
			// --------------------------------------------------------------------
			int toneFreq = 0;
			// Sets the initial tone index 0 before the slider handler is assigned, so this setup
			// cannot send a request through that handler.
			SetToneFreq_Local(ch, toneFreq);
			FuncSubPopup[ch].ToneFreqSlider.CurrentChanged = delegate(object so, int level)
			{
				SetToneFreq_Remote(ch, level);
			};
			
			// --------------------------------------------------------------------
			FuncSubPopup[ch].RfPowerSlider.CurrentChanged = delegate(object so, int val)
			{
				SetRfPower_Remote(val);

			};
			
			// --------------------------------------------------------------------
			for (int i = 0; i < buttons.Group_Buttons.Length; i++)
			{
				Y6Button aButton = buttons.Group_Buttons[i];
				aButton.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					Group_Buttons_MouseDown(ch, so, ea);
				};
			}
			
			// --------------------------------------------------------------------
			int micLevel = 0;
			// Initial level is set locally only, before the handler that would also send it.
			SetAess_Local(micLevel);
			FuncSubPopup[ch].AessSlider.CurrentChanged = delegate(object so, int aess)
			{
				// The slider position is scaled by 5 before use; position 4 gives 20.
				int _aess = aess * 5;
				SetAess_Local(_aess);
				SetAess_Remote(_aess);
			};

			// --------------------------------------------------------------------
			for (int i = 0; i < buttons.Aesscf_Buttons.Length; i++)
			{
				Y6Button aButton = buttons.Aesscf_Buttons[i];
				aButton.MouseDown += delegate(object so, MouseEventArgs ea)
				{
					Aesscf_Buttons_MouseDown(ch, so, ea);
				};
			}
		}
		// ========================================================================
		private void Rpt_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			// Works like a radio group: the pressed button turns on, the rest off, and its index n
			// is what gets sent.
			int n=-1;
			
			// Only the left button acts; other buttons leave the group unchanged.
			if( e.Button != MouseButtons.Left )
			{
				return;
			}
			
			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
			Y6Button aButton=sender as Y6Button;
			
			aButton.ON=true;
			
			PlaySoundAsync(Beep.Normal);
			
			for(int i=0; i<buttons.Rpt_Buttons.Length; i++)
			{
				Y6Button aButton2=buttons.Rpt_Buttons[i];
				
				if(!aButton.Equals(aButton2))
				{
					aButton2.ON=false;
				}
				else
				{
					n=i;
				}
			}
			
			// n stays -1 when the sender is not in this channel's array, and nothing is sent.
			if(n<0)
			{
				return;
			}

            // For the two radio types tested here, channel 0 in split without TXW sends the
            // setting as channel 1 and resets that channel's QMB select mode instead.
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                if (ch == 0)
                {
                    if (_SplitTxwState.IsSplit)
                    {
                        if (_SplitTxwState.IsTxw == false)
                        {
                            _catWriteParam.Request(CatDataRptOffset.CreateVal(1, n));
                            ResetQmbSelectMode(1);
                            return;
                        }
                    }
                }
            }
            // Normal path: the request and QMB reset use the window's own channel.
            _catWriteParam.Request(CatDataRptOffset.CreateVal(ch, n));
			ResetQmbSelectMode(ch);
		}

		// ========================================================================
		private void ChangeRptShift_FuncSubPopup(CatDataRptOffset cat_rpt)
		{
			// Sub is folded to 0 or 1; shift values outside 0..2 are ignored.
			int ch = cat_rpt.Sub % 2;
			int shift = cat_rpt.Shift;
			// 0: SIMPLEX
			// 1: + (plus)
			// 2: - (minus)

			if(shift<0) return;
			if(shift>2) return;

            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                // 一波x10) デュアル動作の場合、CH-1の情報はCH-2(=0)扱い
                if (!_SplitTxwState.CheckUpdateCh0(ch)) 
                {
                    return;
                }
                else
                {
                    // After CheckUpdateCh0 agrees, the data goes to channel 0's window whatever
                    // the incoming Sub was.
                    ch = 0;
                }
            }

			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
            for (int i=0; i < buttons.Rpt_Buttons.Length; i++ )
            {
                Y6Button aButton = buttons.Rpt_Buttons[i];
                // Exactly the button whose index equals shift is turned on, the same grouping the
                // MouseDown handler keeps.
                aButton.ON = (i == shift);
            }
			
			SetFuncButtonVal_RPT( ch, shift );
		}
		
		// ========================================================================
		private void SetFuncButtonVal_RPT(int ch, int idx)
		{
			// The label is only set once the function popup for this channel exists; any index
			// outside 0..2 gives an empty label.
			if(FuncPopup[ch]!=null)
			{
				string txt;
				
				switch(idx)
				{
					case 0: txt = "SIMP"; break;
					case 1: txt = "+"; break;
					case 2: txt = "-"; break;
					default: txt = ""; break;
				}
				FuncPopup[ch].FuncButtons.Rpt_Button.ValueText=txt;
			}
		}
		
		// ========================================================================
		private void EncDec_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			// Same radio-group pattern as Rpt_Buttons_MouseDown; the index n is sent as the CTCSS
			// setting.
			int n=-1;
			
			if(e.Button!=MouseButtons.Left)
			{
				return;
			}

			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
			Y6Button aButton = sender as Y6Button;
			
			aButton.ON=true;
			
			PlaySoundAsync(Beep.Normal);
			
			for(int i=0; i<buttons.EncDec_Buttons.Length; i++)
			{
				Y6Button aButton2=buttons.EncDec_Buttons[i];
				
				if(!aButton.Equals(aButton2))
				{
					aButton2.ON=false;
				}
				else
				{
					n=i;
				}
			}
			
			if(n<0)
			{
				return;
			}

            // Same split redirection to channel 1 as in Rpt_Buttons_MouseDown.
            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                if (ch == 0)
                {
                    if (_SplitTxwState.IsSplit)
                    {
                        if (_SplitTxwState.IsTxw == false)
                        {
                            _catWriteParam.Request(CatDataCTCSS.CreateVal(1, n));
                            ResetQmbSelectMode(1);
                            return;
                        }
                    }
                }
            }
			_catWriteParam.Request( CatDataCTCSS.CreateVal(ch, n) );
			ResetQmbSelectMode(ch);
		}
		
		// ========================================================================
		private void ChangeCTCSS_FuncSubPopup(CatDataCTCSS cat_ctcss)
		{
			// Values outside 0..2 are ignored.
			int ch = cat_ctcss.Sub % 2;
			int ctcss = cat_ctcss.CTCSS;
			// 0: OFF
			// 1: CT (enc/dec encorder only)
			// 2: TN (enc/dec)

			if(ctcss<0) return;
			if(ctcss>2) return;

            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                // 一波x10) デュアル動作の場合、CH-1の情報はCH-2(=0)扱い
                if (!_SplitTxwState.CheckUpdateCh0(ch))
                {
                    return;
                }
                else
                {
                    // For the two radio types tested here, updates go to channel 0's buttons after
                    // CheckUpdateCh0 agrees.
                    ch = 0;
                }
            }

			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
            for (int i = 0; i < buttons.EncDec_Buttons.Length; i++)
            {
                Y6Button aButton = buttons.EncDec_Buttons[i];
                aButton.ON = (i == ctcss);
            }
			
			SetFuncButtonVal_EncDec( ch, ctcss );
		}
		
		// ========================================================================
		private void SetFuncButtonVal_EncDec(int ch, int idx)
		{
			// Any index outside 0..2 gives an empty label.
			if (FuncPopup[ch] != null)
			{
				string txt;
				
				switch(idx)
				{
					case 0: txt = "OFF"; break;
					case 1: txt = "TSQ"; break;
					case 2: txt = "ENC"; break;
					default: txt = ""; break;
				}
				FuncPopup[ch].FuncButtons.EncDec_Button.ValueText=txt;
			}
		}
		
		// ========================================================================
		private void RFil_Buttons_MouseDown(int ch, object sender, MouseEventArgs e)
		{
			// Radio-group selection as above, but the result is applied locally through
			// RFIL_Selected_Local instead of queued here.
			int n=-1;
			
			if(e.Button!=MouseButtons.Left)
			{
				return;
			}

			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
			Y6Button aButton = sender as Y6Button;
			
			aButton.ON=true;
			
			PlaySoundAsync(Beep.Normal);
			
			for(int i=0; i<buttons.RFil_Buttons.Length; i++)
			{
				Y6ImageListButton_VS aButton2 = buttons.RFil_Buttons[i];
				
				if(!aButton.Equals(aButton2))
				{
					aButton2.ON=false;
				}
				else
				{
					n=i;
				}
			}
			
			if(n<0)
			{
				return;
			}
			
			RFIL_Selected_Local(ch, n);
		}
		
		// ========================================================================
		private void ChangeRfil_FuncSubPopup(CatDataRF cat_rfil)
		{
			// ------------------------
			int _rfil = cat_rfil.Fil;

			// A value below 1 is dropped before the channel is worked out.
			if(_rfil<1)
			{
				return;
			}

			// ------------------------
			int ch = cat_rfil.Sub % 2;
			// The incoming value is one-based; Fil 1 selects button index 0.
			int rfil_idx = _rfil - 1;
			// 0: 300Hz
			// 1: 600Hz
			// 2: 1.2KHz
			// 3: 3.0KHz
			// 4: 12KHz

			if(rfil_idx<0) return;
			// Indexes 0..5 pass this check; index 5 falls into the label's default and shows an
			// empty string.
			if(rfil_idx>5) return;
			// ch=0または ch=1

			MyFuncSubPopupButtons buttons = ButtonStore.GetFuncSubPopupButtons(ch);
			
            for (int i = 0; i < buttons.RFil_Buttons.Length; i++)
            {
                Y6ImageListButton_VS aButton = buttons.RFil_Buttons[i];
                aButton.ON = (i == rfil_idx);
            }
			
			SetFuncButtonVal_RFil(ch, rfil_idx);
		}
			
		// ========================================================================
		private void SetFuncButtonVal_RFil(int ch, int idx)
		{
			if(FuncPopup[ch]!=null)
			{
				string txt;
				
				// Index 1 shows 500Hz for the two radio types tested here and 600Hz for the
				// others.
				switch(idx)
				{
					case 0: txt = "300Hz"; break;
					case 1: 
                        if(modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
                        {
                            txt = "500Hz";
                        }
                        else
                        {
                            txt = "600Hz";
                        }
                        break;
					case 2: txt = "1.2kHz"; break;
					case 3: txt = "3kHz"; break;
					case 4: txt = "12kHz"; break;
					default: txt = ""; break;
				}
                // The one radio type tested here always gets an empty label whatever the index.
                FuncPopup[ch].FuncButtons.RFil_Button.ValueText =(modelParam.radio == RadioType.FT710) ? "":txt;
			}
		}

		// ========================================================================
		private void Func_RfilButtons_Change()
		{
			// Resizes every RFil button for the current radio type and repaints it, for both
			// channels.
			for(int i=0;i<2;i++)
			{
				var buttons = ButtonStore.GetFuncSubPopupButtons(i);

				var rbtns = buttons.RFil_Buttons;

				for(int j=0;j<rbtns.Length;j++)
				{
                    if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
                    {
                        rbtns[j].VS = VSize.Custom1;
                    }
                    else
                    {
                        rbtns[j].VS = VSize.Normal;
                    }
                    rbtns[j].Invalidate();

                    
                    // Sets the label from the stored one-based rfil; the one radio type tested
                    // here passes -1, which yields an empty label.
                    SetFuncButtonVal_RFil(i, modelParam.radio != RadioType.FT710 ? (chParam[i].rfil - 1) : -1);
				}

				// The same boolean sets both MyEnabled and HoverFlg, so the button is disabled and
				// not hover-highlighted for the one radio type tested here.
				FuncPopup[i].FuncButtons.RFil_Button.MyEnabled = FuncPopup[i].FuncButtons.RFil_Button.HoverFlg = modelParam.radio != RadioType.FT710;
			}
		}
		// ========================================================================
		private void SetToneFreq_Remote(int ch, int Freq)
		{
			// requested records whether the split redirection already sent the write, so the
			// normal write is skipped.
			bool requested = false;

            if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
            {
                if (ch == 0)
                {
                    if (_SplitTxwState.IsSplit)
                    {
                        if (_SplitTxwState.IsTxw == false)
                        {
                            // Sent as channel 1 with the second argument 0, the same value
                            // ChangeToneFreq_FuncSubPopup treats as TONE.
                            _catWriteParam.Request(CatDataCTCSS_Number.CreateVal(1, 0, Freq));
                            ResetQmbSelectMode(1);
                            requested = true;
                        }
                    }
                }
            }
			if (!requested)
			{
				_catWriteParam.Request(CatDataCTCSS_Number.CreateVal(ch, 0, Freq));
				ResetQmbSelectMode(ch);
			}
			
			// The label is set on FuncPopup[ch] for the window's channel even when the request
			// went to channel 1.
			if(FuncPopup[ch]!=null)
			{
				// Freq is a table index, and its display text comes from ToneFreqConverter.
				FuncPopup[ch].FuncButtons.ToneFreq_Button.ValueText=(ToneFreqConverter.Table.GetItem(Freq).Text);
			}
		}

		// ========================================================================
		private void SetToneFreq_Local(int ch, int Freq)
		{
			// Stores the index, moves and redraws the slider, and relabels the function button,
			// without sending anything.
			chParam[ch].tone=Freq;
			FuncSubPopup[ch].ToneFreqSlider.Current=Freq;
			FuncSubPopup[ch].ToneFreqSlider.DoDraw();
			if(FuncPopup[ch]!=null)
			{
				FuncPopup[ch].FuncButtons.ToneFreq_Button.ValueText=(ToneFreqConverter.Table.GetItem(Freq).Text);
			}
		}
		
		// ========================================================================
		private void ChangeToneFreq_FuncSubPopup(CatDataCTCSS_Number cat_ctcss)
		{
			// Only mode 0 is applied; other modes are ignored.
			int mode = cat_ctcss.Mode;
			// 0: TONE
			// 1: TSQL
			
			if (mode == 0)
			{
				int ch = cat_ctcss.Sub % 2;
				int freq_idx = cat_ctcss.Freq_index;
				
				if( freq_idx < 0 ) return;
				// Indexes outside 0..49 are ignored.
				if( freq_idx > 49 ) return;
                
                if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710)
                {
                    // 一波x10) デュアル動作の場合、CH-1の情報はCH-2(=0)扱い
                    if (!_SplitTxwState.CheckUpdateCh0(ch))
                    {
                        return;
                    }
                    else
                    {
                        ch = 0;
                    }
                }
				
				// The local update keeps the slider and label in step with the radio without
				// echoing a request.
				SetToneFreq_Local(ch, freq_idx);

				// Runs after the local update so the band restore item gets the new tone.
				SetRestoreBandItemChangeToneFreq(ch);
			}
		}
	}
	// ############################################################################
	// ############################################################################
	// ############################################################################
}
