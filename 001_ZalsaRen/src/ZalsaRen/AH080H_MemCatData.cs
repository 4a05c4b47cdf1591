/*
 * Wraps a MEMCATALL_SIZE byte buffer as a one-byte Rand value at offset 0, followed by an
 * AH080H_MemUserData view starting at offset 1. Each constructor calls SetData and then
 * SetDataRef, in that order. GetEcodeData hands the whole buffer and its Rand byte to
 * AH068H_MemCatData.Encode.
 */
using System;

namespace ZalsaRen
{
    class AH080H_MemCatData : clsMemDataBase
    {
        /// <summary>
        /// One Rand byte plus the 10670 bytes of AH080H_MemUserData.
        /// </summary>
        public const int MEMCATALL_SIZE = 10671;

        clsBytePtr m_Rand;
        public AH080H_MemUserData m_MemUserData;

        public AH080H_MemCatData()
        {
            byte[] buff = new byte[MEMCATALL_SIZE];
            SetData(buff);
            SetDataRef();
        }

        public AH080H_MemCatData(byte[] buff)
        {
            // A short buffer is not wrapped, so m_Rand and m_MemUserData stay null.
            if (buff.Length < MEMCATALL_SIZE) return;

            SetData(buff);
            SetDataRef();
        }

        public void DebugDump(int mno_max)
        {
            AH080H_MemUserData um = m_MemUserData;

            // Labels count from M-01; an mno_max above 99 runs past the end of m_MR_CH_AREA.
            for (int i = 0; i < mno_max; i++)
            {
                AH068H_MemChData ch = um.m_MR_CH_AREA[i];
                System.Console.WriteLine(
                    "M-{0:00}: F={1} {2} {3} {4} {5} {6} {7}",
                    i + 1,
                    ch.OTHER.O_FREQ,
                    String.Format("O_SSB_NAR={0} O_SSB_{1}", (int)ch.Common.O_SSB_NAR, ch.SSB.OPR_WIDTH),
                    String.Format("O_CW_NAR={0} O_CW_{1}", (int)ch.Common.O_CW_NAR, ch.CW.OPR_WIDTH),
                    String.Format("O_RTTY_NAR={0} O_RTTY_{1}", (int)ch.Common.O_RTTY_NAR, ch.RTTY.OPR_WIDTH),
                    String.Format("O_PKT_NAR={0} O_DATA_{1}", (int)ch.Common.O_PKT_NAR, ch.DATA.OPR_WIDTH),
                    String.Format("O_AM_NAR={0} O_AM_{1}", (int)ch.Common.O_AM_NAR, ch.AM.OPR_WIDTH),
                    String.Format("O_FM_NAR={0} O_FM_{1} ", (int)ch.Common.O_FM_NAR, ch.FM.OPR_WIDTH)
                    );
            }
        }

        protected void SetDataRef()
        {
            m_Rand = DataPtr.OffsetPtr(0);

            m_MemUserData = new AH080H_MemUserData(DataPtr.OffsetPtr(1));
        }

        public AH080H_MemCatData CloneData()
        {
            // The bytes are copied into a new array, so the clone does not share this buffer.
            byte[] buff = new byte[GetData().Length];
            Array.Copy(GetData(), buff, buff.Length);
            return new AH080H_MemCatData(buff);
        }

        public byte Rand
        {
            get
            {
                return m_Rand.GetAt(0);
            }
            set
            {
                m_Rand.U8 = value;
            }
        }

        /// <summary>
        /// AH068H形式のメモリー情報を作ります。
        /// </summary>
        public byte[] GetEcodeData()
        {
            byte[] src = this.GetData();
            byte rand = this.Rand;
            return AH068H_MemCatData.Encode(src, rand);
        }
    }
}
