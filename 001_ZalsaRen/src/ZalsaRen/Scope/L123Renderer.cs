/*
 * Builds footer bitmaps in three stacked passes. A fresh bitmap of Size is painted by OnDrawL1,
 * then copied and painted by OnDrawL2, then copied again and painted by OnDrawL3, so each pass
 * draws over the previous pass's pixels. Subclasses override the three hooks, and ScopeFooterA and
 * ScopeFooterB keep intermediate bitmaps so a text change redraws only the later passes. The grid
 * pass also writes each FooterItem2's CenterPoint, which the text passes read, so a full build
 * must run before any partial one. Every returned image is a new bitmap that the caller must
 * dispose.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace ZalsaRen
{
    /// <summary>
    /// Base renderer whose hooks are empty, so its own FullImage_Build yields a blank, transparent
    /// bitmap of Size.
    /// </summary>
    class L123Renderer
    {
        /// <summary>
        /// Pixel size of the bitmap that L1_Build creates; both dimensions must be positive when a
        /// build runs, since Bitmap rejects a zero size.
        /// </summary>
        private Size _size;

        public Size Size
        {
            get { return _size; }
            set { _size = value; }
        }

        protected virtual void OnDrawL3(Graphics g)
        {  
        
        }

        protected virtual void OnDrawL2(Graphics g)
        { 
        
        }

        protected virtual void OnDrawL1(Graphics g)
        { 
        
        }


        /// <summary>
        /// Runs the three passes in L1, L2, L3 order and returns only the last bitmap; the first
        /// two are intermediates that this version keeps no reference to.
        /// </summary>
        public virtual Image FullImage_Build()
        {
            Image imgL1 = L1_Build();
            Image imgL1L2 = L2_Build(imgL1);
            Image imgL1L2L3 = L3_Build(imgL1L2);

            return imgL1L2L3;
        }

        /// <summary>
        /// Copies src into a new bitmap of the same size and lets OnDrawL3 paint over the copy; src
        /// itself is left untouched, so it can serve as a cache, and it must not be null.
        /// </summary>
        protected Image L3_Build(Image src)
        {
            Image img = new Bitmap(src);

            using (Graphics g = Graphics.FromImage(img))
            {
                OnDrawL3(g);
            }

            return img;
        }

        /// <summary>
        /// Same as L3_Build but with the OnDrawL2 hook; ScopeFooterA and ScopeFooterB pass their
        /// cached L1 bitmap here.
        /// </summary>
        protected Image L2_Build(Image src)
        {
            Image img = new Bitmap(src);

            using (Graphics g = Graphics.FromImage(img))
            {
                OnDrawL2(g);
            }

            return img;
        }

        /// <summary>
        /// Starts the chain with a new bitmap of Size, whose pixels stay transparent until OnDrawL1
        /// paints them.
        /// </summary>
        protected Image L1_Build()
        {
            Image img = new Bitmap(_size.Width, _size.Height);

            using (Graphics g = Graphics.FromImage(img))
            {
                OnDrawL1(g);
            }

            return img;
        }
    }

    /// <summary>
    /// Footer with nine label slots under the grid ticks. It caches the L1 result in _line_Image
    /// and the L2 result in _spantext_image, so frequency updates repaint only the L3 pass.
    /// </summary>
    class ScopeFooterA : L123Renderer
    {
        private Image _spantext_image;
        private Image _line_Image;

        private Font _font;

        private FooterBar2 _centerFreqBar;
        /// <summary>
        /// Set once OnDrawL3 has measured the center item's box; the measurement is not repeated
        /// afterwards, even if Font is replaced.
        /// </summary>
        private bool _IsCalc_CR;

        public ScopeFooterA(Font font)
            : base()
        {
            _font = font;

            _centerFreqBar = new FooterBar2();
            // Nine items, one per tick computed by ScopeGrid_Line, which indexes Items 0 to 8.
            for (int i = 0; i < 9; i++)
            {
                _centerFreqBar.Items.Add(new FooterItem2());
            }
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public bool NarrowSized { get; set; }

        /// <summary>
        /// Item 4 sits on the middle tick, because ScopeGrid_Line gives it vgrid[4], which is half
        /// the width.
        /// </summary>
        public String FreqText
        {
            get { return _centerFreqBar.Items[4].Text; }
            set { _centerFreqBar.Items[4].Text = value; }
        }

        /// <summary>
        /// Repaints only the center text on a copy of the cached L2 bitmap; FullImage_Build must
        /// have run first, or _spantext_image is null.
        /// </summary>
        public Image Freq_Build() 
        {
            Image image = L3_Build(_spantext_image);
            return image;
        }

        public void ImportList(string[] text_list)
        {
            _centerFreqBar.RefreshImportList(text_list);
        }


        /// <summary>
        /// Rebuilds the L2 cache from the cached grid bitmap after ImportList has changed the bar
        /// texts, then adds the L3 text; it needs a prior FullImage_Build for _line_Image.
        /// </summary>
        public Image RefreshImportList() 
        {
            if (_spantext_image != null)
            {
                _spantext_image.Dispose();
            }
            _spantext_image = L2_Build(_line_Image);

            Image image = L3_Build(_spantext_image);
            return image;
        }

        /// <summary>
        /// Full rebuild for a new size or style: regenerates both caches in L1 then L2 order,
        /// disposing the old ones, and returns a fresh L3 image owned by the caller.
        /// </summary>
        public override Image FullImage_Build()
        {
            if (_line_Image != null)
            {
                _line_Image.Dispose();
            }
            _line_Image = L1_Build();

            if (_spantext_image != null)
            {
                _spantext_image.Dispose();
            }
            _spantext_image = L2_Build(_line_Image);

            Image image = L3_Build(_spantext_image);
            return image;
        }

        protected override void OnDrawL3(Graphics g)
        { 
            //文字のアンチエイリアスを有効
            g.TextRenderingHint = TextRenderingHint.AntiAlias;

            // Measures the sample "12.345.678" rather than the current text, so the center box
            // keeps a fixed width as the frequency string changes.
            if (_IsCalc_CR == false)
            {
                _IsCalc_CR = true;

                _centerFreqBar.Items[4].SetCalcRect_CR(g, _font, "12.345.678");
            }

            // Draws FreqText right-aligned inside the box measured above, positioned from item 4's
            // CenterPoint, which was set during L1.
            _centerFreqBar.Items[4].Refresh_CR(g, _font);
        }

        protected override void OnDrawL2(Graphics g)
        { 
            //アンチエイリアスを無効
            g.SmoothingMode = SmoothingMode.None;
            //文字のアンチエイリアスを無効
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

            // All bar texts are drawn in this pass with 1-bit text rendering; the center text is
            // added separately in L3.
            _centerFreqBar.DrawTextList(g, _font, NarrowSized);
        }

        protected override void OnDrawL1(Graphics g)
        {
            // Besides drawing the top line and ticks, ScopeGrid_Line stores each item's
            // CenterPoint, which OnDrawL2 and OnDrawL3 rely on; height 0 puts the line on row 0.
            g.Clear(ColorStore.AreaDeepBlue);
            ScopeGridClass.ScopeGrid_Line(g, 0, 0, this.Size.Width, 0, true, _centerFreqBar);
        }
    }

    /// <summary>
    /// Two-text footer that uses only the L1 and L2 passes, caching the L1 grid so Freq12_Build
    /// redraws just the texts.
    /// </summary>
    class ScopeFooterB : L123Renderer
    {
        private Image _line_Image;

        private Font _font;

        private Brush TextBrush = new SolidBrush(ColorStore.TextWhite);
        StringFormat sf_L = StringFormat.GenericTypographic;
        StringFormat sf_R = new StringFormat(StringFormat.GenericTypographic)
        {
            Alignment = StringAlignment.Far
        };

        private string _LeftText;
        private string _RightText;

        private bool _IsLeftRect;
        private Rectangle _LeftRect;

        private FooterBar2 _Bar;

        public ScopeFooterB(Font font)
            : base()
        {
            _font = font;

            _Bar = new FooterBar2();
            for (int i = 0; i < 9; i++)
            {
                _Bar.Items.Add(new FooterItem2());
            }

            sf_R.FormatFlags |= StringFormatFlags.NoWrap;
        }

        public Font Font
        {
            get { return _font; }
            set { _font = value; }
        }

        public void Freq12_Text(string f1,string f2) 
        {
            _LeftText = f1;
            _RightText = f2;
        }

        /// <summary>
        /// Needs a prior FullImage_Build; otherwise _line_Image is null.
        /// </summary>
        public Image Freq12_Build()
        {
            Image image = L2_Build(_line_Image);
            return image;
        }

        /// <summary>
        /// Replaces and disposes the cached grid, then returns a new image with the texts, which
        /// the caller owns.
        /// </summary>
        public override Image FullImage_Build()
        {
            if (_line_Image != null)
            {
                _line_Image.Dispose();
            }
            _line_Image = L1_Build();

            Image image = L2_Build(_line_Image);
            return image;
        }


        protected override void OnDrawL2(Graphics g)
        {
            //アンチエイリアスを無効
            g.SmoothingMode = SmoothingMode.None;
            //文字のアンチエイリアスを無効
            g.TextRenderingHint = TextRenderingHint.SingleBitPerPixel;

            // The box is measured on the first draw only, from the sample "12.345.678" and
            // whatever font is set at that time; it is placed at (-1, -5) with the ceiling of the
            // measured size.
            if (_IsLeftRect == false)
            {
                _IsLeftRect = true;

                String text = "12.345.678";

                StringFormat sf = new StringFormat(sf_R);
                sf_R.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

                SizeF size = g.MeasureString(
                           text,
                            _font,
                            Point.Empty,
                            sf);

                Size size2 = Size.Ceiling(size);
                _LeftRect = new Rectangle(new Point(-1, -5), size2);
            }

            // The left text is right-aligned in the sample-width box, so its right edge stays
            // fixed as the string length changes.
            g.DrawString(
                _LeftText,
                _font,
                TextBrush,
                _LeftRect,
                sf_R);

            // The right text is right-aligned across the full width, so it ends at the right edge;
            // Y -5 lifts both texts by 5 pixels, matching the offset used in FooterItem2.
            Rectangle r = new Rectangle(0, -5, this.Size.Width, _font.Height);

            g.DrawString(
                _RightText,
                _font,
                TextBrush,
                r,
                sf_R);
        }

        protected override void OnDrawL1(Graphics g)
        {
            g.Clear(ColorStore.AreaDeepBlue);
            ScopeGridClass.ScopeGrid_Line(g, 0, 0, this.Size.Width, 0, true, _Bar);
        }
    }
}
