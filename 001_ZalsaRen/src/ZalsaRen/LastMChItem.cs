/*
 * Keeps two memory-channel indexes, in slots 0 and 1, each paired with the group number
 * MemGroupTable gives it. Writing through the indexer recomputes that slot's group. Swap exchanges
 * both the channel and the group, so each pair stays together.
 */
namespace ZalsaRen
{
    internal class LastMChItem
    {
        private int[] _lastMChItem = new int[2];
        private int[] _lastGroupNo = new int[2];

        public int this[int i]
        {
            set
            {
                _lastMChItem[i] = value;
                this.lastGroupNo[i] = MemGroupTable.GetGroupNo(_lastMChItem[i]);
            }
            get
            {
                return _lastMChItem[i];
            }
        }

        public int[] lastGroupNo
        {
            set
            {
                _lastGroupNo = value;
            }
            get
            {
                return _lastGroupNo;
            }
        }   

        public void Swap()
        {
            int tmpCh = _lastMChItem[0];

            _lastMChItem[0] = _lastMChItem[1];
            _lastMChItem[1] = tmpCh;

            tmpCh = _lastGroupNo[0];

            _lastGroupNo[0] = _lastGroupNo[1];
            _lastGroupNo[1] = tmpCh;
        }
    }
}
