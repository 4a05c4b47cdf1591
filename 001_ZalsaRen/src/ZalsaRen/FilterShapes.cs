/*
 * Loads a fixed set of images from the resource store into static fields and hands them out
 * through instance properties, so every instance shares the same loaded images. cre_static must
 * run before any property is read; until then every image property returns null and every caption
 * list is empty. For nine of the shapes, the instance's Small flag chooses between a small and a
 * large image, and the remaining shapes are single images. cre_static also fills one list of shift
 * caption images and three two-row lists of width caption images. In each two-row list, row 1
 * repeats row 0 except at selected widths, where a separately loaded image takes its place.
 */
using System.Collections.Generic;
using System.Drawing;


namespace ZalsaRen
{
    class FilterShapes
    {
        /// <summary>
        /// Chooses which size the nine sized properties return; false (the default) means the large
        /// images. The images are static, so instances with different Small values share one loaded
        /// set but return different members of it.
        /// </summary>
        public bool Small = false;

        /// <summary>
        /// Small-size images, assigned by cre_static from the Filter\Small folder; they stay null
        /// until that call.
        /// </summary>
        private static Image S_Rise_Red = null;
        private static Image S_Fall_Red = null;
        private static Image S_APF_Red = null;
        private static Image S_NOTCH_Red = null;
        private static Image S_NOTCH_Mask = null;
        private static Image S_MRK_C_Line = null;
        private static Image S_MRK_M_Line = null;
        private static Image S_MRK_P_Line = null;
        private static Image S_MRK_S_Line = null;

        /// <summary>
        /// Large-size counterparts of the fields above, loaded from Filter\Large and chosen when
        /// Small is false.
        /// </summary>
        private static Image L_Rise_Red = null;
        private static Image L_Fall_Red = null;
        private static Image L_APF_Red = null;
        private static Image L_NOTCH_Red = null;
        private static Image L_NOTCH_Mask = null;
        private static Image L_MRK_C_Line = null;
        private static Image L_MRK_M_Line = null;
        private static Image L_MRK_P_Line = null;
        private static Image L_MRK_S_Line = null;

        /// <summary>
        /// Size-independent images; their properties ignore Small and return these directly.
        /// </summary>
        private static Image _CONT_Blue = null;
        private static Image _CONT_Gray = null;
        private static Image _CONT_Mask = null;

        /// <summary>
        /// Second set of three, loaded from files with "_n_" in the name where the set above uses
        /// "_U_".
        /// </summary>
        private static Image _CONT_up_Blue = null;
        private static Image _CONT_up_Gray = null;
        private static Image _CONT_up_Mask = null;

        /// <summary>
        /// Marker images without the line; the sized "_Line" variants are separate fields above.
        /// </summary>
        private static Image _MRK_C = null;
        private static Image _MRK_M = null;
        private static Image _MRK_P = null;
        private static Image _MRK_S = null;

        /// <summary>
        /// Single images used for the button and range bars, with no small or large variant.
        /// </summary>
        private static Image _S_BTN_150x11_BkG102Bk = null;
        private static Image _S_RNG_274x11_G128 = null;
        private static Image _W_BTN_3x11_TipL_R140G100B60 = null;
        private static Image _W_BTN_3x11_TipR_R140G100B60 = null;
        private static Image _W_RNG_3x5_TipL_G204 = null;
        private static Image _W_RNG_3x5_TipR_G204 = null;

        /// <summary>
        /// The value of Small is read on every get, so toggling Small switches the image returned
        /// without reloading anything.
        /// </summary>
        public Image Rise_Red
        {
            get 
            {
                return ((Small) ? S_Rise_Red : L_Rise_Red);
            }
        }
        public Image Fall_Red
        {
            get
            {
                return ((Small) ? S_Fall_Red : L_Fall_Red);
            }
        }
        public Image APF_Red
        {
            get
            {
                return ((Small) ? S_APF_Red : L_APF_Red);
            }
        }
        public Image NOTCH_Red
        {
            get
            {
                return ((Small) ? S_NOTCH_Red : L_NOTCH_Red);
            }
        }
        public Image NOTCH_Mask
        {
            get
            {
                return ((Small) ? S_NOTCH_Mask : L_NOTCH_Mask);
            }
        }

        public Image MRK_C_Line
        {
            get
            {
                return ((Small) ? S_MRK_C_Line : L_MRK_C_Line);
            }
        }
        public Image MRK_M_Line
        {
            get
            {
                return ((Small) ? S_MRK_M_Line : L_MRK_M_Line);
            }
        }
        public Image MRK_P_Line
        {
            get
            {
                return ((Small) ? S_MRK_P_Line : L_MRK_P_Line);
            }
        }
        public Image MRK_S_Line
        {
            get
            {
                return ((Small) ? S_MRK_S_Line : L_MRK_S_Line);
            }
        }
        /// <summary>
        /// Returns the same image for any value of Small.
        /// </summary>
        public Image CONT_Blue
        {
            get
            {
                return _CONT_Blue;
            }
        }
        public Image CONT_Gray
        {
            get
            {
                return _CONT_Gray;
            }
        }
        public Image CONT_Mask
        {
            get
            {
                return _CONT_Mask;
            }
        }

        public Image CONT_up_Blue
        {
            get
            {
                return _CONT_up_Blue;
            }
        }
        public Image CONT_up_Gray
        {
            get
            {
                return _CONT_up_Gray;
            }
        }
        public Image CONT_up_Mask
        {
            get
            {
                return _CONT_up_Mask;
            }
        }

        public Image MRK_C
        {
            get
            {
                return _MRK_C;
            }
        }
        public Image MRK_M
        {
            get
            {
                return _MRK_M;
            }
        }
        public Image MRK_P
        {
            get
            {
                return _MRK_P;
            }
        }
        public Image MRK_S
        {
            get
            {
                return _MRK_S;
            }
        }
        public Image S_BTN_150x11_BkG102Bk
        {
            get
            {
                return _S_BTN_150x11_BkG102Bk;
            }
        }
        public Image S_RNG_274x11_G128
        {
            get
            {
                return _S_RNG_274x11_G128;
            }
        }
        public Image W_BTN_3x11_TipL_R140G100B60
        {
            get
            {
                return _W_BTN_3x11_TipL_R140G100B60;
            }
        }
        public Image W_BTN_3x11_TipR_R140G100B60
        {
            get
            {
                return _W_BTN_3x11_TipR_R140G100B60;
            }
        }
        public Image W_RNG_3x5_TipL_G204
        {
            get
            {
                return _W_RNG_3x5_TipL_G204;
            }
        }
        public Image W_RNG_3x5_TipR_G204
        {
            get
            {
                return _W_RNG_3x5_TipR_G204;
            }
        }

        /// <summary>
        /// One-time loader for every static image and list; safe to call repeatedly only because of
        /// the guard below, since the two list builders it calls append rather than replace.
        /// </summary>
        public void cre_static()
        {
            // S_Rise_Red is the first field assigned, so once any call has got past this point,
            // later calls return here and the caption lists are not filled a second time.
            if (S_Rise_Red != null)
                return;

            // Each path is built by ResourceData.Load from a relative path that begins with a
            // backslash; the nine small and nine large loads mirror each other one for one.
            S_Rise_Red = ResourceData.Load("\\Filter\\Small\\FIL_RISE_12x35_R255.png");
            S_Fall_Red = ResourceData.Load("\\Filter\\Small\\FIL_FALL_12x35_R255.png");
            S_APF_Red = ResourceData.Load("\\Filter\\Small\\APF_5x35_R255.png");
            S_NOTCH_Red = ResourceData.Load("\\Filter\\Small\\NOTCH_8x32_R255.png");
            S_NOTCH_Mask = ResourceData.Load("\\Filter\\Small\\NOTCH_8x32_BK_MASK.png");
            S_MRK_C_Line = ResourceData.Load("\\Filter\\Small\\MKR_C_L35_R255G128.png");
            S_MRK_M_Line = ResourceData.Load("\\Filter\\Small\\MKR_M_L35_R255G128.png");
            S_MRK_P_Line = ResourceData.Load("\\Filter\\Small\\MKR_P_L35_R255G128.png");
            S_MRK_S_Line = ResourceData.Load("\\Filter\\Small\\MKR_S_L35_R255G255.png");

            L_Rise_Red = ResourceData.Load("\\Filter\\Large\\FIL_RISE_16x65_R255.png");
            L_Fall_Red = ResourceData.Load("\\Filter\\Large\\FIL_FALL_16x65_R255.png");
            L_APF_Red = ResourceData.Load("\\Filter\\Large\\APF_5x25_R255.png");
            L_NOTCH_Red = ResourceData.Load("\\Filter\\Large\\NOTCH_8x61_R255.png");
            L_NOTCH_Mask = ResourceData.Load("\\Filter\\Large\\NOTCH_8x61_BK_MASK.png");
            L_MRK_C_Line = ResourceData.Load("\\Filter\\Large\\MKR_C_L65_R255G128.png");
            L_MRK_M_Line = ResourceData.Load("\\Filter\\Large\\MKR_M_L65_R255G128.png");
            L_MRK_P_Line = ResourceData.Load("\\Filter\\Large\\MKR_P_L65_R255G128.png");
            L_MRK_S_Line = ResourceData.Load("\\Filter\\Large\\MKR_S_L65_R255G255.png");

            _CONT_Blue = ResourceData.Load("\\Filter\\CONT_16x12_U_R100G100B255.png");
            _CONT_Gray = ResourceData.Load("\\Filter\\CONT_16x12_U_G153.png");
            _CONT_Mask = ResourceData.Load("\\Filter\\CONT_16x12_U_BK_MASK.png");

            _CONT_up_Blue = ResourceData.Load("\\Filter\\CONT_16x12_n_R100G100B255.png");
            _CONT_up_Gray = ResourceData.Load("\\Filter\\CONT_16x12_n_G153.png");
            _CONT_up_Mask = ResourceData.Load("\\Filter\\CONT_16x12_n_BK_MASK.png");

            _MRK_C = ResourceData.Load("\\Filter\\MKR_C_R255G128.png");
            _MRK_M = ResourceData.Load("\\Filter\\MKR_M_R255G128.png");
            _MRK_P = ResourceData.Load("\\Filter\\MKR_P_R255G128.png");
            _MRK_S = ResourceData.Load("\\Filter\\MKR_S_R255G255.png");

            _S_BTN_150x11_BkG102Bk = ResourceData.Load("\\Filter\\S_BTN_150x11_BkG102Bk.png");
            _S_RNG_274x11_G128 = ResourceData.Load("\\Filter\\S_RNG_274x11_G128.png");
            _W_BTN_3x11_TipL_R140G100B60 = ResourceData.Load("\\Filter\\W_BTN_3x11_TipL_R140G100B60.png");
            _W_BTN_3x11_TipR_R140G100B60 = ResourceData.Load("\\Filter\\W_BTN_3x11_TipR_R140G100B60.png");
            _W_RNG_3x5_TipL_G204 = ResourceData.Load("\\Filter\\W_RNG_3x5_TipL_G204.png");
            _W_RNG_3x5_TipR_G204 = ResourceData.Load("\\Filter\\W_RNG_3x5_TipR_G204.png");

            // Both builders append to the static lists, and this is the only place that calls
            // them.
            cre_SHIFT();
            cre_WIDTH();
        }

        /// <summary>
        /// Holds 121 captions in order from -1200 to +1200 in steps of 20, so index = (shift +
        /// 1200) / 20; for example, -1200 maps to 0, 0 maps to 60 and +1200 maps to 120.
        /// </summary>
        private static List<Image> _SHIFT_CAP_List = new List<Image>();

        /// <summary>
        /// Returns the live static list rather than a copy, so a change made by one caller is seen
        /// by every instance.
        /// </summary>
        public List<Image> SHIFT_CAP_List
        {
            get
            {
                return _SHIFT_CAP_List;
            }
        }

        /// <summary>
        /// Row 0 and row 1 are always filled in step by cre_WIDTH, so entry k in either row belongs
        /// to the k-th width in that method's matching array.
        /// </summary>
        private static List<Image>[] _WIDTH_300_4000_CAP_List2 = new List<Image>[]{
            new List<Image>(), 
            new List<Image>()
        };

        private static List<Image>[] _WIDTH_50_3000_CAP_List2 = new List<Image>[]{
            new List<Image>(), 
            new List<Image>()
        };

        private static List<Image>[] _WIDTH_50_4000_CAP_List2 = new List<Image>[]{
            new List<Image>(), 
            new List<Image>()
        };

        public List<Image>[] WIDTH_300_4000_CAP_List2
        {
            get
            {
                return _WIDTH_300_4000_CAP_List2;
            }
        }
        public List<Image>[] WIDTH_50_3000_CAP_List2
        {
            get
            {
                return _WIDTH_50_3000_CAP_List2;
            }
        }
        public List<Image>[] WIDTH_50_4000_CAP_List2
        {
            get
            {
                return _WIDTH_50_4000_CAP_List2;
            }
        }

        /// <summary>
        /// Builds the shift captions in ascending order; the loop runs (1200 - (-1200)) / 20 + 1 =
        /// 121 times.
        /// </summary>
        private void cre_SHIFT()
        {
            for (int i = -1200; i <= 1200; i += 20)
            {
                string name;
                // The format "+0;-0;0" gives positives a plus sign, negatives a minus sign and
                // zero no sign; for example, 20 gives "S2_+20Hz_White.png" and -40 gives
                // "S2_-40Hz_White.png".
                name = string.Format("S2_{0:+0;-0;0}Hz_White.png", i);
                // Zero alone takes the Yellow file name in place of the White one, so index 60
                // differs in kind from its neighbours.
                if (i== 0)
                    name = string.Format("S2_{0:+0;-0;0}Hz_Yellow.png", i);

                // The cast throws InvalidCastException if Load returns an Image that is not a
                // Bitmap.
                Bitmap cap = (Bitmap)ResourceData.Load("\\Filter\\SHIFT\\" + name);
                _SHIFT_CAP_List.Add(cap);
            }
        }
        /// <summary>
        /// For each width in a list, the method loads the White caption into row 0. Row 1 gets that
        /// same Bitmap object unless the width appears in the matching substitution array, in which
        /// case the Yellow file is loaded for row 1 instead. For example, in the first list 300 is
        /// at index 5, so row 1 index 5 is W2_300Hz_Yellow; 350 at index 6 shares one object
        /// between both rows.
        /// </summary>
        private void cre_WIDTH()
        {
            // Holds 21 widths from 50 to 4000, which set the order and length of both rows of
            // _WIDTH_50_3000_CAP_List2.
            int[] wide_50_3000 = new int[]{
                50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 800, 
                1200, 1400, 1700, 2000, 2400, 3000, 3200, 3500, 4000
            };
            // Widths whose row 1 entry comes from the Yellow file; all five occur in both
            // wide_50_3000 and wide_300_4000, and this array serves both of those lists.
            int[] yellow = new int[]{
                300, 600, 1200, 3000, 4000
            };
            foreach (int wide in wide_50_3000)
            {
                string name = string.Format("W2_{0}Hz_White.png", wide);

                Bitmap cap =
                    (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                _WIDTH_50_3000_CAP_List2[0].Add(cap);

                // A linear search that stops at the first match; with no match, cap still holds
                // the White bitmap loaded above.
                foreach (int yellow2 in yellow)
                {
                    if (wide == yellow2)             
                    {
                        name = string.Format("W2_{0}Hz_Yellow.png", wide);

                        cap = (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                        break;
                    }
                }
                // This adds exactly once per width whether or not a substitution happened, which
                // keeps the two rows the same length.
                _WIDTH_50_3000_CAP_List2[1].Add(cap);
            }

            // Holds 23 widths from 300 to 4000 for _WIDTH_300_4000_CAP_List2, using the same
            // substitution set as the first list.
            int[] wide_300_4000 = new int[]{
                300, 400, 600, 850, 1100, 1200, 1500, 1650, 1800, 1950, 2100, 2200, 
                2300, 2400, 2500, 2600, 2700, 2800, 2900, 3000, 3200, 3500, 4000
            };
            foreach (int wide in wide_300_4000)
            {
                string name = string.Format("W2_{0}Hz_White.png", wide);
                Bitmap cap =
                    (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                _WIDTH_300_4000_CAP_List2[0].Add(cap);

                foreach (int yellow2 in yellow)
                {
                    if (wide == yellow2)
                    {
                        name = string.Format("W2_{0}Hz_Yellow.png", wide);

                        cap = (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                        break;
                    }
                }
                _WIDTH_300_4000_CAP_List2[1].Add(cap);
            }

            // These are the same 21 widths as wide_50_3000, but only 3200 is substituted in row 1
            // of this list.
            int[] wide_50_4000 = new int[]{
                50, 100, 150, 200, 250, 300, 350, 400, 450, 500, 600, 800, 
                1200, 1400, 1700, 2000, 2400, 3000, 3200, 3500, 4000
            };
            int[] yellow_50_4000 = new int[]{
                3200
            };
            // Follows the same per-width steps as the two loops above: row 0 always gets White,
            // and row 1 gets Yellow only for 3200.
            foreach (int wide in wide_50_4000)
            {
                string name = string.Format("W2_{0}Hz_White.png", wide);

                Bitmap cap =
                    (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                _WIDTH_50_4000_CAP_List2[0].Add(cap);

                foreach (int yellow3 in yellow_50_4000)
                {
                    if (wide == yellow3)
                    {
                        name = string.Format("W2_{0}Hz_Yellow.png", wide);

                        cap = (Bitmap)ResourceData.Load("\\Filter\\WIDTH\\" + name);
                        break;
                    }
                }
                _WIDTH_50_4000_CAP_List2[1].Add(cap);
            }
        }
    }
}
