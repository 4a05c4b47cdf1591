/*
 * Loads the bar meter images from resource paths into the inherited fields and exposes one shared
 * instance through Table. Init creates that instance, loads the images with cre, and then groups
 * them into the R/T 100W/200W sets with cre2.
 */
using System.Drawing;
using System.Windows.Forms;
namespace ZalsaRen
{
    class MeterTypeBarImage : MeterTypeImage
    {
        /// <summary>
        /// Stays null until Init has run.
        /// </summary>
        public static MeterTypeBarImage Table;
        public static void Init() {
            Table = new MeterTypeBarImage();
            // cre must come before cre2, since cre2 copies whatever the fields hold; reversing
            // them would leave every set slot null.
            Table.cre();
            Table.cre2();
        }

        public void cre()
        {
            // The "as Image" cast yields null instead of throwing when Load returns an object that
            // is not an Image. That null then carries into the matching MeterImages slot.
            BAR_ALC_Rcomn = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_ALC_Rcomn.png") as Image;
            BAR_COMP_Rcomn = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_COMP_Rcomn.png") as Image;
            BAR_ID_R100W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_ID_R100W.png") as Image;
            BAR_ID_R200W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_ID_R200W.png") as Image;
            BAR_PO_R100W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_PO_R100W.png") as Image;
            BAR_PO_R200W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_PO_R200W.png") as Image;
            BAR_SWR_Rcomn = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_SWR_Rcomn.png") as Image;
            BAR_TEMP_Rcomn = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_TEMP_Rcomn.png") as Image;
            BAR_VDD_R100W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_VDD_R100W.png") as Image;
            BAR_VDD_R200W = ResourceData.Load(@"\Meter\Bar\Rx\SCL-BAR_VDD_R200W.png") as Image;
            BAR_ALC_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_ALC_T100W.png") as Image;
            BAR_ALC_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_ALC_T200W.png") as Image;
            BAR_COMP_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_COMP_T100W.png") as Image;
            BAR_COMP_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_COMP_T200W.png") as Image;
            BAR_ID_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_ID_T100W.png") as Image;
            BAR_ID_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_ID_T200W.png") as Image;
            BAR_PO_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_PO_T100W.png") as Image;
            BAR_PO_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_PO_T200W.png") as Image;
            BAR_SWR_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_SWR_T100W.png") as Image;
            BAR_SWR_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_SWR_T200W.png") as Image;
            BAR_TEMP_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_TEMP_T100W.png") as Image;
            BAR_TEMP_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_TEMP_T200W.png") as Image;
            BAR_VDD_T100W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_VDD_T100W.png") as Image;
            BAR_VDD_T200W = ResourceData.Load(@"\Meter\Bar\Tx\SCL-BAR_VDD_T200W.png") as Image;
        }

    }
}
