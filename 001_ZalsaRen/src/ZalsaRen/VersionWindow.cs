/*
 * Shows a version dialog whose background is a splash image with the assembly's major and minor
 * version drawn on it, plus a close button. The window takes the size of that image.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class VersionWindow : WellavioBasicBox
    {
        Y6Button OK_Button;
        public VersionWindow(string name) : base(name)
        {
            this.BackColor = ColorStore.AreaGray128;

            MyVersionButtons Buttons = ButtonStore.GetMyVersionButtons();

            Image lod = ResourceData.Load(@"\ver\SplashVerBase_230803.png");
            using (Graphics g = Graphics.FromImage(lod))
            {
                using (Font f = new Font("Segoe UI Symbol", 10, System.Drawing.FontStyle.Regular))
                {
                    // Both parts are padded to two digits, so for example version 1.5 is shown as
                    // "Version  01.05".
                    var smajor = string.Format("{0:00}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Major);
                    var sminor = string.Format("{0:00}", System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.Minor);
                    string ver = smajor + "." + sminor;

                    var sVer = string.Format("Version  {0}", ver);

                    int left = 0;
                    int with = 570;
                    // The text is right-aligned within a 570-pixel-wide box starting at x = 0, and
                    // NoClipping lets glyphs taller than the 10-pixel box still show.
                    TextRenderer.DrawText(g, sVer, f, new Rectangle(new Point(left, 312), new Size(with, 10)), ColorStore.TextWhite,
                        TextFormatFlags.NoClipping | TextFormatFlags.NoPrefix | TextFormatFlags.Right | TextFormatFlags.NoPadding);
                }
            }

            this.BackgroundImage = lod;

            const int ksp = 2;
            this.OK_Button = Buttons.Close_Button;
            OK_Button.Location = new Point(490 + ksp, 258);

            this.Controls.Add(Buttons.Close_Button);

            // Sizing the window from the background image makes the window and the picture match
            // exactly.
            this.MaximumSize = this.BackgroundImage.Size;
            this.Size = this.MaximumSize;
        }
    }
}
