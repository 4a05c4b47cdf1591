/*
 * A button that paints one of its state images and then draws ValueText over it in a chosen
 * colour, one character at a time at a fixed 11-pixel step, centred on the image width. Setting
 * ValueText redraws at once. The left-button press position is stored so callers can test, with
 * IsEventUpperHalf, whether a press fell in the top or bottom half of the button.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using ZalsaRen;

namespace ZalsaRen
{
    class Y6RValButton : Y6EnaButton
    {
        private string myValue;

        public Point last_point { get; set; }

        /// <summary>
        /// Affects only the disabled state: the disabled hover image is used only when this flag
        /// and the hover state are both true.
        /// </summary>
        public Boolean HoverFlg
        {
            get
            {
                return _HoverFlg;
            }
            set
            {
                _HoverFlg = value;
            }
        }

        private SolidBrush brush = new SolidBrush(ColorStore.TextRed);

        /// <summary>
        /// The old brush is disposed only after the new one is assigned, so brush always holds a
        /// usable brush.
        /// </summary>
        public void SetColor(Color color)
        {
            SolidBrush sb = brush;
            brush = new SolidBrush(color);
            if(sb != null){
                sb.Dispose();
            }
        }

        public String ValueText
        {
            get { return myValue; }
            set
            {
                myValue = value;
                this.DoDraw();
            }
        }

        private Boolean _HoverFlg = true;

        public Y6RValButton(string name)
            : base(name)
        {
            // Uses a 12-pixel font from font16's family; the 11-pixel character step in
            // drw_ValText is set against this size.
            this.Font = new Font(FontStore.Table.font16.FontFamily, 12, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        public override void BuildImage(Graphics g)
        {
            // Nothing is drawn when no image set has been assigned.
            if (ButtonImages == null) return;

            Image img = null;
            // When enabled, pressed takes priority over hover, and hover over normal, within both
            // the on and off image sets.
            if (this.MyEnabled == true)
            {
                if (_ON == true)
                {
                    if (_Pressed == true)
                    {
                        img = ButtonImages.On_Pressed;
                    }
                    else if (_Hover == true)
                    {
                        img = ButtonImages.On_Hover;
                    }
                    else
                    {
                        img = ButtonImages.On_Normal;
                    }
                }
                else
                {
                    if (_Pressed == true)
                    {
                        img = ButtonImages.OffPressed;
                    }
                    else if (_Hover == true)
                    {
                        img = ButtonImages.OffHover;
                    }
                    else
                    {
                        img = ButtonImages.OffNormal;
                    }
                }
            }
            else
            {
                if (_Hover == true && _HoverFlg == true)
                {
                    img = ButtonImages.Dis_Image_Hover;
                }
                else
                {
                    img = ButtonImages.Dis_Image_Normal;
                }
            }

            // The state image is stretched to the client area, but the text is placed from the
            // image's own size, so the two line up only when those sizes match.
            g.Clear(this.BackColor);
            g.DrawImage(img, this.ClientRectangle);
            drw_ValText(g, img.Size, this.ValueText);
        }

        private void drw_ValText(Graphics g, Size sz, string text)
        {
            StringFormat drwFormat = new StringFormat() { Alignment = StringAlignment.Near, LineAlignment = StringAlignment.Near };
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;

            int nSize = text.Length;
            // Centres a run of 11-pixel characters on the image width; for example, a width of 60
            // and the text "123" give 30 - 33/2 - 1 = 30 - 16 - 1 = 13, so the characters start at
            // x = 13, 24 and 35, all at y = 23.
            int xPos = sz.Width / 2 - 11 * nSize / 2 - 1;
            Point pt = new Point(xPos, 23);

            char[] ary = text.ToCharArray();
            for (int i = 0; i < ary.Length; i++)
            {
                g.DrawString(ary[i].ToString(), this.Font, brush, pt, drwFormat);
                pt.Offset(11, 0);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                // Only left-button presses update last_point, and the base handler runs first.
                last_point = e.Location;
            }

        }

        public Boolean IsEventUpperHalf(Point point)
        {
            // A point exactly on the midpoint counts as upper; for example, with a height of 40,
            // every y up to 20 returns true.
            Boolean flg = (this.ClientRectangle.Location.Y + (this.ClientRectangle.Height / 2)) >= point.Y;
            return flg;
        }
    }
}
