/*
 * Provides the owner-drawn button base: each state change rebuilds a bitmap and assigns it to the
 * PictureBox Image. BuildImage picks a state image or a plain background, centres an icon, then
 * draws the TextInfo text. drawGraphics and CalcTextAlign handle text layout and rendering.
 * ImageChange applies AlphaImprements fading, swaps the image and raises ImageChangedEvent. Mouse
 * handling tracks a pressed state, raises its own Click only for a release inside the control, and
 * can run a repeating timer while held. An optional counted Enabled lets several disable requests
 * stack.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaRen
{
    class ABasicCtrl : PictureBox
    {
        /// <summary>
        /// Its TextEvent is pointed at this control's redraw in the constructor, so changing any
        /// refreshing text setting repaints the button.
        /// </summary>
        public ATextInfo TextInfo = new ATextInfo();
        /// <summary>
        /// When null, the control is drawn as plain BackColor with text; otherwise one of its
        /// images is chosen for the current state.
        /// </summary>
        public ButtonImages BImages;
        public ButtonImages IconImages;
        private bool _Pressed;
        private bool _PressEnabled=true;
        private bool _Activated;
        private bool _Limitted;

        private System.Windows.Forms.Timer pressTimer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Text size used by the last drawGraphics call; PrepareSpaceSize measures with it.
        /// </summary>
        protected float _DrawnHeight;

        /// <summary>
        /// Single-subscriber callback raised after every image swap; ASlideCtrl uses it to repaint
        /// a switch around its knob.
        /// </summary>
        public Action<ABasicCtrl> ImageChangedEvent;
        public Action<ABasicCtrl> PressTimerTickEvent;
        protected System.Drawing.Text.TextRenderingHint _RenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
        public ABasicCtrl()
        {
            this.Image = null;
            // In design mode, the text callback, default ratio and timer setup are all skipped.
            if (DesignMode)
                return;

            this.TextInfo.TextEvent = this.TextChangedEvent;
            // This is set after TextEvent is wired, so it also triggers a first Draw.
            this.TextInfo.RateHeight = 0.6f;

            this.pressTimer.Enabled = false;
            // With LongPressEnable, the tick handler runs every 200 ms while the button is held,
            // the first time 200 ms after the press.
            this.pressTimer.Interval = 200;
            this.pressTimer.Tick += pressTimer_Tick;
        }
        /// <summary>
        /// Setting Alpha rebuilds the fade matrix and redraws, so the new transparency shows
        /// immediately.
        /// </summary>
        public float Alpha
        {
            get
            {
                return this._Alpha.Value;
            }
            set
            {
                this._Alpha.Value = value;
                Draw();
            }
        }
        protected AlphaImprements _Alpha = new AlphaImprements();
        public bool PressEnabled
        {
            get { return _PressEnabled; }
            set
            {
                _PressEnabled = value;
                // Dropping capture runs OnMouseCaptureChanged, which stops the timer and clears
                // the pressed look.
                if (!_PressEnabled && this.Capture)
                    this.Capture = false;
            }
        }
        /// <summary>
        /// Hides Control.Click. It is raised only from OnTouch, that is, on a release inside the
        /// control while PressEnabled.
        /// </summary>
        public new event EventHandler Click;
        public bool LongPressEnable { get; set; }
        public System.Drawing.Text.TextRenderingHint RenderingHint
        {
            get { return _RenderingHint; }
            set { _RenderingHint = value; }
        }
        protected override void OnBackColorChanged(EventArgs e)
        {
            base.OnBackColorChanged(e);
            // The image is not painted on demand, so background and enabled changes must rebuild
            // it here.
            Draw();
        }
        protected override void OnEnabledChanged(EventArgs e)
        {
            base.OnEnabledChanged(e);
            Draw();
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (PressEnabled && this.LongPressEnable)
                this.pressTimer.Start();
            // Pressed is set even when PressEnabled is false; BuildImage then still shows the
            // enabled image.
            _Pressed = true;
            Draw();
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // A release is ignored unless a press was recorded and capture is still held.
            if (!_Pressed || !this.Capture)
                return;
            // A release outside the control clears the press without raising OnTouch.
            _Pressed = false;
            if (this.ClientRectangle.Contains(e.Location)) // 有効範囲内だった。
            {
                // OnTouch runs before capture is released, so overrides still see state that
                // OnMouseCaptureChanged would clear.
                this.OnTouch(e);
                this.Capture = false;
            }
        }

        /// <summary>
        /// Virtual hook for a completed tap; ASlideCtrl overrides it to toggle its knob after the
        /// Click raised here.
        /// </summary>
        protected virtual void OnTouch(MouseEventArgs e)
        {
            if (!this.PressEnabled)
                return;
            if (Click != null)
                Click(this, e);
        }
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            if (this.LongPressEnable)
                this.pressTimer.Stop();
            // Pressed follows capture, so losing capture by any means ends the pressed look.
            _Pressed = this.Capture;
            Draw();
        }
        protected override void OnClick(EventArgs e)
        {
            // Also suppresses the inherited Control.Click event while pressing is disabled.
            if (!PressEnabled)
                return;
            base.OnClick(e);
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            if (!PressEnabled)
                return;
            base.OnMouseClick(e);
        }
        public bool Pressed
        {
            get { return _Pressed; }
            set { _Pressed = value; Draw(); }
        }
        void pressTimer_Tick(object sender, EventArgs e)
        {
            if (PressTimerTickEvent != null)
            {
                // With a handler set, the timer stops itself at the first tick after capture is
                // lost instead of calling the handler.
                if (!this.Capture)
                {
                    pressTimer.Stop();
                    return;
                }
                PressTimerTickEvent(this);
            }
        }
        public int Interval
        {
            get { return this.pressTimer.Interval; }
            set { this.pressTimer.Interval = value; }
        }
        /// <summary>
        /// These start and stop the same timer used for long presses, independent of
        /// LongPressEnable.
        /// </summary>
        public void StartTimer() { this.pressTimer.Start(); }
        public void StopTimer() { this.pressTimer.Stop(); }

        public bool Limitted
        {
            get { return this._Limitted; }
            set
            {
                _Limitted = value;
                Draw();
            }
        }
        public bool Activated
        {
            get { return _Activated; }
            set
            {
                _Activated = value;
                Draw();
            }
        }
        public float DrawnHeight { get { return _DrawnHeight; } }
        void TextChangedEvent(string s)
        {
            Draw();
        }
        protected SizeF _SpaceCharSize;
        /// <summary>
        /// Measures model_char at the last drawn height in world units. The width is later used as
        /// the advance for spaces when SpaceCharWidth is set, so call this after the control has
        /// drawn at least once. Until then the size is zero and a space advances only by
        /// SpaceCharWidth.
        /// </summary>
        public void PrepareSpaceSize(string model_char)
        {
            using (Bitmap bmp = new Bitmap(16, 16))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Brush brush = new SolidBrush(TextInfo.ForeColor))
            using (Font font = new Font(TextInfo.Font.FontFamily, this._DrawnHeight, TextInfo.Font.Style, GraphicsUnit.World))
            {
                _SpaceCharSize = g.MeasureString(model_char, font);
            }
        }
        /// <summary>
        /// Layout result of CalcTextAlign: a StringFormat plus either an anchor point for unwrapped
        /// text or a layout box built from location and size for wrapped text.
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
        public virtual Image BuildImage()
        {
            Image img;
            Image icon_image = null;
            PointF adj_pos = this.TextInfo.AdjLocation;
            if (BImages == null) // NULLならコントロール全体に描画とする。
            {
                // A new bitmap is made on each call because ImageChange disposes the previous
                // Image.
                img = new Bitmap(this.Size.Width, this.Size.Height);
                using (Graphics g = Graphics.FromImage(img))
                {
                    g.Clear(this.BackColor);
                    this.drawGraphics(g, img.Size, adj_pos);
                }
                return img;
            }
            // Precedence is disabled, then limited, then activated, then pressed (only when
            // PressEnabled), then enabled. For example, an activated button that is pressed still
            // shows the activated image. This reads the counted Enabled below.
            if (Enabled)
            {
                if (_Limitted)
                {
                    img = BImages.LimittedButtonImage;
                    if (IconImages != null)
                        icon_image = IconImages.LimittedButtonImage;
                }
                else
                {
                    if (_Activated)
                    {
                        img = BImages.ActivatedButtonImage;
                        if (IconImages != null)
                            icon_image = IconImages.ActivatedButtonImage;
                    }
                    else
                    {
                        if (_Pressed && PressEnabled)
                        {
                            img = BImages.PressedButtonImage;
                            if (IconImages != null)
                                icon_image = IconImages.PressedButtonImage;
                            // The pressed state shifts both the icon and the text by PressedAdj.
                            adj_pos = TextInfo.PressedAdj;
                        }
                        else
                        {
                            img = BImages.EnabledButtonImage;
                            if (IconImages != null)
                                icon_image = IconImages.EnabledButtonImage;
                        }
                    }
                }
            }
            else
            {
                img = BImages.DisabledButtonImage;
                if (IconImages != null)
                    icon_image = IconImages.DisabledButtonImage;
            }
            // The chosen state image is copied and scaled to the control size, so the shared
            // ButtonImages are never passed to ImageChange and disposed. The chosen slot must hold
            // an image.
            var bmp = new Bitmap(img, this.Size);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                if (icon_image != null)
                {
                    // The icon is centred using integer division plus the text offset. For
                    // example, width 101 and icon width 40 give x = adj.X + 30.
                    g.DrawImage(icon_image, adj_pos.X + (this.Width - icon_image.Width) / 2,
                        adj_pos.Y + (this.Height - icon_image.Height) / 2);
                }
                drawGraphics(g, bmp.Size, adj_pos);
            }
            return bmp;
        }
        protected virtual void ImageChange(Image image)
        {
            // The previous image is disposed here, so no other code may keep using it.
            if (this.Image != null)
                this.Image.Dispose();
            // When Alpha is not 1, TryAlphaImage returns a faded copy and disposes the freshly
            // built image.
            this.Image = this._Alpha.TryAlphaImage( image);
            if (ImageChangedEvent != null)
                ImageChangedEvent(this);
        }
        protected virtual void Draw()
        {
            if (this.DesignMode)
                return;

            Image img = this.BuildImage();

            this.ImageChange(img);
        }
        protected virtual void drawGraphics(Graphics g, Size size, PointF textPosAdj)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = _RenderingHint;
            using (Brush brush = new SolidBrush(TextInfo.ForeColor))
            {
                // Ratio mode scales with the bitmap height; for example, height 50 and ratio 0.6
                // give 30.
                if (TextInfo.UseRateHeight)
                    _DrawnHeight = TextInfo.RateHeight * size.Height;
                else
                    _DrawnHeight = TextInfo.Height;
                bool is_wrap = TextInfo.WordWrap;
                TextAlignStruct align = CalcTextAlign(TextInfo.Align, is_wrap, textPosAdj, size);

                // Outlined text is built as a path with the drawn height as its em size, stroked
                // and then filled. The fill therefore covers the inner half of the stroke.
                if (TextInfo.EdgeWidth != 0)
                {
                    using (GraphicsPath p = new GraphicsPath())
                    {
                        if (is_wrap)
                        {
                            p.AddString(TextInfo.Text, TextInfo.Font.FontFamily, (int)TextInfo.Font.Style, _DrawnHeight,
                                new RectangleF(align.location, align.size), align.sf);
                        }
                        else
                        {
                            p.AddString(TextInfo.Text, TextInfo.Font.FontFamily, (int)TextInfo.Font.Style, _DrawnHeight,
                                align.location, align.sf);
                        }
                        using (Pen pen = new Pen(TextInfo.EdgeColor, TextInfo.EdgeWidth))
                        {
                            pen.LineJoin = LineJoin.Miter;
                            // A miter limit of 1.5 keeps sharp glyph corners from producing long
                            // spikes in the outline.
                            pen.MiterLimit = 15.0f / 10.0f;
                            g.DrawPath(pen, p);
                        }
                        g.FillPath(brush, p);
                    }
                }
                else
                {
                    // This constructor sizes the font in points, whereas the fitted and minimum
                    // fonts below use world units.
                    using (Font font = new Font(TextInfo.Font.FontFamily, _DrawnHeight, TextInfo.Font.Style))
                    {
                        if (is_wrap)
                        {
                            g.DrawString(TextInfo.Text, font, brush,
                                new RectangleF(align.location, align.size),
                                align.sf);
                        }
                        else
                        {
                            bool draw_flag = false;
                            // Shrink-to-fit applies only when MinHeight is non-zero. Text as wide
                            // as the client area or wider is scaled by client width divided by
                            // measured width.
                            if (TextInfo.MinHeight != 0)
                            {
                                SizeF measured = g.MeasureString(TextInfo.Text, font, PointF.Empty, align.sf);
                                if (measured.Width >= this.ClientSize.Width)
                                {
                                    // For example, client width 100, measured 125 and height 30
                                    // give rate 0.8 and size 24. With MinHeight 26, the text is
                                    // instead drawn at 26 and wrapped into the layout box.
                                    float rate = this.ClientSize.Width / measured.Width;
                                    if (_DrawnHeight * rate < TextInfo.MinHeight)
                                    {
                                        using (Font min_font = new Font(TextInfo.Font.FontFamily, TextInfo.MinHeight, TextInfo.Font.Style, GraphicsUnit.World))
                                        {
                                            // The layout is recomputed in wrap mode so that
                                            // minimum-size text can break into lines inside the
                                            // control.
                                            align = CalcTextAlign(TextInfo.Align, true, textPosAdj, size);
                                            g.DrawString(TextInfo.Text, min_font, brush, new RectangleF(align.location, align.size), align.sf);
                                        }
                                    }
                                    else
                                    {
                                        using (Font fit_font = new Font(TextInfo.Font.FontFamily, _DrawnHeight * rate, TextInfo.Font.Style, GraphicsUnit.World))
                                        {
                                            g.DrawString(TextInfo.Text, fit_font, brush, align.location, align.sf);
                                        }
                                    }
                                    // Once a shrink or minimum-size draw has happened, the normal
                                    // drawing paths below are skipped.
                                    draw_flag = true;
                                }
                            }
                            if (!draw_flag)
                            {
                                // Letter-spacing mode: each character is drawn alone at integer
                                // positions and advanced by its measured width plus
                                // SpaceCharWidth. For example, width 12.7 with spacing 3 advances
                                // by 15.
                                if (TextInfo.SpaceCharWidth != 0)
                                {
                                    Point loc = Point.Ceiling(align.location);
                                    for (int i = 0; i < TextInfo.Text.Length; ++i)
                                    {
                                        string s = TextInfo.Text[i].ToString();
                                        // Spaces are not drawn. They advance by the width measured
                                        // in PrepareSpaceSize plus the spacing.
                                        if (s[0] == ' ')
                                        {
                                            loc.X += (int)(_SpaceCharSize.Width + TextInfo.SpaceCharWidth);  // char間隔を広げる
                                            continue;
                                        }
                                        SizeF strMeasureResult = g.MeasureString(s, font);
                                        g.DrawString(s, font, brush, loc, align.sf);
                                        loc.X += (int)(strMeasureResult.Width + TextInfo.SpaceCharWidth);  // char間隔を広げる
                                    }
                                }
                                else if (TextInfo.HighQuarity)
                                {
                                    Point loc = Point.Ceiling(align.location);
                                    // TextRenderer ignores align.sf and uses only the rounded
                                    // anchor with horizontal centering.
                                    TextRenderer.DrawText(g, TextInfo.Text, font, loc, TextInfo.ForeColor, TextFormatFlags.HorizontalCenter);
                                }
                                else
                                {
                                    g.DrawString(TextInfo.Text, font, brush, align.location, align.sf);
                                }
                            }
                        }
                    }
                }
            }
        }
        public static TextAlignStruct CalcTextAlign(ContentAlignment text_align, bool wrap, PointF txtlocation, SizeF size)
        {
            // location starts at the caller's offset and size at the full area; each branch then
            // sets the StringFormat and adjusts one of the two.
            var r = new TextAlignStruct(txtlocation, size);
            if (text_align == ContentAlignment.TopLeft)
            {
                // Wrapped text draws into the box at location. TopLeft, TopCenter and MiddleLeft
                // shrink that box by the offset, so size 100x50 with offset (5,2) gives box
                // (5,2,95,48).
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Near;
                    r.size.Height -= r.location.Y;
                    r.size.Width -= r.location.X;
                }
                else
                {
                    r.location.Y += -0.0f/100; // テキストの縁をなるべくコンポーネント外に出さない。
                    // Unwrapped text is anchored at a point moved to the matching edge or centre,
                    // and the StringFormat aligns the text around that point.
                    r.location.X += 0;
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.TopCenter)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Near;
                    r.size.Height -= r.location.Y;
                    r.size.Width -= r.location.X;
                }
                else
                {
                    r.location.Y += -0.0f/100; // テキストの縁をなるべくコンポーネント外に出さない。
                    r.location.X += size.Width / 2;
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.TopRight)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Near;
                }
                else
                {
                    r.location.Y += -0.0f/100; // テキストの縁をなるべくコンポーネント外に出さない。
                    r.location.X += size.Width;
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Near;
                }
            }
            else if (text_align == ContentAlignment.MiddleCenter)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    // For example, MiddleCenter on 100x50 with no offset anchors at (50,25) and
                    // centres the text on it both ways.
                    r.location.Y += size.Height / 2;
                    r.location.X += size.Width / 2;
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.MiddleLeft)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Center;
                    r.size.Height -= r.location.Y;
                    r.size.Width -= r.location.X;
                }
                else
                {
                    r.location.Y += size.Height / 2;
                    r.location.X += -0.0f/100; // テキストの縁をなるべくコンポーネント外に出さない。
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.MiddleRight)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Center;
                }
                else
                {
                    r.location.Y += size.Height / 2;
                    r.location.X += size.Width;
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Center;
                }
            }
            else if (text_align == ContentAlignment.BottomLeft)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    r.location.Y += size.Height;
                    r.location.X += -0.0f/100; // テキストの縁をなるべくコンポーネント外に出さない。
                    r.sf.Alignment = StringAlignment.Near;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
            }
            else if (text_align == ContentAlignment.BottomCenter)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    r.location.Y += size.Height;
                    r.location.X += size.Width / 2;
                    r.sf.Alignment = StringAlignment.Center;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
            }
            else if (text_align == ContentAlignment.BottomRight)
            {
                if (wrap)
                {
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
                else
                {
                    r.location.Y += size.Height;
                    r.location.X += size.Width;
                    r.sf.Alignment = StringAlignment.Far;
                    r.sf.LineAlignment = StringAlignment.Far;
                }
            }
            // Any other ContentAlignment value leaves location and size unchanged with the default
            // near/near format.
            return r;
        }
        #region Extended Enabled
        /// <summary>
        /// Hides Control.Enabled without overriding it, so code that holds the control as a Control
        /// or PictureBox reads and writes the plain flag.
        /// </summary>
        public bool Enabled
        {
            get
            {
                // In counted mode the result comes from the count, not from the underlying flag.
                if (this._UseWWEnabled)
                    return this._DisableCount == 0;
                return base.Enabled;
            }
            set
            {
                if (this._UseWWEnabled)
                {
                    // Each true undoes one false. For example, false, false, true leaves count 1
                    // and the control disabled; a second true reaches 0 and enables it.
                    if (value) // true ?
                    {
                        if (!decDisable())
                            base.Enabled = value; // カウントが 0 になった! 大元がtrueになっていたら有効に出来る。
                    }
                    else
                    {
                        this._DisableCount++;   // 引く数
                        base.Enabled = value;
                    }
                }
                else
                    base.Enabled = value;
            }
        }
        bool _UseWWEnabled = false;
        public bool UseWWEnabled
        {
            get
            {
                return this._UseWWEnabled;
            }
            set
            {
                // Switching mode clears the count and re-applies the current underlying flag.
                this._UseWWEnabled = value;
                ResetEnabled();
            }
        }
        /// <summary>
        /// ロックしていた Enabled フラグを解除する。
        /// </summary>
        public void ResetEnabled()
        {
            this._DisableCount = 0;
            // The underlying flag is passed back through the property: true keeps the count at 0,
            // while false in counted mode counts as one disable.
            this.Enabled = base.Enabled;
        }
        int _DisableCount = 0;
        /// <summary>
        /// Decrements with a floor of 0 and reports whether any disables remain, so surplus trues
        /// are not stored.
        /// </summary>
        bool decDisable()
        {
            this._DisableCount--;
            if (this._DisableCount < 0)
                this._DisableCount = 0;
            return this._DisableCount != 0;
        }
        #endregion
    }
    /// <summary>
    /// Draws two text blocks, TextInfo and UnitInfo, onto the same button image.
    /// </summary>
    class MultiTextCtrl : ABasicCtrl
    {
        public ATextInfo UnitInfo = new ATextInfo();
        public MultiTextCtrl()
        {
            // Shares the redraw callback set by the base constructor, so UnitInfo changes also
            // repaint the control.
            this.UnitInfo.TextEvent = this.TextInfo.TextEvent;
        }
        protected override void drawGraphics(Graphics g, Size size, PointF textPosAdj)
        {
            // TextInfo is swapped temporarily because base.drawGraphics reads that field, and it
            // is restored afterwards. Each block uses its own AdjLocation rather than textPosAdj,
            // and _DrawnHeight ends up as UnitInfo's height.
            ATextInfo tmp = this.TextInfo;
            ATextInfo[] Info = {  this.TextInfo , this.UnitInfo };
            foreach (ATextInfo ti in Info)
            {
                TextInfo = ti;
                base.drawGraphics(g, size, ti.AdjLocation);
            }
            TextInfo = tmp;
        }
    }
    /// <summary>
    /// Fades or tints images through a color matrix kept in a single ImageAttributes.
    /// </summary>
    class AlphaImprements
    {
        protected float _Alpha = 1f;
        protected System.Drawing.Imaging.ImageAttributes m_Alpha = new System.Drawing.Imaging.ImageAttributes();

        public AlphaImprements()
        {
            this._Alpha = 1f;
        }
        public Image TryAlphaImage(Image img, bool dispose = true)
        {
            // At alpha 1 the input instance itself is returned and never disposed.
            if (this._Alpha == 1f) // 1(Full)のときは、そのまま帰還する。
                return img;
            // Otherwise the image is redrawn through m_Alpha into a new bitmap of the same size,
            // and the input is disposed unless dispose is false.
            var b = new Bitmap(img.Width, img.Height);
            using (Graphics gg = Graphics.FromImage(b))
            {
                gg.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height),
                    0, 0, img.Width, img.Height, GraphicsUnit.Pixel, m_Alpha);
            }
            if (dispose)
                img.Dispose();
            return b;
        }
        public float Value
        {
            get
            {
                return _Alpha;
            }
            set
            {
                _Alpha = value;
                // At 1 the matrix is left as it was; TryAlphaImage skips it in that case anyway.
                if (this._Alpha == 1f) // 1(Full)のときは、処理無し。
                    return;
                System.Drawing.Imaging.ColorMatrix cm = new System.Drawing.Imaging.ColorMatrix();
                cm.Matrix00 = 1;
                cm.Matrix11 = 1;
                cm.Matrix22 = 1;
                // This scales each pixel's alpha; for example, 0.5 turns alpha 255 into about 128.
                cm.Matrix33 = value; // 透過率を0～1で指定する。
                cm.Matrix44 = 1;
                m_Alpha.SetColorMatrix(cm);
            }
        }
        /// <summary>
        /// Writes a channel-scaling matrix with alpha 1 into the same ImageAttributes, replacing
        /// any fade set through Value. Whichever call wrote last decides what both image methods
        /// apply.
        /// </summary>
        public void RGBoffset(float r, float g, float b)
        {
            System.Drawing.Imaging.ColorMatrix mat = new System.Drawing.Imaging.ColorMatrix();
            mat.Matrix00 = r;
            mat.Matrix11 = g;
            mat.Matrix22 = b;
            mat.Matrix33 = 1;
            mat.Matrix44 = 1;
            m_Alpha.SetColorMatrix(mat);
        }
        /// <summary>
        /// Always copies through m_Alpha, whatever the alpha value.
        /// </summary>
        public Image RGBoffsetImage(Image img, bool dispose = true)
        {
            var b = new Bitmap(img.Width, img.Height);
            using (Graphics gg = Graphics.FromImage(b))
            {
                gg.DrawImage(img, new Rectangle(0, 0, img.Width, img.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, m_Alpha);
            }
            if (dispose)
                img.Dispose();
            return b;
        }
    }
    /// <summary>
    /// Counted enable flag without a control: Enabled is true only while no disables are
    /// outstanding.
    /// </summary>
    class RefCountEnable
    {
        private int _DisableCount = 0;
        public bool Enabled
        {
            get
            {
                return this._DisableCount == 0;
            }
            set
            {
                if (value) // true ?
                {
                    // True at a count of 0 leaves the count at 0, so extra enables are not banked.
                    decDisable();
                }
                else
                {
                    this._DisableCount++;   // 引く数
                }
            }
        }
        /// <summary>
        /// ロックしていた Enabled フラグを解除する。
        /// </summary>
        public void ResetEnabled()
        {
            this._DisableCount = 0;
        }
        bool decDisable()
        {
            this._DisableCount--;
            if (this._DisableCount < 0)
                this._DisableCount = 0;
            return this._DisableCount != 0;
        }
    }
}
