/*
 * Hosts one channel's scope: a frame with a 3D layer and a 2D layer in the same space, only one
 * visible at a time, plus a footer strip. The pixel buffers behind the layers are filled by
 * MUST_FAST2 draw calls through HookImage.scan0. KameScopeLayer paints, in order, a base, the
 * scaled scope bitmap, the markers and an overlay hook. Mouse callbacks are forwarded with the
 * channel number so one handler can serve several windows. MarkerHeadRenderer draws a marker head
 * image with a vertical line below it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

//------------------------------------------------
// スコープを入れるエリア
//------------------------------------------------
namespace ZalsaRen {
    class ScopeConst {
		public const int BITMAP_WIDTH = 1920; // 3D
		public const int BITMAP_HEIGHT = 1040;
		public const int WFALL_HEIGHT = 1920; // 2DW
		/// <summary>
		/// KameScopeLayer.DrawL1 shows only the top-left SCOPE_WIDTH x SCOPE_HEIGHT pixels of a
		/// layer's background bitmap, stretched to the control.
		/// </summary>
		public const int SCOPE_WIDTH = 1499; // WFALL は横1920分ある
		public const int SCOPE_HEIGHT = 445;
		public const int SCOPE_HEIGHT_2D_U = 180; // 320 - 140
		public const int WFALL_LEN = 264; // ウォータフォール履歴長
		public const int SCOPE_BOTTOM_GRID_OFFSET = 181; // グリットオフセット

		public const int FOOTER_HEIGHT = 20;

		public const int SCOPE_WIDTH_AF_OSC = 391;
        public const int SCOPE_HEIGHT_AF_OSC = 116;

		public const int SCOPE_WIDTH_AF_FFT = 391;
        public const int SCOPE_HEIGHT_AF_FFT = 100;

		public const int MULTI_HEIGHT_MIN = 50;
		public const int MULTI_HEIGHT_MAX = 180;
		public const int SCOPE_2D_HEIGHT_INDEX_DEF = 1; // 2Dスペクトラムのデフォルトは 90dot なので 1

	}

	class ScopeWindow : KameFrame
    {
        /// <summary>
        /// Channel number passed to every MUST_FAST2 call and to the mouse callbacks.
        /// </summary>
        private int _ch;
        public KameScopeLayer GraphLayer;
        public KameScopeFooter ScopeFooter;

        private HookImage _hookImage_3D;
        private HookImage _hookImage_2D;
        private HookImage _hookImage_2D_WF;

        private KameScopeLayer3D GraphLayer_3D;
        public KameScopeLayer2D GraphLayer_2D;

        /// <summary>
        /// Starts true to match GraphLayer pointing at the 3D layer while the 2D layer is hidden.
        /// </summary>
        private bool _Is3D = true;

        public ScopeWindow(int ch, String name)
            : base(name)
        {
            _ch = ch;
            FramePadding = new System.Windows.Forms.Padding(2, 0, 2, 0);
            FrameColor = ColorStore.FrameBlack;

            MarkerRenderer mremdr = new MarkerRenderer();

            GraphLayer_3D = new KameScopeLayer3D("GraphLayer_3D",mremdr);
            GraphLayer_3D.Dock = DockStyle.Fill;
            GraphLayer_3D.NonBackColor = true;
            GraphLayer_3D.BackColor = Color.Transparent;

			GraphLayer_2D = new KameScopeLayer2D("GraphLayer_2D",mremdr);
			GraphLayer_2D.Dock = DockStyle.Fill;
			GraphLayer_2D.NonBackColor = true;
			GraphLayer_2D.BackColor = Color.Transparent;

			_hookImage_3D = new HookImage();
            // The same Bitmap object is set up in HookImage and assigned as the 3D layer's
            // BackgroundImage, so both refer to one pixel store.
            Bitmap bmp = new Bitmap(ScopeConst.BITMAP_WIDTH, ScopeConst.BITMAP_HEIGHT, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            _hookImage_3D.Setup(bmp);
            GraphLayer_3D.BackgroundImage = bmp;

			_hookImage_2D = new HookImage();
			Bitmap bmp2d = new Bitmap(ScopeConst.BITMAP_WIDTH, ScopeConst.BITMAP_HEIGHT*2, System.Drawing.Imaging.PixelFormat.Format32bppPArgb); // 1920 * 2080
			_hookImage_2D.Setup(bmp2d);

			_hookImage_2D_WF = new HookImage();
			Bitmap bmp2d_wf = new Bitmap(ScopeConst.BITMAP_WIDTH, ScopeConst.WFALL_HEIGHT, System.Drawing.Imaging.PixelFormat.Format32bppPArgb); // 1920 * 1920
			_hookImage_2D_WF.Setup(bmp2d_wf);


			GraphLayer_2D.UpperHeight = (180-90);
            GraphLayer_2D.UpperImage = bmp2d;
            GraphLayer_2D.LowerImage = bmp2d_wf;
            GraphLayer_2D.Visible = false;

			ScopeFooter = new KameScopeFooter("ScopeFooter",ScopeFooterStyle.StyleA);
            ScopeFooter.NarrowSized = false;
            ScopeFooter.Height = 20;
            ScopeFooter.Dock = DockStyle.Bottom;

            // GraphLayer always refers to the currently visible layer; Is3D switches it.
            GraphLayer = GraphLayer_3D;


			//--------- Add Control
			this.Controls.Add(GraphLayer_3D);
            this.Controls.Add(GraphLayer_2D);
            // The fill-docked layers are added before the bottom-docked footer; the last-added
            // control docks first, so the footer takes its 20-pixel strip and the layers fill the
            // rest.
            this.Controls.Add(ScopeFooter);
        }
        //------------
        // public func
        //------------
        public void SetGraphMouseDown(Action<int,object,MouseEventArgs> callback)
        {
            // Handlers go on both layers so the callback fires whichever one is visible; each call
            // adds another pair, so calling this twice runs the callback twice per event.
            GraphLayer_3D.MouseDown += delegate(object so, MouseEventArgs ea)
            {
                callback(_ch,so,ea);
            };

			GraphLayer_2D.MouseDown += delegate (object so, MouseEventArgs ea)
			{
				callback(_ch, so, ea);
			};
        }

        public void SetGraphMouseWheel(Action<int,object,MouseEventArgs> callback)
        {
            GraphLayer_3D.MouseWheel += delegate(object so, MouseEventArgs ea)
            {
				callback(_ch, so, ea);
            };

			GraphLayer_2D.MouseWheel += delegate (object so, MouseEventArgs ea)
			{
				callback(_ch, so, ea);
			};

		}

		public bool Is3D
		{
			get
			{
				return _Is3D;
			}
			set
			{
				// Hides the old layer before switching and shows the new one after, so only one of
				// the two is visible; assigning the current value just hides and re-shows the same
				// layer.
				_Is3D = value;
				GraphLayer.Visible=false;
				if (value)
				{
					GraphLayer = GraphLayer_3D;
				}
				else
				{
					GraphLayer = GraphLayer_2D;
				}
				GraphLayer.Visible = true;
			}
		}


		/// <summary>
		/// brank sets NoImage, which suppresses the bitmap blit on the next paint, but the native
		/// drawing still runs. The 3D bitmap is redrawn in both modes, the 2D spectrum only in 2D
		/// mode, and the waterfall always, with !_Is3D passed as its flag. GraphLayer_2D.NoImage is
		/// updated only while 2D mode is active.
		/// </summary>
		public void Draw3D2D(bool brank = false)
        {
            GraphLayer_3D.NoImage = brank;
			MUST_FAST2.DrawScope3D(_hookImage_3D.scan0, _ch, true, 0, 0, GraphLayer_3D.BackgroundImage.Width, GraphLayer_3D.BackgroundImage.Height); // 3D

			if (!_Is3D)
			{
				GraphLayer_2D.NoImage = brank;
				MUST_FAST2.DrawScope2D_SPE(_hookImage_2D.scan0, _ch, 0, 0, ScopeConst.WFALL_LEN); // 2D Spectrum
			}
            MUST_FAST2.DrawScope2D_WF(_hookImage_2D_WF.scan0, _ch, !_Is3D, 0, 0, ScopeConst.WFALL_HEIGHT); // 2D WFall (in 2DSpe mode)

		}

        public void ClearDraw()
        {
            // Clears each of the three bitmaps through ScopeBitmap.Clear and skips any that is
            // null.
            Image tmp = null;
            tmp = GraphLayer_3D.BackgroundImage;
            if (tmp != null)
            {
                ScopeBitmap.Clear(tmp);
            }

            tmp = GraphLayer_2D.UpperImage;
            if (tmp != null)
            {
                ScopeBitmap.Clear(tmp);
            }

            tmp = GraphLayer_2D.LowerImage;
            if (tmp != null)
            {
                ScopeBitmap.Clear(tmp);
            }
        }
    }

    //------------------------------------------------
    class KameScopeLayer : KameBasicBox
    {
		/// <summary>
		/// Painted as the base only when NonBackColor is set; nothing in this class assigns it.
		/// </summary>
		protected Image _Image0;
		public MarkerStatus Marker;
        private MarkerRenderer _MarkerRenderer;
        public Boolean CenterLineVisible;
        public Boolean NonBackColor { get; set; }
        protected Pen CenterLinePen;
        public Boolean NoImage;

        public KameScopeLayer(String name, MarkerRenderer marker_renderer)
            : base(name)
        {
            Marker = new MarkerStatus();
            _MarkerRenderer = marker_renderer;
            CenterLinePen = new Pen(ColorStore.GridWhite);
        }

        protected virtual Rectangle GetMarkerRect()
        {
            return this.ClientRectangle;
        }

        /// <summary>
        /// Stretches the top-left 1499 x 445 region of BackgroundImage over the whole client area,
        /// whatever the bitmap's full size.
        /// </summary>
        protected virtual void DrawL1(PaintEventArgs e)
        {
            if (this.BackgroundImage != null)
            {
                e.Graphics.DrawImage(
					this.BackgroundImage, this.ClientRectangle,
					0, 0, ScopeConst.SCOPE_WIDTH, ScopeConst.SCOPE_HEIGHT, GraphicsUnit.Pixel);
            }
        }

        /// <summary>
        /// Empty overlay hook; it runs last in OnPaintBackground, after the markers.
        /// </summary>
        protected virtual void DrawL2(PaintEventArgs e)
        {
        }


        //-------------------
        // event Handler
        //-------------------
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Replaces the base background painting entirely, since base is not called, so
            // BackgroundImage is drawn only through DrawL1 and is never tiled by the control.
            MyCounter();

            Graphics g = e.Graphics;

            if (NonBackColor)
            {
                if (_Image0 != null)
                {
                    // SourceCopy writes _Image0's pixels, alpha included, without blending;
                    // blending is restored for the layers drawn after it.
                    g.CompositingMode = CompositingMode.SourceCopy;
                    g.DrawImage(_Image0, Point.Empty);
                    g.CompositingMode = CompositingMode.SourceOver;
                }

            }
            else
            {
                g.FillRectangle(_Brush, this.ClientRectangle);
            }

            if (!NoImage)
            {
                DrawL1(e);
            }

            // Markers are drawn even when NoImage hides the scope bitmap.
            _MarkerRenderer.Draw(e.Graphics, GetMarkerRect(), Marker);

            DrawL2(e);
        }
    }

    // Spectrum マーカー
    //------------------------------------------------
    class MarkerHeadRenderer
    {
        private int Margin_Y;
        private Image Image;
        private Rectangle Rect;
        private Pen Pen;

        /// <summary>
        /// Rect keeps location (0,0) and the image size and serves as the source rectangle;
        /// Margin_Y is the head's distance from the top of the marker area.
        /// </summary>
        public MarkerHeadRenderer(Image img, Color color, int margin_y)
        {
            Image = img;
            Rect.Size = img.Size;
            Pen = new Pen(color);
            Margin_Y = margin_y;
        }

        /// <summary>
        /// center is an x offset within mrect: with mrect at (0,0), center 100 and an 11x8 head
        /// with margin 5, the head is drawn at x 95, y 5, and the line runs at x 100 from y 13 to
        /// mrect.Bottom - 1.
        /// </summary>
        public void Draw(Graphics g, Rectangle mrect, int center)
        {
            g.DrawImage(Image, new Rectangle(mrect.X + center - (Rect.Width / 2), mrect.Y + Margin_Y, Rect.Width, Rect.Height), Rect, GraphicsUnit.Pixel);
            g.DrawLine(Pen, mrect.X + center, mrect.Y + Margin_Y + Rect.Height, mrect.X + center, mrect.Bottom - 1);
        }
    }
}
