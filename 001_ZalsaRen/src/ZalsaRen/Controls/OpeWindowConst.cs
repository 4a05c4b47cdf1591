/*
 * Holds integer constants; as const fields, their values are compiled into each use.
 */
namespace ZalsaRen
{
    class OpeWindowConst
    {
        public const int ADJ_H = 3;

        public const int FREQAREA_DEFAULT_HEIGHT = 81;
        public const int FREQAREA_CASE1_HEIGHT = 78;
        public const int SUBFREQ_HEIGHT = 40;
    }
}
