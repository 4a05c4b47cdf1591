/*
 * Holds the text and anchor point of one footer label and draws that text in one of four
 * alignments relative to the anchor. CenterPoint is written by the ScopeGridClass line methods, so
 * those must run before any Refresh call. The _CR variant also needs SetCalcRect_CR to have
 * measured its box first.
 */
using System;
using System.Drawing;

namespace ZalsaRen
{
    class FooterItem2
    {
        public String Text = String.Empty;
        public Point CenterPoint;

        private Brush TextBrush = new SolidBrush(ColorStore.TextWhite);
        StringFormat sf_C = new StringFormat(StringFormat.GenericTypographic)
        {
            Alignment = StringAlignment.Center
        };
        StringFormat sf_L = StringFormat.GenericTypographic;
        StringFormat sf_R = new StringFormat(StringFormat.GenericTypographic)
        {
            Alignment = StringAlignment.Far
        };



        public FooterItem2()
        {
            sf_R.FormatFlags |= StringFormatFlags.NoWrap;
        }


        /// <summary>
        /// Centered horizontally on CenterPoint and raised 7 pixels above it.
        /// </summary>
        public void Refresh(Graphics gra, Font font)
        {
            Point pt = this.CenterPoint;
            pt.Y -= 7;

            gra.DrawString(Text, font,
                TextBrush, pt, sf_C);
        }

        /// <summary>
        /// Box relative to CenterPoint, set by SetCalcRect_CR; it stays empty until that method
        /// runs.
        /// </summary>
        Rectangle rect_CR = new Rectangle();
        public void Refresh_CR(Graphics gra, Font font)
        {
            Rectangle r = new Rectangle(
                this.rect_CR.X + this.CenterPoint.X,
                -5,
                rect_CR.Width,
                rect_CR.Height);

            gra.DrawString(Text, font,
                  TextBrush, r, sf_R);
        }

        /// <summary>
        /// Measures text and centers a box of that width on x 0. For example, a 131.2 px
        /// measurement becomes 132, rw becomes 66, and the box spans -66 to 66 around the anchor;
        /// height is stored as 0.
        /// </summary>
        public void SetCalcRect_CR(Graphics gra, Font font, String text)
        {
            StringFormat sf = new StringFormat(sf_R);
            sf_R.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

            SizeF size = gra.MeasureString(
               text,
                font,
                Point.Empty,
                sf);

            Size size2 = Size.Ceiling(size);

            int rw = (int)Math.Ceiling(size2.Width / 2.0);
            this.rect_CR = new Rectangle(-rw, 0, size2.Width, 0);
        }


        /// <summary>
        /// Left-aligned at the footer's left edge, ignoring CenterPoint.
        /// </summary>
        public void Refresh_L(Graphics gra, Font font)
        {
            gra.DrawString(this.Text, font,
                TextBrush, new Point(0, -5), sf_L);
        }

        /// <summary>
        /// Right-aligned so that the text ends at CenterPoint.X.
        /// </summary>
        public void Refresh_R(Graphics gra, Font font)
        {
            Rectangle r =  new Rectangle(0, -5, this.CenterPoint.X, font.Height);

            gra.DrawString(Text, font,
                  TextBrush, r, sf_R);
        }


    }
}
