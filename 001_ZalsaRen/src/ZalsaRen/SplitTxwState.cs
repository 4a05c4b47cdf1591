/*
 * Decides from the split and transmit flags which channel's data gets updated.
 */
namespace ZalsaRen
{
    internal class SplitTxwState
    {
        /// <summary>
        /// SPLIT ON/OFF
        /// </summary>
        public bool IsSplit { get; set; }

        /// <summary>
        /// TX指示
        /// </summary>
        public bool IsTxw { get; set; }

        public SplitTxwState()
        {
            IsSplit = false;
            IsTxw = false;
        }

        /// <summary>
        /// Returns !IsSplit || IsTxw for ch 0 and IsSplit &amp;&amp; !IsTxw for any other ch. For
        /// each flag combination, exactly one of ch 0 and ch 1 gets true: split off or transmitting
        /// selects 0, and split while receiving selects 1.
        /// </summary>
        public bool CheckUpdateCh0(int ch)
        {
            bool ret = true;

            if (ch == 0)
            {
                if (IsSplit)
                {
                    if (IsTxw)
                    {
                        ret = true;  // SPLIT ON, TXW中ならCH0のデータ更新あり
                    }
                    else
                    {
                        ret = false;  // SPLIT ON, RXなのでCH0のデータ更新無し
                    }
                }
                else
                {
                    ret = true;  // SPLIT OFFならCH0のデータ更新あり
                }

            }
            else
            {
                if (IsSplit)
                {
                    if (IsTxw)
                    {
                        ret = false;  // SPLIT ON、TXW中ならCH1のデータ更新無し
                    }
                    else
                    {
                        ret = true;  // SPLIT ON, RXならCH1のデータ更新あり
                    }
                }
                else
                {
                    ret = false;  // SPLIT OFFならCH1のデータ更新無し
                }
            }

            return ret;
        }
    }
}
