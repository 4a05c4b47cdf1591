/*
 * Maps integer meter selectors to bar images and groups those images into per-mode sets.
 * MeterImages holds seven images, and its three lookup methods each pick one by index, with a
 * fallback for unknown values. MeterTypeImage keeps the individual bar images in protected fields,
 * which a subclass fills. cre2 then bundles them into four MeterImages sets. cre2 must run after
 * those fields are assigned, because it copies the references they hold at call time.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    class MeterImages
    {
        public Image POW;
        public Image COMP;
        public Image TEMP;

        public Image ALC;
        public Image VDD;
        public Image ID;
        public Image SWR;

        /// <summary>
        /// Index 0, 1 and 2 pick POW, COMP and TEMP; any other value, negatives included, returns
        /// POW.
        /// </summary>
        public Image MainType(int type)
        {
            switch (type)
            {
                case 0: return POW;
                case 1: return COMP;
                case 2: return TEMP;
            }
            return POW;
        }
        /// <summary>
        /// Index 0 to 3 pick ALC, VDD, ID and SWR; any other value returns ALC.
        /// </summary>
        public Image SubType(int type)
        {
            switch (type)
            {
                case 0: return ALC;
                case 1: return VDD;
                case 2: return ID;
                case 3: return SWR;
            }
            return ALC;
        }

        /// <summary>
        /// A single 0 to 6 ordering over all seven images, separate from the Main/Sub split: 4
        /// gives ID, which SubType reaches with 2. Out-of-range values give POW.
        /// </summary>
        public Image LocalType(int type) {
            switch (type)
            {
                case 0: return POW;
                case 1: return ALC;
                case 2: return SWR;
                case 3: return COMP;
                case 4: return ID;
                case 5: return VDD;
                case 6: return TEMP;
            }
            return POW;


        }
    }
    class MeterTypeImage
    {
        public MeterImages R100W;
        public MeterImages T100W;
        public MeterImages R200W;
        public MeterImages T200W;

        protected Image BAR_ALC_Rcomn;
        protected Image BAR_COMP_Rcomn;
        protected Image BAR_ID_R100W;
        protected Image BAR_ID_R200W;
        protected Image BAR_PO_R100W;
        protected Image BAR_PO_R200W;
        protected Image BAR_SWR_Rcomn;
        protected Image BAR_TEMP_Rcomn;
        protected Image BAR_VDD_R100W;
        protected Image BAR_VDD_R200W;
        protected Image BAR_ALC_T100W;
        protected Image BAR_ALC_T200W;
        protected Image BAR_COMP_T100W;
        protected Image BAR_COMP_T200W;
        protected Image BAR_ID_T100W;
        protected Image BAR_ID_T200W;
        protected Image BAR_PO_T100W;
        protected Image BAR_PO_T200W;
        protected Image BAR_SWR_T100W;
        protected Image BAR_SWR_T200W;
        protected Image BAR_TEMP_T100W;
        protected Image BAR_TEMP_T200W;
        protected Image BAR_VDD_T100W;
        protected Image BAR_VDD_T200W;

        /// <summary>
        /// Each set receives the references the fields hold now, so assigning a bar field later
        /// does not change the sets. R100W and R200W share the Rcomn images for COMP, TEMP, ALC and
        /// SWR and differ only in POW, VDD and ID. T100W and T200W use their own image for every
        /// slot.
        /// </summary>
        protected void cre2()
        {
            R100W = new MeterImages()
            {
                POW = BAR_PO_R100W,
                COMP = BAR_COMP_Rcomn,
                TEMP = BAR_TEMP_Rcomn,
                ALC = BAR_ALC_Rcomn,
                VDD = BAR_VDD_R100W,
                ID = BAR_ID_R100W,
                SWR = BAR_SWR_Rcomn
            };
            T100W = new MeterImages()
            {
                POW = BAR_PO_T100W,
                COMP = BAR_COMP_T100W,
                TEMP = BAR_TEMP_T100W,
                ALC = BAR_ALC_T100W,
                VDD = BAR_VDD_T100W,
                ID = BAR_ID_T100W,
                SWR = BAR_SWR_T100W
            };
            R200W = new MeterImages()
            {
                POW = BAR_PO_R200W,
                COMP = BAR_COMP_Rcomn,
                TEMP = BAR_TEMP_Rcomn,
                ALC = BAR_ALC_Rcomn,
                VDD = BAR_VDD_R200W,
                ID = BAR_ID_R200W,
                SWR = BAR_SWR_Rcomn
            };
            T200W = new MeterImages()
            {
                POW = BAR_PO_T200W,
                COMP = BAR_COMP_T200W,
                TEMP = BAR_TEMP_T200W,
                ALC = BAR_ALC_T200W,
                VDD = BAR_VDD_T200W,
                ID = BAR_ID_T200W,
                SWR = BAR_SWR_T200W
            };
        }
    }
}
