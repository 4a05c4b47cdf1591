/*
 * Reads the connection defaults and the line ending for commands from the LanUnit section of the
 * INI file; each property reads the file again on every get.
 */
namespace LanUnitSetting
{
    // LanUnitSetting.ini の [LanUnit] セクション
    class clsIniFile
    {
        private string m_FileName;

        public clsIniFile(string fileName)
        {
            m_FileName = fileName;
        }

        // コマンド末尾に付ける改行 (CR / CRLF)
        public string CRSend
        {
            // Only the exact value CR gives a bare carriage return; the default CRLF and any other
            // value give CR LF.
            get { return Win32Wrapper.GetPrivateProfileString("LanUnit", "CRSend", "CRLF", m_FileName) == "CR" ? "\r" : "\r\n"; }
        }

        // 接続画面の初期値
        public string Address
        {
            get { return Win32Wrapper.GetPrivateProfileString("LanUnit", "Address", "", m_FileName); }
        }

        public string Port
        {
            get { return Win32Wrapper.GetPrivateProfileString("LanUnit", "Port", "", m_FileName); }
        }
    }
}
