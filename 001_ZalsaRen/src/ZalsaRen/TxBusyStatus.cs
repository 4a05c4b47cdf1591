/*
 * Holds a transmit-on flag and a busy flag. TotalVisible is true whenever either flag is set, for
 * example when TX is off but busy is set.
 */
using System.Windows.Forms;

namespace ZalsaRen
{
    class TxBusyStatus
    {
        public bool TotalVisible
        {
            get
            {
                return (this.tx_on || this.busy);
            }
        }
        public bool TxOn
        {
            get { return tx_on; }
            set { tx_on = value; }
        }
        public bool Busy
        {
            get { return busy; }
            set { busy = value; }
        }


        private bool tx_on;
        private bool busy;
    }
}
