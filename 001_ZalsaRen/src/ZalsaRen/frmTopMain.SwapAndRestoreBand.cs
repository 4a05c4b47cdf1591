/*
 * Keeps main and sub channel state consistent when the radio reports a VFO select change, and
 * maintains RestoreBandItem, a snapshot of the sub channel's band data. ChangeVS decides which VFO
 * the main panel shows. When that flips, it exchanges limits, captions, modes, quick memory and
 * memory channels between channels 0 and 1, then may write the saved snapshot back through CAT.
 * The file also resets capture and popups and builds the docked window layout.
 */
using System;

using System.Windows.Forms;

namespace ZalsaRen {
	/*
	** クラス生成
	*/
	internal partial class frmTopMain : System.Windows.Forms.Form {
		
		/// <summary>
		/// Calls to this method are left out of builds where DEBUG is not defined.
		/// </summary>
		[System.Diagnostics.Conditional("DEBUG")]
		private void DumpBandItem() {
			if (RestoreBandItem != null) {
				System.Console.WriteLine(@"#######RestoreBandItem");
				System.Console.WriteLine(RestoreBandItem.FormatString());
			}
		}
		private void ChangeVS(CatDataVfoSel cat_vfo) {
			Console.WriteLine("########VS");
			// The pre-change sub state prefers the RestoreBandItem snapshot and falls back to
			// vfoBandData[1]. It stays null when both are null, and that skips the write-back
			// below.
			BandDataItem beforeSub = null;
			if (RestoreBandItem != null) {
				beforeSub = new BandDataItem(RestoreBandItem);
			} else if (vfoBandData[1] != null) {
				beforeSub = new BandDataItem(vfoBandData[1]);
			}

			// Only these two radio types act on a VFO select; for any other model this method only
			// logs.
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
				_vfoAB.ChangeVfo(cat_vfo.Sub);
				Y6ImageListButton freqUnderlinePanel = (ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.ChTilte_G5_1_VFO_Button;
				Y6ImageListButton freqWindowPanel = (ChWindow_G2_3[0] as ChOpeWindow).ChTilte_G3_1_VFO_BUtton;
				VfoControl _ControlBoxPanelMainVFO = ButtonStore.GetOpeButtons(0).VFO_Button;
				VfoControl _ControlBoxPanelSubVFO = ButtonStore.GetSubOpeButtons().VFO_Button;
				bool swap;
				// swap is true exactly when (Sub == 0) differs from IsTxw. Sub 0 without TXW, or
				// Sub 1 with TXW, puts VFO A on the main panel; the other two combinations put VFO
				// B there.
				if (cat_vfo.Sub == 0) {
					if (!_SplitTxwState.IsTxw) {
						swap = true;
					} else {
						swap = false;
					}
				} else {
					if (!_SplitTxwState.IsTxw) {
						swap = false;
					} else {
						swap = true;
					}
				}
				VfoType _beforeVfoType = _ControlBoxPanelMainVFO.vfoType;
				if (swap) {
					_ControlBoxPanelMainVFO.vfoType = VfoType.VfoA;
					_ControlBoxPanelSubVFO.vfoType = VfoType.VfoB;
					freqUnderlinePanel.ImageIndex = 0;
					freqWindowPanel.ImageIndex = 0;
					(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqUnderline.ImageIndex = 0;
					_SubFreqWindow.SubFreqUnderline.ImageIndex = 1;
				} else {
					_ControlBoxPanelMainVFO.vfoType = VfoType.VfoB;
					_ControlBoxPanelSubVFO.vfoType = VfoType.VfoA;
					freqUnderlinePanel.ImageIndex = 1;
					freqWindowPanel.ImageIndex = 1;
					(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqUnderline.ImageIndex = 1;
					_SubFreqWindow.SubFreqUnderline.ImageIndex = 0;
				}

				// Channel contents are exchanged only when the main panel's VFO type really
				// changed, so a repeated report of the same selection does not swap them back.
				if (_beforeVfoType != _ControlBoxPanelMainVFO.vfoType) {
					SwapFreq();
					SwapQmb();
					SwapMemch();
					(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqCaption.Invalidate();
					_SubFreqWindow.SubFreqCaption.Invalidate();
				}

				_ControlBoxPanelMainVFO.Invalidate();
				_ControlBoxPanelSubVFO.Invalidate();

				freqUnderlinePanel.Invalidate();
				freqWindowPanel.Invalidate();
				(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqUnderline.Invalidate();
				_SubFreqWindow.SubFreqUnderline.Invalidate();

				// Frequencies are re-read from the radio because SwapFreq moves limits and
				// captions but not the frequency values.
				_catWriteParam.Request(_CatFreqAB);//重要：サブCH操作のあと再取得
				ResetCapturePopup();


				// The write-back needs all of the following: this change did not come from
				// ChangeTxw, the VFO type flipped, and main is not in MT mode. It then runs only
				// if main is not in Vfo mode or the previous call set needSwap. mode[0] here
				// already holds the value exchanged by SwapQmb, and the snapshot goes out for
				// channel 0 with theFreq[1]'s value as its frequency.
				if (beforeSub != null) {
					if (!_is_txw_action) {
						if (_beforeVfoType != _ControlBoxPanelMainVFO.vfoType) {
							if (mode[0] != OperationMode.MT) {//メインメモリーでないとき
								if (mode[0] != OperationMode.Vfo || needSwap) {
									beforeSub.FREQ = theFreq[1].DataValue;
									beforeSub.SetAllCat(0, _catWriteParam, false, true, _vfoAB, true);
								}
							}
						}
					}

				}
				// The TXW marker is consumed here. needSwap records, for the next call, whether
				// the sub channel ended up in a mode other than Vfo.
				_is_txw_action = false;
				needSwap = (mode[1] != OperationMode.Vfo);
			}
		}
		/// <summary>
		/// Exchanges limits, backup limits, tag mode and tag text between the two channels, using
		/// one temporary per pair; the frequency values stay where they are.
		/// </summary>
		private void SwapFreq() {
			{
				int _Min = theFreq[0].Min;
				theFreq[0].Min = theFreq[1].Min;
				theFreq[1].Min = _Min;
				_Min = theFreq[0].Max;
				theFreq[0].Max = theFreq[1].Max;
				theFreq[1].Max = _Min;

				_Min = theFreq[0].MinBak;
				theFreq[0].MinBak = theFreq[1].MinBak;
				theFreq[1].MinBak = _Min;
				_Min = theFreq[0].MaxBak;
				theFreq[0].MaxBak = theFreq[1].MaxBak;
				theFreq[1].MaxBak = _Min;
			}

			{
				bool _IsTagMode = (ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqCaption.IsTagMode;
				(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqCaption.IsTagMode = _SubFreqWindow.SubFreqCaption.IsTagMode;
				_SubFreqWindow.SubFreqCaption.IsTagMode = _IsTagMode;
			}
			{
				string _IsTagMode = (ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqCaption.TagText;
				(ChWindow_G2_3[0] as ChOpeWindow).ChOpeWindow_G1.FreqCaption.TagText = _SubFreqWindow.SubFreqCaption.TagText;
				_SubFreqWindow.SubFreqCaption.TagText = _IsTagMode;
			}
		}
		/// <summary>
		/// Mode and index are exchanged on the VFO buttons first and then copied into mode[]. As a
		/// result, mode[1] already holds the new sub mode when deciding whether to snapshot the
		/// selected quick memory.
		/// </summary>
		private void SwapQmb() {
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {//FTDX10やFT710はQMB,MCH, MT,PMSの切る替えを行う
				VfoControl _ControlBoxPanelMainVFO = ButtonStore.GetOpeButtons(0).VFO_Button;
				VfoControl _ControlBoxPanelSubVFO = ButtonStore.GetSubOpeButtons().VFO_Button;
				int _Index = _ControlBoxPanelMainVFO.OpeIndex;
				OperationMode _mode = _ControlBoxPanelMainVFO.OpeMode;
				_ControlBoxPanelMainVFO.OpeIndex = _ControlBoxPanelSubVFO.OpeIndex;
				_ControlBoxPanelMainVFO.OpeMode = _ControlBoxPanelSubVFO.OpeMode;
				mode[0] = _ControlBoxPanelMainVFO.OpeMode;
				_ControlBoxPanelSubVFO.OpeIndex = _Index;
				_ControlBoxPanelSubVFO.OpeMode = _mode;
				mode[1] = _ControlBoxPanelSubVFO.OpeMode;
				BandDataItem _vfo = vfoBandData[0];
				vfoBandData[0] = vfoBandData[1];
				vfoBandData[1] = _vfo;
				_Index = qmbStatus[0].QmbIndex;
				qmbStatus[0].QmbIndex = qmbStatus[1].QmbIndex;
				qmbStatus[1].QmbIndex = _Index;
				QmbDataItem _qmb = qmbStatus[0].selectedQmbDataItem;
				qmbStatus[0].selectedQmbDataItem = qmbStatus[1].selectedQmbDataItem;
				qmbStatus[1].selectedQmbDataItem = _qmb;
				if (mode[1] == OperationMode.Qmb) {
					SetRestoreBandItem(1, qmbStatus[1].selectedQmbDataItem.BandData);
				}
			}
		}
		/// <summary>
		/// lastMChItem.Swap must run before SetFunctionMemoryChannel(0) and before lastMChItem[1]
		/// is read, so both use the exchanged channels. For sub modes MCh, MChTag, MT and Pms, the
		/// sub channel's parameters and group are looked up and stored as the snapshot.
		/// </summary>
		private void SwapMemch() {
			lastMChItem.Swap();
			SetFunctionMemoryChannel(0);
			if (mode[1] == OperationMode.MCh || mode[1] == OperationMode.MChTag) {
				uint Group = 0;
				ChParam chParam = _MemCatData.m_MemUserData.GetChParam(lastMChItem[1], out Group);
				SetRestoreBandItem(1, chParam, (int)Group);
			} else if (mode[1] == OperationMode.MT) {
				uint Group = 0;
				ChParam chParam = _MemCatData.m_MemUserData.GetChParam(lastMChItem[1], out Group);
				SetRestoreBandItem(1, chParam, (int)Group);
			} else if (mode[1] == OperationMode.Pms) {
				uint Group = 0;
				ChParam chParam = _MemCatData.m_MemUserData.GetChParam(lastMChItem[1], out Group);
				SetRestoreBandItem(1, chParam, (int)Group);
			}
		}
		/// <summary>
		/// Both overloads act only for channel 1 on the two radio types and replace RestoreBandItem
		/// with a new BandDataItem. The int received here is the memory group passed by SwapMemch.
		/// </summary>
		private void SetRestoreBandItem(int ch, ChParam chParam, int freq) {
			if (ch == 1) {
				if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
					System.Console.WriteLine(@"--------SetRestoreBandItem chParam");
					RestoreBandItem = new BandDataItem(chParam, freq);
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		private void SetRestoreBandItem(int ch, BandDataItem bandDataItem) {
			if (ch == 1) {
				if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
					System.Console.WriteLine(@"--------SetRestoreBandItem bandDataItem");
					RestoreBandItem = new BandDataItem(bandDataItem);
					System.Console.WriteLine(RestoreBandItem.FormatString());
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}

		/// <summary>
		/// These Change methods only patch an existing channel 1 snapshot from the live state in
		/// theFreq and chParam. While RestoreBandItem is null they do nothing, so
		/// SetRestoreBandItem has to create it first.
		/// </summary>
		private void SetRestoreBandItemChangeFreq(int ch) {
			if (ch == 1) {
				if (RestoreBandItem != null) {
					System.Console.WriteLine(@"--------SetRestoreBandItemChangeFreq");
					RestoreBandItem.FREQ = theFreq[ch].DataValue;
					RestoreBandItem.CLAR_RX = (clsBandDataEnum.ENUM_ON_OFF)chParam[ch].rx_clar;
					RestoreBandItem.CLAR_TX = (clsBandDataEnum.ENUM_ON_OFF)chParam[ch].tx_clar;
					RestoreBandItem.CLAR_OFFSET = chParam[ch].offset_clar;
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		private void SetRestoreBandItemChangeMode(int ch) {
			if (ch == 1) {
				if (RestoreBandItem != null) {
					System.Console.WriteLine(@"--------SetRestoreBandItemChangeMode");
					RestoreBandItem.WAVE = chParam[ch].select_mode;
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		private void SetRestoreBandItemChangeRptShift(int ch) {
			if (ch == 1) {
				if (RestoreBandItem != null) {
					System.Console.WriteLine(@"--------SetRestoreBandItemChangeRptShift");
					RestoreBandItem.RPT = chParam[ch].rpt;
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		private void SetRestoreBandItemChangeToneFreq(int ch) {
			if (ch == 1) {
				if (RestoreBandItem != null) {
					System.Console.WriteLine(@"--------SetRestoreBandItemChangeToneFreq");
					RestoreBandItem.TONE = chParam[ch].tone;
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		private void SetRestoreBandItemChangeCTCSS(int ch) {
			if (ch == 1) {
				if (RestoreBandItem != null) {
					System.Console.WriteLine(@"--------SetRestoreBandItemChangeCTCSS");
					RestoreBandItem.TSQ_ENC = chParam[ch].tsq_enc;
					System.Console.WriteLine(RestoreBandItem.FormatString());
				}
			}
		}
		/// <summary>
		/// Returns the selection to VFO 0 and sets IsVfoAB on both VFO buttons only for the two
		/// radio types, clearing it for any other model.
		/// </summary>
		private void ResetVS() {
			_vfoAB.ChangeVfo(0);
			VfoControl _ControlBoxPanelMainVFO = ButtonStore.GetOpeButtons(0).VFO_Button;
			VfoControl _ControlBoxPanelSubVFO = ButtonStore.GetSubOpeButtons().VFO_Button;
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
				_ControlBoxPanelMainVFO.IsVfoAB = true;
				_ControlBoxPanelSubVFO.IsVfoAB = true;
			} else {
				_ControlBoxPanelMainVFO.IsVfoAB = false;
				_ControlBoxPanelSubVFO.IsVfoAB = false;
			}
			_ControlBoxPanelMainVFO.Invalidate();
			_ControlBoxPanelSubVFO.Invalidate();
		}

		private void ResetCapturePopup() {
			// Taking and then releasing capture on the form makes whichever control held the mouse
			// lose capture. That raises its capture-changed handling, such as the VFO buttons
			// stopping their timers.
			this.Capture = true;//強制
			this.Capture = false;//強制解除
			System.Console.WriteLine(@"MouseCapture Released!");
			if (Global.ActivePopup != null) {
				if (Global.ActivePopup.Parent != null) {
					// Popups are closed by detaching them from their parent, and ParentChanged
					// handlers such as the tune popup's react to that.
					Global.ActivePopup.Parent = null;
					System.Console.WriteLine(@"Popup Closed!");
				}
			}
			if (Global.MicGainPopup != null) {
				if (Global.MicGainPopup.Parent != null) {
					Global.MicGainPopup.Parent = null;
					System.Console.WriteLine(@"MicGainPopup Closed!");
				}
			}
			if (Global.ActiveDropdown != null) {
				Global.ActiveDropdown.Hide();
			}
		}

		/// <summary>
		/// WinForms docks controls starting from the last one in the Controls collection, so the
		/// add order decides which panel claims its edge before the Fill panels take the remaining
		/// space.
		/// </summary>
		private void setup_WindowLayout() {
			cre_H1_Splitter();
			UpSideWindow = new KamePanelNoDraw("UpSideWindow") { BackColor = ColorStore.AreaGray64, Visible = false };
			DownSideWindow = new KamePanelNoDraw("DownSideWindow") { BackColor = ColorStore.AreaGray64, Visible = false };
			UpSideWindow.Dock = DockStyle.Top;
			DownSideWindow.Dock = DockStyle.Fill;	//メインは隙間なくする
			AppBody_G2.Controls.Add(H1_Splitter);
			AppBody_G2.Controls.Add(DownSideWindow);
			AppBody_G2.Controls.Add(H1b_Splitter);
			AppBody_G2.Controls.Add(UpSideWindow);

			cre_V1_Splitter();
			cre_V1_H_Splitter();
			LeftSideWindow = new KamePanelNoDraw("LeftSideWindow") { BackColor = ColorStore.AreaGray64, Visible = false };
			RightSideWindow = new KamePanelNoDraw("RightSideWindow") { BackColor = ColorStore.AreaGray64, Visible = false };
			LeftSideWindow.Dock = DockStyle.Left;
			RightSideWindow.Dock = DockStyle.Fill;	//メインは隙間なくする
			AppBody_G2.Controls.Add(V1_Splitter);
			AppBody_G2.Controls.Add(V1_H_Splitter);
			AppBody_G2.Controls.Add(V1b_H_Splitter);
			AppBody_G2.Controls.Add(RightSideWindow);
			AppBody_G2.Controls.Add(V1b_Splitter);
			AppBody_G2.Controls.Add(LeftSideWindow);

			_LayoutPrimaryCh = 0;

			(ChWindow_G2_3[0] as ChOpeWindow).ChHeader1_G3_1.ClientSizeChanged += delegate(object so, EventArgs ea) {
				ChHeader_ClientSizeChanged(0, so, ea);
			};
			(ChWindow_G2_3[1] as ChSubWindow).ChHeader1_G3_1.ClientSizeChanged += delegate(object so, EventArgs ea) {
				ChHeader_ClientSizeChanged(1, so, ea);
			};
			LayoutSelected(2);
		}

		/// <summary>
		/// Unless mono or single layout is active, both channels switch to menu layout 1 when
		/// either header is narrower than 720; a main width of 800 and a sub width of 700 give
		/// layout 1 for both. Otherwise both channels use layout 0. Only the scope footer of the
		/// channel that raised the event is updated.
		/// </summary>
		private void ChHeader_ClientSizeChanged(int ch, object sender, EventArgs e) {
			if (!_MonoLayout && !_SingleLayout) {
				if ((ChWindow_G2_3[0] as ChOpeWindow).ChHeader1_G3_1.Width < 720 || 
					(ChWindow_G2_3[1] as ChSubWindow).ChHeader1_G3_1.Width < 720) {	//2段レイアウト
					(ChWindow_G2_3[0] as ChOpeWindow).SetMenulayout(1, (ChWindow_G2_3[0] as ChOpeWindow).ChHeader1_G3_1.Width);
					(ChWindow_G2_3[1] as ChSubWindow).SetMenulayout(1, (ChWindow_G2_3[1] as ChSubWindow).ChHeader1_G3_1.Width);
				} else {
					(ChWindow_G2_3[0] as ChOpeWindow).SetMenulayout(0, (ChWindow_G2_3[0] as ChOpeWindow).ChHeader1_G3_1.Width);
					(ChWindow_G2_3[1] as ChSubWindow).SetMenulayout(0, (ChWindow_G2_3[1] as ChSubWindow).ChHeader1_G3_1.Width);
				}
			} else {
				(ChWindow_G2_3[0] as ChOpeWindow).SetMenulayout(0, (ChWindow_G2_3[0] as ChOpeWindow).ChHeader1_G3_1.Width);
				(ChWindow_G2_3[1] as ChSubWindow).SetMenulayout(0, (ChWindow_G2_3[1] as ChSubWindow).ChHeader1_G3_1.Width);
			}
			(ChWindow_G2_3[ch] as IShowChWindow).ChScope_G4_1.ScopeFooter.NarrowSized = (ChWindow_G2_3[ch] as IShowChWindow).ChHeader1_G3_1.Width < SCOPE_FOOTER_NARROW_WIDTH;
		}
	}
}
