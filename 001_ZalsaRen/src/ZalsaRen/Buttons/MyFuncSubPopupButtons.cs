/*
 * Creates the option buttons of the sub popups opened from the FUNCTION screen. The four simple
 * sets come from MyButtonImages.cre_SelectButtons using fixed label arrays. The roofing filter set
 * is built here as five image-list buttons, each holding one image per width. A non-null share
 * makes the new buttons reuse that instance's images, so share must have been built first.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// FUNCTION 画面から開くサブポップアップのボタン (RPT, ENC/DEC, R.FIL, GROUP, AESS CF)
    /// </summary>
    class MyFuncSubPopupButtons
    {
        // レピータシフト (CAT の値の順): [0] SIMP, [1] +, [2] -
        public Y6Button[] Rpt_Buttons;
        // トーン (CAT の値の順): [0] OFF, [1] TSQ, [2] ENC
        public Y6Button[] EncDec_Buttons;
        // [0] OFF, [1] ON
        public Y6Button[] Group_Buttons;
        // [0] 700Hz, [1] 1000Hz
        public Y6Button[] Aesscf_Buttons;
        // ルーフィングフィルタ: ImageIndex は並び方ごとの幅 (0 広, 1 中, 2 狭)
        public Y6ImageListButton_VS[] RFil_Buttons = new Y6ImageListButton_VS[5];

        /// <summary>
        /// Label of each R.FIL button by array index, so RFil_Buttons[1] shows "12k" and
        /// RFil_Buttons[4] shows "1.2k".
        /// </summary>
        static readonly string[] RFIL_TEXT = { "300", "12k", "600", "3k", "1.2k" };
        /// <summary>
        /// Widths in pixels for ImageIndex 0, 1 and 2; the height stays that of the unscaled image.
        /// </summary>
        static readonly int[] RFIL_WIDTH = { 88, 70, 56 };

        public void cre_RptBtn(MyFuncSubPopupButtons share)
        {
            Rpt_Buttons = MyButtonImages.cre_SelectButtons("Rpt_Buttons", new string[] { "SIMP", "+", "-" }, share?.Rpt_Buttons);
        }

        public void cre_EncDecBtn(MyFuncSubPopupButtons share)
        {
            EncDec_Buttons = MyButtonImages.cre_SelectButtons("EncDec_Buttons", new string[] { "OFF", "TSQ", "ENC" }, share?.EncDec_Buttons);
        }

        public void cre_GroupBtn(MyFuncSubPopupButtons share)
        {
            Group_Buttons = MyButtonImages.cre_SelectButtons("Group_Buttons", new string[] { "OFF", "ON" }, share?.Group_Buttons);
        }

        public void cre_AesscfBtn(MyFuncSubPopupButtons share)
        {
            Aesscf_Buttons = MyButtonImages.cre_SelectButtons("Aesscf_Buttons", new string[] { "700Hz", "1000Hz" }, share?.Aesscf_Buttons);
        }

        public void cre_RFilBtn(MyFuncSubPopupButtons share)
        {
            // New button objects are made on every call, replacing whatever the array held.
            for (int i = 0; i < RFil_Buttons.Length; i++)
            {
                Y6ImageListButton_VS btn = new Y6ImageListButton_VS(string.Format("RFil_Buttons({0})", i));
                if (share == null)
                {
                    Y6_Images img = MyButtonImages.Select<Y6_Images>(RFIL_TEXT[i]);
                    foreach (int w in RFIL_WIDTH)
                    {
                        // Adds three entries in RFIL_WIDTH order, so ImageIndex 2 picks the
                        // 56-pixel-wide image.
                        btn.ImageList.Add(MyButtonImages.Scale(img, new Size(w, img.OffNormal.Height)));
                    }
                    // ImageList_C1 is the same list object, not a copy, so both image lists show
                    // identical images.
                    btn.ImageList_C1 = btn.ImageList;
                }
                else
                {
                    // Needs share.RFil_Buttons filled; a null slot there throws here.
                    btn.ImageList = share.RFil_Buttons[i].ImageList;
                    btn.ImageList_C1 = share.RFil_Buttons[i].ImageList_C1;
                }
                // Starts at index 0, the 88-pixel-wide image, before ResetSize runs.
                btn.ImageIndex = 0;
                btn.ResetSize();
                RFil_Buttons[i] = btn;
            }
        }
    }
}
