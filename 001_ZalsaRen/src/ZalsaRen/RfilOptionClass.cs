/*
 * Maps a layout pattern number to five on or off flags, one for each filter number from 1 to 5. It
 * then answers questions about them: whether a filter is used, how many are used, and which one
 * comes next in a wrapping scan.
 */
namespace ZalsaRen
{
    internal class RfilOptionClass
    {
        /// <summary>
        /// Stores any assigned value, even one that sets no flags.
        /// </summary>
        private int _LayoutPattern;
        //設定値  1～5
        //false-add          //true-enb
        //0,1,0,1,1 = ⑤
        //1,1,0,1,1 = ⑤＠
        //0,1,1,1,1 = 厶⑤
        //1,1,1,1,1 = 厶⑤＠
        //0,0,0,1,1 = 厶　⑤
        //1,0,0,1,1 = 厶　⑤＠
        //0,1,0,1,1 = ⑤
        //1,1,0,1,1 = ⑤＠
        private bool[] use_val = new bool[5];

        /// <summary>
        /// 0,1,0,1,1 = ⑤
        /// 1,1,0,1,1 = ⑤＠
        /// 0,1,1,1,1 = 厶⑤
        /// 1,1,1,1,1 = 厶⑤＠
        /// 0,0,0,1,1 = 厶　⑤
        /// 1,0,0,1,1 = 厶　⑤＠
        /// 0,1,0,1,1 = ⑤
        /// 1,1,0,1,1 = ⑤＠
        /// </summary>
        /// <param name="pattern">0～7</param>
        public RfilOptionClass(int pattern)
        {
            LayoutPattern = pattern;
        }

        public int LayoutPattern
        {
            set
            {
                _LayoutPattern = value;
                // Values outside 0 to 7 leave the previous flags as they were, which after
                // construction with such a value means all false; patterns 6 and 7 give the same
                // flags as 0 and 1.
                switch (value)
                {
                    case 0: SetUse(0, 1, 0, 1, 1); break;    //0,1,0,1,1 = ⑤
                    case 1: SetUse(1, 1, 0, 1, 1); break;    //1,1,0,1,1 = ⑤＠
                    case 2: SetUse(0, 1, 1, 1, 1); break;    //0,1,1,1,1 = 厶⑤
                    case 3: SetUse(1, 1, 1, 1, 1); break;    //1,1,1,1,1 = 厶⑤＠
                    case 4: SetUse(0, 0, 0, 1, 1); break;    //0,0,0,1,1 = 厶　⑤
                    case 5: SetUse(1, 0, 0, 1, 1); break;    //1,0,0,1,1 = 厶　⑤＠
                    case 6: SetUse(0, 1, 0, 1, 1); break;    //0,1,0,1,1 = ⑤
                    case 7: SetUse(1, 1, 0, 1, 1); break;    //1,1,0,1,1 = ⑤＠
                }
            }
            get
            {
                return _LayoutPattern;
            }
        }

        private void SetUse(int a, int b, int c, int d, int e)
        {
            use_val[0] = a != 0;
            use_val[1] = b != 0;
            use_val[2] = c != 0;
            use_val[3] = d != 0;
            use_val[4] = e != 0;
        }
        /// <param name="rfil">1～5</param>
        public bool IsUse(int rfil)
        {
            // rfil is 1-based; values outside 1 to 5 throw IndexOutOfRangeException.
            return use_val[rfil - 1];
        }

        /// <summary>
        /// 有効になっているフィルタの個数
        /// </summary>
        public int UseCount
        {
            // For example, pattern 4 sets two flags and gives 2.
            get
            {
                int count = 0;
                for (int i = 0; i < use_val.Length; i++)
                {
                    if (use_val[i])
                    {
                        count += 1;
                    }
                }
                return count;
            }
        }

        /// <summary>
        /// 次に使用する番号を返す
        /// </summary>
        /// <param name="rfil">現在のフィルタ番号</param>
        /// <returns>次の番号</returns>
        public int GetNextUse(int rfil)
        {
            // Scans array positions from rfil + 1 onward, wrapping modulo 5, and returns the first
            // set position as a 0-based index; pattern 0 with rfil 1 checks position 2 and then 3,
            // and returns 3. With no flag set it returns rfil unchanged.
            for (int i = 0; i < use_val.Length; i++)
            {
                int idx = rfil + 1 + i;
                idx %= use_val.Length;

                if (use_val[idx])
                {
                    return idx;
                }
            }
            return rfil;
        }
    }
}
