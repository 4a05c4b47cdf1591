/*
 * Reads and writes the QMB list as an INI-style text of bracketed sections and key=value lines.
 * DoLoad hands the file and EncPw to the base class's LoadFile, and DoLoadQmbList then reads each
 * value through GetPrivateProfileInt, building one QmbDataItem per section into QmbDataList.
 * Collect renders QmbDataList back into the same section and key names. The private DoSave encodes
 * that text as UTF-8, optionally encrypts it with the password, and writes the bytes. The
 * parameterless DoLoad and DoSave both build their path from SavePath and the same fixed file
 * name.
 */
using System;
using System.Text;
using System.IO;

namespace ZalsaRen
{
    /// <summary>
    /// Relies on RestoreFileBase for SavePath, EncPw, LoadFile and GetPrivateProfileInt.
    /// </summary>
    class RestoreQmbListFile : RestoreFileBase
    {
        #region [プロパティ]

        /// <summary>
        /// Filled by DoLoadQmbList and read by Collect. Loading does not clear it, so each load
        /// calls Add ten more times on the same collection.
        /// </summary>
        public QmbDataCollection QmbDataList = new QmbDataCollection();

        #endregion

        #region [セーブ]

        #region [セーブ]

        // ロード処理
        public override bool DoLoad()
        {
            // ファイル名 を作る
            string file = SavePath + "\\LAN10RemoteQmbList.dat";

            // Reads the same file that DoSave writes, and Collect's key names are the ones
            // DoLoadQmbList reads back.
            return DoLoad(file);
        }

        // セーブ処理
        public override bool DoSave()
        {
            // ファイル名 を作る
            string file = SavePath + "\\LAN10RemoteQmbList.dat";

            // Encrypts with EncPw; a null EncPw makes the private DoSave write plain UTF-8.
            return DoSave(file, EncPw);
        }
        #endregion

        #endregion

        #region [ロード]
        public bool DoLoad(string file)
        {
            // Loads with the same EncPw that the parameterless DoSave encrypts with.
            base.LoadFile(file, EncPw);

            // Returns DoLoadQmbList's result, which is always true.
            return DoLoadQmbList();
        }
        public bool DoLoadQmbList()
        {
            string sect_name;

            // The third argument to GetPrivateProfileInt is the fallback value. A missing
            // LIST_TYPE therefore counts as 10, while any other stored value, such as 5 or 7,
            // selects the 5-channel type.
            sect_name = string.Format("QMB_LIST");
            // QMBリスト形式
            QmbDataList.QmbListType = ((GetPrivateProfileInt(sect_name, "LIST_TYPE", 10) == 10) ? QmbConst.QmbListType.QMB_LIST_10CH : QmbConst.QmbListType.QMB_LIST_5CH);

            // 10CHデータ読み取り
            for (int i = 10; i > 0; i--)
            {
                // QMB共通データ読み込み
                sect_name = string.Format("QMB_LIST_ITEM_{0}", i);
                // QMBデータ有効無効状態
                bool IsValidData = (GetPrivateProfileInt(sect_name, "VALID", 0) == 1) ? true : false;
                // QMB周波数
                int freq = GetPrivateProfileInt(sect_name, "FREQ", 0);
                // 複合モード
                int mode = GetPrivateProfileInt(sect_name, "MODE", -1);

                // All ten sections are read whatever LIST_TYPE says, from QMB_LIST_ITEM_10 down to
                // ITEM_1. Add is thus called for item 10 first and item 1 last, whereas Collect
                // writes GetItem(0) as ITEM_1.
                BandDataItem bd = new BandDataItem();

                #region [QMB帯域データ読み込み]
                // Band data is read even for invalid items, for which Collect writes no BAND_DATA
                // keys, so those reads fall back to 0. ON/OFF keys are cast straight to the enum.
                bd.FREQ = GetPrivateProfileInt(sect_name, "BAND_DATA_FREQ", 0);
                bd.ANT = GetPrivateProfileInt(sect_name, "BAND_DATA_ANT", 0);
                bd.ATT = GetPrivateProfileInt(sect_name, "BAND_DATA_ATT", 0);
                bd.IPO = GetPrivateProfileInt(sect_name, "BAND_DATA_IPO", 0);
                bd.RFIL = GetPrivateProfileInt(sect_name, "BAND_DATA_RFIL", 0);
                bd.TUNER = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_TUNER", 0);
                bd.VCTUNE = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_VCTUNE", 0);
                bd.AGC = GetPrivateProfileInt(sect_name, "BAND_DATA_AGC", 0);
                bd.BK_IN = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_BK_IN", 0);
                bd.CLAR_RX = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_CLAR_RX", 0);
                bd.CLAR_TX = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_CLAR_TX", 0);
                bd.CLAR_OFFSET = GetPrivateProfileInt(sect_name, "BAND_DATA_CLAR_OFFSET", 0);
                bd.WAVE = GetPrivateProfileInt(sect_name, "BAND_DATA_WAVE", 0);
                bd.CONTOUR_EN = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_CONTOUR_EN", 0);
                bd.CONTOUR = GetPrivateProfileInt(sect_name, "BAND_DATA_CONTOUR", 0);
                bd.DNF = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_DNF", 0);
                bd.DNR_LEV = GetPrivateProfileInt(sect_name, "BAND_DATA_DNR_LEV", 0);
                bd.DNR_EN = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_DNR_EN", 0);
                bd.MONI = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_MONI", 0);
                bd.NB = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_NB", 0);
                bd.NOTCH_EN = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_NOTCH_EN", 0);
                bd.NOTCH = GetPrivateProfileInt(sect_name, "BAND_DATA_NOTCH", 0);
                bd.SHIFT = GetPrivateProfileInt(sect_name, "BAND_DATA_SHIFT", 0);
                bd.WIDTH = GetPrivateProfileInt(sect_name, "BAND_DATA_WIDTH", 0);
                bd.RPT = GetPrivateProfileInt(sect_name, "BAND_DATA_RPT", 0);
                bd.TONE = GetPrivateProfileInt(sect_name, "BAND_DATA_TONE", 0);
                bd.TSQ_ENC = GetPrivateProfileInt(sect_name, "BAND_DATA_TSQ_ENC", 0);
                bd.APF = (clsBandDataEnum.ENUM_ON_OFF)GetPrivateProfileInt(sect_name, "BAND_DATA_APF", 0);
                bd.APF_FREQ = GetPrivateProfileInt(sect_name, "BAND_DATA_APF_FREQ", 0);
                #endregion

                QmbDataItem item;
                // データが有効であればオブジェクト生成
                if (IsValidData)
                {
                    // A missing MODE falls back to -1, and it is cast to Mode only when VALID is
                    // 1.
                    item = new QmbDataItem(freq, (Mode)mode, bd);
                }
                // データが有効でなければデフォルト値でオブジェクト生成
                else
                {
                    // Invalid items ignore FREQ, MODE and the band data and take QmbDataItem's
                    // defaults. IsValidData is still set below, so Collect writes VALID=0 for
                    // them.
                    item = new QmbDataItem();
                }

                // データ有効無効状態を保存する
                item.IsValidData = IsValidData;

                // リストに追加
                QmbDataList.Add(item);
            }

            return true;
        }
        #endregion

        #region [追加メソッド]
        /// <summary>
        /// Qmbリストファイルに保存する文字列を生成する
        /// </summary>
        public string Collect()
        {
            // Always writes ten item sections numbered 1..10 from GetItem(0..9), whatever
            // LIST_TYPE says, and every line ends in a bare \n.
            var file = new StringBuilder();

            file.AppendFormat("[QMB_LIST]\n");
            file.AppendFormat("LIST_TYPE={0}\n", (QmbDataList.QmbListType == QmbConst.QmbListType.QMB_LIST_10CH ? 10 : 5));

            for (int i = 0; i < 10; i++)
            {
                file.AppendFormat("[QMB_LIST_ITEM_{0}]\n", i + 1);

                QmbDataItem item = QmbDataList.GetItem(i);

                // VALID, FREQ and MODE are written for every item, so the defaults of an invalid
                // item are stored as well.
                file.AppendFormat("VALID={0}\n", (item.IsValidData ? 1 : 0));
                file.AppendFormat("FREQ={0}\n", item.Freq);
                file.AppendFormat("MODE={0}\n", (int)item.Mode);

                // BAND_DATA keys are written only for valid items, with enum fields as their
                // integer values to match the casts on load.
                if (item.IsValidData)
                {
                    file.AppendFormat("BAND_DATA_FREQ={0}\n", item.BandData.FREQ);
                    file.AppendFormat("BAND_DATA_ANT={0}\n", item.BandData.ANT);
                    file.AppendFormat("BAND_DATA_ATT={0}\n", item.BandData.ATT);
                    file.AppendFormat("BAND_DATA_IPO={0}\n", item.BandData.IPO);
                    file.AppendFormat("BAND_DATA_RFIL={0}\n", item.BandData.RFIL);
                    file.AppendFormat("BAND_DATA_TUNER={0}\n", (int)item.BandData.TUNER);
                    file.AppendFormat("BAND_DATA_VCTUNE={0}\n", (int)item.BandData.VCTUNE);
                    file.AppendFormat("BAND_DATA_AGC={0}\n", item.BandData.AGC);
                    file.AppendFormat("BAND_DATA_BK_IN={0}\n", (int)item.BandData.BK_IN);
                    file.AppendFormat("BAND_DATA_CLAR_RX={0}\n", (int)item.BandData.CLAR_RX);
                    file.AppendFormat("BAND_DATA_CLAR_TX={0}\n", (int)item.BandData.CLAR_TX);
                    file.AppendFormat("BAND_DATA_CLAR_OFFSET={0}\n", item.BandData.CLAR_OFFSET);
                    file.AppendFormat("BAND_DATA_WAVE={0}\n", item.BandData.WAVE);
                    file.AppendFormat("BAND_DATA_CONTOUR_EN={0}\n", (int)item.BandData.CONTOUR_EN);
                    file.AppendFormat("BAND_DATA_CONTOUR={0}\n", item.BandData.CONTOUR);
                    file.AppendFormat("BAND_DATA_DNF={0}\n", (int)item.BandData.DNF);
                    file.AppendFormat("BAND_DATA_DNR_LEV={0}\n", item.BandData.DNR_LEV);
                    file.AppendFormat("BAND_DATA_DNR_EN={0}\n", (int)item.BandData.DNR_EN);
                    file.AppendFormat("BAND_DATA_MONI={0}\n", (int)item.BandData.MONI);
                    file.AppendFormat("BAND_DATA_NB={0}\n", (int)item.BandData.NB);
                    file.AppendFormat("BAND_DATA_NOTCH_EN={0}\n", (int)item.BandData.NOTCH_EN);
                    file.AppendFormat("BAND_DATA_NOTCH={0}\n", item.BandData.NOTCH);
                    file.AppendFormat("BAND_DATA_SHIFT={0}\n", item.BandData.SHIFT);
                    file.AppendFormat("BAND_DATA_WIDTH={0}\n", item.BandData.WIDTH);
                    file.AppendFormat("BAND_DATA_RPT={0}\n", item.BandData.RPT);
                    file.AppendFormat("BAND_DATA_TONE={0}\n", item.BandData.TONE);
                    file.AppendFormat("BAND_DATA_TSQ_ENC={0}\n", item.BandData.TSQ_ENC);
                    file.AppendFormat("BAND_DATA_APF={0}\n", (int)item.BandData.APF);
                    file.AppendFormat("BAND_DATA_APF_FREQ={0}\n", item.BandData.APF_FREQ);
                }
            }

            return file.ToString();
        }

        /// <summary>
        /// Qmbリストファイルに保存する
        /// </summary>
        private bool DoSave(string file, string password = null)
        {
            var s = Collect();

            // A null password skips encryption, so the raw UTF-8 bytes are written.
            var dat = UTF8Encoding.UTF8.GetBytes(s);

            // 暗号化処理
            if (password != null)
            {
                // The encrypted array replaces dat before anything is written to disk.
                dat = FileEncryptor.GetCompEncrypt(dat, password);
            }

            // FileMode.Create makes a new file or truncates an existing one, and
            // BinaryWriter.Write(byte[]) writes only the bytes, with no length prefix. Any
            // exception while creating or writing makes the method return false instead of
            // throwing.
            try
            {
                // ファイルストリーム作成
                FileStream fs = new FileStream(file, FileMode.Create);

                // バイナリライタ
                BinaryWriter bw = new BinaryWriter(fs);

                // 書く
                bw.Write(dat);

                // クローズ
                bw.Close();
                fs.Close();

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        #endregion
    }
}
