/*
 * Gives the RX/TX button the same StepSize image switching as the variable ACT button, using plain
 * image sets.
 */
using System.Collections.Generic;

namespace ZalsaRen
{
    /// <summary>
    /// 大きさ (StepSize) で画像を切り替える RX/TX ボタン
    /// </summary>
    class Y6TxRxButton : Y6Button
    {
        public List<Y6_Images> StepImages = new List<Y6_Images>();
        int _StepSize = -1;

        public Y6TxRxButton(string name)
            : base(name)
        {
        }

        public int StepSize
        {
            get { return _StepSize; }
            set
            {
                // An out-of-range index changes nothing. A valid one swaps the images, resizes to
                // the off-normal image and redraws.
                if (value < 0 || value >= StepImages.Count) return;
                _StepSize = value;
                ButtonImages = StepImages[value];
                Size = ButtonImages.OffNormal.Size;
                DoDraw();
            }
        }
    }
}
