/*
 * Supplies a dark palette for ToolStrip painting. The public static colors can be reused
 * elsewhere, and three overrides route the drop-down background, the selected menu item fill and
 * the menu item border to them. All other ProfessionalColorTable colors keep their defaults. The
 * statics are mutable and read on every property get, so changing one alters later painting.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    internal class CustomColorTable : ProfessionalColorTable
    {
        public static Color MyForeColor = Color.FromArgb(0xFF, 0xFF, 0xFF);
        public static Color MyGray153 = Color.FromArgb(0x99, 0x99, 0x99);
        public static Color MyDarkColor = Color.FromArgb(0x33, 0x33, 0x33);
        public static Color MyCheckBoxColor = Color.FromArgb(0x80, 0x80, 0x80);

        public static Color MyBackColor = Color.FromArgb(0x40, 0x40, 0x40);
        /// <summary>
        /// This keeps white's RGB and forces full alpha, which FromArgb(alpha, baseColor) does for
        /// every such call here.
        /// </summary>
        public static Color MyBorderColor = Color.FromArgb(0xFF, Color.White);
        public static Color MySelectedColor = Color.FromArgb(0xFF, 0x60, 0x60, 0x60);
        public static Color MyActiveForeColor = Color.FromArgb(0xFF, Color.Cyan);
        public static Color MyFrameColor = Color.FromArgb(0x41, 0x41, 0x41);
        public static Color MyBlue1Color = Color.FromArgb(0x64, 0x64, 0xFF);
        public static Color MyBlue4Color = Color.FromArgb(0x32, 0x32, 0x80);
        public static Color MyOrange = Color.FromArgb(255, 102, 0);
        public static Color MyOrange2 = Color.FromArgb(204, 51, 0);

        public override Color ToolStripDropDownBackground
        {
            get
            {
                return MyBackColor;
            }
        }

        public override Color MenuItemSelected
        {
            get
            {
                return MySelectedColor;
            }
        }

        public override Color MenuItemBorder
        {
            get
            {
                return MyBorderColor;
            }
        }
    }
}
