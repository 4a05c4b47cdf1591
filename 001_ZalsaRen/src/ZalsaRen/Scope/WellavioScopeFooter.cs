/*
 * Footer control that shows the image from one of two footer renderers as its background, chosen
 * by Style, and paints an orange bar rectangle into ImageL1. Both renderers are kept in step with
 * the client size. Text setters always update the stored state in the renderer but rebuild the
 * image only when that renderer's style is active, so switching Style later renders the latest
 * texts. Rebuilds run only for a positive client size, because the renderers create bitmaps of
 * that size.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class WellavioScopeFooter : WellavioMutiImageL1
    {
        #region プロパティ



        private Rectangle _NarrowBar_Rect;
        public Rectangle NarrowBar_Rect
        {
            get { return _NarrowBar_Rect; }
            // Setting the rectangle repaints immediately; it is given in client coordinates.
            set { _NarrowBar_Rect = value; OnDrawNarrowBar(); }
        }

        private void OnDrawNarrowBar()
        {
            if (this.ClientSize.Width <= 0)
                return;
            if (this.ClientSize.Height <= 0)
                return;

            // The bitmap starts transparent, and the clip limits Clear to the bar rectangle, so
            // only that area turns orange.
            Image img = new Bitmap(this.ClientSize.Width, this.ClientSize.Height);
            using (Graphics g = Graphics.FromImage(img))
            {
                //枠線を表示するとき
                g.SetClip(_NarrowBar_Rect);
                g.Clear(ColorStore.BarOrange1);
            }

            // The new image is installed before the old one is disposed, so ImageL1 never refers
            // to a disposed bitmap.
            Image oldimg = ImageL1;
            ImageL1 = img;
            if (oldimg != null)
            {
                oldimg.Dispose();
            }
        }

        #endregion

        #region コンストラクタ

        public WellavioScopeFooter(string name, ScopeFooterStyle ftype)
            : base(name)
        {
            _style = ftype;

            // One 28 px font shared by both renderers.
            Font font = new Font(
                FontStore.Table.font025Text.FontFamily,
                28, FontStyle.Regular,
                GraphicsUnit.Pixel);

            _rendererA = new ScopeFooterA(font);
            // This is the size known at construction, and OnClientSizeChanged updates both
            // renderers later. No image is built here; the first one comes from the Style setter
            // or a size change.
            _rendererA.Size = this.ClientSize;

            _rendererB = new ScopeFooterB(font);
            _rendererB.Size = this.ClientSize;
        }

        #endregion

        #region スタイル

        private ScopeFooterStyle _style;
        private ScopeFooterA _rendererA;
        private ScopeFooterB _rendererB;

        /// <summary>
        /// Setting the style rebuilds the full image every time, even when the value is unchanged.
        /// </summary>
        public ScopeFooterStyle Style
        {
            get { return _style; }
            set
            {
                _style = value;

                if (_style == ScopeFooterStyle.StyleA)
                {
                    NewBackgroundImage = _rendererA.FullImage_Build();
                }
                else if (_style == ScopeFooterStyle.StyleB)
                {
                    NewBackgroundImage = _rendererB.FullImage_Build();
                }
            }
        }

        public bool NarrowSized
        {
            get { return _rendererA.NarrowSized; }
            // Rebuilds only on a real change and only in StyleA; the flag is stored on renderer A
            // either way.
            set
            {
                bool preval = _rendererA.NarrowSized;
                _rendererA.NarrowSized = value;

                if (preval != value)
                {
                    if (_style == ScopeFooterStyle.StyleA)
                    {
                        NewBackgroundImage = _rendererA.FullImage_Build();
                    }
                }
            }
        }

        /// <summary>
        /// Updates the center text. The partial build relies on renderer A's caches from an earlier
        /// full build.
        /// </summary>
        public void Freq(String text) 
        {
            _rendererA.FreqText = text;

            if (_style == ScopeFooterStyle.StyleA)
            {
                NewBackgroundImage = _rendererA.Freq_Build();
            }
        }

        public void RefreshImportList(String[] text_list)
        {
            _rendererA.ImportList(text_list);

            if (_style == ScopeFooterStyle.StyleA)
            {
                NewBackgroundImage = _rendererA.RefreshImportList();
            }
        }

        /// <summary>
        /// Stores both texts on renderer B and, in StyleB, redraws them over the cached grid, which
        /// must come from an earlier full build.
        /// </summary>
        public void FreqLR(String f1, string f2) 
        {
            _rendererB.Freq12_Text(f1, f2);

            if (_style == ScopeFooterStyle.StyleB)
            {
                NewBackgroundImage = _rendererB.Freq12_Build();
            }
        }

        #endregion

        #region イベント

        /// <summary>
        /// Zero sizes are skipped because the renderers cannot build empty bitmaps; the base
        /// handler runs in every case.
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            if (this.ClientSize.Width > 0)
            {
                if (this.ClientSize.Height > 0)
                {
                    _rendererA.Size = this.ClientSize;
                    _rendererB.Size = this.ClientSize;
                    if (_style == ScopeFooterStyle.StyleA)
                    {
                        NewBackgroundImage = _rendererA.FullImage_Build();
                    }
                    else if (_style == ScopeFooterStyle.StyleB)
                    {
                        NewBackgroundImage = _rendererB.FullImage_Build();
                    }
                }
            }

            base.OnClientSizeChanged(e);
        }

        #endregion

    }
}
