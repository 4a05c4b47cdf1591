/*
 * Implements a two-position slide switch. The control draws its own background and paints a second
 * control, the buddy set through ForeCtrl, over it: at the left end when off and at the right end
 * when on. A press that lands on the knob marks the buddy pressed, and a release on that same spot
 * flips SlideON. Flipping raises the cancelable events, redraws and then reports SlideChanged. The
 * buddy's image callback is hooked, so any change to the knob's look repaints the whole switch.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace ZalsaRen
{
    /// <summary>
    /// ２つの状態に別れるスライドコントロール。
    /// </summary>
    class ASlideCtrl : ABasicCtrl
    {
        ABasicCtrl Buddy = null;
        /// <summary>
        /// Knob rectangle at the off (left) end; BuddyRect2 is the on (right) end. Both are fixed
        /// when ForeCtrl is assigned.
        /// </summary>
        Rectangle BuddyRect1;
        Rectangle BuddyRect2;
        /// <summary>
        /// True only while a press that began on the knob is in progress; cleared whenever capture
        /// changes.
        /// </summary>
        bool BuddyMD = false;
        private bool _SlideON;
        public event SlideChangingEvent SlideChanging;
        public event SlideChangingEvent MouseSlideChanging;
        public event EventHandler SlideChanged;
        protected override void OnEnabledChanged(EventArgs e)
        {
            // The knob follows this control's Enabled, which is the counted property in
            // ABasicCtrl, so it greys out together with the switch.
            if (Buddy != null)
                this.Buddy.Enabled = this.Enabled;
            base.OnEnabledChanged(e);
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (this.Buddy == null)
            {
                base.OnMouseDown(e);
                return;
            }
            // Only the knob at its current end counts as a hit. For example, while off, a press at
            // the right end leaves the buddy unpressed.
            if (!this._SlideON && this.BuddyRect1.Contains(e.Location))
            {
                this.Buddy.Pressed = true;
                this.BuddyMD = true;
                base.OnMouseDown(e);
            }
            else if (this._SlideON && this.BuddyRect2.Contains(e.Location))
            {
                this.Buddy.Pressed = true;
                this.BuddyMD = true;
                base.OnMouseDown(e);
            }
            else
            {
                this.Buddy.Pressed = false;
                this.BuddyMD = false;
                base.OnMouseDown(e);
            }

        }
        protected override void OnTouch(MouseEventArgs e)
        {
            base.OnTouch(e);
            // A tap on the knob flips the state. The release must fall in the same end rectangle
            // the press started on, so a tap while off turns it on and a tap while on turns it
            // off.
            if (this.BuddyMD)
            {
                if (!this._SlideON && this.BuddyRect1.Contains(e.Location))
                {
                    MouseSlideON(true);
                }
                else if (this._SlideON && this.BuddyRect2.Contains(e.Location))
                {
                    MouseSlideON(false);
                }
            }
        }
        void MouseSlideON(bool on)
        {
            // Both MouseSlideChanging here and SlideChanging in the setter can cancel a
            // mouse-driven change; neither fires if the state would not change.
            if (MouseSlideChanging != null && this._SlideON != on)
            {
                var e = new CancelEventArgs(false);
                MouseSlideChanging(this, e);
                if (e.Cancel)  // イベントハンドラがキャンセルと判定したら!
                    return;
            }
            this.SlideON = on;
        }
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            // This runs after OnTouch, because ABasicCtrl.OnMouseUp releases capture only after
            // calling it, so the toggle still sees BuddyMD set.
            this.BuddyMD = false;
            if (Buddy != null)
                this.Buddy.Pressed = false;
            base.OnMouseCaptureChanged(e);
        }
        public bool SlideON
        {
            get
            {
                return this._SlideON;
            }
            set
            {
                // Assigning the current value skips SlideChanging but still redraws and raises
                // SlideChanged.
                if (SlideChanging != null && this._SlideON != value)
                {
                    var e = new CancelEventArgs(false);
                    SlideChanging(this, e);
                    if (e.Cancel) // イベントハンドラがキャンセルと判定したら!
                        return;
                }
                this._SlideON = value;
                Draw();
                if (SlideChanged != null)
                {
                    SlideChanged(this, EventArgs.Empty);
                }
            }
        }
        protected override void Draw()
        {
            if (this.DesignMode)
                return;

            Image img = base.BuildImage();

            if (Buddy != null)
            {
                // The knob image is built fresh from the buddy's own state, so its pressed or
                // disabled look shows at its current end.
                Image buddyImg = Buddy.BuildImage();
                using (Graphics g = Graphics.FromImage(img))
                {
                    // The knob is painted at y 0 and at the X of the rectangle for the current
                    // state.
                    float pos_xx = BuddyRect1.X;
                    if (this._SlideON)
                        pos_xx = BuddyRect2.X;
                    g.DrawImage(buddyImg, pos_xx, (float)0);
                }
            }
            ImageChange(img);
        }
        public ABasicCtrl ForeCtrl
        {
            get
            {
                return Buddy;
            }
            set
            {
                Buddy = value;
                if (Buddy == null)
                    return;
                // The rectangles use the sizes at assignment time, so set ForeCtrl after both
                // controls are sized. For example, width 100 and a 40x30 buddy give (0,0,40,30)
                // and (60,0,40,30).
                this.BuddyRect1 = new Rectangle(Point.Empty, Buddy.Size);
                this.BuddyRect2 = new Rectangle(new Point(this.Width - Buddy.Width, (int)0), Buddy.Size);
                // This assignment replaces any callback the buddy already had.
                Buddy.ImageChangedEvent = this.BuddyImageChanged;
            }
        }
        private void BuddyImageChanged(ABasicCtrl a)
        {
            this.Draw();
        }
        public delegate void SlideChangingEvent(object sender, System.ComponentModel.CancelEventArgs e);
    }
}
