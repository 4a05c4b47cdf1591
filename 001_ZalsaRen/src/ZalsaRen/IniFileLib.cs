/*
 * Adds file loading and fallback getters on top of clsInifileFormat. LoadFile reads the whole
 * file, passes the bytes through FileEncryptor.GetDecompDecrypt when a password is given, splits
 * them into lines and hands them to SetSource; the getters wrap findVal and
 * GetPrivateProfileSection.
 */
using System;
using System.Text;
using System.IO;

namespace ZalsaRen
{
    class IniFile : clsInifileFormat
    {
        // 少数の取り扱い
        public double GetPrivateProfileDouble(String lpAppName, String lpKeyName, double dDefault)
        {
            // Returns dDefault when findVal gives null or the trimmed text fails Double.TryParse
            // under the current culture; for example " 2.5 " yields 2.5 and "abc" yields dDefault.
            String str_ret = findVal(lpAppName, lpKeyName);
            if (str_ret == null)
                return dDefault;
                
            double ret;
            if(Double.TryParse(str_ret.Trim(), out ret) == false)
                return dDefault;
            return ret;
        }

        // Fileを取得する
        public virtual bool LoadFile(String strFileName, String password = null)
        {
            // A missing file or text that cannot be decoded returns false, and SetSource is not
            // called.
            if(File.Exists(strFileName) != true)
            {
                return false;
            }

            {
                // ロードの実行
                FileStream fi = new FileStream(strFileName, FileMode.Open, FileAccess.Read);
                byte[] buff = new byte[fi.Length];
                fi.Read(buff, 0, buff.Length);
                fi.Close();

                if (password != null)
                    buff = FileEncryptor.GetDecompDecrypt(buff, password);
                String[] lines = Utf8ByteToTextLines(buff);
                if (lines == null)
                {
                    return false;
                }
                // 設定内容の反映
                SetSource(lines);
                return true;
            }
        }

        /// <summary>
        /// Turns a null section into an empty array so callers can loop without checking.
        /// </summary>
        public String[] GetPrivateProfileSectionSafe(String lpAppName)
        {
            String[] parsed = GetPrivateProfileSection(lpAppName);
            if (parsed != null)
                return parsed;
            return new String[0];
        }

        // 既定のエンコードでテキスト化 -> 改行で分割
        public static String[] Utf8ByteToTextLines(byte[] buff)
        {
            // Decodes with Encoding.Default, not UTF-8, then splits on \n and removes every \r, so
            // "a\r\nb\r\n" gives "a", "b", "". Any exception yields null.
            try
            {
                String text = System.Text.Encoding.Default.GetString(buff);
                String[] lines = text.Split(new String[] { "\n" }, StringSplitOptions.None);
                for (int i = 0; i < lines.Length; ++i)
                    lines[i] = lines[i].Replace("\r", "");
                return lines;
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
