/*
 * Fills the PTT button's list of step images, one per entry of MyButtonImages.PttStepSizes, scaled
 * from the PTT image set. With a share, it takes the other instance's list object instead.
 * StepSize is then set to 0.
 */
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// PTT ボタン (送信中は ACT で赤)
    /// </summary>
    class MyPttButtons
    {
        public Y6ActPttButton PTT_Button = new Y6ActPttButton("PTT_Button");

        public void cre(MyPttButtons share)
        {
            if (share == null)
            {
                Y6Act_Images img = MyButtonImages.Select<Y6Act_Images>("PTT");
                foreach (Size size in MyButtonImages.PttStepSizes)
                {
                    // Add appends, so a second call without share would add a second full set.
                    PTT_Button.StepImages.Add(MyButtonImages.Scale(img, size));
                }
            }
            else
            {
                PTT_Button.StepImages = share.PTT_Button.StepImages;
            }
            PTT_Button.StepSize = 0;
        }
    }
}
