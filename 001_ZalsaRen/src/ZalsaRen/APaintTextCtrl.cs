/*
 * Provides owner-drawn press-button panels that paint their own text. APaintCtrl turns left mouse
 * presses into a pressed state, an optional repeating long-press timer, and its own Click and
 * MouseClick events, which are raised only when the button is released inside the control. Every
 * state change calls Draw, which repaints at once. Painting goes through OnPaintBackground into
 * BuildImage, which APaintTextCtrl overrides to clear to BackColor and lay out the text held in an
 * ATextInfo. Most ATextInfo setters call back through TextEvent so the owning control redraws.
 * CalcTextAlign turns a ContentAlignment into an anchor, a layout size and a StringFormat, and
 * APaintTextCtrl can also count nested disables through its own Enabled property.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace ZalsaRen
{
    internal class APaintCtrl : KamePanel
    {
        /// <summary>
        /// Holds the pressed look: set on a left-button down, cleared on a release while captured
        /// or when capture changes, and Draw runs after each change.
        /// </summary>
        protected bool _Pressed;
        /// <summary>
        /// Called on each timer tick while the mouse is still captured, which gives repeated
        /// actions during a long press; when it is null the tick handler does not stop the timer.
        /// </summary>
        public Action<APaintCtrl> PressTimerTickEvent;

        /// <summary>
        /// Set by a timer tick when ClickMaskAfterLongPress is on, so the release that ends a long
        /// press redraws without raising Click or MouseClick; cleared on each new press and
        /// whenever PressEnabled is set.
        /// </summary>
        private bool _ClickMasked;
        private bool _PressEnabled = true;
        /// <summary>
        /// This resolves to the Windows Forms timer, so Tick runs on the UI thread and can touch
        /// the control directly.
        /// </summary>
        protected Timer _pressTimer = new Timer();

        public APaintCtrl(string name)
            : base(name)
        {
            this.BackgroundImage = null;
            // In the designer the timer is left unconfigured and no Tick handler is attached.
            if (DesignMode)
            {
                return;
            }

            _pressTimer.Enabled = false;
            // Default long-press delay of 200 ms, which is also the repeat period of
            // PressTimerTickEvent; change it through Interval.
            _pressTimer.Interval = 200;
            _pressTimer.Tick += pressTimer_Tick;
        }

        /// <summary>
        /// When false, a press still shows as pressed, but no long-press timer starts and OnTouch,
        /// OnClick and OnMouseClick raise nothing.
        /// </summary>
        public bool PressEnabled
        {
            get { return _PressEnabled; }
            set
            {
                _PressEnabled = value;
                _ClickMasked = false;
                // Dropping capture runs OnMouseCaptureChanged, which clears the pressed look of a
                // press in progress.
                if (!_PressEnabled)
                {
                    if (Capture)
                    {
                        Capture = false;
                    }
                }
            }
        }

        /// <summary>
        /// These hide the inherited events and are raised only from OnTouch, so handlers added
        /// through a base Control reference go to the inherited events instead.
        /// </summary>
        public new event EventHandler Click;
        public new event MouseEventHandler MouseClick;

        /// <summary>
        /// Must be true for OnMouseDown to start the timer and for OnMouseCaptureChanged to stop
        /// it.
        /// </summary>
        public bool LongPressEnable
        {
            get;
            set;
        }

        /// <summary>
        /// When true, the first timer tick marks the press as masked, so releasing after a long
        /// press produces no click.
        /// </summary>
        public bool ClickMaskAfterLongPress
        {
            get;
            set;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (AllowFocus)
            {
                this.Focus();
            }

            // Only the left button presses the control; other buttons just reach the base handler.
            if (e.Button == MouseButtons.Left)
            {
                // The timer is enabled again at each press, so its first tick comes one Interval
                // after the button goes down.
                if (PressEnabled && LongPressEnable)
                {
                    StartTimer();
                }

                _ClickMasked = false;
                _Pressed = true;

                Draw();
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // A release counts only if this control saw the press and still holds mouse capture.
            if (_Pressed)
            {
                if (Capture)
                {
                    _Pressed = false;
                    //認識座標内でマウスを離した時だけイベント
                    if (this.ClientRectangle.Contains(e.Location))
                    {
                        OnTouch(e);
                        // Clearing capture after OnTouch fires OnMouseCaptureChanged, which sets
                        // _Pressed from Capture and redraws the released look.
                        Capture = false;
                    }
                }
            }
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Turns a completed press into MouseClick and then Click; a subclass can override it to
        /// change what a release does.
        /// </summary>
        protected virtual void OnTouch(MouseEventArgs e)
        {
            // A disabled control returns here before the timer is stopped.
            if (!PressEnabled)
            {
                return;
            }

            StopTimer();

            // A masked release only clears the mask and redraws; no events are raised.
            if (_ClickMasked)
            {
                _ClickMasked = false;
                Draw();
                return;
            }

            // MouseClick is raised before Click, and both get the release's MouseEventArgs.
            if (MouseClick != null)
                MouseClick(this, e);

            if (Click != null)
                Click(this, e);
        }

        /// <summary>
        /// Runs whenever capture is gained or lost, including when OnMouseUp or PressEnabled clears
        /// it.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            if (LongPressEnable)
            {
                StopTimer();
            }
            // _Pressed follows Capture, so gaining capture shows the pressed look and losing it
            // shows the released look.
            _Pressed = Capture;
            Draw();
            base.OnMouseCaptureChanged(e);
        }

        //プログラム的にClickイベントのディスパッチする機会はほとんどないと思う
        protected override void OnClick(EventArgs e)
        {
            // This only gates the inherited Click event; the Click declared in this class is
            // raised from OnTouch.
            if (!PressEnabled)
            {
                return;
            }
            base.OnClick(e);
        }
        //プログラム的にMouseClickイベントのディスパッチする機会はほとんどないと思う
        protected override void OnMouseClick(MouseEventArgs e)
        {
            // Same gate, here for the inherited MouseClick event.
            if (!PressEnabled)
            {
                return;
            }
            base.OnMouseClick(e);
        }

        /// <summary>
        /// Lets code force the pressed look; the setter redraws at once but starts no timer and
        /// raises no event.
        /// </summary>
        public bool Pressed
        {
            get { return _Pressed; }
            set
            {
                _Pressed = value;
                Draw();
            }
        }

        void pressTimer_Tick(object sender, EventArgs e)
        {
            // Marks the press on every tick, so once one Interval has passed the release can no
            // longer click.
            if (ClickMaskAfterLongPress)
            {
                _ClickMasked = true;
            }

            // With no handler attached, the timer keeps ticking until something calls StopTimer.
            if (PressTimerTickEvent != null)
            {
                // Ticks repeat only while the mouse is captured; the first tick after capture is
                // gone stops the timer.
                if (Capture)
                {
                    PressTimerTickEvent(this);
                }
                else
                {
                    StopTimer();
                }
            }
        }

        /// <summary>
        /// Tick period of the press timer, in milliseconds.
        /// </summary>
        public int Interval
        {
            set { _pressTimer.Interval = value; }
            get { return _pressTimer.Interval; }
        }

        public void StartTimer()
        {
            _pressTimer.Enabled = true;
        }

        public void StopTimer()
        {
            _pressTimer.Enabled = false;
        }

        public virtual void BuildImage(Graphics g)
        {
        }

        /// <summary>
        /// Invalidate followed by Update paints synchronously, so the new pressed state shows
        /// before the mouse handler returns.
        /// </summary>
        protected virtual void Draw()
        {
            if (DesignMode)
            {
                return;
            }
            Invalidate();
            Update();
        }

        /// <summary>
        /// The base OnPaint is not called; after MyCounter the paint is handed to OnPaintBlend.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            if (DesignMode)
            {
                return;
            }
            MyCounter();
            OnPaintBlend(pe);
        }

        /// <summary>
        /// The base background painting is not called, so BuildImage has to fill the whole
        /// background; APaintCtrl's own BuildImage draws nothing.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            if (DesignMode)
            {
                return;
            }
            MyCounter();

            BuildImage(e.Graphics);
        }

        /// <summary>
        /// Hook for subclasses; APaintTextCtrl's BuildImage calls it with the control size and the
        /// text offset.
        /// </summary>
        protected virtual void drawGraphics(Graphics g, Size size, PointF textPosAdj)
        {
        }
    }

    /// <summary>
    /// Text style for one control; setters that change drawing call Refresh, which hands the
    /// current text to TextEvent so the owner can redraw.
    /// </summary>
    internal class ATextInfo
    {
        /// <summary>
        /// APaintTextCtrl sets this to its redraw method; while it is null, changes are only
        /// stored.
        /// </summary>
        public Action<string> TextEvent;

        private string _Text = "";
        /// <summary>
        /// Chooses between RateHeight, a fraction of the control height, and Height, a fixed size;
        /// whichever of the two setters ran last wins.
        /// </summary>
        private bool _UseRateHeight = true;
        private float _RateHeight = 1f;
        private float _Height = 10f;
        private Color _ForeColor = SystemColors.WindowText;
        private Color _EdgeColor = SystemColors.WindowText;
        private Font _Font = SystemFonts.DefaultFont;
        private PointF _AdjLocation;
        private PointF _PressedAdj;
        private float _EdgeWidth;
        private ContentAlignment _Align;
        private bool _WordWrap;

        /// <summary>
        /// Extra gap added after each character; a nonzero value switches single-line drawing to
        /// per-character layout.
        /// </summary>
        public float SpaceCharWidth;
        /// <summary>
        /// When set, and no earlier drawing path applies, single-line text is drawn with
        /// TextRenderer instead of Graphics.DrawString.
        /// </summary>
        public bool HighQuarity;
        /// <summary>
        /// Smallest text height allowed when a single line is shrunk to fit the width; zero turns
        /// fitting off.
        /// </summary>
        public float MinHeight
        {
            get;
            set;
        }



        public ATextInfo()
        {
            _Align = ContentAlignment.MiddleCenter;
        }

        /// <summary>
        /// Can be called directly to redraw after changing values that have no notifying setter,
        /// such as SpaceCharWidth, WordWrap or Align.
        /// </summary>
        public void Refresh()
        {
            if (TextEvent != null)
            {
                TextEvent(_Text);
            }
        }

        public string Text
        {
            set
            {
                _Text = value;
                Refresh();
            }
            get
            {
                return _Text;
            }
        }

        public bool UseRateHeight
        {
            get
            {
                return _UseRateHeight;
            }
        }

        public float Height
        {
            set
            {
                // A fixed height switches rate height off until RateHeight is set again.
                _UseRateHeight = false;
                _Height = value;
                Refresh();
            }
            get
            {
                return _Height;
            }
        }

        /// <summary>
        /// For example, 0.6 on a control 40 units tall gives text 24 units high.
        /// </summary>
        public float RateHeight
        {
            set
            {
                _RateHeight = value;
                _UseRateHeight = true;
                Refresh();
            }
            get
            {
                return _RateHeight;
            }
        }

        public PointF AdjLocation
        {
            set
            {
                _AdjLocation = value;
                // The pressed offset is one unit right of and one unit below the normal offset, so
                // (2, 3) becomes (3, 4).
                _PressedAdj = PointF.Add(_AdjLocation, new Size(1, 1));
                Refresh();
            }
            get
            {
                return _AdjLocation;
            }
        }

        public PointF PressedAdj
        {
            get
            {
                return _PressedAdj;
            }
        }

        public Font Font
        {
            set
            {
                _Font = value;
                Refresh();
            }
            get
            {
                return _Font;
            }
        }

        public Color ForeColor
        {
            set
            {
                _ForeColor = value;
                Refresh();
            }
            get
            {
                return _ForeColor;
            }
        }

        public Color EdgeColor
        {
            set
            {
                _EdgeColor = value;
                Refresh();
            }
            get
            {
                return _EdgeColor;
            }
        }

        /// <summary>
        /// No Refresh here, so the new wrap setting shows only at the next redraw.
        /// </summary>
        public bool WordWrap
        {
            set
            {
                _WordWrap = value;
            }
            get
            {
                return _WordWrap;
            }
        }

        /// <summary>
        /// Like WordWrap, a new alignment waits for the next redraw.
        /// </summary>
        public ContentAlignment Align
        {
            set
            {
                _Align = value;
            }
            get
            {
                return _Align;
            }
        }

        /// <summary>
        /// A nonzero width selects outlined drawing through a GraphicsPath, which bypasses
        /// MinHeight fitting, SpaceCharWidth and HighQuarity.
        /// </summary>
        public float EdgeWidth
        {
            set
            {
                _EdgeWidth = value;
                Refresh();
            }
            get
            {
                return _EdgeWidth;
            }
        }
    }

    /// <summary>
    /// Paints the ATextInfo text as the control's background, choosing among outlined, wrapped,
    /// fit-to-width, per-character, TextRenderer and plain drawing.
    /// </summary>
    internal class APaintTextCtrl : APaintCtrl
    {
        /// <summary>
        /// Text height in world units, as last computed by PrepareSpaceSize or drawGraphics.
        /// </summary>
        protected float _DrawnHeight;
        public ATextInfo TextInfo = new ATextInfo();
        public Action<APaintTextCtrl> ImageChangedEvent;
        /// <summary>
        /// Applied to Graphics.TextRenderingHint on each draw; setting it does not repaint.
        /// </summary>
        protected TextRenderingHint _RenderingHint = TextRenderingHint.AntiAlias;
        /// <summary>
        /// Measured by PrepareSpaceSize and used as the advance for spaces in per-character layout;
        /// it stays zero until that method runs.
        /// </summary>
        protected SizeF _SpaceCharSize;

        public APaintTextCtrl(string name)
            : base(name)
        {
            if (DesignMode)
            {
                return;
            }
            // TextEvent is wired first, so the RateHeight change on the next line already goes
            // through Draw.
            TextInfo.TextEvent = TextChangedEvent;
            // The RateHeight setter also turns rate height on, so by default the text is 60% of
            // the control height.
            TextInfo.RateHeight = 0.6f;
        }

        public TextRenderingHint RenderingHint
        {
            get { return _RenderingHint; }
            set { _RenderingHint = value; }
        }

        public float DrawnHeight
        {
            get
            {
                return _DrawnHeight;
            }
        }

        void TextChangedEvent(string s)
        {
            Draw();
        }

        /// <summary>
        /// Measures model_char at the current text height so that per-character layout can advance
        /// spaces by that width; call it after a height or font change and before drawing with
        /// SpaceCharWidth set.
        /// </summary>
        public void PrepareSpaceSize(string model_char)
        {
            if (TextInfo.UseRateHeight)
            {
                // This uses the control's Height, while drawGraphics uses the size passed to it;
                // on the BuildImage path both come from the control's size.
                _DrawnHeight = TextInfo.RateHeight * Height;
            }
            else
            {
                _DrawnHeight = TextInfo.Height;
            }

            // The small scratch bitmap only supplies a Graphics for MeasureString; its size does
            // not bound the measurement.
            using (Bitmap bmp = new Bitmap(16, 16))
            {
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    using (Brush textBrush = new SolidBrush(TextInfo.ForeColor))
                    {
                        // GraphicsUnit.World makes the em size equal _DrawnHeight in drawing
                        // units, matching the font that drawGraphics builds.
                        using (Font font = new Font(TextInfo.Font.FontFamily, _DrawnHeight, TextInfo.Font.Style, GraphicsUnit.World))
                        {
                            _SpaceCharSize = g.MeasureString(model_char, font);
                        }
                    }
                }
            }
        }

        public override void BuildImage(Graphics g)
        {
            PointF textPosAdj = TextInfo.AdjLocation;
            // Clearing to BackColor first gives each paint a fresh background before the text is
            // drawn.
            g.Clear(BackColor);
            drawGraphics(g, this.Size, textPosAdj);
        }

        /// <summary>
        /// Draws in the first matching way: an outlined path when EdgeWidth is nonzero, then a
        /// wrapped string, then a single line shrunk to fit when MinHeight is set and the text is
        /// too wide, then per-character spacing, then TextRenderer, and otherwise a plain
        /// DrawString.
        /// </summary>
        protected override void drawGraphics(Graphics g, Size size, PointF textPosAdj)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = _RenderingHint;

            using (Brush textBrush = new SolidBrush(TextInfo.ForeColor))
            {
                if (TextInfo.UseRateHeight)
                {
                    _DrawnHeight = TextInfo.RateHeight * (float)size.Height;
                }
                else
                {
                    _DrawnHeight = TextInfo.Height;
                }

                bool wordWrap = TextInfo.WordWrap;
                // tas carries a new StringFormat together with the anchor point and layout size
                // for the chosen alignment and wrap mode.
                TextAlignStruct tas =
                   CalcTextAlign(TextInfo.Align, wordWrap, textPosAdj, size);
                if (TextInfo.EdgeWidth != 0f)
                {
                    using (GraphicsPath gp = new GraphicsPath())
                    {
                        if (wordWrap)
                        {
                            // AddString takes the style as an int and the em size directly in path
                            // units, so no Font object is needed here.
                            gp.AddString(
                                TextInfo.Text,
                                TextInfo.Font.FontFamily,
                                (int)TextInfo.Font.Style,
                                _DrawnHeight,
                                new RectangleF(tas.location, tas.size),
                                tas.sf);
                        }
                        else
                        {
                            gp.AddString(
                                TextInfo.Text,
                                TextInfo.Font.FontFamily,
                                (int)TextInfo.Font.Style,
                                _DrawnHeight,
                                tas.location,
                                tas.sf);
                        }
                        // Miter joins with a limit of 1.5 keep sharp glyph corners from growing
                        // long spikes along the outline.
                        using (Pen borderPen = new Pen(TextInfo.EdgeColor, TextInfo.EdgeWidth))
                        {
                            borderPen.LineJoin = LineJoin.Miter;
                            borderPen.MiterLimit = 1.5f;
                            g.DrawPath(borderPen, gp);
                        }
                        // The fill is drawn after the stroke; because the pen is centred on the
                        // glyph edge, the fill covers its inner half and only the outer part
                        // shows.
                        g.FillPath(textBrush, gp);
                    }
                }
                else
                {
                    using (Font font = new Font(TextInfo.Font.FontFamily, _DrawnHeight, TextInfo.Font.Style, GraphicsUnit.World))
                    {
                        if (wordWrap)
                        {
                            g.DrawString(
                                TextInfo.Text,
                                font,
                                textBrush,
                                new RectangleF(tas.location, tas.size),
                                tas.sf);
                        }
                        else
                        {
                            bool drawed = false;

                            if (TextInfo.MinHeight != 0)
                            {
                                // Measured from the origin with the full-height font and the
                                // alignment's StringFormat.
                                var sz = g.MeasureString(TextInfo.Text, font, PointF.Empty, tas.sf);

                                // Only text at least as wide as the client area is shrunk;
                                // narrower text falls through to the later branches.
                                if (sz.Width >= ClientSize.Width)
                                {
                                    // Scale factor: a client width of 100 and a measured width of
                                    // 200 give 0.5, so text 24 units high would become 12.
                                    float rate = (float)ClientSize.Width / sz.Width;
                                    // If the scaled height is below MinHeight (for example 12
                                    // against 14), the text is drawn at MinHeight and wrapped;
                                    // otherwise (for example against 10) it is drawn on one line
                                    // at the scaled height.
                                    if (_DrawnHeight * rate < TextInfo.MinHeight)
                                    {
                                        using (Font font2 = new Font(TextInfo.Font.FontFamily, TextInfo.MinHeight, TextInfo.Font.Style, GraphicsUnit.World))
                                        {
                                            // Layout is recomputed for wrap mode because the
                                            // wrapped DrawString call needs a rectangle rather
                                            // than an anchor point.
                                            tas = CalcTextAlign(TextInfo.Align, true, textPosAdj, size);
                                            g.DrawString(
                                                TextInfo.Text,
                                                font2,
                                                textBrush,
                                                new RectangleF(tas.location, tas.size),
                                                tas.sf);

                                            drawed = true;
                                        }
                                    }
                                    else
                                    {
                                        using (Font font2 = new Font(TextInfo.Font.FontFamily, _DrawnHeight * rate, TextInfo.Font.Style, GraphicsUnit.World))
                                        {
                                            g.DrawString(
                                                TextInfo.Text,
                                                font2,
                                                textBrush,
                                                tas.location,
                                                tas.sf);
                                            drawed = true;
                                        }
                                    }
                                }
                            }

                            // Reached when MinHeight is zero or when the text is narrower than the
                            // client area.
                            if (!drawed)
                            {
                                if (TextInfo.SpaceCharWidth != 0)
                                {//数値縦揃え用(FT-100D用)

                                    // Point.Ceiling rounds the anchor up to whole units; each
                                    // character is then drawn at its own point with the same
                                    // StringFormat, so the alignment applies to each character
                                    // separately.
                                    Point loc = Point.Ceiling(tas.location);
                                    TextFormatFlags flags = TextFormatFlags.Default;
                                    flags |= TextFormatFlags.Default;

                                    for (int i = 0; i < TextInfo.Text.Length; i++)
                                    {
                                        string er = TextInfo.Text[i].ToString();
                                        if (er[0] == ' ')
                                        {
                                            // Spaces are not drawn; they advance by the measured
                                            // model width plus SpaceCharWidth, truncated to an
                                            // int.
                                            loc.X += (int)(_SpaceCharSize.Width + TextInfo.SpaceCharWidth);
                                        }
                                        else
                                        {
                                            SizeF sz = g.MeasureString(er, font);
                                            Rectangle textRect = new Rectangle(loc.X, 0, (int)(sz.Width), size.Height);
                                            g.DrawString(er, font, textBrush, loc, tas.sf);
                                            // The advance is truncated for each character: a glyph
                                            // 10.7 wide with SpaceCharWidth 2 moves the next one
                                            // 12 units.
                                            loc.X += (int)(sz.Width + TextInfo.SpaceCharWidth);

                                        }
                                    }
                                }
                                else if (TextInfo.HighQuarity)
                                {//センタリングがピッタシになるんだわね

                                    // TextRenderer takes the colour directly, ignores tas.sf and
                                    // uses only HorizontalCenter from the rounded-up anchor.
                                    Point loc = Point.Ceiling(tas.location);
                                    TextRenderer.DrawText(
                                        g, TextInfo.Text, font,
                                        loc, TextInfo.ForeColor, TextFormatFlags.HorizontalCenter);
                                }
                                else
                                {
                                    g.DrawString(TextInfo.Text, font, textBrush, tas.location, tas.sf);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Result of CalcTextAlign: a new StringFormat for each value, the anchor point or
        /// rectangle origin, and the layout size used when wrapping.
        /// </summary>
        public struct TextAlignStruct
        {
            public StringFormat sf;
            public SizeF size;
            public PointF location;

            public TextAlignStruct(PointF loc, SizeF s)
            {
                sf = new StringFormat();
                location = loc;
                size = s;
            }
        }

        /// <summary>
        /// Without wrap, moves the offset to an anchor on the left, centre or right and top, middle
        /// or bottom of the area, and sets the StringFormat so the text aligns to that point; for
        /// example, MiddleCenter with size 100x40 and offset (2, 0) gives the anchor (52, 20). With
        /// wrap, the offset stays the rectangle origin and the StringFormat does the aligning.
        /// </summary>
        public static TextAlignStruct CalcTextAlign(
            ContentAlignment text_align, bool wrap, PointF txtlocation, SizeF size)
        {
            TextAlignStruct tas = new TextAlignStruct(txtlocation, size);
            if (text_align == ContentAlignment.TopLeft)
            {
                // For TopLeft, TopCenter and MiddleLeft in wrap mode, the rectangle shrinks by the
                // offset so it ends at the area's edge: size 100x40 with offset (2, 3) gives
                // 98x37. The other alignments keep the full size.
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Near;
                    tas.size.Height -= tas.location.Y;
                    tas.size.Width -= tas.location.X;
                }
                else
                {
                    tas.location.Y += 0.0f;
                    tas.location.X += 0.0f;
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.TopCenter)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Near;
                    tas.size.Height -= tas.location.Y;
                    tas.size.Width -= tas.location.X;
                }
                else
                {
                    tas.location.Y += 0.0f;
                    tas.location.X += size.Width / 2.0f;
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.TopRight)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Near;
                }
                else
                {
                    tas.location.Y += 0.0f;
                    tas.location.X += size.Width;
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.MiddleCenter)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    tas.location.Y += size.Height / 2.0f;
                    tas.location.X += size.Width / 2.0f;
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.MiddleLeft)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Center;
                    tas.size.Height -= tas.location.Y;
                    tas.size.Width -= tas.location.X;
                }
                else
                {
                    tas.location.Y += size.Height / 2.0f;
                    tas.location.X += 0.0f;
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.MiddleRight)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    tas.location.Y += size.Height / 2.0f;
                    tas.location.X += size.Width;
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.BottomLeft)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    tas.location.Y += size.Height;
                    tas.location.X += 0.0f;
                    tas.sf.Alignment = StringAlignment.Near;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
            }
            else if (text_align == ContentAlignment.BottomCenter)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    tas.location.Y += size.Height;
                    tas.location.X += size.Width / 2.0f;
                    tas.sf.Alignment = StringAlignment.Center;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
            }
            else if (text_align == ContentAlignment.BottomRight)
            {
                if (wrap)
                {
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    tas.location.Y += size.Height;
                    tas.location.X += size.Width;
                    tas.sf.Alignment = StringAlignment.Far;
                    tas.sf.LineAlignment = StringAlignment.Far;
                }
            }

            // A ContentAlignment other than the nine handled values returns the offset unchanged
            // with the default StringFormat.
            return tas;
        }

        /// <summary>
        /// Turns on counted disabling for the Enabled property below.
        /// </summary>
        private bool _UseWWEnabled;
        /// <summary>
        /// Number of outstanding disables while counting is on; it never drops below zero.
        /// </summary>
        private int _DisableCount;

        /// <summary>
        /// This property hides the inherited Enabled, so only calls made through an APaintTextCtrl
        /// reference are counted. With counting on, two disables followed by one enable leave the
        /// control disabled; the second enable re-enables it.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if (!_UseWWEnabled)
                {
                    return base.Enabled;
                }
                return _DisableCount == 0;
            }
            set
            {
                if (!_UseWWEnabled)
                {
                    base.Enabled = value;
                    return;
                }

                if (value)
                {
                    // decDisable returns true while disables remain, and in that case base.Enabled
                    // stays false.
                    if (decDisable())
                    {
                        return;
                    }
                    base.Enabled = value;
                }
                else
                {
                    // Each false adds one, even when the control is already disabled.
                    _DisableCount += 1;
                    base.Enabled = value;
                }
            }
        }

        /// <summary>
        /// Switching the mode resets the count through ResetEnabled.
        /// </summary>
        public bool UseWWEnabled
        {
            get
            {
                return _UseWWEnabled;
            }
            set
            {
                _UseWWEnabled = value;
                ResetEnabled();
            }
        }

        /// <summary>
        /// Rebuilds the count from the current base state: with counting on, a disabled control
        /// ends with a count of 1 and an enabled one with 0.
        /// </summary>
        public void ResetEnabled()
        {
            _DisableCount = 0;
            Enabled = base.Enabled;
        }

        /// <summary>
        /// Decrements with a floor of zero, so extra enables at zero leave the count at zero;
        /// returns whether any disables remain.
        /// </summary>
        private bool decDisable()
        {
            _DisableCount -= 1;
            if (_DisableCount < 0)
            {
                _DisableCount = 0;
            }
            return (_DisableCount != 0);
        }
    }
}
