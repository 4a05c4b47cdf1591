/*
 * Describes one column of a memory-channel row (its rectangle, colour and font) and draws a string
 * inside it. DrawText measures the text and centres it vertically with a one-pixel downward nudge.
 * It then offsets the text horizontally according to the requested alignment.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    class MemChColmnInfo
    {
        public Rectangle Rect;
        public Color ForeColor = ColorStore.TextWhite;
        public Font Font;
        public void DrawText(Graphics g, ContentAlignment textAlign, string text)
        {
            SizeF stringSize = g.MeasureString(text, this.Font);
            // Example: a 31-high rectangle and 14-high text give (31-14)/2+1 = 9.
            _adj_y = ((this.Rect.Height - (int)stringSize.Height) / 2) + 1;
            switch (textAlign)
            {
                case ContentAlignment.MiddleCenter:
                    _adj_x = (this.Rect.Width - (int)stringSize.Width) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    _adj_x = this.Rect.Width - (int)stringSize.Width - 5;
                    break;
                default:
                    _adj_x = 5;
                    break;
            }
            Point pt = this.Rect.Location;
            pt.Offset(_adj_x, _adj_y);

            if (this._highquality)
            {
                TextRenderer.DrawText(g, text, this.Font, pt, this.ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            }
            else
            {
                using (Brush lcdbrush = new SolidBrush(this.ForeColor))
                {
                    g.DrawString(text, this.Font, lcdbrush, (float)pt.X, (float)pt.Y, _sf);
                }
            }
            return;
        }

        StringFormat _sf = new StringFormat();
        int _adj_x;
        int _adj_y;
        bool _highquality;
        public MemChColmnInfo()
        {
            // Near/Near makes the computed point the top-left corner of the text.
            this._sf.Alignment = StringAlignment.Near;
            this._sf.LineAlignment = StringAlignment.Near;
        }
    }
}
