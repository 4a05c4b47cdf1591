/*
 * Builds the image sets for the VC TUNE button and for the slider's minus and plus buttons. Each
 * cre either makes new images or, when another instance is passed as share, reuses that instance's
 * images by reference. The shared instance must already have run its own cre.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// VC TUNE ボタン
    /// </summary>
    class MyVctButtons
    {
        public Y6ActVariableButton VCTUNE_Button = new Y6ActVariableButton("VCTUNE_Button");

        /// <summary>
        /// With share null, one scaled set is added per MyButtonImages.StepSizes entry, in that
        /// order, so StepSize n later shows the n-th size. Otherwise the list object itself is
        /// shared, so both buttons hold one list.
        /// </summary>
        public void cre(MyVctButtons share)
        {
            if (share == null)
            {
                Y6Act_Images img = MyButtonImages.Select<Y6Act_Images>("VC TUNE");
                foreach (Size size in MyButtonImages.StepSizes)
                {
                    VCTUNE_Button.StepImages.Add(MyButtonImages.Scale(img, size));
                }
            }
            else
            {
                VCTUNE_Button.StepImages = share.VCTUNE_Button.StepImages;
            }
            // Step 0 sets the button size and draws it. If the list is empty, the setter ignores
            // the value and StepSize stays -1.
            VCTUNE_Button.StepSize = 0;
        }
    }

    /// <summary>
    /// VC TUNE スライダーの +/- ボタン
    /// </summary>
    class MyVctSliderButtons
    {
        public Y6EnaButton minus_Button = new Y6EnaButton("minus_Button");
        public Y6EnaButton plus_Button = new Y6EnaButton("plus_Button");

        public void cre(MyVctSliderButtons share)
        {
            minus_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6Ena_Images>("-", true) : share.minus_Button.ButtonImages;
            // The button takes the size of its normal off-state image, so the images must be
            // assigned first.
            minus_Button.Size = minus_Button.ButtonImages.OffNormal.Size;
            plus_Button.ButtonImages = (share == null) ? MyButtonImages.Ope<Y6Ena_Images>("+", true) : share.plus_Button.ButtonImages;
            plus_Button.Size = plus_Button.ButtonImages.OffNormal.Size;
        }
    }
}
