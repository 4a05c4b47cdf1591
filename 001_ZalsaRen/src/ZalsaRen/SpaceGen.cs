/*
 * Hands out blank spacer controls, one pixel tall and docked to the left or right side of their
 * parent. It keeps every spacer in a static list so that Clear can detach and dispose all of them
 * at once.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen {
    class SpaceGen {
        static List<Control> spaces = new List<Control>();

        /// <summary>
        /// The default width is 6 pixels. Any width the caller passes is used as it is.
        /// </summary>
        public static Control NewSpace(int width = 6) {
            var a = new Control("space");
            a.Size = new Size(width, 1);
            a.Dock = DockStyle.Left;
            spaces.Add(a);
            return a;
        }

        public static Control NewSpaceR(int width = 6) {
            var a = new Control("spaceR");
            a.Size = new Size(width, 1);
            a.Dock = DockStyle.Right;
            spaces.Add(a);
            return a;
        }

        public static void Clear() {
            foreach (var a in spaces) {
                a.Parent = null;
                a.Dispose();
            }
            spaces.Clear();
        }
    }
}
