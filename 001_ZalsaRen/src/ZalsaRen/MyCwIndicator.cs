/*
 * Builds a CwIndicator that receives another wrapper's control, or null when share is null.
 */
namespace ZalsaRen
{
    internal class MyCwIndicator
    {
        public CwIndicator CwIndicatorControl;
        
        public void cre(MyCwIndicator share)
        {
            CwIndicatorControl = new CwIndicator("CwIndicatorControl", share?.CwIndicatorControl);
        }
    }
}
