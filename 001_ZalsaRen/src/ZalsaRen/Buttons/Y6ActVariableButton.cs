/*
 * Adds size-stepped image switching to the ACT button and derives the PTT button from it.
 * StepImages must be filled before StepSize is set. The setter then swaps the image set, resizes
 * and redraws.
 */
using System.Collections.Generic;

namespace ZalsaRen
{
    /// <summary>
    /// 大きさ (StepSize) で画像を切り替える ACT 付きボタン
    /// </summary>
    class Y6ActVariableButton : Y6ActButton
    {
        public List<Y6Act_Images> StepImages = new List<Y6Act_Images>();
        /// <summary>
        /// -1 means no step has been chosen yet.
        /// </summary>
        int _StepSize = -1;

        public Y6ActVariableButton(string name)
            : base(name)
        {
        }

        public int StepSize
        {
            get { return _StepSize; }
            set
            {
                // An index outside the list is ignored, leaving both the images and the size
                // unchanged.
                if (value < 0 || value >= StepImages.Count) return;
                _StepSize = value;
                ButtonImages = StepImages[value];
                Size = ButtonImages.OffNormal.Size;
                DoDraw();
            }
        }
    }

    /// <summary>
    /// PTT ボタン: Mox は押すたびに送受信を切り替える (疑似MOX)、IsKeyPress はキー操作中
    /// </summary>
    class Y6ActPttButton : Y6ActVariableButton
    {
        /// <summary>
        /// Plain state flags. Nothing in this class reads or changes them.
        /// </summary>
        public bool Mox;
        public bool IsKeyPress;

        public Y6ActPttButton(string name)
            : base(name)
        {
        }
    }
}
