/*
 * Builds the close button of the version window from three loaded PNGs, one for each of the
 * normal, hover and pressed looks. Each image serves both the on and the off state, and the button
 * takes the normal image's size.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ZalsaRen
{
    class MyVersionButtons
    {
        public Y6Button Close_Button;

        public void cre_Close()
        {
            var b = new Y6Button("Close_Button");
            b.ButtonImages = new Y6_Images();

            b.ButtonImages.On_Normal =
            b.ButtonImages.OffNormal = ResourceData.Load("\\ver\\Button\\BNOK78x18_BkoGr204_Nor.png");

            b.ButtonImages.On_Hover =
            b.ButtonImages.OffHover = ResourceData.Load("\\ver\\Button\\BNOK78x18_Gr77oWh_Hov.png");

            b.ButtonImages.On_Pressed =
            b.ButtonImages.OffPressed = ResourceData.Load("\\ver\\Button\\BNOK78x18_Gr204oWh_Prs.png");

            b.Size = b.ButtonImages.OffNormal.Size;

            Close_Button = b;
        }
    }
}
