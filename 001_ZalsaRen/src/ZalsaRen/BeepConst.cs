/*
 * Holds one compile-time integer default, VOLUME_DEF, set to 10.
 */
namespace ZalsaRen
{
    class BeepConst
    {
        public const int VOLUME_DEF = 10;
    }
}
