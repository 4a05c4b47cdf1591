/*
 * Gives typed access to a memory user-data layout that keeps one byte per channel in
 * m_MCH_USED_INFO instead of USE and CLR bit tables. That byte array is followed by 16 reserved
 * bytes and then the same 99 regular and 18 PMS channel records of 90 bytes.
 * ImportFrom_AH068H_MemUserData and ExportTo_AH068H_MemUserData copy the header fields, translate
 * each channel's status, and pass each record pair to that record's Import or Export. SetSUM
 * recomputes the checksum at SUM_INDEX_FT710 and DataValidation checks it.
 */
namespace ZalsaRen
{
    class AH080H_MemUserData
    {
        public const int CH_MAX = 99;
        public const int LU_CH_MAX = 18;
        /// <summary>
        /// Layout: 6 header bytes, 117 used bytes ending at 123, 16 reserved bytes ending at 139,
        /// 99*90 regular bytes ending at 9049, then 18*90 PMS bytes ending at 10669.
        /// </summary>
        private const int SUM_INDEX_FT710 = 10669;

        /// <summary>
        /// One byte past the sum byte; DataValidation rejects shorter buffers.
        /// </summary>
        public const int MEMUSERDATA_SIZE_FT710 = 10670;

        clsBytePtr m_pBuff;
        clsBytePtr m_EquipData;
        public clsEle_Spec m_Spec;
        clsBytePtr m_MR_CH_No;
        clsBytePtr m_MCH_USED_INFO;
        clsBytePtr m_Reserved16;

        public AH068H_MemChData[] m_MR_CH_AREA = new AH068H_MemChData[CH_MAX];
        public AH068H_MemChData[] m_PMS_CH_AREA = new AH068H_MemChData[LU_CH_MAX];
        public const int ALL_CH_MAX = CH_MAX + LU_CH_MAX;

        clsBytePtr m_SUM;

        public AH080H_MemUserData(clsBytePtr p)
        {
            m_pBuff = p;
            SetDataRef(p);
        }

        protected void SetDataRef(clsBytePtr p)
        {
            int index = 0;

            //EquipData
            m_EquipData = p.OffsetPtr(index);
            index += 2;

            //P200/EXP/PWR/TS
            m_Spec = new clsEle_Spec(p.OffsetPtr(index));
            index += 2;

            //MR_CH_NO
            m_MR_CH_No = p.OffsetPtr(index);
            index += 2;

            //MCH_USED_INFO
            m_MCH_USED_INFO = p.OffsetPtr(index);
            // One byte per channel, 117 in all, rather than a bitfield.
            index += ALL_CH_MAX;

            //Reserved
            m_Reserved16 = p.OffsetPtr(index);
            index += 16;

            //MR_CH
            for (int i = 0; i < m_MR_CH_AREA.Length; i++)
            {
                m_MR_CH_AREA[i] = new AH068H_MemChData(
                    p.OffsetPtr(index + (90 * i)), true);
            }
            index += (90 * m_MR_CH_AREA.Length);

            //PMS_CH
            for (int i = 0; i < m_PMS_CH_AREA.Length; i++)
            {
                m_PMS_CH_AREA[i] = new AH068H_MemChData(
                    p.OffsetPtr(index + (90 * i)), true);
            }

            //SUM
            m_SUM = p.OffsetPtr(SUM_INDEX_FT710);
        }

        public bool DataValidation()
        {
            bool ret = true;
            // This check runs before CreateSum, which reads ByteBuff up to index 10669.
            if (m_pBuff.ByteBuff.Length < MEMUSERDATA_SIZE_FT710)
            {
                ret = false;
                return ret;
            }
            if (m_SUM.GetAt(0) != CreateSum())
            {
                ret = false;
            }
            return ret;
        }

        public void ImportFrom_AH068H_MemUserData(AH068H_MemUserData mem)
        {
            //EquipData
            this.EquipData = mem.EquipData;

            //P200/EXP/PWR/TS
            this.m_Spec.Copy(mem.m_Spec);

            //MR_CH_NO
            this.MR_CH_No = mem.MR_CH_No;

            //MCH_USED_INFO
            for (int i = 0; i < AH080H_MemUserData.ALL_CH_MAX; ++i)
            {
                // Only a VALID channel, with both bits set, becomes 1; BLANK, DELETE and UNDEFINED
                // all become 0.
                byte value = (mem.GetMR_USE(i) && mem.GetMR_CLR(i)) ? (byte)1 : (byte)0;
                this.m_MCH_USED_INFO.SetAt(i, value);
            }

            //ch_mr_others
            for (int chno = 0; chno < AH080H_MemUserData.CH_MAX; ++chno)
            {
                this.m_MR_CH_AREA[chno].Import(mem.m_MR_CH_AREA[chno]);
            }

            //ch_pms_others
            for (int chno = 0; chno < AH080H_MemUserData.LU_CH_MAX; ++chno)
            {
                this.m_PMS_CH_AREA[chno].Import(mem.m_PMS_CH_AREA[chno]);
            }
        }

        public void ExportTo_AH068H_MemUserData(AH068H_MemUserData mem)
        {
            mem.EquipData = this.EquipData;
            mem.m_Spec.Copy(this.m_Spec);
            mem.MR_CH_No = this.MR_CH_No;

            for (int i = 0; i < AH080H_MemUserData.ALL_CH_MAX; ++i)
            {
                // Zero exports as DELETE and any nonzero value as VALID, so a channel that was
                // BLANK or UNDEFINED before import comes back as DELETE.
                if (this.m_MCH_USED_INFO.GetAt(i) == 0)
                {
                    mem.SetMR_USE(i, false);
                    mem.SetMR_CLR(i, true);
                }
                else
                {
                    mem.SetMR_USE(i, true);
                    mem.SetMR_CLR(i, true);
                }
            }

            for (int chno = 0; chno < AH080H_MemUserData.CH_MAX; ++chno)
            {
                // The direction is reversed here: mem's record exports from the matching record of
                // this object.
                mem.m_MR_CH_AREA[chno].Export(this.m_MR_CH_AREA[chno]);
            }

            for (int chno = 0; chno < AH080H_MemUserData.LU_CH_MAX; ++chno)
            {
                mem.m_PMS_CH_AREA[chno].Export(this.m_PMS_CH_AREA[chno]);
            }
        }

        public ushort EquipData
        {
            get { return m_EquipData.GetAtB16(0); }
            set { m_EquipData.B16 = value; }
        }

        public ushort MR_CH_No
        {
            get { return m_MR_CH_No.GetAtB16(0); }
            set { m_MR_CH_No.B16 = value; }
        }

        public byte SUM
        {
            get { return m_SUM.GetAt(0); }
        }

        /// <summary>
        /// Must follow any edit of the summed bytes for DataValidation to pass.
        /// </summary>
        public void SetSUM()
        {
            byte sum = CreateSum();
            m_SUM.U8 = sum;
        }
        private byte CreateSum()
        {
            byte sum = 0;
            // 10670 - 5 = 10665 bytes starting at ByteBuff index 5, summed modulo 256.
            for (int i = 0; i < MEMUSERDATA_SIZE_FT710 - 5; i++)
            {
                sum += m_pBuff.ByteBuff[i + 1 + 2 + 2];
            }
            return sum;
        }

        //FT-710用メモリー情報をAH-068H/130H/134Hのメモリー情報に変換する
        //その際、FT-710には存在しないPRE/F-LOCKの値を現在値と同じにするため、
        //値を0にセットして、SetMemDataSpecのフィールド無効化を利用する。
        public void ZeroFieldFT710()
        {
            // Applies to all 117 records, regular and PMS.
            foreach (AH068H_MemChData item in m_MR_CH_AREA) item.ZeroFieldFT710();
            foreach (AH068H_MemChData item in m_PMS_CH_AREA) item.ZeroFieldFT710();
        }
    }
}
