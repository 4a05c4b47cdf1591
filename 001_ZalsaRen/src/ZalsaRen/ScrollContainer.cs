/*
 * Panel that ignores its own mouse-wheel events. Wheel scrolling happens only when an event is
 * forwarded through MyMouseWheel.
 */
using System.Windows.Forms;

namespace ZalsaRen
{
    class ScrollContainer : WellavioPanel
    {
        public ScrollContainer(string name)
            :
            base(name)
        {
        }
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            return;
        }
        public void MyMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

        }

    }
}
