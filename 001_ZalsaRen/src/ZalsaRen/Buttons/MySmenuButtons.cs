/*
 * Creates the controls of the scope menu: five title bar images, a close button, single buttons
 * for MAIN, MARKER, HI 2D, HI 3D and COLOR, the M1 to M3 set, and three color sets numbered 1 to
 * COLOR_NUM. With a share, every method except the close button copies the references that
 * instance holds, so it must be built first. shareColorPanelVisible is static, so it is one value
 * for every instance.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// スコープメニュー (S.MENU) のボタン
    /// </summary>
    class MySmenuButtons
    {
        // 色パネルの開閉 (両チャンネルで共有)
        public static bool shareColorPanelVisible;

        public Image TitleBar_Gray77_458x14_R3;
        public Image TitleBar_Gray77_65x16_R2;
        public Image TitleBar_Gray77_90x16_R2;
        public Image TitleBar_Gray77_208x16_R2;
        public Image TitleBar_Gray77_86x16_R2;

        public Y6Button Close_Button;
        public Y6Button MainSub_Button = new Y6Button("MainSub_Button");
        public Y6Button Marker_Button = new Y6Button("Marker_Button");
        public Y6Button Hisens2D_Button = new Y6Button("Hisens2D_Button");
        public Y6Button Hisens3D_Button = new Y6Button("Hisens3D_Button");
        public Y6Button ColorTitle_Button = new Y6Button("ColorTitle_Button");

        /// <summary>
        /// Number of buttons in each color set; ColorText turns it into the labels "1" to "11".
        /// </summary>
        public const int COLOR_NUM = 11;
        public Y6Button[] M123_Buttons;
        public Y6Button[] DirectColor_Buttons;
        public Y6Button[] NarrowColor_Buttons;
        public Y6Button[] AH076H_Color_Buttons;

        public void cre_TitleBar(MySmenuButtons share)
        {
            if (share == null)
            {
                // Only the 458x14 bar uses the R3 style; the other four are R2 bars 16 high, with
                // widths taken from their field names.
                TitleBar_Gray77_458x14_R3 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R3, 458, 14);
                TitleBar_Gray77_65x16_R2 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 65, 16);
                TitleBar_Gray77_90x16_R2 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 90, 16);
                TitleBar_Gray77_208x16_R2 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 208, 16);
                TitleBar_Gray77_86x16_R2 = MyButtonImages.cre_TitleBar(MyButtonImages.Gray77_R2, 86, 16);
            }
            else
            {
                // Reference copies: both instances then draw the same five Image objects.
                TitleBar_Gray77_458x14_R3 = share.TitleBar_Gray77_458x14_R3;
                TitleBar_Gray77_65x16_R2 = share.TitleBar_Gray77_65x16_R2;
                TitleBar_Gray77_90x16_R2 = share.TitleBar_Gray77_90x16_R2;
                TitleBar_Gray77_208x16_R2 = share.TitleBar_Gray77_208x16_R2;
                TitleBar_Gray77_86x16_R2 = share.TitleBar_Gray77_86x16_R2;
            }
        }

        public void cre_Close_H14R3(MySmenuButtons share)
        {
            // share is not used; each instance gets its own close button.
            Close_Button = ButtonStore.cre_Close_H14R3("MySmenuButtons.Close_Button");
        }

        public void cre_MainSub(MySmenuButtons share)
        {
            // The label is MAIN from the start; this method sets no other text.
            cre_Btn(MainSub_Button, "MAIN", share?.MainSub_Button);
        }

        public void cre_Marker(MySmenuButtons share)
        {
            cre_Btn(Marker_Button, "MARKER", share?.Marker_Button);
        }

        public void cre_Hisens(MySmenuButtons share)
        {
            cre_Btn(Hisens2D_Button, "HI 2D", share?.Hisens2D_Button);
            cre_Btn(Hisens3D_Button, "HI 3D", share?.Hisens3D_Button);
        }

        public void cre_ColorTitle(MySmenuButtons share)
        {
            cre_Btn(ColorTitle_Button, "COLOR", share?.ColorTitle_Button);
        }

        public void cre_M123(MySmenuButtons share)
        {
            // Three buttons labelled M1, M2 and M3, at indices 0 to 2.
            M123_Buttons = MyButtonImages.cre_SelectButtons("M123_Buttons", new string[] { "M1", "M2", "M3" }, share?.M123_Buttons);
        }

        public void cre_DColor(MySmenuButtons share)
        {
            // The DirectColor, NarrowColor and AH076H sets share labels but are three separate
            // button arrays, each reusing only its own shared array.
            DirectColor_Buttons = MyButtonImages.cre_SelectButtons("DirectColor_Buttons", ColorText(), share?.DirectColor_Buttons);
        }

        public void cre_NColor(MySmenuButtons share)
        {
            NarrowColor_Buttons = MyButtonImages.cre_SelectButtons("NarrowColor_Buttons", ColorText(), share?.NarrowColor_Buttons);
        }

        public void cre_AH076HColor(MySmenuButtons share)
        {
            AH076H_Color_Buttons = MyButtonImages.cre_SelectButtons("AH076H_Color_Buttons", ColorText(), share?.AH076H_Color_Buttons);
        }

        /// <summary>
        /// Builds a new array on each call; index 0 gives "1" and index 10 gives "11".
        /// </summary>
        static string[] ColorText()
        {
            string[] s = new string[COLOR_NUM];
            for (int i = 0; i < COLOR_NUM; i++) s[i] = (i + 1).ToString();
            return s;
        }

        /// <summary>
        /// Reuses share's ButtonImages or renders them from text, then sizes the button from
        /// OffNormal.
        /// </summary>
        static void cre_Btn(Y6Button btn, string text, Y6Button share)
        {
            btn.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6_Images>(text) : share.ButtonImages;
            btn.Size = btn.ButtonImages.OffNormal.Size;
        }
    }
}
