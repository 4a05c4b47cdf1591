/*
 * Describes one memory entry: status, frequency, mode, tag, scan and display settings. Setting
 * index also derives the entry's type and its display number, so both constructors assign index
 * first.
 */
namespace ZalsaRen
{
    internal class MemChItem
    {
        private int _index;

        public clsEle_ENUM.MemChDataStatus status { get; set; }
        public clsEle_ENUM.MChType mc_type { get; set; }
        public int display_index { get; set; }

        /// <summary>
        /// Indexes 0 to 98 are MCH entries with display numbers 1 to 99. From 99 on, entries come
        /// in pairs that share one display number, with even offsets MP_L and odd offsets MP_U. For
        /// example, 99 gives 1 MP_L, 100 gives 1 MP_U and 101 gives 2 MP_L.
        /// </summary>
        public int index
        {
            get { return _index; }
            set
            {
                _index = value;

                if (_index < 99)
                {
                    mc_type = clsEle_ENUM.MChType.MCH;
                    display_index = _index + 1;
                }
                else
                {
                    display_index = (_index - 99) / 2 + 1;

                    if ((_index - 99) % 2 == 0)
                    {
                        mc_type = clsEle_ENUM.MChType.MP_L;
                    }
                    else
                    {
                        mc_type = clsEle_ENUM.MChType.MP_U;
                    }
                }
            }
        }

        public int freq { get; set; }
        public Mode mode { get; set; }
        public string tag { get; set; }
        public clsEle_ENUM.ScanType scan { get; set; }
        public clsEle_ENUM.DisplayType display { get; set; }

        // 表示の種類 (M: 周波数, MTag: タグ名)
        public static class disENUM
        {
            public const clsEle_ENUM.DisplayType M = clsEle_ENUM.DisplayType.FREQ;
            public const clsEle_ENUM.DisplayType MTag = clsEle_ENUM.DisplayType.NAME;
        }

        public MemChItem(int _index, clsEle_ENUM.MemChDataStatus _status)
        {
            this.index = _index;
            this.status = _status;

            // インサート時は任意の値を入れておく
            this.freq = 7000000;
            this.mode = Mode.LSB;
            this.tag = "";
            this.scan = clsEle_ENUM.ScanType.SCAN;
            this.display = clsEle_ENUM.DisplayType.FREQ;
        }

        /// <summary>
        /// Takes every field from the arguments; no placeholder values are applied here.
        /// </summary>
        public MemChItem(int _index_, clsEle_ENUM.MemChDataStatus _status, int _freq, Mode _mode, string _tag, clsEle_ENUM.ScanType _scan, clsEle_ENUM.DisplayType _display)
        {
            this.index = _index_;
            this.status = _status;
            this.freq = _freq;
            this.mode = _mode;
            this.tag = _tag;
            this.scan = _scan;
            this.display = _display;
        }
    }
}
