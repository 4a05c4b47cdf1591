/*
 * Connects each channel's filter buttons and filter-shape drag area to CAT write requests, and
 * applies parsed CatData values back onto the per-channel state and the display. setup_filter
 * attaches the handlers for one channel. Button clicks, long presses and drags only queue requests
 * on _catWriteParam and call ResetQmbSelectMode. The Change* methods receive parsed CatData
 * objects and update chParam, the button ON/ACT flags and the shape area, then redraw.
 * ChangeModeForFilter enables or disables buttons for the mode and queues a read-back of every
 * filter value for that channel.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ZalsaRen
{
	internal partial class frmTopMain : Form
	{
		/// <summary>
		/// Builds one channel's filter controls: it takes the channel's button set from
		/// ButtonStore, builds the popups, resets the shape area, then attaches handlers. Every
		/// handler captures ch, so one body serves each channel. Toggle buttons such as NB, DNR and
		/// DNF never set ON here; ON is set only in the Change* methods further down.
		/// </summary>
		private void setup_filter(int ch)
		{
			FilterButtons[ch] = ButtonStore.GetFilterButtons(ch);

			setup_NbPopup(ch);
			setup_dnrPopup(ch);
			setup_NotchPopup(ch);
			setup_ContPopup(ch);
			setup_ApfPopup(ch);
			setup_filterDspPopup(ch);

			setup_filterViewPopup(ch);

			// The shape area starts with shift 0 and stays there until ChangeSHIFT supplies a
			// value.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_SHIFT(0);
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();

			FilterButtons[ch].SHIFT_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;
				shiftSelect(ch);
			};

			// After the press has been held for the 500 Interval, PressTimerTickEvent runs.
			// ClickMaskAfterLongPress is false for SHIFT and WIDTH but true for NOTCH, CONT and
			// APF.
			FilterButtons[ch].SHIFT_Button.Interval = 500;
			FilterButtons[ch].SHIFT_Button.LongPressEnable = true;
			FilterButtons[ch].SHIFT_Button.ClickMaskAfterLongPress = false;
			FilterButtons[ch].SHIFT_Button.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				Y6ActButton btn = so as Y6ActButton;

				// StopTimer runs before the DIS check, so the timer is stopped even when the
				// button is disabled and nothing is written.
				btn.StopTimer();
				if (btn.DIS) return;

				// A long press writes shift 0 for this channel, leaves QMB select mode and
				// confirms with the notify beep.
				this._catWriteParam.Request(CatDataShift.CreateVal(ch, 0));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Notify);
			};

			// A drag in the shape area writes the dragged shift value unchanged. No callout popup
			// is shown for shift, unlike notch, contour and APF drags.
			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.MoveShiftEvent = delegate(int val)
			{
				this._catWriteParam.Request(CatDataShift.CreateVal(ch, val));
				ResetQmbSelectMode(ch);
			};


			// WIDTH works like SHIFT: a left click calls widthSelect, a long press writes width 0,
			// and a drag writes the dragged value.
			FilterButtons[ch].WIDTH_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;
				widthSelect(ch);
			};

			FilterButtons[ch].WIDTH_Button.Interval = 500;
			FilterButtons[ch].WIDTH_Button.LongPressEnable = true;
			FilterButtons[ch].WIDTH_Button.ClickMaskAfterLongPress = false;
			FilterButtons[ch].WIDTH_Button.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				Y6ActButton btn = so as Y6ActButton;

				btn.StopTimer();
				if (btn.DIS) return;

				this._catWriteParam.Request(CatDataWidth.CreateVal(ch, 0));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Notify);
			};

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.MoveWidthEvent = delegate(int val)
			{
				this._catWriteParam.Request(CatDataWidth.CreateVal(ch, val));
				ResetQmbSelectMode(ch);
			};

			// NOTCH, CONT and APF attach their drag handlers with += rather than =, so these
			// handlers are added to any already attached instead of replacing them.
			FilterButtons[ch].NOTCH_Button.Interval = 500;
			FilterButtons[ch].NOTCH_Button.LongPressEnable = true;
			FilterButtons[ch].NOTCH_Button.ClickMaskAfterLongPress = true;
			FilterButtons[ch].NOTCH_Button.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				Y6ActButton btn = so as Y6ActButton;

				btn.StopTimer();
				Console.WriteLine("NOTCH_Button Long");

				if (btn.DIS) return;

				// Two writes are queued in this order: 0, then 1150. 1150 is what MoveNotchEvent
				// below would send for index 150, because it adds 1000 to the index.
				this._catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 0));
				this._catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 1150));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Notify);
			};

			FilterButtons[ch].NOTCH_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;
				notchSelect(ch);
			};

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.MoveNotchEvent += delegate(int val)
			{
				// The dragged index is written with 1000 added (index 25 sends 1025). The popup
				// shows clsNOTCH.IndexToVal of the bare index, right-aligned to five characters by
				// {0,5}, followed by Hz.
				this._catWriteParam.Request(CatDataNOTCH.CreateVal(ch, 1000 + val));
				FilterShapeArea2 shapeArea = this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
				this.ShowFilterViewPopup(ch, shapeArea, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
				this.SetFilterViewPopupText(ch, "f", String.Format("{0,5}", clsNOTCH.IndexToVal(val)) + "Hz");

				ResetQmbSelectMode(ch);
			};

			FilterButtons[ch].CONT_Button.Interval = 500;
			FilterButtons[ch].CONT_Button.LongPressEnable = true;
			FilterButtons[ch].CONT_Button.ClickMaskAfterLongPress = true;
			FilterButtons[ch].CONT_Button.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				Y6ActButton btn = so as Y6ActButton;

				btn.StopTimer();
				Console.WriteLine("CONT_Button Long");

				if (btn.DIS) return;

				// The CONT long press writes 0 to selector 0 and 1500 to selector 1. Selector 1 is
				// the one MoveContEvent uses for the contour position.
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 1, 1500));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Notify);
			};

			FilterButtons[ch].CONT_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;
				contSelect(ch);
			};

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.MoveContEvent += delegate(int val)
			{
				// Unlike the notch drag, the contour index goes to selector 1 with no offset
				// added. The popup converts the index with clsCONT.IndexToVal.
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 1, val));
				FilterShapeArea2 shapeArea = this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
				this.ShowFilterViewPopup(ch, shapeArea, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
				this.SetFilterViewPopupText(ch, "g", String.Format("{0,5}", clsCONT.IndexToVal(val)) + "Hz");

				ResetQmbSelectMode(ch);
			};

			FilterButtons[ch].APF_Button.Interval = 500;
			FilterButtons[ch].APF_Button.LongPressEnable = true;
			FilterButtons[ch].APF_Button.ClickMaskAfterLongPress = true;
			FilterButtons[ch].APF_Button.PressTimerTickEvent = delegate(APaintCtrl so)
			{
				Y6ActButton btn = so as Y6ActButton;

				btn.StopTimer();
				Console.WriteLine("APF_Button Long");

				if (btn.DIS) return;

				// The APF long press writes 0 to selector 2 and 25 to selector 3. Selector 3 is
				// the one MoveApfEvent uses for the APF position.
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 3, 25));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Notify);
			};

			FilterButtons[ch].APF_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6ActButton btn = so as Y6ActButton;
				// A disabled APF button gives the error beep and sends nothing.
				if (btn.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				// oldState is read before BlueButton_StateChange runs, so the branches below
				// depend on the active state the press started from, not on any change that call
				// makes.
				bool oldState = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act;

				ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.BlueButton_StateChange(so);

				// If APF was not active, it becomes active in both the button and the shape area.
				// If the button is not ON yet, 0 goes to selector 0 and 1 goes to selector 2, the
				// selectors the CONT and APF long presses zero.
				if (!oldState)
				{
					btn.ACT = true;
					ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act = btn.ACT;
					if (!btn.ON)
					{
						this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
						this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 1));
						ResetQmbSelectMode(ch);
					}
				}
				else if (btn.ON)
				{
					// If APF was active and ON, this press deactivates it and writes 0 to selector
					// 2.
					btn.ACT = false;
					ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act = btn.ACT;
					this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 0));
					ResetQmbSelectMode(ch);
				}
				else
				{
					// If APF was active but not ON, only the shape area's APF_act is set; btn.ACT
					// stays as BlueButton_StateChange left it. The same selector 0 = 0, selector 2
					// = 1 pair is sent.
					ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act = true;
					this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 0, 0));
					this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 2, 1));
					ResetQmbSelectMode(ch);
				}

				PlaySoundAsync(Beep.Normal);

				// The popup appears only while the button is ACT. The format "+0;-0;0" signs both
				// positive and negative values and prints plain 0 for zero, so a converted value
				// of 50 shows as "  +50Hz".
				if (btn.ACT)
				{
					FilterShapeArea2 shapeArea = this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;

					this.ShowFilterViewPopup(ch, shapeArea, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
					this.SetFilterViewPopupText(ch, "h", String.Format("{0,5:+0;-0;0}", clsAPF.IndexToVal(shapeArea.APF)) + "Hz");
				}
			};

			ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.MoveApfEvent += delegate(int val)
			{
				// The APF drag writes the raw index to selector 3 and shows the converted value
				// with the same signed format as a click.
				this._catWriteParam.Request(CatDataCONT_APF.CreateVal(ch, 3, val));
				FilterShapeArea2 shapeArea = this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
				this.ShowFilterViewPopup(ch, shapeArea, FilterPopup_calloutWindow[ch], filterviewpopup_timer[ch]);
				this.SetFilterViewPopupText(ch, "h", String.Format("{0,5:+0;-0;0}", clsAPF.IndexToVal(val)) + "Hz");

				ResetQmbSelectMode(ch);
			};

			FilterButtons[ch].NB_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6ActButton btn = so as Y6ActButton;
				if (btn.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				// NB sends the opposite of the button's current ON state: ON sends 0 and off sends
				// 1. The echoed value then sets ON through ChangeNB.
				int val = btn.ON ? 0 : 1;
				this._catWriteParam.Request(CatDataNB.CreateVal(ch, val));
				ResetQmbSelectMode(ch);
				PlaySoundAsync(Beep.Normal);
			};

			FilterButtons[ch].DNR_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6ActButton btn = so as Y6ActButton;
				if (btn.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				// DNR toggles the same way as NB, through CatDataDNR and ChangeDNR.
				int val = btn.ON ? 0 : 1;
				this._catWriteParam.Request(CatDataDNR.CreateVal(ch, val));
				ResetQmbSelectMode(ch);

				PlaySoundAsync(Beep.Normal);
			};

			FilterButtons[ch].DNF_Button.MouseDown += delegate(object so, MouseEventArgs ea)
			{
				if (ea.Button != MouseButtons.Left) return;

				Y6ActButton btn = so as Y6ActButton;
				if (btn.DIS)
				{
					PlaySoundAsync(Beep.Error);
					return;
				}

				// DNF toggles the same way as NB, through CatDataDNF and ChangeDNF.
				int val = btn.ON ? 0 : 1;
				this._catWriteParam.Request(CatDataDNF.CreateVal(ch, val));
				ResetQmbSelectMode(ch);

				PlaySoundAsync(Beep.Normal);
			};
		}

		/// <summary>
		/// Stores the mode in the shape area and redraws it. It then sets each button's DIS for the
		/// mode, clears the active state of disabled controls and redraws the buttons. Last, it
		/// asks for every filter value of the channel to be read back.
		/// </summary>
		private void ChangeModeForFilter(int ch, int mode)
		{
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.Mode = mode;
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();

			this.UpdateNarrowBar(ch);

			// Modes 0, 1, 8, 9, 12, 13 and 14 enable every button except APF. Modes 2 and 3 enable
			// all eight. Modes 4 and 5 disable SHIFT, WIDTH and APF. Modes 6, 7, 10 and 11 leave
			// only NB enabled. Any other mode leaves DIS as it was.
			switch (mode)
			{
				case 0: case 1:
					this.FilterButtons[ch].SHIFT_Button.DIS = this.FilterButtons[ch].WIDTH_Button.DIS = this.FilterButtons[ch].NB_Button.DIS = this.FilterButtons[ch].DNR_Button.DIS = this.FilterButtons[ch].DNF_Button.DIS = false;
					this.FilterButtons[ch].NOTCH_Button.DIS = this.FilterButtons[ch].CONT_Button.DIS = false;
					this.FilterButtons[ch].APF_Button.DIS = true;
					break;
				case 2: case 3:
					this.FilterButtons[ch].SHIFT_Button.DIS = this.FilterButtons[ch].WIDTH_Button.DIS = this.FilterButtons[ch].NB_Button.DIS = this.FilterButtons[ch].DNR_Button.DIS = this.FilterButtons[ch].DNF_Button.DIS = false;
					this.FilterButtons[ch].NOTCH_Button.DIS = this.FilterButtons[ch].CONT_Button.DIS = this.FilterButtons[ch].APF_Button.DIS = false;
					break;
				case 8: case 9: case 12: case 13: case 14:
					this.FilterButtons[ch].SHIFT_Button.DIS = this.FilterButtons[ch].WIDTH_Button.DIS = this.FilterButtons[ch].NB_Button.DIS = this.FilterButtons[ch].DNR_Button.DIS = this.FilterButtons[ch].DNF_Button.DIS = false;
					this.FilterButtons[ch].NOTCH_Button.DIS = this.FilterButtons[ch].CONT_Button.DIS = false;
					this.FilterButtons[ch].APF_Button.DIS = true;
					break;
				case 4: case 5:
					this.FilterButtons[ch].SHIFT_Button.DIS = this.FilterButtons[ch].WIDTH_Button.DIS = true;
					this.FilterButtons[ch].NB_Button.DIS = this.FilterButtons[ch].DNR_Button.DIS = this.FilterButtons[ch].DNF_Button.DIS = this.FilterButtons[ch].NOTCH_Button.DIS = this.FilterButtons[ch].CONT_Button.DIS = false;
					this.FilterButtons[ch].APF_Button.DIS = true;
					break;
				case 6: case 7: case 10: case 11:
					this.FilterButtons[ch].SHIFT_Button.DIS = this.FilterButtons[ch].WIDTH_Button.DIS = true;
					this.FilterButtons[ch].NB_Button.DIS = false;
					this.FilterButtons[ch].DNR_Button.DIS = this.FilterButtons[ch].DNF_Button.DIS = this.FilterButtons[ch].NOTCH_Button.DIS = this.FilterButtons[ch].CONT_Button.DIS = this.FilterButtons[ch].APF_Button.DIS = true;
					break;
			}

			// A disabled control loses its active state in both the button and the shape area. For
			// enabled SHIFT and WIDTH, the button's ACT is copied into the shape area. Enabled
			// NOTCH, CONT and APF keep whatever active state they already had.
			if (this.FilterButtons[ch].SHIFT_Button.DIS)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SHIFT_act = this.FilterButtons[ch].SHIFT_Button.ACT = false;
			}
			else
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.SHIFT_act = this.FilterButtons[ch].SHIFT_Button.ACT;
			}

			if (this.FilterButtons[ch].WIDTH_Button.DIS)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.WIDTH_act = this.FilterButtons[ch].WIDTH_Button.ACT = false;
			}
			else
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.WIDTH_act = this.FilterButtons[ch].WIDTH_Button.ACT;
			}

			if (this.FilterButtons[ch].NOTCH_Button.DIS)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act = this.FilterButtons[ch].NOTCH_Button.ACT = false;
			}

			if (this.FilterButtons[ch].CONT_Button.DIS)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act = this.FilterButtons[ch].CONT_Button.ACT = false;
			}

			if (this.FilterButtons[ch].APF_Button.DIS)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act = this.FilterButtons[ch].APF_Button.ACT = false;
			}

			// All eight buttons are redrawn, because DIS and ACT may have changed for any of them.
			this.FilterButtons[ch].SHIFT_Button.DoDraw();
			this.FilterButtons[ch].WIDTH_Button.DoDraw();
			this.FilterButtons[ch].NB_Button.DoDraw();
			this.FilterButtons[ch].DNR_Button.DoDraw();
			this.FilterButtons[ch].DNF_Button.DoDraw();
			this.FilterButtons[ch].NOTCH_Button.DoDraw();
			this.FilterButtons[ch].CONT_Button.DoDraw();
			this.FilterButtons[ch].APF_Button.DoDraw();

			// Each mode change replaces the channel's CatBurst with a new one. It reads RF, shift,
			// width, both notch selectors and all four CONT/APF selectors, and sends them packed
			// through the same _catWriteParam queue that the handlers use.
			this.FilterRefresh[ch] = new CatBurst();
			this.FilterRefresh[ch].CatList = new List<byte[]>()
				{
					 CatDataRF.CreateRead(ch)
					,CatDataShift.CreateRead(ch)
					,CatDataWidth.CreateRead(ch)
					,CatDataNOTCH.CreateRead(ch, 0)
					,CatDataNOTCH.CreateRead(ch, 1)
					,CatDataCONT_APF.CreateRead(ch, 0)
					,CatDataCONT_APF.CreateRead(ch, 1)
					,CatDataCONT_APF.CreateRead(ch, 2)
					,CatDataCONT_APF.CreateRead(ch, 3)
				};
			this.FilterRefresh[ch].CatSendPacked(this._catWriteParam);
		}

		/// <summary>
		/// Passes the value to the shape area's cat_RFIL, then redraws the shape and the narrow bar
		/// for the channel.
		/// </summary>
		private void ChangeRfilForFilter(int ch, int rfil)
		{
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_RFIL(rfil);
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(ch);
		}

		private void ChangeSHIFT(CatDataShift cat_shift)
		{
			// Sub % 2 folds the sub index into channel 0 or 1, so Sub 2 gives channel 0 and Sub 3
			// gives channel 1. The value is stored in chParam before the shape area is redrawn.
			int ch = cat_shift.Sub % 2;
			int value = cat_shift.Shift;

			this.chParam[ch].shift = value;
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_SHIFT(value);
			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();

			this.UpdateNarrowBar(ch);
		}

		private void ChangeWIDTH(CatDataWidth cat_width)
		{
			int ch = cat_width.Sub % 2;
			int value = cat_width.Width;
			this.chParam[ch].width = value;
			// When modelParam.radio is the one RadioType tested here, cat_WIDTH gets that model's
			// default-width flag from chParam. Every other radio gets IsDefaultWidth. Both
			// branches store the raw width first.
			if (this.modelParam.radio == RadioType.FT710)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_WIDTH(value, this.chParam[ch].IsDefaultWidth_FT710);
			}
			else
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_WIDTH(value, this.chParam[ch].IsDefaultWidth);
			}

			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(ch);
		}

		private void ChangeNB(CatDataNB cat_nb)
		{
			int value = cat_nb.On;
			// A negative On value is ignored, leaving both chParam and the button unchanged. Any
			// nonzero value turns the button ON.
			if (value < 0) return;

			int ch = cat_nb.Sub % 2;
			this.chParam[ch].NB = value;
			this.FilterButtons[ch].NB_Button.ON = this.chParam[ch].NB != 0;
		}

		private void ChangeDNR(CatDataDNR cat_dnr)
		{
			int value = cat_dnr.On;
			// A negative On is skipped here as in ChangeNB, and any nonzero value shows the DNR
			// button as ON.
			if (value < 0) return;

			int ch = cat_dnr.Sub % 2;
			this.chParam[ch].DNR = value;
			this.FilterButtons[ch].DNR_Button.ON = this.chParam[ch].DNR != 0;
		}

		private void ChangeDNF(CatDataDNF cat_dnf)
		{
			int value = cat_dnf.On;
			// A negative On is skipped here as in ChangeNB, and any nonzero value shows the DNF
			// button as ON.
			if (value < 0) return;

			int ch = cat_dnf.Sub % 2;
			this.chParam[ch].DNF = value;
			this.FilterButtons[ch].DNF_Button.ON = this.chParam[ch].DNF != 0;
		}


		private void ChangeNOTCH(CatDataNOTCH cat_notch)
		{
			int ch = cat_notch.Sub % 2;

			// IsValue decides whether the packet carries the notch position or its on/off state.
			// The shape area is redrawn in both cases.
			if (cat_notch.IsValue)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_NOTCH(cat_notch.Value);
				this.chParam[ch].notch_val = cat_notch.Value;
			}
			else
			{
				int val = cat_notch.On;
				this.chParam[ch].NOTCH = val;
				this.FilterButtons[ch].NOTCH_Button.ON = (val != 0);
				// Switching off clears ACT in both the button and the shape area. Switching on
				// leaves ACT unchanged. NOTCH_visible follows the on state.
				if (val == 0)
				{
					this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_act = this.FilterButtons[ch].NOTCH_Button.ACT = false;
				}
				this.FilterButtons[ch].NOTCH_Button.Invalidate();
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.NOTCH_visible = (val != 0);
			}

			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
		}

		private void ChangeCONT(CatDataCONT_APF cat_cont)
		{
			int ch = cat_cont.Sub % 2;

			// CONT and APF share CatDataCONT_APF but are handled separately. This method handles
			// contour position or on/off the same way ChangeNOTCH does.
			if (cat_cont.IsValue)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_CONT(cat_cont.Value);
				this.chParam[ch].cont_val = cat_cont.Value;
			}
			else
			{
				int val = cat_cont.On;
				this.chParam[ch].CONT = val;
				Console.WriteLine("CONT={0}", val);
				if (this.chParam[ch].APF == 1 && this.chParam[ch].CONT == 1)
				{
					Console.WriteLine("bp");
				}

				this.FilterButtons[ch].CONT_Button.ON = (val != 0);
				// Off clears CONT's active state in both places. CONT_visible then follows whether
				// the value is nonzero.
				if (val == 0)
				{
					this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_act = this.FilterButtons[ch].CONT_Button.ACT = false;
				}
				this.FilterButtons[ch].CONT_Button.Invalidate();
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.CONT_visible = (val != 0);
			}

			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
		}

		private void ChangeAPF(CatDataCONT_APF cat_apf)
		{
			int ch = cat_apf.Sub % 2;
			
			// APF follows the same pattern: a value packet moves the APF position, and an on/off
			// packet sets ON, visibility and, when off, clears ACT.
			if (cat_apf.IsValue)
			{
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_APF(cat_apf.Value);
				this.chParam[ch].apf_val = cat_apf.Value;
			}
			else
			{
				int val = cat_apf.On;
				this.chParam[ch].APF = val;
				Console.WriteLine("APF={0}", val);
				if (this.chParam[ch].APF == 1 && this.chParam[ch].CONT == 1)
				{
					Console.WriteLine("bp");
				}

				this.FilterButtons[ch].APF_Button.ON = (val != 0);
				if(val == 0)
				{
					this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_act = this.FilterButtons[ch].APF_Button.ACT = false;
				}
				this.FilterButtons[ch].APF_Button.Invalidate();
				this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.APF_visible = (val != 0);
			}

			this.ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
		}

		private void ChangeKP(CatDataKeyPitch cat_kp)
		{
			int val = cat_kp.index_300_1050_10step;
			// Only indexes 0 through 75 are used. The pitch is val * 10 + DEF_CW_PITCH_VAL, so
			// index 20 gives 200 + DEF_CW_PITCH_VAL.
			if (val < 0 || val > 75)
				return;

			// The pitch is applied to channels 0 and 1 alike, and both shapes and narrow bars are
			// redrawn.
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_CW_PITCH(val * 10 + DEF_CW_PITCH_VAL);
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_CW_PITCH(val * 10 + DEF_CW_PITCH_VAL);
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(0);
			this.UpdateNarrowBar(1);
		}

		private void ChangePskTone(CatDataEx_PSK_TONE cat_tone)
		{
			int val;
			// Index 0, 1 or 2 maps to 1000, 1500 or 2000. Any other index returns without changing
			// either channel.
			switch (cat_tone.Tone_index)
			{
				case 0: val = 1000; break;
				case 1: val = 1500; break;
				case 2: val = 2000; break;
				default: return;
			}

			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_PSK_TONE(val);
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_PSK_TONE(val);
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(0);
			this.UpdateNarrowBar(1);
		}

		private void ChangeDataShift(CatDataEx_DATA_SHIFT_SSB cat_datashift)
		{
			int val = cat_datashift.Shift;
			// Values from 0 to 3000 inclusive are passed through unchanged to both channels.
			// Values outside that range are ignored.
			if (val < 0 || val > 3000)
				return;

			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_DATA_SHIFT(val);
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_DATA_SHIFT(val);
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(0);
			this.UpdateNarrowBar(1);
		}

		private void ChangeMarkFreq(CatDataEx_MARK_FREQUENCY cat_markfreq)
		{
			int val;
			// Index 0 maps to 1275 and index 1 maps to 2125. Any other index is ignored, and a
			// valid value goes to both channels.
			switch (cat_markfreq.Freq_index)
			{
				case 0: val = 1275; break;
				case 1: val = 2125; break;
				default: return;
			}

			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_RTTY_MARK(val);
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_RTTY_MARK(val);
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(0);
			this.UpdateNarrowBar(1);
		}

		private void ChangeShiftFreq(CatDataEx_SHIFT_FREQUENCY cat_shiftfreq)
		{
			int val;
			// Indexes 0 to 3 map to 170, 200, 425 and 850. Any other index is ignored, and a valid
			// value goes to both channels.
			switch (cat_shiftfreq.Freq_index)
			{
				case 0: val = 170; break;
				case 1: val = 200; break;
				case 2: val = 425; break;
				case 3: val = 850; break;
				default: return;
			}

			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_RTTY_SHIFT(val);
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.cat_RTTY_SHIFT(val);
			this.ChWindow_G2_3[0].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.ChWindow_G2_3[1].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2.DoDraw();
			this.UpdateNarrowBar(0);
			this.UpdateNarrowBar(1);
		}
	}
}
