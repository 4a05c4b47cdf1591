/*
 * A menu strip that takes focus on mouse press before base handling, and reports each focus gain
 * through Global.KameEvent.NotifyActiveChanging with itself as sender.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class MenuStripF : MenuStrip
    {
        protected override void OnMouseDown(MouseEventArgs mea)
        {
            this.Focus();
            base.OnMouseDown(mea);
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            Global.KameEvent.NotifyActiveChanging(this, e);
        }
    }
}
