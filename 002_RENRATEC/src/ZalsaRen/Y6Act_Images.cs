/*
 * Adds the ACT-state images, off and on in normal, hover and pressed, plus the disabled image
 * Y6ActButton shows while DIS is set.
 */
using System.Drawing;


namespace ZalsaRen
{
    /// <summary>
    /// ボタンの画像：ACT用
    /// </summary>
    class Y6Act_Images : Y6_Images
    {
        public Image Act_OffNormal;
        public Image Act_OffHover;
        public Image Act_OffPressed;
        public Image Act_On_Normal;
        public Image Act_On_Hover;
        public Image Act_On_Pressed;
        public Image Dis_Image;
    }
}
