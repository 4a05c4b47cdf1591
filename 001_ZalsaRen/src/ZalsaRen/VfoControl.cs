/*
 * A painted label showing the current operating mode. OnPaintBackground clears to BackColor, then
 * picks a short string from OpeMode, OpeIndex, IsVfoAB and vfoType. That string is drawn either in
 * one call by draw_VfoImage or one character at a time by draw_MxxImage. Callers set the public
 * fields, and the control repaints on mouse enter and leave, so the _Hover-dependent cyan color
 * updates in QMB and memory modes. No other mode uses hover. Setting the fields does not itself
 * trigger a repaint.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class VfoControl : APaintCtrl
    {
        public OperationMode OpeMode;
        public int OpeIndex;
        public bool IsVfoAB;
        public VfoType vfoType;

        private bool _Small;
        private Font _TextFont;
        private StringFormat _sf_center;
        private Brush _white_brush;
        private Brush _cyan_brush;
        /// <summary>
        /// Ten entries, indexed by OpeIndex 0 to 9 in QMB mode.
        /// </summary>
        private readonly string[] _qmb_text = { "!", "\"", "#", "$", "%", "&", "'", "(", ")", "*" };
        public VfoControl(string name, Font text_font, bool small)
            : base(name)
        {
            _TextFont = text_font;
            // Left-aligned horizontally and centered vertically within the draw rectangle.
            _sf_center = new StringFormat
            {
                Alignment = StringAlignment.Near,
                LineAlignment = StringAlignment.Center
            };

            _white_brush = new SolidBrush(ColorStore.TextWhite);
            _cyan_brush = new SolidBrush(ColorStore.TextCyan);
            _Small = small;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Repaints so the hover-dependent colors in OnPaintBackground are redrawn.
            Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        /// <summary>
        /// All drawing happens here. An OpeMode value not listed in the switch leaves only the
        /// cleared background.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var g = e.Graphics;
            e.Graphics.Clear(this.BackColor);

            OperationMode wk_OpeMode = OpeMode;
            switch (wk_OpeMode)
            {
                case OperationMode.Vfo:
                    if (IsVfoAB)
                    {
                        if (vfoType == VfoType.Master)
                        {
                            draw_VfoImage(g, "c", _Small, false);
                        }
                        else
                        {
                            draw_VfoImage(g, "d", _Small, false);
                        }
                    }
                    else
                    {
                        draw_VfoImage(g, "v", _Small, false);
                    }
                    break;

                case OperationMode.Qmb:
                    // An index outside 0 to 9 falls back to the fixed "o" string, without hover
                    // color.
                    if ((0 <= OpeIndex) && (OpeIndex <= 9))
                    {
                        draw_VfoImage(g, _qmb_text[OpeIndex], _Small, _Hover);
                    }
                    else
                    {
                        draw_VfoImage(g, "o", _Small, false);
                    }
                    break;

                case OperationMode.MCh:
                case OperationMode.MChTag:
                    string mem_name = "";

                    // Indices 0 to 98 become "m01" to "m99". From 99 on, pairs map to numbered L/U
                    // names: 99 gives i=0 and "mP1L", 100 gives "mP1U", and 101 gives "mP2L".
                    if (OpeIndex < 99)
                    {
                        mem_name = string.Format("m{0:00}", OpeIndex + 1);
                    }
                    else
                    {
                        var i = OpeIndex - 99;
                        var num = (i / 2) + 1;
                        mem_name = string.Format("mP{0}{1}", num, (i & 1) == 0 ? "L" : "U");
                    }
                    draw_MxxImage(g, _Hover ? ColorStore.TextCyan : ColorStore.TextWhite, mem_name, 13, _Small);
                    break;
                case OperationMode.MT:
                    draw_VfoImage(g, "n", _Small, false);
                    break;
                case OperationMode.Pms:
                    draw_VfoImage(g, "w", _Small, false);
                    break;
                case OperationMode.Emg:
                    draw_VfoImage(g, "x", _Small, false);
                    break;
            }
        }

        void draw_VfoImage(Graphics g, string text, bool small, bool hover = false)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // This starts 5 pixels left and 2 up, and the added width keeps the right edge at the
            // client width. For example, a 40x20 client gives (-5,-2,45,20), and the small variant
            // shifts X to -3.
            var rect = new Rectangle(new Point(-5, -2), this.ClientSize);
            if (small)
            {
                rect.X += 2;
            }
            rect.Width += 5;
            g.DrawString(text, _TextFont, hover ? _cyan_brush : _white_brush, rect, _sf_center);
        }

        void draw_MxxImage(Graphics g, Color fore_color, string text, int font_size, bool small)
        {
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.TextRenderingHint = TextRenderingHint.AntiAlias;
            // The starting point is 3 pixels above the vertical middle; the small variant moves it
            // down one pixel and uses tighter spacing.
            var pt = new Point(0, this.Height / 2 - 2 - 1);
            var lpad = (float)-19.0;
            if (small)
            {
                pt.Y += 1;
                lpad = (float)-14.0;
            }
            // Each character is drawn separately and the pen advances by its measured width plus
            // the negative lpad. A measured width of 30, for example, advances 11 pixels, or 16 in
            // the small variant, with the int cast truncating toward zero.
            for (int i = 0; i < text.Length; ++i)
            {
                var s = text[i].ToString();
                TextRenderer.DrawText(g, s, _TextFont, pt, fore_color, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
                var sz = TextRenderer.MeasureText(s, _TextFont);
                pt.X += (int)(sz.Width + lpad);
            }
        }
    }
}
