/*
 * Loads two line images into static fields at type initialization, shared by every user.
 */
using System.Drawing;

namespace ZalsaRen
{
    class OpeWindowImageStore
    {
        public static Image FreqUnderLine1 = ResourceData.Load("\\Line\\GrdLine_338x5_Wh.png");
        public static Image FreqUnderLine2 = ResourceData.Load("\\Line\\GrdLine_338x5_Bl1.png");
    }
}
