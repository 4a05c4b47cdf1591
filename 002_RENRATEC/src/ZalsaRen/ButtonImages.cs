using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// ABasicCtrl.BuildImage stretches one of these images to the control size, chosen by state.
    /// The image for any state that can occur must be set.
    /// </summary>
    class ButtonImages
    {
        /// <summary>
        /// 普通のボタン
        /// </summary>
        public Image EnabledButtonImage;
        /// <summary>
        /// 押せないボタン
        /// </summary>
        public Image DisabledButtonImage;
        /// <summary>
        /// 選択中のボタン
        /// </summary>
        public Image ActivatedButtonImage;
        /// <summary>
        /// 押しているボタン
        /// </summary>
        public Image PressedButtonImage;
        /// <summary>
        /// 選択できない状態のボタン
        /// </summary>
        public Image LimittedButtonImage;
    }
    class IconImages
    {
        public Image ErrorImage = null;
        public Image ExclamationImage = null;
        public Image InformationImage = null;
        public Image CheckedImage = null;
    }
}
