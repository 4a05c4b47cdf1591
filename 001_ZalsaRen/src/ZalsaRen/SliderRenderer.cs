/*
 * Draws a horizontal slider into a bitmap of fixed width. The constructor lays out the bar,
 * value-fill and knob rectangles from the image sizes and pre-stretches the bar and fill images
 * once. buildImage then draws them for a given current/max value. It also copies the computed knob
 * rectangle into the second renderer, so that renderer's KnobRect follows this one.
 */
using System.Drawing;

namespace ZalsaRen
{            
    class SliderRenderer
    {
        private Image _BackImage;
        private Image _ValueImage;
        private Image _KnobImage;
        private Image _KnobHovImage;

        private int _width;
        private int _moveLeft, _moveWidth;

        Rectangle _bar_Rect = new Rectangle();
        Rectangle _value_Rect = new Rectangle();
        Rectangle _knob_Rect = new Rectangle();

        /// <summary>
        /// The knob's left edge moves across width - knob.Width pixels, and the bar reaches half
        /// its height past the knob's centre at each end; e.g. width 200, knob 20 wide, back 8 high
        /// gives _moveWidth 180, bar width 188, bar X 6.
        /// </summary>
        public SliderRenderer(int width, Image back, Image val, Image knob, Image knob_hov)
        {
            this._width = width;
            this._KnobImage = knob;
            this._KnobHovImage = knob_hov;

            this._knob_Rect = new Rectangle(0, 0, knob.Width, knob.Height);

            this._moveLeft = knob.Width / 2;
            this._moveWidth = width - knob.Width;

            this._bar_Rect.Height = back.Height;
            this._bar_Rect.Width = _moveWidth + back.Height;
            this._bar_Rect.X = _moveLeft - back.Height / 2;
            this._bar_Rect.Y = (knob.Height - back.Height) / 2;
            this._BackImage = ImageUtil.CreateStretchWidthImage(back, back.Height, _bar_Rect.Width);

            this._value_Rect.Height = val.Height;
            // The fill keeps the same horizontal margin inside the stretched bar as val had inside
            // back.
            this._value_Rect.Width = _BackImage.Width - (back.Width - val.Width);
            this._value_Rect.X = _bar_Rect.X + (back.Width - val.Width) / 2;
            this._value_Rect.Y = _bar_Rect.Y + (back.Height - val.Height) / 2;
            this._ValueImage = ImageUtil.CreateStretchWidthImage(val, val.Height, _value_Rect.Width);
        }

        public virtual Image buildImage(int current, int max, bool is_hover, SliderRenderer second_slider)
        {
            Image valImage = null;
            double val_percent = 0;
            if (max > 0)
            {
                val_percent = (double)current / max;
                
                valImage = new Bitmap(this._ValueImage);
                using (Graphics in_g = Graphics.FromImage(valImage))
                {
                    int hide_left_width = _moveLeft - this._value_Rect.X;
                    Rectangle clear_rect = this._value_Rect;
                    // Only the span between the end insets scales with the value; the rest of the
                    // fill, right of that length, is cleared below.
                    int hide_width = (int)((this._value_Rect.Width - hide_left_width * 2) * val_percent);
                    clear_rect.Width -= hide_width; clear_rect.X = hide_width + hide_left_width; clear_rect.Y = 0;

                    // SourceCopy is required because a transparent brush under the default
                    // SourceOver blending would leave the pixels unchanged.
                    in_g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    in_g.FillRectangle(Brushes.Transparent, clear_rect);
                }
            }
            // When max is zero or negative, val_percent stays 0, so no fill is drawn and the knob
            // sits at the far left.
            this._knob_Rect.X = (int)(val_percent * this._moveWidth);
            // second_slider must not be null; passing this renderer itself is allowed, and the
            // rectangle struct is copied.
            second_slider._knob_Rect = this._knob_Rect;

            Bitmap bm = new Bitmap(this._width, _KnobImage.Height);
            using (Graphics g = Graphics.FromImage(bm))
            {
                g.DrawImage(_BackImage, this._bar_Rect.Location);
                if (valImage != null)
                {
                    g.DrawImage(valImage, this._value_Rect.Location);
                    // The temporary fill copy is released here, while the caller takes ownership
                    // of the returned bitmap.
                    valImage.Dispose();
                }
                g.DrawImage(is_hover ? _KnobHovImage : _KnobImage, this._knob_Rect.Location);
            }

            return bm;
        }

        public Rectangle KnobRect
        {
            get { return this._knob_Rect; }
        }

    }
}
