/*
 * Reads values, whole sections and section names from INI files through the Windows profile API.
 * IniFileHandler declares the raw kernel32 entry points. Win32Wrapper gives callers plain strings:
 * it sizes a buffer, calls the matching entry point and converts the filled part of the buffer.
 * The section and section-name readers size their byte buffer from the file's length and return ""
 * for an empty file without calling the API.
 */
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace LanUnitSetting
{
    /// <summary>
    /// No CharSet is given on these imports, so strings are marshalled as ANSI. The A entry points
    /// are used, which is why the byte buffers are decoded with Encoding.Default.
    /// </summary>
    class IniFileHandler
    {
        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileString")]
        public static extern uint GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, StringBuilder lpReturnedString, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringA")]
        public static extern uint GetPrivateProfileStringByByteArray(string lpAppName, string lpKeyName, string lpDefault, byte[] lpReturnedString, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileInt")]
        public static extern uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileSection")]
        public static extern uint GetPrivateProfileSection(string lpAppName, byte[] lpszReturnBuffer, uint nSize, string lpFileName);

        [DllImport("KERNEL32.DLL", EntryPoint = "WritePrivateProfileString")]
        public static extern uint WritePrivateProfileString(string lpAppName, string lpKeyName, string lpString, string lpFileName);

        [DllImport("kernel32.dll", EntryPoint = "GetPrivateProfileSectionNames")]
        public static extern uint GetPrivateProfileSectionNames(byte[] lpszReturnBuffer, uint nSize, string lpFileName);
    }

    public class Win32Wrapper
    {
        public static string GetPrivateProfileString(string lpAppName, string lpKeyName, string lpDefault, string lpFileName)
        {
            // The 1024-character capacity is the nSize passed to the API, so longer values come
            // back truncated.
            StringBuilder sb = new StringBuilder(1024);
            IniFileHandler.GetPrivateProfileString(lpAppName, lpKeyName, lpDefault, sb, (uint)sb.Capacity, lpFileName);
            return sb.ToString();
        }

        public static uint GetPrivateProfileInt(string lpAppName, string lpKeyName, int nDefault, string lpFileName)
        {
            return IniFileHandler.GetPrivateProfileInt(lpAppName, lpKeyName, nDefault, lpFileName);
        }

        public static string GetPrivateProfileSection(string lpAppName, string lpFileName)
        {
            FileInfo fi = new FileInfo(lpFileName);
            // The buffer is sized from the file length in bytes, which no section or name list
            // read from that file can exceed. An empty file gives 0, and "" is returned without
            // calling the API.
            long size = (fi.Exists || fi.Attributes == FileAttributes.Normal) ? fi.Length : 0;
            if (size == 0)
            {
                return "";
            }

            byte[] buff = new byte[size];
            uint len = IniFileHandler.GetPrivateProfileSection(lpAppName, buff, (uint)buff.Length, lpFileName);
            // len counts the bytes copied, not including the final terminator. Entries inside the
            // result stay separated by NUL characters, so two keys come back as "a=1\0b=2\0".
            return Encoding.Default.GetString(buff, 0, (int)len);
        }

        public static string GetPrivateProfileSectionNames(string lpFileName)
        {
            FileInfo fi = new FileInfo(lpFileName);
            long size = (fi.Exists || fi.Attributes == FileAttributes.Normal) ? fi.Length : 0;
            if (size == 0)
            {
                return "";
            }

            byte[] buff = new byte[size];
            // Same sizing and decoding as GetPrivateProfileSection. Section names come back
            // NUL-separated in the order the API returns them.
            uint len = IniFileHandler.GetPrivateProfileSectionNames(buff, (uint)buff.Length, lpFileName);
            return Encoding.Default.GetString(buff, 0, (int)len);
        }
    }
}
