/*
 * Builds the main form's per-channel popups: a channel/tuning selector and two numeric keypads for
 * frequency entry. It also drives the CW indicator and the form-wide keyboard shortcuts. Each
 * popup is a callout window that is opened by adding it to the top-level layer's Controls and
 * closed by setting its Parent to null, so Parent checks and ParentChanged handlers serve as its
 * open/closed state. The setup_ methods build one channel's popup and assign the shared Show/Close
 * delegates; those delegates position the popup against an anchor control, focus it and record it
 * in Global.ActivePopup. Keypad entries end in CAT write requests, and keys map to PTT and
 * per-channel functions.
 */
namespace ZalsaRen
{
	using System;
	using System.Drawing;
	using System.IO.Ports;
	using System.Threading;
	using System.Windows.Forms;
	using System.Management;

	internal partial class frmTopMain : Form
	{
		/// <summary>
		/// Creates channel ch's tuning popup and wraps it in a callout; for a popup 300 wide the
		/// offset argument is (300+2)/2-5 = 146. The callout closes on lost focus, Escape, the
		/// close button, or an idle timer. That timer is stopped while the pointer is over the
		/// popup or its children and restarted on leave, so the popup closes METER_TIMER ms after
		/// the pointer leaves it.
		/// </summary>
		private void setup_ChTuningPopup(int ch)
		{
			ChTuningPopup[ch] = new ChTuningPopupWindow("ChTuningPopupWindow", ch);
			ChTuningPopup[ch].MinimumSize = ChTuningPopup[ch].Size;
			ChTuningPopup[ch].calloutWindow = CalloutHelper.GenNewNon(ChTuningPopup[ch], (ChTuningPopup[ch].Width+2)/2-5);
			ChTuningPopup[ch].calloutWindow.LostFocus += (so, ea) =>
			{
				// The Parent check means only a still-open popup reports the lost-focus close; if
				// Escape or the close button already detached it, nothing more happens.
				if (ChTuningPopup[ch].calloutWindow.Parent != null) {
					ChTuningPopup[ch].calloutWindow.Parent = null;
					ChTuningPopupClosedByLostFocus(ch);
				}
			};
			ChTuningPopup[ch].calloutWindow.KeyDown += (so,ea) => {
				if (ea.KeyCode == Keys.Escape) {
					// Escape closes without the lost-focus notification and clears the flag
					// instead, the same as the timer path.
					ChTuningPopup[ch].calloutWindow.Parent = null;
					ClearBandChTuningLostFocusFlag();
				}
			};
			ChTuningPopup[ch].Close_Button.MouseClick += (so,ea) => {
				 ChTuningPopup[ch].calloutWindow.Parent = null;
				};
			var local_Timer = new System.Windows.Forms.Timer();
			local_Timer = new System.Windows.Forms.Timer();
			local_Timer.Interval = METER_TIMER;
			EventHandler enter = (so,ea) => {
				local_Timer.Stop();
			};
			EventHandler leave = (so,ea) => {
				local_Timer.Stop();
				// Only an open popup re-arms the timer, so leaving a closed popup cannot schedule
				// a close.
				if (ChTuningPopup[ch].calloutWindow.Parent != null) local_Timer.Start();
				};
			local_Timer.Tick += (so,ea) => {
				ChTuningPopup[ch].calloutWindow.Parent = null;
				local_Timer.Stop();
				ClearBandChTuningLostFocusFlag();
			};
			// Every close path ends up here, so a pending tick is cancelled however the popup was
			// closed.
			ChTuningPopup[ch].calloutWindow.ParentChanged += (so,ea) => {
				if (ChTuningPopup[ch].calloutWindow.Parent == null) {
					local_Timer.Stop();
				}
			};
			KamePanel.SetMouseEnterLeaveChildlen(ChTuningPopup[ch], enter, leave);
			AddMoveWindowHandler(ch);

			// Shows the popup under button ctrl, with its right edge 4 px inside the right edge of
			// ctrl's parent. Passing the negated layer origin to PointToScreen yields
			// layer-relative coordinates. For example, with the parent at X 200 and width 500, a
			// popup width of 300 and the button bottom at Y 280, the location is (396, 280) before
			// clamping.
			ShowChTuningPopup = (_ch, ctrl) => {
				System.Console.WriteLine("ShowChTuningPopup");
				currentCh = _ch;
				// If the popup is already open, the call only updates currentCh and leaves the
				// popup where it is.
				if (ChTuningPopup[_ch].calloutWindow.Parent == null) {
					local_Timer.Stop();
					ChTuningPopup[_ch].InitialSelectButton();
					KamePanel topLevelLayer = TopLevel_Ground.GetTopLevelLayer();

					Point topLevelLayerLocation = topLevelLayer.PointToScreen(Point.Empty);

					Point offsetButton = ctrl.PointToScreen(new Point(-topLevelLayerLocation.X, -topLevelLayerLocation.Y));
					Size buttonSize = ctrl.Size;
					Control parentControl = ctrl.Parent;
					Point offsetParent = parentControl.PointToScreen(new Point(-topLevelLayerLocation.X, -topLevelLayerLocation.Y));
					Size parentSize = parentControl.Size;

					topLevelLayer.Controls.Add(ChTuningPopup[_ch].calloutWindow);
					ChTuningPopup[_ch].calloutWindow.BringToFront();
					Global.ActivePopup = ChTuningPopup[_ch].calloutWindow;
					ChTuningPopup[_ch].calloutWindow.Location = new Point(offsetParent.X + parentSize.Width - ChTuningPopup[_ch].calloutWindow.Width - 4, offsetButton.Y + buttonSize.Height);
					AdjustChTuningPopupWindowPosition(_ch);
					ChTuningPopup[_ch].calloutWindow.Focus();
				}
			};

			// Variant for a scope click: point is in ctrl's client coordinates, and the popup is
			// centred horizontally on it with its top at the click. The drag flag is reset first
			// so that a stale drag cannot move the new popup.
			ShowChTuningPopupForScope = (_ch, ctrl, point) => {
				System.Console.WriteLine("ShowChTuningPopup");
				currentCh = _ch;
				_ChTuningPopup_isDrugging = false;
				if (ChTuningPopup[_ch].calloutWindow.Parent == null) {
					local_Timer.Stop();
					ChTuningPopup[_ch].InitialSelectButton();
					KamePanel topLevelLayer = TopLevel_Ground.GetTopLevelLayer();

					Point topLevelLayerLocation = topLevelLayer.PointToScreen(Point.Empty);

					Point offsetMouse = ctrl.PointToScreen(new Point(point.X - topLevelLayerLocation.X, point.Y - topLevelLayerLocation.Y));

					topLevelLayer.Controls.Add(ChTuningPopup[_ch].calloutWindow);
					ChTuningPopup[_ch].calloutWindow.BringToFront();
					Global.ActivePopup = ChTuningPopup[_ch].calloutWindow;
					ChTuningPopup[_ch].calloutWindow.Location = new Point(offsetMouse.X-ChTuningPopup[_ch].calloutWindow.Width/2, offsetMouse.Y);
					AdjustChTuningPopupWindowPosition(_ch);
					ChTuningPopup[_ch].calloutWindow.Focus();
				}
			};

			CloseChTuningPopup = (_ch) => {
				if (ChTuningPopup[_ch].calloutWindow.Parent != null) {
					ChTuningPopup[_ch].calloutWindow.Parent = null;
				}
			};

			// The popup can be dragged by pressing on its body, the separator or either title;
			// AddMoveWindowHandler wires the matching move and capture handlers.
			ChTuningPopup[ch].MouseDown += ChTuningPopupMouseDown;
			ChTuningPopup[ch].Separator.MouseDown += ChTuningPopupMouseDown;
			ChTuningPopup[ch].ChSetUpTitle.MouseDown += ChTuningPopupMouseDown;
			ChTuningPopup[ch].TuningSetUpTitle.MouseDown += ChTuningPopupMouseDown;
			setup_ChTuningPopupEvent(ch);
		}

		/// <summary>
		/// Selector buttons act on a left-button press rather than a click. Each press beeps and
		/// forwards the pressed button as sender to the popup's ClickCh or ClickTunning.
		/// </summary>
		private void setup_ChTuningPopupEvent(int ch)
		{
			foreach(var x in ChTuningPopup[ch].ChSetUpButton)
			{
				x.MouseDown += (object so, MouseEventArgs ea) => {
					if(ea.Button!=MouseButtons.Left) return;
					PlaySoundAsync(Beep.Normal);
					ChTuningPopup[ch].ClickCh(so, ea);
				};
			}

			foreach(var x in ChTuningPopup[ch].TuningSetUpButton)
			{
				x.MouseDown += (object so, MouseEventArgs ea) => {
					if(ea.Button!=MouseButtons.Left) return;
					PlaySoundAsync(Beep.Normal);
					ChTuningPopup[ch].ClickTunning(so, ea);
				};
			}
		}

		void ChTuningPopupMouseCaptureChanged(object so, EventArgs ea)
		{
			// Any loss of capture, including the normal release of the mouse button, ends the
			// drag.
			_ChTuningPopup_isDrugging = false;
		}

		/// <summary>
		/// ea.Location is relative to the control that captured the mouse, and that control moves
		/// with the window, so the offset from the press point is the step to move. Pressed at
		/// (10,5) and now at (14,3), the window moves by (4,-2). The popup moved is the one for
		/// currentCh.
		/// </summary>
		void ChTuningPopupMouseMove(object so, MouseEventArgs ea)
		{
			if (_ChTuningPopup_isDrugging) {
				Point movedPoint = ea.Location;
				movedPoint.X -= _ChTuningPopup_startMouseOffset.X;
				movedPoint.Y -= _ChTuningPopup_startMouseOffset.Y;

				Point newPoint = ChTuningPopup[currentCh].calloutWindow.Location;
				newPoint.Offset(movedPoint);

				ChTuningPopup[currentCh].calloutWindow.Location = newPoint;
			}
		}

		void ChTuningPopupMouseDown(object so, MouseEventArgs ea)
		{
			if (ea.Button != MouseButtons.Left) return;
			_ChTuningPopup_startMouseOffset = ea.Location;
			((Control)so).Capture = true;
			_ChTuningPopup_isDrugging = true;
		}

		private void AddMoveWindowHandler(int ch)
		{
			ChTuningPopup[ch].MouseCaptureChanged += ChTuningPopupMouseCaptureChanged;
			ChTuningPopup[ch].MouseMove += ChTuningPopupMouseMove;

			ChTuningPopup[ch].Separator.MouseCaptureChanged += ChTuningPopupMouseCaptureChanged;
			ChTuningPopup[ch].Separator.MouseMove += ChTuningPopupMouseMove;
			
			ChTuningPopup[ch].ChSetUpTitle.MouseCaptureChanged += ChTuningPopupMouseCaptureChanged;
			ChTuningPopup[ch].ChSetUpTitle.MouseMove += ChTuningPopupMouseMove;

			ChTuningPopup[ch].TuningSetUpTitle.MouseCaptureChanged += ChTuningPopupMouseCaptureChanged;
			ChTuningPopup[ch].TuningSetUpTitle.MouseMove += ChTuningPopupMouseMove;
		}

		/// <summary>
		/// Clamps the popup to the top-level layer while letting at least 23 px stay visible when
		/// it cannot fit. Steps run in order: left to 0, bottom up, right edge left. When the popup
		/// is wider than the layer, that last step can push X negative, and the 23 px rule then
		/// limits it. With a layer width of 800 and a popup width of 300, X 650 becomes 500. Top is
		/// clamped after bottom, so a popup taller than the layer ends with its top at 0.
		/// </summary>
		private void AdjustChTuningPopupWindowPosition(int ch)
		{
			int nondisplayPixels = 23;

			int posX = ChTuningPopup[ch].calloutWindow.Location.X;
			int posY = ChTuningPopup[ch].calloutWindow.Location.Y;
			KamePanel topLevelLayer = TopLevel_Ground.GetTopLevelLayer();
			int endX = topLevelLayer.Location.X + topLevelLayer.Width;
			int endY = topLevelLayer.Location.Y + topLevelLayer.Height;

			if (posX < 0) posX = 0;
			if (posY + ChTuningPopup[ch].calloutWindow.Size.Height > endY) posY = endY - ChTuningPopup[ch].calloutWindow.Size.Height;
			if (posX + ChTuningPopup[ch].calloutWindow.Size.Width > endX) posX = endX - ChTuningPopup[ch].calloutWindow.Size.Width;
			if (posX + ChTuningPopup[ch].calloutWindow.Size.Width - nondisplayPixels < 0) posX = -ChTuningPopup[ch].calloutWindow.Size.Width+nondisplayPixels;
			if (posY < 0) posY = 0;
			if (posY+nondisplayPixels > endY) posY = endY - nondisplayPixels;

			ChTuningPopup[ch].calloutWindow.Location = new Point(posX, posY);
		}

		/// <summary>
		/// Channel ch's indicator starts with its primary part hidden and its secondary part shown;
		/// CwIndicator_Update later toggles only the primary part.
		/// </summary>
		private void setup_CwIndicator(int ch)
		{
			CwIndicatorControl[ch] = ButtonStore.GetCwIndicator(ch).CwIndicatorControl;
			CwIndicatorControl[ch].PrimVisible = false;
			CwIndicatorControl[ch].SecondVisible = true;
		}

		/// <summary>
		/// Takes the main and sub CW detect values from one special-meter CAT record and applies
		/// them to channels 0 and 1.
		/// </summary>
		private void ChangeCwIndicator(CatDataSpecialMeter cat_spm)
		{
			CwIndicator_Update(0, cat_spm.CW_DET_MAN);
			CwIndicator_Update(1, cat_spm.CW_DET_SUB);
		}

		private void CwIndicator_Update(int ch, int index)
		{
			// The marker is shown only while the channel's select_mode is 2 or 3; in any other
			// mode the primary part is hidden. PrimVisible is written only when it changes.
			if (chParam[ch].select_mode == 2 || chParam[ch].select_mode == 3)
			{
				CwIndicatorControl[ch].DotMarker(index);
				CwIndicatorControl[ch].Invalidate();
				if (!CwIndicatorControl[ch].PrimVisible) CwIndicatorControl[ch].PrimVisible = true;
			}
			else {
				if (CwIndicatorControl[ch].PrimVisible) CwIndicatorControl[ch].PrimVisible = false;
			}
		}

		/// <summary>
		/// Builds the fixed-start frequency keypad for channel ch with an upward callout arrow.
		/// Keys other than Escape go to the keypad panel. Every detach re-enables focus on the
		/// SPLIT button and closes the keyboard-type sub-popup.
		/// </summary>
		private void setup_FixStartFreqNumericKeyBoardPopup(int ch)
		{
			FixStartFreqNumericKeyBoardPopup[ch] = new FixStartFreqInputPopupWindow("FixStartFreqInputPopupWindow",ch);
			FixStartFreqNumericKeyBoardPopup[ch].MinimumSize = FixStartFreqNumericKeyBoardPopup[ch].Size;
			FixStartFreqNumericKeyBoardPopup[ch].calloutWindow = CalloutHelper.GenNew (FixStartFreqNumericKeyBoardPopup[ch], (FixStartFreqNumericKeyBoardPopup[ch].Width+2)/2-5, ArrowDirection.Up);
			FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.ParentChanged += (so, ea) => {
				if (FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent == null){
					AppToolButtons.SPLIT_Button.AllowFocus = true;
				}
			};
			FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.LostFocus += (so, ea) => {
				FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
			};
			FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.KeyDown += (so, ea) => {
				if (ea.KeyCode == Keys.Escape) {
					// Escape first tries CloseKeyboardTypePopup; only when that returns false is
					// the keypad window itself closed.
					if (!FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.CloseKeyboardTypePopup()) {
						FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
						return;
					}
				} else {
					FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.MyKeyDown(ea);
				}
			};
			// MouseDown closes the sub-popup before MouseClick, which follows it, detaches the
			// window.
			FixStartFreqNumericKeyBoardPopup[ch].Close_Button.MouseDown += (so,ea) => {
				FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.CloseKeyboardTypePopup();
			};
			FixStartFreqNumericKeyBoardPopup[ch].Close_Button.MouseClick += (so,ea) => {
				 FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
				};
			FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.EscKeyEvent += () => {
				FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
			};
			
			FixStartFreqNumericKeyBoardPopup[ch].calloutWindow.ParentChanged += (so, ea) => {
				FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.CloseKeyboardTypePopup();
			};

			// Opened by a long press on a Y6Button. The button's timer is stopped, the keypad is
			// reset and centred under the button, and the button's AllowFocus is turned off. A
			// button at layer X 100 and width 60, with a popup width of 200, gives X = 100+30-100
			// = 30.
			ShowFixStartFreqNumericKeyBoardPopupLongPress = (ctrl,_ch) => {
				System.Console.WriteLine("ShowFixStartFreqNumericKeyBoardPopupLongPress");
				Y6Button y6btn = ctrl as Y6Button;
				y6btn.StopTimer();
				if (FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow.Parent == null) {
					FixStartFreqNumericKeyBoardPopup[_ch].NumericKeyBoardPanel.set_NumericPattern();
					FixStartFreqNumericKeyBoardPopup[_ch].clear_Value();
					KamePanel topLevelLayer = TopLevel_Ground.GetTopLevelLayer();

					Point topLevelLayerLocation = topLevelLayer.PointToScreen(Point.Empty);

					Point offsetButton = y6btn.PointToScreen(new Point(-topLevelLayerLocation.X, -topLevelLayerLocation.Y));
					Size buttonSize = y6btn.Size;
					topLevelLayer.Controls.Add(FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow);
					FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow.BringToFront();
					Global.ActivePopup = FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow;
					FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow.Location = new Point(offsetButton.X + buttonSize.Width / 2 - FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow.Width / 2, offsetButton.Y + buttonSize.Height);
					FixStartFreqNumericKeyBoardPopup[_ch].calloutWindow.Focus();
					y6btn.AllowFocus = false;
				}
			};
			setup_FixStartFreqNumericKeyBoardPopupEvent(ch);

		}

		private void setup_FixStartFreqNumericKeyBoardPopupEvent(int ch)
		{
			// An entered value goes straight out as a CAT write for channel ch, with no local
			// display update here.
			FixStartFreqNumericKeyBoardPopup[ch].InputFreq = (freq) =>
				{
					System.Console.WriteLine("[Enter] freq={0}", freq);
					_catWriteParam.Request(CatDataFreqData.CreateVal(ch, 2, freq));
				};

			// Routes the panel's numeric, backspace, enter, clear and period keys to the popup's
			// handlers for those keys.
			FixStartFreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.set_Handler(FixStartFreqNumericKeyBoardPopup[ch].FixNumericKeyboardNumericKeyEventHandler, FixStartFreqNumericKeyBoardPopup[ch].FixNumericKeyboardBackSpaceEventHandler, FixStartFreqNumericKeyBoardPopup[ch].FixNumericKeyboardEnterKeyEventHandler, FixStartFreqNumericKeyBoardPopup[ch].FixNumericKeyboardClearKeyEventHandler, FixStartFreqNumericKeyBoardPopup[ch].FixNumericKeyboardPeriodKeyEventHandler);
		}

		/// <summary>
		/// Same pattern as the fixed-start keypad, but with no arrow-direction argument and no
		/// close-button handlers.
		/// </summary>
		private void setup_FreqNumericKeyBoardPopup(int ch)
		{
			FreqNumericKeyBoardPopup[ch] = new FreqInputPopupWindow("FreqInputPopupWindow",ch);
			FreqNumericKeyBoardPopup[ch].MinimumSize = FreqNumericKeyBoardPopup[ch].Size;
			FreqNumericKeyBoardPopup[ch].calloutWindow = CalloutHelper.GenNewNon(FreqNumericKeyBoardPopup[ch], (FreqNumericKeyBoardPopup[ch].Width+2)/2-5);
			FreqNumericKeyBoardPopup[ch].calloutWindow.ParentChanged += (so, ea) => {
				if (FreqNumericKeyBoardPopup[ch].calloutWindow.Parent == null){
					AppToolButtons.SPLIT_Button.AllowFocus = true;
				}
			};
			FreqNumericKeyBoardPopup[ch].calloutWindow.LostFocus += (so, ea) => {
				FreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
			};
			FreqNumericKeyBoardPopup[ch].calloutWindow.KeyDown += (so, ea) => {
				if (ea.KeyCode == Keys.Escape) {
					if (!FreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.CloseKeyboardTypePopup()) {
						FreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
						return;
					}
				} else {
					FreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.MyKeyDown(ea);
				}
			};
			FreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.EscKeyEvent += () => {
				FreqNumericKeyBoardPopup[ch].calloutWindow.Parent = null;
			};
			
			FreqNumericKeyBoardPopup[ch].calloutWindow.ParentChanged += (so, ea) => {
				FreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.CloseKeyboardTypePopup();
			};

			// Right-aligns the keypad with the right edge of ctrl's parent, without the 4 px
			// inset, and places its top at the button's bottom. ctrl.Tag must hold a Control,
			// because the close handler casts it.
			ShowFreqNumericKeyBoardPopup = (ctrl,_ch) => {
				System.Console.WriteLine("ShowFreqNumericKeyBoardPopup");
				if (FreqNumericKeyBoardPopup[_ch].calloutWindow.Parent == null) {
					FreqNumericKeyBoardPopup[_ch].NumericKeyBoardPanel.set_NumericPattern();
					FreqNumericKeyBoardPopup[_ch].clear_Value();
					KamePanel topLevelLayer = TopLevel_Ground.GetTopLevelLayer();

					Point topLevelLayerLocation = topLevelLayer.PointToScreen(Point.Empty);

					Control parentControl = ctrl.Parent;
					Point offsetParent = parentControl.PointToScreen(new Point(-topLevelLayerLocation.X, -topLevelLayerLocation.Y));
					Size parentSize = parentControl.Size;

					Point offsetButton = ctrl.PointToScreen(new Point(-topLevelLayerLocation.X, -topLevelLayerLocation.Y));
					Size buttonSize = ctrl.Size;
					topLevelLayer.Controls.Add(FreqNumericKeyBoardPopup[_ch].calloutWindow);
					FreqNumericKeyBoardPopup[_ch].calloutWindow.BringToFront();
					Global.ActivePopup = FreqNumericKeyBoardPopup[_ch].calloutWindow;
					FreqNumericKeyBoardPopup[_ch].calloutWindow.Location = new Point(offsetParent.X + parentSize.Width - FreqNumericKeyBoardPopup[_ch].calloutWindow.Width, offsetButton.Y + buttonSize.Height);
					FreqNumericKeyBoardPopup[_ch].calloutWindow.Focus();
					// onClosed starts as null so the lambda can refer to itself and unsubscribe;
					// it therefore runs at most once per opening.
					EventHandler onClosed = null;
					onClosed = (so, ea) => {
						if (FreqNumericKeyBoardPopup[_ch].calloutWindow.Parent == null) {
							FreqNumericKeyBoardPopup[_ch].calloutWindow.ParentChanged -= onClosed;
							// On close, the anchor control is shown again and the control kept in
							// its Tag is hidden.
							ctrl.Visible = true;
							Control x = (Control)ctrl.Tag;
							x.Visible = false;
						}
					};
					FreqNumericKeyBoardPopup[_ch].calloutWindow.ParentChanged += onClosed;

				}
			};
			setup_FreqNumericKeyBoardPopupEvent(ch);

		}

		private void setup_FreqNumericKeyBoardPopupEvent(int ch)
		{
			// Order matters: theFreq is updated, shown and used to refresh the sub display before
			// the CAT write, because the write reads theFreq[ch].DataValue. The write goes to the
			// VFO channel that _vfoAB maps ch to.
			FreqNumericKeyBoardPopup[ch].InputFreq = (freq) =>
				{
					System.Console.WriteLine("[Enter] freq={0}", freq);
					TransitionOperationModeByFreqOperation(ch, true);
					theFreq[ch].DataValue = freq;
					ChWindow_G2_3[ch].ChOpeWindow_G1.FreqCaption.FreqText = theFreq[ch].DispString;
					SubFreqRefresh(ch);

					_catWriteParam.Request2(CatDataFreq.CreateVal(_vfoAB.GetVfoOutboundCh(ch), theFreq[ch].DataValue));

				};
			// Shows the text as it is being typed; for channel 1 it is mirrored into the sub
			// frequency window.
			FreqNumericKeyBoardPopup[ch].DrawValue = (value) =>
				{
					System.Console.WriteLine("[Enter] value={0}", value);
					ChWindow_G2_3[ch].ChOpeWindow_G1.FreqInput.FreqText = value;
					if(ch==1) _SubFreqWindow.SubFreqInput.FreqText = value;
				};


			FreqNumericKeyBoardPopup[ch].NumericKeyBoardPanel.set_Handler(FreqNumericKeyBoardPopup[ch].FreqInputKeyboardNumericKeyEventHandler, FreqNumericKeyBoardPopup[ch].FreqInputKeyboardBackSpaceEventHandler, FreqNumericKeyBoardPopup[ch].FreqInputKeyboardEnterKeyEventHandler, FreqNumericKeyBoardPopup[ch].FreqInputKeyboardClearKeyEventHandler, FreqNumericKeyBoardPopup[ch].FreqInputKeyboardPeriodKeyEventHandler);

		}

		private void setup_KeyBoard()
		{
			this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.frmTopMain_KeyDown);
			this.KeyUp += new System.Windows.Forms.KeyEventHandler((so,ea)=>{
				if (ea.KeyCode == Keys.Space) {
					ptt_KeyControl(false);
				}
			});
			// Deactivate also releases PTT, because once the form is inactive it may never see the
			// Space KeyUp and transmit would stay keyed.
			this.Deactivate += new System.EventHandler((so,ea)=>{
				ptt_KeyControl(false);
			});
		}
		/// <summary>
		/// Arrow keys are reported as unprocessed so that base dialog navigation does not consume
		/// them; they stay free for span and gain control.
		/// </summary>
		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = (Keys)(keyData & Keys.KeyCode);

			// 上下左右キー
			if (key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down) {
				return false;
			}

			return base.ProcessDialogKey(keyData);
		}

		private void frmTopMain_KeyDown(object sender, KeyEventArgs e)
		{
			// Only Shift alone selects channel 1. Shift+PageUp steps channel 1 up, but
			// Ctrl+Shift+PageUp acts on channel 0 because Modifiers then no longer equals Shift.
			int ch = (e.Modifiers == Keys.Shift) ? 1 : 0;

			switch (e.KeyCode)
			{

				case Keys.Space:
					// Held Space repeats KeyDown; ptt_KeyControl ignores the repeats through
					// IsKeyPress.
					ptt_KeyControl(true);
					break;

				case Keys.Prior://'PageUp
					freqUpDown(ch, true);
					break;
				case Keys.Next://PageDown
					freqUpDown(ch, false);
					break;

				case Keys.C:
					contSelect(ch);
					break;

				case Keys.Left:
					spanUpDown(ch, false);
					break;

				case Keys.Right:
					spanUpDown(ch, true);
					break;

				case Keys.Up:
					gainUpDown(ch, true);
					break;

				case Keys.Down:
					gainUpDown(ch, false);
					break;

				case Keys.Q:
					qmbRecall(ch);
					break;

				case Keys.S:
					shiftSelect(ch);
					break;

				case Keys.W:
					widthSelect(ch);
					break;

				case Keys.R:
					rfilToggleChange(ch);
					break;

				case Keys.N:
					notchSelect(ch);
					break;

				case Keys.F1:
					ssbToggleChange(ch);
					break;

				case Keys.F2:
					cwToggleChange(ch);
					break;

				case Keys.F3:
					amSelect(ch);
					break;

				case Keys.F4:
					fmSelect(ch);
					break;

			}

		}

		/// <summary>
		/// Uses the PTT button of whichever channel has the TX function. For the two RadioType
		/// values checked it always uses channel 0's button, while ch still comes from the TX
		/// function. On key down, an active transmission with the button not held is stopped;
		/// otherwise TX is set to the opposite of ACT. On key up, TX stops unless Mox is set or the
		/// button is held.
		/// </summary>
		private void ptt_KeyControl(bool keydown)
		{
			int ch = 0;
			if(chParam[1].is_function_tx) ch = 1;
			var target = ButtonStore.GetPttButtons(ch).PTT_Button;
			if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
				target = ButtonStore.GetPttButtons(0).PTT_Button;
			}
			if (keydown) {
				if (target.IsKeyPress) return;
				target.IsKeyPress = true;
				if (chParam[ch].is_txon) {
					if (!target.Pressed)
					{
						PTT_TX(ch, false);
					}
				} else {
					PTT_TX(ch, !target.ACT);
				}
			}
			else {
				target.IsKeyPress = false;
				if (!target.Mox && !target.Pressed) {
					PTT_TX(ch, false);
				}
			}
		}

		/// <summary>
		/// Focuses the channel's QMB button and beeps. For channel 1 on the two checked radio
		/// types, the QMB changes directly. Otherwise the selection popup opens on the channel's
		/// filter shape area, using the shared callout window and timer and passing the button's
		/// AllowFocus.
		/// </summary>
		private void qmbRecall(int ch)
		{
			Y6Button y6btn = OpeButtons[ch].QMB_Button;
			y6btn.Focus();
			PlaySoundAsync(Beep.Normal);
			if (ch == 1) {
				if (modelParam.radio == RadioType.FTDX10 || modelParam.radio == RadioType.FT710) {
					ChangeQmb(ch, true);
					return;
				}
			}
			FilterShapeArea2 ShapeArea = ChWindow_G2_3[ch].ChOpeWindow_G1.FilterArea_G4.ShapeArea_G2_1_2;
			ShowQmbSelectPopup(ch, ShapeArea, qmbCalloutWindow, qmbPopup_Timer, y6btn.AllowFocus);
		}
	}
}
