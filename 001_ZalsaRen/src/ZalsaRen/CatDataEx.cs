/*
 * Three selection settings share one pattern, mapping a one-digit selection index to and from an
 * extended-item number. The inherited IdIndex picks that number from three constants. TryParse
 * accepts a CatDataEx whose payload is a single decimal digit and hands the new object to
 * src.Export. CreateRead and CreateVal look up EXID at the time of the call, so IdIndex must
 * already hold the wanted value when a request is built.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen
{
    class CatDataEx_SSB_TX_BPF_SEL : CatDataEx
    {
        private const int EXID1  = 10110 ;
        private const int EXID2  = 10112 ;
        private const int EXID3  = 10113 ;
        /// <summary>
        /// IdIndex 1, 2 and 3 pick the matching constant. Any other value, including 0, falls back
        /// to EXID1.
        /// </summary>
        public static int EXID { get {
            switch (IdIndex) {
                case 1  : return EXID1 ;
                case 2  : return EXID2 ;
                case 3  : return EXID3 ;
                default : return EXID1 ;
            }
        } }
        public int Sel_index ;
        /// <summary>
        /// Rejects any payload that is not exactly one decimal character, so Sel_index is always
        /// 0–9.
        /// </summary>
        public static CatDataEx_SSB_TX_BPF_SEL TryParse(CatDataEx src)
        {
            var text = src.payload ;
            if (text.Length != 1 ) return null ;
            if (! UTL.IsDecString(text)) return null ;
            var value = Convert.ToInt32(text) ;
            CatDataEx_SSB_TX_BPF_SEL dest = new CatDataEx_SSB_TX_BPF_SEL() { Sel_index = value } ;
            src.Export(dest);
            return dest ;
        }
        public static byte[] CreateRead() { return CreateRead(EXID) ; }
        /// <summary>
        /// Only the last digit is sent, so sel_index 13 becomes "3".
        /// </summary>
        public static byte[] CreateVal(int sel_index)
        {
            var text = string.Format("{0:0}" , sel_index % 10 ) ;
            return CreateVal(EXID, text) ;
        }
    }
    class CatDataEx_AM_TX_BPF_SEL : CatDataEx
    {
        private const int EXID1  = 10210 ;
        private const int EXID2  = 10212 ;
        private const int EXID3  = 10213 ;
        /// <summary>
        /// Same selection rule as the SSB class: IdIndex values outside 1–3 use EXID1.
        /// </summary>
        public static int EXID { get {
            switch (IdIndex) {
                case 1  : return EXID1 ;
                case 2  : return EXID2 ;
                case 3  : return EXID3 ;
                default : return EXID1 ;
            }
        } }
        public int Sel_index ;
        public static CatDataEx_AM_TX_BPF_SEL TryParse(CatDataEx src)
        {
            var text = src.payload ;
            if (text.Length != 1 ) return null ;
            if (! UTL.IsDecString(text)) return null ;
            var value = Convert.ToInt32(text) ;
            CatDataEx_AM_TX_BPF_SEL dest = new CatDataEx_AM_TX_BPF_SEL() { Sel_index = value } ;
            src.Export(dest);
            return dest ;
        }
        public static byte[] CreateRead() { return CreateRead(EXID) ; }
        public static byte[] CreateVal(int sel_index)
        {
            var text = string.Format("{0:0}" , sel_index % 10 ) ;
            return CreateVal(EXID, text) ;
        }
    }
    class CatDataEx_PSK_DATA_TX_BPF_SEL : CatDataEx
    {
        private const int EXID1  = 10412 ;
        private const int EXID2  = 10414 ;
        private const int EXID3  = 10413 ;
        /// <summary>
        /// Here index 2 maps to 10414 and index 3 maps to 10413, unlike the ascending order in the
        /// other two classes.
        /// </summary>
        public static int EXID { get {
            switch (IdIndex) {
                case 1  : return EXID1 ;
                case 2  : return EXID2 ;
                case 3  : return EXID3 ;
                default : return EXID1 ;
            }
        } }
        public int Sel_index ;
        /// <summary>
        /// Same single-digit rule as above. Whatever src.Export carries over is applied to dest
        /// before dest is returned.
        /// </summary>
        public static CatDataEx_PSK_DATA_TX_BPF_SEL TryParse(CatDataEx src)
        {
            var text = src.payload ;
            if (text.Length != 1 ) return null ;
            if (! UTL.IsDecString(text)) return null ;
            var value = Convert.ToInt32(text) ;
            CatDataEx_PSK_DATA_TX_BPF_SEL dest = new CatDataEx_PSK_DATA_TX_BPF_SEL() { Sel_index = value } ;
            src.Export(dest);
            return dest ;
        }
        public static byte[] CreateRead() { return CreateRead(EXID) ; }
        public static byte[] CreateVal(int sel_index)
        {
            var text = string.Format("{0:0}" , sel_index % 10 ) ;
            return CreateVal(EXID, text) ;
        }
    }
}
