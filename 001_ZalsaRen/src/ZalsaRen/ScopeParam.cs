/*
 * Holds a wake event that starts signaled and a terminate flag.
 */
using System.Threading;

namespace ZalsaRen
{
    internal class ScopeParam
    {
        public AutoResetEvent wup_event = new AutoResetEvent(true);
        public bool terminate = false;
    }
}
