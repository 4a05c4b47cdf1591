/*
 * Gives typed access to one block of memory user data held in a byte buffer. SetDataRef splits the
 * buffer into fixed-offset views: the equipment word, spec bits, current channel number, the
 * m_MR_USE and m_MR_CLR flag tables of 128 bits each, and 117 channel records of 90 bytes. Of
 * those records, 99 are regular and 18 are PMS. Channel indexes 0 to 98 go to m_MR_CH_AREA and 99
 * to 116 go to m_PMS_CH_AREA, and every per-channel getter and setter follows that split. A
 * channel's status is the pair of its USE and CLR bits. After edits, SetSUM recomputes the
 * checksum byte that DataValidation compares.
 */
namespace ZalsaRen
{
    internal class AH068H_MemUserData
    {
        public const int EquipID_FTDX101 = 361;
        public const int EquipID_FTDX10 = 134;
        public const int EquipID_FT710 = 1936;

        /// <summary>
        /// CH_MAX plus LU_CH_MAX gives ALL_CH_MAX, 117 records in all.
        /// </summary>
        public const int CH_MAX = 99;
        public const int LU_CH_MAX = 18;
        /// <summary>
        /// The sum byte follows the last PMS record: 38 + 99*90 = 8948, and 8948 + 18*90 = 10568.
        /// </summary>
        private const int SUM_INDEX = 10568;

        /// <summary>
        /// One byte past SUM_INDEX; DataValidation rejects shorter buffers.
        /// </summary>
        public const int MEMUSERDATA_SIZE = 10569;

        clsBytePtr m_pBuff;
        clsBytePtr m_EquipData;
        public clsEle_Spec m_Spec;
        clsBytePtr m_MR_CH_No;
        /// <summary>
        /// Sixteen one-byte views at offsets 6 to 21 hold 128 use flags addressed bit by bit;
        /// m_MR_CLR has the same shape at offsets 22 to 37.
        /// </summary>
        clsBytePtr[] m_MR_USE = new clsBytePtr[16];
        clsBytePtr[] m_MR_CLR = new clsBytePtr[16];

        public AH068H_MemChData[] m_MR_CH_AREA = new AH068H_MemChData[CH_MAX];
        public AH068H_MemChData[] m_PMS_CH_AREA = new AH068H_MemChData[LU_CH_MAX];
        /// <summary>
        /// Indexes at or above this value fall outside both channel areas.
        /// </summary>
        public const int ALL_CH_MAX = 117;

        clsBytePtr m_SUM;

        /// <summary>
        /// p is kept for the size check and the checksum, which read p.ByteBuff, and the field
        /// views are then built from it.
        /// </summary>
        public AH068H_MemUserData(clsBytePtr p)
        {
            m_pBuff = p;
            SetDataRef(p);
        }

        protected void SetDataRef(clsBytePtr p)
        {
            m_EquipData = p.OffsetPtr(0);
            m_Spec = new clsEle_Spec(p.OffsetPtr(2));
            m_MR_CH_No = p.OffsetPtr(4);
            for (int i = 0; i < m_MR_USE.Length; i++)
            {
                m_MR_USE[i] = p.OffsetPtr(6 + i);
            }
            for (int i = 0; i < m_MR_CLR.Length; i++)
            {
                m_MR_CLR[i] = p.OffsetPtr(22 + i);
            }
            for (int i = 0; i < m_MR_CH_AREA.Length; i++)
            {
                // Record i starts at 38 + 90*i; for example, channel 2 starts at 218, and the last
                // one, 98, starts at 8858 and ends at 8947.
                m_MR_CH_AREA[i] = new AH068H_MemChData(p.OffsetPtr(38 + (i * 90)), false);
            }
            for (int i = 0; i < m_PMS_CH_AREA.Length; i++)
            {
                // PMS record i starts at 8948 + 90*i, directly after the 99 regular records, and
                // the 18 records end just before 10568.
                m_PMS_CH_AREA[i] = new AH068H_MemChData(p.OffsetPtr(8948 + (i * 90)), false);
            }
            m_SUM = p.OffsetPtr(SUM_INDEX);
        }

        /// <summary>
        /// Returns false at once for a buffer shorter than MEMUSERDATA_SIZE, so CreateSum never
        /// indexes past its end; otherwise returns true only when the stored sum byte equals a
        /// fresh CreateSum.
        /// </summary>
        public bool DataValidation()
        {
            bool ret = true;
            if (m_pBuff.ByteBuff.Length < MEMUSERDATA_SIZE){
                ret = false;
                return ret;
            }
            if (m_SUM.GetAt(0) != CreateSum()){
                ret = false;
            }
            return ret;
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

        public bool GetMR_USE(int idx)
        {
            bool ret = false;
            // Flag idx lives in byte idx/8 at bit idx%8, because % binds tighter than << and <<
            // binds tighter than &; for example, idx 10 tests mask 0x04 of byte 1. idx must be 0
            // to 127.
            ret = (m_MR_USE[idx / 8].GetAt(0) & 1 << idx % 8) > 0;
            return ret;
        }
        public void SetMR_USE(int idx, bool flg)
        {
            // Read-modify-write of one byte: OR sets the bit and AND with the inverted mask clears
            // it, leaving the other seven flags in that byte unchanged.
            if (flg) m_MR_USE[idx / 8].U8 = (byte)(m_MR_USE[idx / 8].GetAt(0) | 1 << idx % 8);
            else m_MR_USE[idx / 8].U8 = (byte)(m_MR_USE[idx / 8].GetAt(0) & ~(1 << idx % 8));
        }
        /// <summary>
        /// Uses the same bit layout as GetMR_USE, over the m_MR_CLR bytes.
        /// </summary>
        public bool GetMR_CLR(int idx)
        {
            bool ret = false;
            ret = (m_MR_CLR[idx / 8].GetAt(0) & 1 << idx % 8) > 0;
            return ret;
        }
        public void SetMR_CLR(int idx, bool flg)
        {
            if (flg) m_MR_CLR[idx / 8].U8 = (byte)(m_MR_CLR[idx / 8].GetAt(0) | 1 << idx % 8);
            else m_MR_CLR[idx / 8].U8 = (byte)(m_MR_CLR[idx / 8].GetAt(0) & ~(1 << idx % 8));
        }

        public byte SUM
        {
            get { return m_SUM.GetAt(0); }
        }

        /// <summary>
        /// Must run after any change to the summed bytes, or DataValidation reports a mismatch.
        /// </summary>
        public void SetSUM()
        {
            byte sum = CreateSum();
            m_SUM.U8 = sum;
        }
        /// <summary>
        /// Adds 10564 bytes of ByteBuff starting at index 5, the 1 + 2 + 2 offset, and returns the
        /// total modulo 256 because byte addition wraps in the default unchecked context; for
        /// example, bytes 200 and 100 sum to 44.
        /// </summary>
        private byte CreateSum()
        {
            byte sum = 0;
            for (int i = 0; i < 10564; i++)
            {
                sum += m_pBuff.ByteBuff[i + 1 + 2 + 2];
            }
            return sum;
        }

        public clsEle_ENUM.MemChDataStatus GetMemChDataStatus(int idx)
        {
            // Rows are the USE bit and columns the CLR bit: (0,0) is BLANK, (0,1) DELETE, (1,0)
            // UNDEFINED and (1,1) VALID.
            clsEle_ENUM.MemChDataStatus[,] MemChDataStatus2array = new clsEle_ENUM.MemChDataStatus[,] {
                { clsEle_ENUM.MemChDataStatus.BLANK, clsEle_ENUM.MemChDataStatus.DELETE },
                { clsEle_ENUM.MemChDataStatus.UNDEFINED, clsEle_ENUM.MemChDataStatus.VALID } };

            // These defaults make idx 117 and above report UNDEFINED without reading any bits.
            int mr_use = 1;
            int mr_clr = 0;

            if (idx < ALL_CH_MAX)
            {
                mr_use = GetMR_USE(idx) ? 1 : 0;
                mr_clr = GetMR_CLR(idx) ? 1 : 0;
            }
            return MemChDataStatus2array[mr_use, mr_clr];
        }
        public void SetMemChDataStatus(int idx, clsEle_ENUM.MemChDataStatus status)
        {
            clsEle_ENUM.MemChDataStatus[,] MemChDataStatus2array = new clsEle_ENUM.MemChDataStatus[,] {
                { clsEle_ENUM.MemChDataStatus.BLANK, clsEle_ENUM.MemChDataStatus.DELETE },
                { clsEle_ENUM.MemChDataStatus.UNDEFINED, clsEle_ENUM.MemChDataStatus.VALID } };
            // Inverse of the table in GetMemChDataStatus; a status value not listed here leaves
            // both bits as they were.
            switch (status)
            {
                case clsEle_ENUM.MemChDataStatus.BLANK:
                    SetMR_USE(idx, false);
                    SetMR_CLR(idx, false);
                    break;
                case clsEle_ENUM.MemChDataStatus.DELETE:
                    SetMR_USE(idx, false);
                    SetMR_CLR(idx, true);
                    break;
                case clsEle_ENUM.MemChDataStatus.UNDEFINED:
                    SetMR_USE(idx, true);
                    SetMR_CLR(idx, false);
                    break;
                case clsEle_ENUM.MemChDataStatus.VALID:
                    SetMR_USE(idx, true);
                    SetMR_CLR(idx, true);
                    break;
            }
        }

        /// <summary>
        /// idx 0 to 98 reads m_MR_CH_AREA and 99 to 116 reads m_PMS_CH_AREA[idx - 99], so 100 maps
        /// to PMS record 1; a larger idx returns null with f set to 0.
        /// </summary>
        public ChParam GetChParam(int idx, out uint f)
        {
            ChParam ret = null;
            f = 0;
            if (idx < CH_MAX)
            {
                ret = m_MR_CH_AREA[idx].GetChParam(out f);
            }
            else if (idx >= CH_MAX && idx < ALL_CH_MAX)
            {
                ret = m_PMS_CH_AREA[idx - CH_MAX].GetChParam(out f);
            }
            return ret;
        }

        /// <summary>
        /// Uses the same index split as GetChParam; returns false and writes nothing when idx is
        /// 117 or above.
        /// </summary>
        public bool SetChParam(int idx, ChParam chParam, uint f)
        {
            bool ret = true;
            if (idx < CH_MAX)
            {
                m_MR_CH_AREA[idx].SetMemData(f, chParam);
            }
            else if (idx >= CH_MAX && idx < ALL_CH_MAX)
            {
                m_PMS_CH_AREA[idx - CH_MAX].SetMemData(f, chParam);
            }
            else ret = false;
            return ret;
        }

        /// <summary>
        /// Combines the channel record with its status bits, but the mode comes from
        /// chParam.select_mode rather than from the record; returns null when idx is 117 or above.
        /// </summary>
        public MemChItem GetMemChItem(int idx, ChParam chParam)
        {
            AH068H_MemChData item = null;
            if (idx < CH_MAX)
            {
                item = m_MR_CH_AREA[idx];
            }
            else if (idx >= CH_MAX && idx < ALL_CH_MAX)
            {
                item = m_PMS_CH_AREA[idx - CH_MAX];
            }
            if (item == null) return null;

            MemChItem ret = new MemChItem(idx, GetMemChDataStatus(idx));
            ret.freq = (int)item.OTHER.O_FREQ;
            ret.mode = (Mode)chParam.select_mode;
            // With O_TAG on the channel shows its name, and with it off it shows the frequency.
            ret.display = (item.Common.O_TAG == clsEle_ENUM.ENUM_ON_OFF.E_ON) ? clsEle_ENUM.DisplayType.NAME : clsEle_ENUM.DisplayType.FREQ;
            ret.scan = (item.Common.O_SCAN_SKIP == clsEle_ENUM.ENUM_ON_OFF.E_ON) ? clsEle_ENUM.ScanType.SKIP : clsEle_ENUM.ScanType.SCAN;
            ret.tag = item.OTHER.O_TAG;
            return ret;
        }

        /// <summary>
        /// Writes the mode into O_WAVE; the AM, FM, DATA_FM and D_FM_N cases also set the matching
        /// narrow flag, other modes leave the narrow flags untouched, and unlisted modes change
        /// nothing.
        /// </summary>
        public void SetMemMode(int idx, Mode mode)
        {
            AH068H_MemChData item = null;
            if (idx < CH_MAX)
            {
                item = m_MR_CH_AREA[idx];
            }
            else if (idx >= CH_MAX && idx < ALL_CH_MAX)
            {
                item = m_PMS_CH_AREA[idx - CH_MAX];
            }
            if (item == null) return;

            switch (mode)
            {
                case Mode.LSB: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_LSB; break;
                case Mode.USB: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_USB; break;
                case Mode.CW_L: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_CW_L; break;
                case Mode.CW_U: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_CW_U; break;
                case Mode.AM_WIDE: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_AM; item.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE; break;
                case Mode.AM_N: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_AM; item.Common.O_AM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW; break;
                case Mode.FM_WIDE: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_FM; item.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE; break;
                case Mode.FM_N: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_FM; item.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW; break;
                case Mode.DATA_L: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_L; break;
                case Mode.DATA_U: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_U; break;
                case Mode.DATA_FM: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM; item.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_WIDE; break;
                case Mode.D_FM_N: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_DATA_FM; item.Common.O_FM_NAR = clsEle_ENUM.ENUM_NARROW_SETTING.E_NARROW; break;
                case Mode.RTTY_L: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_L; break;
                case Mode.RTTY_U: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_RTTY_U; break;
                case Mode.PSK: item.Common.O_WAVE = clsEle_ENUM.ENUM_MODE_SELECT.E_PKT; break;
                default: break;
            }
        }
        public void SetMemChItem(int idx, MemChItem memChItem, ChParam chParam)
        {
            AH068H_MemChData item = null;
            if (idx < CH_MAX)
            {
                item = m_MR_CH_AREA[idx];
            }
            else if (idx >= CH_MAX && idx < ALL_CH_MAX)
            {
                item = m_PMS_CH_AREA[idx - CH_MAX];
            }
            if (item == null) return;

            // select_mode is stored before SetMemData runs, so the record is written with the
            // item's mode; this also changes the caller's chParam.
            chParam.select_mode = (int)memChItem.mode;
            item.Common.O_TAG = (memChItem.display == clsEle_ENUM.DisplayType.NAME) ? clsEle_ENUM.ENUM_ON_OFF.E_ON : clsEle_ENUM.ENUM_ON_OFF.E_OFF;
            item.Common.O_SCAN_SKIP = (memChItem.scan == clsEle_ENUM.ScanType.SKIP) ? clsEle_ENUM.ENUM_ON_OFF.E_ON : clsEle_ENUM.ENUM_ON_OFF.E_OFF;
            item.OTHER.O_TAG = memChItem.tag;
            item.SetMemData((uint)memChItem.freq, chParam);
            // Status bits are written last, after the record contents.
            SetMemChDataStatus(idx, memChItem.status);
        }

        public void SetDefaultChArea()
        {
            foreach (AH068H_MemChData item in m_MR_CH_AREA) item.SetDefaultMemData();
            foreach (AH068H_MemChData item in m_PMS_CH_AREA) item.SetDefaultMemData();
        }

        public void SanitizeParam(RadioType radio)
        {
            foreach (AH068H_MemChData item in m_MR_CH_AREA) item.ResetInvalidData(radio);
            foreach (AH068H_MemChData item in m_PMS_CH_AREA) item.ResetInvalidData(radio);
        }

        /// <summary>
        /// Every record is reset against FTDX10 whatever its source, then goes through the two
        /// correction steps in the order shown.
        /// </summary>
        public void SpecialConvert_for_SendAH076H(clsEle_ENUM.ENUM_RFIL_SETTING[] invalid_rfil)
        {
            foreach (AH068H_MemChData item in m_MR_CH_AREA)
            {
                item.ResetInvalidData(RadioType.FTDX10);            //無効区間を初期化
                item.SpecialConvert_Sanitize(invalid_rfil);         //送信設定値補正
                item.SpecialConvert_for_SendAH076H();               //機種固有部分補正
            }
            foreach (AH068H_MemChData item in m_PMS_CH_AREA)
            {
                item.ResetInvalidData(RadioType.FTDX10);            //無効区間を初期化
                item.SpecialConvert_Sanitize(invalid_rfil);         //送信設定値補正
                item.SpecialConvert_for_SendAH076H();               //機種固有部分補正
            }
        }

        /// <summary>
        /// Works like SpecialConvert_for_SendAH076H but resets against FTDX101 and skips the
        /// model-specific step.
        /// </summary>
        public void SpecialConvert_Sanitize(clsEle_ENUM.ENUM_RFIL_SETTING[] invalid_rfil)
        {
            foreach (AH068H_MemChData item in m_MR_CH_AREA)
            {
                item.ResetInvalidData(RadioType.FTDX101);           //無効区間を初期化
                item.SpecialConvert_Sanitize(invalid_rfil);         //送信設定値補正
            }
            foreach (AH068H_MemChData item in m_PMS_CH_AREA)
            {
                item.ResetInvalidData(RadioType.FTDX101);           //無効区間を初期化
                item.SpecialConvert_Sanitize(invalid_rfil);         //送信設定値補正
            }
        }

        /// <summary>
        /// Record i is paired with record i of orig's user data, so orig must hold at least 99
        /// regular and 18 PMS records.
        /// </summary>
        public void SpecialConvert_for_RecvAH076H(AH068H_MemCatData orig)
        {
            for (int i = 0; i < m_MR_CH_AREA.Length; i++)
            {
                m_MR_CH_AREA[i].SpecialConvert_for_RecvAH076H(orig.m_MemUserData.m_MR_CH_AREA[i]);
            }
            for (int i = 0; i < m_PMS_CH_AREA.Length; i++)
            {
                m_PMS_CH_AREA[i].SpecialConvert_for_RecvAH076H(orig.m_MemUserData.m_PMS_CH_AREA[i]);
            }
        }

        /// <summary>
        /// Lists all 128 bits of each flag table, one line per index, including the 11 bits beyond
        /// the 117 channels.
        /// </summary>
        public string FormatString()
        {
            string U = "";
            string C = "";

            for (int i = 0; i < 16 * 8; i++)
            {
                U += "\t\t" + i.ToString() + "\t" + GetMR_USE(i).ToString() + "\r\n";
                C += "\t\t" + i.ToString() + "\t" + GetMR_CLR(i).ToString() + "\r\n";
            }

            return "USER DATA" + "\r\n" + clsMemDataBase.BasicFormat("\tEQUIP_DATA", EquipData) + "\r\n" +
                "\tSPEC" + "\r\n" +
                clsMemDataBase.BasicFormat("\t\tP200", m_Spec.P200) + "\r\n" +
                clsMemDataBase.BasicFormat("\t\tEXP", m_Spec.EXP) + "\r\n" +
                clsMemDataBase.BasicFormat("\t\tPWR", m_Spec.PWR) + "\r\n" +
                clsMemDataBase.BasicFormat("\t\tTS", m_Spec.TS) + "\r\n" +
                clsMemDataBase.BasicFormat("\tMR ch No", MR_CH_No) + "\r\n" +
                "\tMR USE" + "\r\n" + U +
                "\tMR CLR" + "\r\n" + C +
                clsMemDataBase.BasicFormat("\tSUM", SUM) + "\r\n";
        }
    }
}
