/*
 * Two scope layer controls that prepare a scaled background image in _Image0 and paint over it.
 * The 3D layer stretches a fixed 1499 by 445 background over the whole client area and draws a
 * full-height center line. The 2D layer splits the client area at UpperHeight: the top shows the
 * grid rows and the scaled UpperImage, and the rest shows LowerImage cut to fit. Both rebuild
 * _Image0 whenever the client size changes, installing the new bitmap before disposing the old
 * one.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ZalsaRen
{
    class WellavioScopeLayer3D : WellavioScopeLayer
    {
        private Image _backImage;

        /// <summary>
        /// The background is composited once: a black fill with the grid image drawn at natural
        /// size, 36 px down.
        /// </summary>
        public WellavioScopeLayer3D(string name, MarkerRenderer marker_renderer)
            : base(name, marker_renderer)
        {
            //全体背景画像の作成
            Bitmap bmp = new Bitmap(1499, 445);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(ColorStore.AreaBlack);

                //3DSS 背景グリッドを合成
                Image img = ResourceData.Load(@"\3DSS_C_BackWallGrid_190423.png");
                Rectangle rect = new Rectangle(0, 36, img.Width, img.Height);
                g.DrawImage(img, rect);  //全体を描く
            }

            //背景に使用
            _backImage = bmp;
        }

        /// <summary>
        /// Stretches the whole background to the client rectangle; it is skipped for empty sizes
        /// because Bitmap needs positive dimensions.
        /// </summary>
        public void Image0_Update()
        {
            if (this.ClientSize.Width <= 0)
                return;
            if (this.ClientSize.Height <= 0)
                return;

            Image img = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                g.DrawImage(
                    _backImage,
                    this.ClientRectangle,
                    0,
                    0,
                    _backImage.Width,
                    _backImage.Height,
                    GraphicsUnit.Pixel);
            }

            Image oldimg = _Image0;
            _Image0 = img;
            if (oldimg != null)
            {
                oldimg.Dispose();
            }
        }
                

        protected override void OnClientSizeChanged(EventArgs e)
        {
            Image0_Update();
            base.OnClientSizeChanged(e);
        }

        /// <summary>
        /// Draws a vertical line at the integer middle over the full height; for example, x is 374
        /// for width 749.
        /// </summary>
        protected override void DrawL2(PaintEventArgs e)
        {
            //センターラインなどを描く
            if (this.ClientSize.Width <= 1)
                return;
            if (this.ClientSize.Height <= 1)
                return;
            if (this.CenterLineVisible == false)
                return;
            
            Graphics g = e.Graphics;
            int x = this.ClientSize.Width / 2;
            {
                g.DrawLine(CenterLinePen, x, 0, x, this.ClientSize.Height - 1);
            }
        }
    }

    class WellavioScopeLayer2D : WellavioScopeLayer
    {
        /// <summary>
        /// Size of the source area read from UpperImage; the height also matches the grid block
        /// that ScopeGrid produces.
        /// </summary>
        private const int SRC_W = 1499;
        private const int SRC_H = 180;


        private Image _upperImage;
        private Image _lowerImage;


        private Image _backImage;

        /// <summary>
        /// Height of the upper area in client pixels. Changing it does not rebuild _Image0, so
        /// Image0_Update must be called for the background to follow.
        /// </summary>
        private int _upperHeight = 10;

        public WellavioScopeLayer2D(string name, MarkerRenderer marker_renderer)
            : base(name, marker_renderer)
        {
            //全体背景画像の作成
            Bitmap bmp = new Bitmap(1499, 445);

            // Only rows 0 to 180 of this grid are used: ScopeGrid's nine gray rows and the white
            // rule at row 180.
            ScopeGridClass.ScopeGrid(bmp, 0, 0, 1499, 445, true);

            //背景に使用
            _backImage = bmp;
        }

        public int UpperHeight
        {
            get { return _upperHeight; }
            set { _upperHeight = value; }
        }

        public Image UpperImage
        {
            get { return _upperImage; }
            set { _upperImage = value; }
        }

        public Image LowerImage
        {
            get { return _lowerImage; }
            set { _lowerImage = value; }
        }

        public void Image0_Update() 
        {
            if (this.ClientSize.Width <= 0)
                return;
            if (this.ClientSize.Height <= 0)
                return;

            Image img = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                // SRC_H + 1 source rows are scaled into _upperHeight + 1 destination rows, so the
                // white rule at row 180 lands on the bottom row of the upper area.
                Rectangle desRect = new Rectangle(
                    0,0,
                    this.ClientSize.Width,
                    _upperHeight + 1);

                g.DrawImage(
                    _backImage,
                    desRect,
                    0,
                    0,
                    _backImage.Width,
                    SRC_H + 1,
                    GraphicsUnit.Pixel);
            }

            Image oldimg = _Image0;
            _Image0 = img;
            if (oldimg != null)
            {
                oldimg.Dispose();
            }
        }

        /// <summary>
        /// Markers are confined to the upper area.
        /// </summary>
        protected override Rectangle GetMarkerRect()
        {
            return new Rectangle(0, 0, this.ClientSize.Width, _upperHeight);
        }

        /// <summary>
        /// Nothing is drawn while UpperImage is null, not even LowerImage.
        /// </summary>
        protected override void DrawL1(PaintEventArgs e)
        {
            if (_upperImage != null)
            {            
                //スペクトラム波形を描く
                Graphics g = e.Graphics;
                Rectangle desRect = new Rectangle(
                    0, 0,
                    this.ClientSize.Width,
                    _upperHeight);

                g.DrawImage(
                    _upperImage,
                    desRect,
                    0,
                    0,
                    SRC_W,
                    SRC_H,
                    GraphicsUnit.Pixel);

                //ウォーターレベルを描く
                if (this.ClientSize.Height > _upperHeight + 1)
                {
                    // The lower area starts one row below the upper area. For example, a 750 by
                    // 400 client with UpperHeight 180 gives waterheight 219 at y 181; LowerImage
                    // rows 0 to 218 are taken at the full width of 1499 and squeezed to 750 wide
                    // with no vertical scaling.
                    int waterheight = (this.ClientSize.Height - _upperHeight) - 1;
                    Rectangle desRect2 = new Rectangle(
                        0, _upperHeight + 1,
                        this.ClientSize.Width,
                        waterheight);

                    //描画先は 3 点で渡す (libgdiplus は同じ高さの矩形どうしでは横にも縮めない)
                    g.DrawImage(
                        _lowerImage,
                        new Point[] { desRect2.Location, new Point(desRect2.Right, desRect2.Top), new Point(desRect2.Left, desRect2.Bottom) },
                        new Rectangle(0, 0, SRC_W, waterheight),
                        GraphicsUnit.Pixel);
                }
            }
        }

        protected override void DrawL2(PaintEventArgs e)
        {
            //センターラインなどを描く
            if (this.ClientSize.Width <= 1)
                return;
            // The center line spans only the upper area.
            if (_upperHeight <= 1)
                return;
            if (this.CenterLineVisible == false)
                return;

            Graphics g = e.Graphics;
            int x = this.ClientSize.Width / 2;
            {
                g.DrawLine(CenterLinePen, x, 0, x, _upperHeight - 1);
            }
        }

        protected override void OnClientSizeChanged(EventArgs e)
        {
            Image0_Update();
            base.OnClientSizeChanged(e);
        }
    }
}
