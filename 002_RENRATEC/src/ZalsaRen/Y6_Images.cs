namespace ZalsaRen
{

    /// <summary>
    /// ボタンの画像
    /// </summary>
    class Y6_Images
    {
        /// <summary>
        /// 通常
        /// </summary>
        public System.Drawing.Image OffNormal;
        /// <summary>
        /// ホバー
        /// </summary>
        public System.Drawing.Image OffHover;
        /// <summary>
        /// プレス
        /// </summary>
        public System.Drawing.Image OffPressed;
        /// <summary>
        /// 表示：通常
        /// </summary>
        public System.Drawing.Image On_Normal;
        /// <summary>
        /// 表示：ホバー
        /// </summary>
        public System.Drawing.Image On_Hover;
        /// <summary>
        /// 表示：プレス
        /// </summary>
        public System.Drawing.Image On_Pressed;
    }
}
