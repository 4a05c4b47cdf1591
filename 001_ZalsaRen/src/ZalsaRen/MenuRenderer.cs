/*
 * Paints menus with MenuColortable colors. A selected top-level item, one with no OwnerItem, gets
 * a hover fill and a light border, and its text is drawn centered. A selected drop-down item gets
 * a cyan outline, and its text is left-inset. Unselected items fall back to base background
 * painting, and the toolstrip background and border overrides only defer to base.
 */
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    internal class MenuRenderer : ToolStripProfessionalRenderer
    {
        public MenuRenderer(MenuColortable table) : base(table)
        {
        }

        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBackground(e);
        }

        protected override void OnRenderMenuItemBackground(ToolStripItemRenderEventArgs e)
        {
            var g = e.Graphics;
            // Both selected branches return without calling base, so the base highlight never
            // paints over the custom one.
            if (e.Item.Selected)
            {
                // A non-null OwnerItem means the item sits inside a drop-down rather than on the
                // bar itself.
                if (e.Item.OwnerItem != null)
                {
                    g.DrawRectangle(Pens.Cyan, e.Item.ContentRectangle);
                }
                else
                {
                    using (var p = new Pen(MenuColortable.color_BorderLight))
                    {
                        using(var b = new SolidBrush(MenuColortable.Menu_HoverColor))
                        {
                            // This fills the whole visible clip region, not just the item's
                            // rectangle.
                            g.FillRectangle(b, g.VisibleClipBounds);
                            Rectangle r = new Rectangle(Point.Empty, e.Item.Bounds.Size);
                            // DrawRectangle covers width+1 by height+1 pixels, so shrinking by one
                            // keeps the right and bottom edges inside; for example, a 60x20 item
                            // gets a 59x19 rectangle spanning pixels 0 to 59 and 0 to 19.
                            r.Width--;
                            r.Height--;
                            g.DrawRectangle(p, r);
                        }
                    }
                }
                return;
            }

            base.OnRenderMenuItemBackground(e);
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
            base.OnRenderToolStripBorder(e);
        }

        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item.OwnerItem == null)
            {
                // Without VerticalCenter the text is top-aligned, so starting at y=-4 lifts it 4
                // pixels, and the extra 4 in height keeps the bottom edge at the item's bottom.
                Rectangle r = new Rectangle(new Point(0, -4), e.Item.Bounds.Size);
                r.Height += 4;
                TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font, r, e.Item.Selected ? MenuColortable.MenuSelect_ForeColor : MenuColortable.MenuText_ForeColor, TextFormatFlags.HorizontalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.NoPadding);
            }
            else
            {
                // Drop-down text starts 16 pixels in and always uses MenuSelect_ForeColor, whether
                // or not the item is selected.
                Rectangle r = new Rectangle(new Point(16, 0), e.Item.Bounds.Size);
                TextRenderer.DrawText(e.Graphics, e.Item.Text, e.Item.Font, r, MenuColortable.MenuSelect_ForeColor, TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPadding);
            }
        }
    }
}
