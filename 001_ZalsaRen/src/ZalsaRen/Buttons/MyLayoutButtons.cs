/*
 * Builds the layout selection buttons. MyLayoutMenuButtons holds the thirteen labels. Its own
 * buttons use full-size Ope images for every label, while its static cre_EnaButtons copies a range
 * of labels into 31x24 images for the popups. The two popup classes take different ranges, 0..5
 * and 8..12, and each adds a 2x24 gray splitter panel. None of these methods takes a share, so
 * every call renders new bitmaps.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// レイアウト選択ポップアップ: Layout_Buttons は BasicProp.LayoutPattern の順
    /// </summary>
    class MyLayoutPopupButtons
    {
        public Y6EnaButton[] Layout_Buttons;
        public KamePanel Layout_Split;

        public void cre_LayoutBtn()
        {
            // start 0 and count 6 take LAYOUT_TEXT[0] to [5], STD through HRZ-R.
            Layout_Buttons = MyLayoutMenuButtons.cre_EnaButtons("Layout_Buttons", MyLayoutMenuButtons.LAYOUT_TEXT, 0, 6);
            Layout_Split = MyLayoutMenuButtons.cre_Split();
        }
    }

    /// <summary>
    /// 1 チャンネル機のレイアウト選択ポップアップ (Normal, Double, DoubleQ, Quad, SingleL)
    /// </summary>
    class MySingleLayoutPopupButtons
    {
        public Y6EnaButton[] Layout_Buttons;
        public KamePanel Layout_Split;

        public void cre_LayoutBtn()
        {
            // start 8 and count 5 take LAYOUT_TEXT[8] to [12], NRM through SGL, the last entry.
            Layout_Buttons = MyLayoutMenuButtons.cre_EnaButtons("Layout_Buttons", MyLayoutMenuButtons.LAYOUT_TEXT, 8, 5);
            Layout_Split = MyLayoutMenuButtons.cre_Split();
        }
    }

    /// <summary>
    /// レイアウトメニューボタンの画像 (0..7 は LayoutPattern, 8..12 は 1 チャンネル表示)
    /// </summary>
    class MyLayoutMenuButtons
    {
        public Y6EnaButton[] Layout_Buttons;

        public static readonly string[] LAYOUT_TEXT = {
            "STD", "PRT", "PRT-R", "VRT", "HRZ", "HRZ-R", "P-1", "H-1",
            "NRM", "DBL", "DBL-Q", "QUAD", "SGL" };

        public void cre_LayoutBtn()
        {
            // One button per label, 13 in all, each at the native size of its Ope image.
            Layout_Buttons = new Y6EnaButton[LAYOUT_TEXT.Length];
            for (int i = 0; i < LAYOUT_TEXT.Length; i++)
            {
                Y6EnaButton btn = new Y6EnaButton(string.Format("Layout_Buttons({0})", i));
                btn.ButtonImages = MyButtonImages.Ope<Y6Ena_Images>(LAYOUT_TEXT[i]);
                btn.Size = btn.ButtonImages.OffNormal.Size;
                Layout_Buttons[i] = btn;
            }
        }

        /// <summary>
        /// Every popup image is resized to this size.
        /// </summary>
        static readonly Size POPUP_SIZE = new Size(31, 24);

        /// <summary>
        /// start plus count must not pass texts.Length, or texts[start + i] throws; with
        /// LAYOUT_TEXT that limit is 13.
        /// </summary>
        public static Y6EnaButton[] cre_EnaButtons(string name, string[] texts, int start, int count)
        {
            Y6EnaButton[] btns = new Y6EnaButton[count];
            for (int i = 0; i < count; i++)
            {
                Y6Ena_Images src = MyButtonImages.Select<Y6Ena_Images>(texts[start + i]);
                Y6Ena_Images img = new Y6Ena_Images();
                // new Bitmap(image, size) draws a resized copy, so the source Select images stay
                // unchanged.
                img.On_Normal = new Bitmap(src.On_Normal, POPUP_SIZE);
                img.On_Hover = new Bitmap(src.On_Hover, POPUP_SIZE);
                img.On_Pressed = new Bitmap(src.On_Pressed, POPUP_SIZE);
                img.OffNormal = new Bitmap(src.OffNormal, POPUP_SIZE);
                img.OffHover = new Bitmap(src.OffHover, POPUP_SIZE);
                img.OffPressed = new Bitmap(src.OffPressed, POPUP_SIZE);
                // The disabled state has one resized bitmap shared by normal and hover.
                img.Dis_Image_Normal = img.Dis_Image_Hover = new Bitmap(src.Dis_Image_Normal, POPUP_SIZE);
                // Names are numbered from 0 within the popup, not from start, so the single
                // popup's first button is Layout_Buttons(0).
                Y6EnaButton btn = new Y6EnaButton(string.Format("{0}({1})", name, i));
                btn.ButtonImages = img;
                btn.Size = img.OffNormal.Size;
                btns[i] = btn;
            }
            return btns;
        }

        public static KamePanel cre_Split()
        {
            // Each call returns a new panel, and all of them are named Layout_Split.
            KamePanel split = new KamePanel("Layout_Split");
            split.BackColor = ColorStore.AreaGray77;
            split.Size = new Size(2, 24);
            return split;
        }
    }
}
