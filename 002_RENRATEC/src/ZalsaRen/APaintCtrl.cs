/*
 * A base panel that tracks a left-button press, can run a repeating long-press timer, and raises
 * its own Click and MouseClick from OnTouch. Mouse down marks the control pressed and may start
 * the timer. Each tick calls PressTimerTickEvent while the mouse is captured and can mask the
 * coming click. A release inside the client area while captured reaches OnTouch, which stops the
 * timer and either swallows the click or raises MouseClick and then Click. Background painting
 * delegates to the virtual BuildImage, and Draw forces an immediate repaint.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace ZalsaRen {
	class APaintCtrl : WellavioPanel {
		protected bool _Pressed;
		public Action<APaintCtrl> PressTimerTickEvent;
		/// <summary>
		/// Set by a timer tick when ClickMaskAfterLongPress is on, so that the release after a long
		/// press raises no click. It is cleared on mouse down, when PressEnabled is set, and by
		/// OnTouch.
		/// </summary>
		bool _ClickMasked;



		protected Timer _pressTimer =new Timer();

	//====================================================
	#region constructor
		public APaintCtrl(string name): base(name) {
			BackgroundImage= null;
			if(DesignMode) return;

			_pressTimer.Enabled = false;
			// The default long-press tick period is 200 ms; Interval changes it.
			_pressTimer.Interval = 200;
			_pressTimer.Tick += new EventHandler(pressTimer_Tick);

		}

	#endregion constructor
	//=============================================
	#region property


		bool _PressEnabled = true;
		/// <summary>
		/// Enableとは違ってDrawOnlyでは次からのイベントの発生を禁じる
		/// </summary>
		public bool PressEnabled {
			get { return _PressEnabled; }
			set {
				_PressEnabled= value;
				_ClickMasked = false;
				if(!_PressEnabled) {
					// Releasing capture makes OnMouseUp skip OnTouch, and OnMouseCaptureChanged
					// clears _Pressed.
					if(Capture) Capture = false;
				}
			}
		}

		/// <summary>
		/// These hide the base events and are raised only from OnTouch. The base Click and
		/// MouseClick still fire through OnClick and OnMouseClick while PressEnabled is true.
		/// </summary>
		new public event EventHandler Click;
		new public event MouseEventHandler MouseClick;


		public bool LongPressEnable { get; set; }
		public bool ClickMaskAfterLongPress {get; set;}

	#endregion property
	//=============================================
	#region override

		protected override void OnMouseDown(MouseEventArgs e) {
			if(AllowFocus) {
				Focus();
			}
			base.OnMouseDown(e);
			if(e.Button == MouseButtons.Left) {
				if(PressEnabled && LongPressEnable) {
					StartTimer();
				}
				_ClickMasked = false;
				_Pressed = true;
				Draw();
			}
		}

		protected override void OnMouseUp(MouseEventArgs e) {
			base.OnMouseUp(e);
			// A release outside the client area, or after capture was lost, raises no click.
			if(_Pressed && Capture) {
				_Pressed = false;
                if(ClientRectangle.Contains(e.Location)) {
					OnTouch(e);
					 Capture = false;
				}
			}
		}

		protected virtual void OnTouch(MouseEventArgs e) {
			if(!PressEnabled){ 
				return; 
			}

			StopTimer();
			// A masked press only clears the mask and redraws the released look.
			if(_ClickMasked) {
				_ClickMasked = false;
				Draw();
				return;
			}
			if(MouseClick != null) {
				MouseClick(this, e);
			}
			if(Click != null) {
				Click(this, e);
			}
		}

		protected override void OnMouseCaptureChanged(EventArgs e) {
			base.OnMouseCaptureChanged(e);
			if(LongPressEnable) {
				StopTimer();
			}
			// Keeps the pressed look tied to capture, so losing capture mid-press cancels it.
			_Pressed = Capture;
			Draw();
		}

		protected override void OnClick(EventArgs e) {
			if(!PressEnabled) { 
				return; 
			}
			base.OnClick(e);
		}

		protected override void OnMouseClick(MouseEventArgs e) {
			if(!PressEnabled) { 
				return; 
			}
			base.OnMouseClick(e);
		}
	#endregion override
	//==============================================
	#region property


		public bool Pressed{
			get { return _Pressed;}
			set {
				_Pressed = value;
				Draw();
			}
		}
	#endregion property


	//リアクションをだす
		void pressTimer_Tick(object sender, EventArgs e) {
			if(ClickMaskAfterLongPress) {
				_ClickMasked = true;
			} 
			if(PressTimerTickEvent != null) {
				// Without a handler the timer keeps running here; OnTouch or a capture change
				// stops it.
				if(!Capture) {
					StopTimer();
					return;
				}
				PressTimerTickEvent(this);

			}
		}

		public int Interval {
			get { return _pressTimer.Interval; }
			set { _pressTimer.Interval = value;	}
		}


		public void StartTimer() {
			_pressTimer.Enabled = true;
		}
		public void StopTimer() {
			_pressTimer.Enabled = false;
		}

		//================================

		public virtual void BuildImage(Graphics g) {}

		protected virtual void Draw() {
			if(DesignMode) return;
			// Update after Invalidate paints synchronously instead of waiting for the message
			// loop.
			Invalidate();
			Update();
		}

		protected override void OnPaint(PaintEventArgs pe) {
			if(DesignMode) return;
			MyCounter();
			OnPaintBlend(pe);
		}

		protected override void OnPaintBackground(PaintEventArgs e) {
			if(DesignMode) return;
			MyCounter();
			BuildImage(e.Graphics);
		}

		protected virtual void drawGraphics(Graphics g, Size size, PointF textPosAdj) { }

	}
}
