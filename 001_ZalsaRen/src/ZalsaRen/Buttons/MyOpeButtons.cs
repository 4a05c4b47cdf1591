/*
 * Creates the operation buttons of one channel: VFO, RX, mode, band, QMB, SUB/MAIN, the receiver
 * parameter buttons and the memory buttons. Image-list buttons get one image per entry of a text
 * array, and entry 0 is the unset state. Two-image buttons get a normal set plus a second set from
 * MyButtonImages.Ope with its extra argument true, stored in ButtonImages_C1 or ImageList_C1. With
 * a non-null share that instance's image objects are reused, so it must have run the same cre_
 * method first. The VFO control is always created new.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// 操作ボタン (VFO/モード/バンド/QMB/パラメータ/メモリ)
    /// </summary>
    class MyOpeButtons
    {
        public VfoControl VFO_Button;
        public Y6Button RX_Button = new Y6Button("RX_Button");
        public Y6ImageListButton_VS MODE_Button = new Y6ImageListButton_VS("MODE_Button");
        public Y6ImageListButton BAND_Button = new Y6ImageListButton("BAND_Button");
        public Y6Button QMB_Button = new Y6Button("QMB_Button");
        public Y6Button_VS SUB_MAIN_Button = new Y6Button_VS("SUB_MAIN_Button");

        public Y6ImageListButton ANT_Button = new Y6ImageListButton("ANT_Button");
        public Y6ImageListButton_VS ATT_Button = new Y6ImageListButton_VS("ATT_Button");
        public Y6ImageListButton_VS IPO_Button = new Y6ImageListButton_VS("IPO_Button");
        public Y6ImageListButton_VS AGC_Button = new Y6ImageListButton_VS("AGC_Button");
        public Y6EnaImageListButton_VS RFIL_Button = new Y6EnaImageListButton_VS("RFIL_Button");

        public Y6Button_VS VM_Button = new Y6Button_VS("VM_Button");
        public Y6Button_VS V_M_Button = new Y6Button_VS("V_M_Button");
        public Y6Button M_V_Button = new Y6Button("M_V_Button");
        public Y6Button M_V_FT710_Button = new Y6Button("M_V_FT710_Button");

        // 画像リストの文字 (先頭は未設定時)
        // バンド (フォントの文字 a..l が 1.8 .. 70/GEN)
        static readonly string[] BAND_TEXT = { "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l" };
        static readonly string[] ANT_TEXT = { "ANT", "ANT1", "ANT2", "ANT3" };
        static readonly string[] ATT_TEXT = { "ATT", "OFF", "6dB", "12dB", "18dB" };
        /// <summary>
        /// "IPO" appears twice: index 0 is the unset label and index 1 a selectable value with the
        /// same text.
        /// </summary>
        static readonly string[] IPO_TEXT = { "IPO", "IPO", "AMP1", "AMP2" };
        static readonly string[] AGC_TEXT = { "AGC", "OFF", "AUTO", "FAST", "MID", "SLOW" };
        /// <summary>
        /// This order is not that of MyFuncSubPopupButtons.RFIL_TEXT, so an index from one list
        /// must not be used with the other.
        /// </summary>
        static readonly string[] RFIL_TEXT = { "R.FIL", "12k", "3k", "1.2k", "600", "300" };

        public void cre_Vfo()
        {
            // A new 24-pixel font is made from the family of font055Text, so only the family
            // follows that font, not its size or style.
            VFO_Button = new VfoControl("VFO_Button", new Font(FontStore.Table.font055Text.FontFamily, 24, FontStyle.Regular, GraphicsUnit.Pixel), false);
            VFO_Button.BackColor = ColorStore.AreaBlack;
            VFO_Button.Size = new Size(74, 24);
            VFO_Button.OpeMode = OperationMode.Vfo;
        }

        public void cre_Rx(MyOpeButtons share)
        {
            RX_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>("RX") : share.RX_Button.ButtonImages;
            RX_Button.Size = RX_Button.ButtonImages.OffNormal.Size;
        }

        public void cre_Mode(MyOpeButtons share)
        {
            // Mode images come from ModeConverter.Table.FontTextList, so their indices follow that
            // list's order.
            MyButtonImages.cre_ImageList(MODE_Button, ModeConverter.Table.FontTextList, share?.MODE_Button);
        }

        public void cre_Band(MyOpeButtons share)
        {
            MyButtonImages.cre_ImageList(BAND_Button, BAND_TEXT, share?.BAND_Button);
        }

        public void cre_Qmb(MyOpeButtons share)
        {
            QMB_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>("QMB") : share.QMB_Button.ButtonImages;
            QMB_Button.Size = QMB_Button.ButtonImages.OffNormal.Size;
        }

        public void cre_SUB_MAIN(MyOpeButtons share)
        {
            cre_VS(SUB_MAIN_Button, "SUB", share?.SUB_MAIN_Button);
        }

        public void cre_Param(MyOpeButtons share)
        {
            MyButtonImages.cre_ImageList(ANT_Button, ANT_TEXT, share?.ANT_Button);
            MyButtonImages.cre_ImageList(ATT_Button, ATT_TEXT, share?.ATT_Button);
            MyButtonImages.cre_ImageList(IPO_Button, IPO_TEXT, share?.IPO_Button);
            MyButtonImages.cre_ImageList(AGC_Button, AGC_TEXT, share?.AGC_Button);

            // R.FIL is filled by hand because it needs both a normal and a C1 list.
            if (share == null)
            {
                foreach (string s in RFIL_TEXT)
                {
                    // Add appends, so after one call without share each list holds six entries. A
                    // second such call would double them.
                    RFIL_Button.ImageList.Add(MyButtonImages.Ope<Y6Ena_Images>(s));
                    RFIL_Button.ImageList_C1.Add(MyButtonImages.Ope<Y6Ena_Images>(s, true));
                }
            }
            else
            {
                RFIL_Button.ImageList = share.RFIL_Button.ImageList;
                RFIL_Button.ImageList_C1 = share.RFIL_Button.ImageList_C1;
            }
            // Index 0 is the unset "R.FIL" entry.
            RFIL_Button.ImageIndex = 0;
            RFIL_Button.ResetSize();
        }

        public void cre_Mem(MyOpeButtons share)
        {
            cre_VS(VM_Button, "V/M", share?.VM_Button);
            cre_VS(V_M_Button, "V>M", share?.V_M_Button);

            M_V_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>("M>V") : share.M_V_Button.ButtonImages;
            M_V_Button.Size = M_V_Button.ButtonImages.OffNormal.Size;
            // Rendered separately from M_V_Button despite the same text, so without share the two
            // buttons hold distinct image objects.
            M_V_FT710_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>("M>V") : share.M_V_FT710_Button.ButtonImages;
            M_V_FT710_Button.Size = M_V_FT710_Button.ButtonImages.OffNormal.Size;
        }

        /// <summary>
        /// With a share, the shared button must have both ButtonImages and ButtonImages_C1 set,
        /// since both are copied.
        /// </summary>
        static void cre_VS(Y6Button_VS btn, string text, Y6Button_VS share)
        {
            btn.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>(text) : share.ButtonImages;
            btn.ButtonImages_C1 = (share == null) ? MyButtonImages.Ope<Y6_Images>(text, true) : share.ButtonImages_C1;
            btn.Size = btn.ButtonImages.OffNormal.Size;
        }
    }
}
