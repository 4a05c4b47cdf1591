/*
 * Groups integer defaults and limits as compile-time constants, and defines PlayStatistics, a set
 * of counters that can print itself as text.
 */
using System;
using System.Text;

namespace ZalsaRen
{
    class AudioConst
    {
        public const int VOLUME_DEF = 50;
        public const int REC_DEF = 100;
        public const int TXMONI_DEF = 50;
        /// <summary>
        /// AMP_DEF of 8 lies inside the range AMP_MIN..AMP_MAX, 0 to 30.
        /// </summary>
        public const int AMP_MIN = 0;
        public const int AMP_MAX = 30;
        public const int AMP_DEF = 8;
        public const int RECV_IGNORE_COUNT = 5;
    }
    
    struct PlayStatistics
    {
        public int Total;
        public int WaitBuffer;
        public int ZeroBuffer;
        public int ClearBuffer;
        public int UdpSeqDiff;

        /// <summary>
        /// Builds one "Name = value" line per counter, each ending in \n, so the text always ends
        /// with a newline.
        /// </summary>
        public String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendFormat("Total = {0}\n", Total);
            sb.AppendFormat("WaitBuffer = {0}\n", WaitBuffer);
            sb.AppendFormat("ZeroBuffer = {0}\n", ZeroBuffer);
            sb.AppendFormat("ClearBuffer = {0}\n", ClearBuffer);
            sb.AppendFormat("UdpSeqDiff = {0}\n", UdpSeqDiff);
            return sb.ToString();
        }
    }
}
