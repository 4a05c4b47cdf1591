/*
 * A menu item that focuses its parent strip after base has handled its drop-down opening.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class ToolStripMenuItemF : ToolStripMenuItem
    {
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            Parent.Focus();
        }
    }
}
