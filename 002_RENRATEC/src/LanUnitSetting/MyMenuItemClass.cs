/*
 * Draws a flat menu-style button: a background that depends on the base class's on state, a border
 * while hovered, and centred caption text. All drawing happens in BuildImage.
 */
using System.Drawing;
using System.Windows.Forms;

namespace LanUnitSetting
{
    class MyMenuItemClass : ZalsaRen.Y6Button
    {
        public MyMenuItemClass(string text) : base(text)
        {
            this.ForeColor = SystemColors.WindowText;
            this.BackColor = SystemColors.Window;
            ON_BackColor = Color.FromArgb(255, 225, 0);
            Text = text;
            BorderColor = Color.FromArgb(20, 190, 200);
        }

        public Color BorderColor { get; set; }

        public Color ON_BackColor { get; set; }

        /// <summary>
        /// Hides the base Text property. BuildImage draws this value, so the caption must be set
        /// through this class's own type.
        /// </summary>
        public new string Text { get; set; }

        public override void BuildImage(Graphics g)
        {
            if (_ON)
            {
                g.Clear(ON_BackColor);
            }
            else
            {
                g.Clear(this.BackColor);
            }

            if (_Hover)
            {
                Rectangle rect = this.ClientRectangle;
                // Shrinking by one pixel keeps the right and bottom border edges inside the client
                // area, because DrawRectangle draws one pixel past the rectangle's width and
                // height.
                rect.Width -= 1;
                rect.Height -= 1;
                using (Pen pen = new Pen(BorderColor))
                {
                    g.DrawRectangle(pen, rect);
                }
            }

            TextRenderer.DrawText(g, Text, this.Font, this.ClientRectangle, this.ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
        }
    }
}
