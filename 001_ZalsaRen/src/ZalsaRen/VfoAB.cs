/*
 * Tracks whether VFO A is main and maps channels 0 and 1: the mappings are the identity when A is
 * main, and otherwise they swap 0 and 1.
 */
namespace ZalsaRen
{
    internal class VfoAB
    {
        public bool MainIsVfoA { get { return main_is_vfoa; } }

        /// <summary>
        /// Only 1 makes B main; any other value, including 0 or a negative number, makes A main.
        /// </summary>
        public void ChangeVfo(int ch)
        {
            if (ch == 1)
            {
                main_is_vfoa = false;
            }
            else
            {
                main_is_vfoa = true;
            }
        }

        private bool main_is_vfoa = true;

        /// <summary>
        /// For values other than 0 and 1 the two mappings differ: this one passes the value through
        /// when A is main, while GetVfoOutboundCh treats any nonzero value as 1.
        /// </summary>
        public int GetVfoInboundCh(int ch)
        {
            if (main_is_vfoa) { return ch; }
            if (ch == 0) { return 1; }
            return 0;
        }

        public int GetVfoOutboundCh(int ch)
        {
            if (ch == 0) { return main_is_vfoa ? 0 : 1; }
            return main_is_vfoa ? 1 : 0;
        }
    }
}
