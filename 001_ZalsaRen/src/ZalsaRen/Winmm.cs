/*
 * Declares the interop pieces for querying wave-output devices through winmm.dll: the WaveOutCaps
 * layout that waveOutGetDevCaps fills, the import itself, and a small name and ID pair for listing
 * devices.
 */
using System.Runtime.InteropServices;

namespace ZalsaRen
{
    /* winmm.dll のサウンドデバイス情報 */
    class Winmm
    {
        public class DeviceItem
        {
            public string Name;
            public int ID;
        }

        /// <summary>
        /// Sequential layout means field order and sizes here must match the native structure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct WaveOutCaps
        {
            public short wMid;
            public short wPid;
            public int vDriverVersion;
            [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
            public string szPname;
            public int dwFormats;
            public short wChannels;
            public short wReserved1;
            public int dwSupport;
        }

        public class API
        {
            [DllImport("winmm.dll", CharSet = CharSet.Auto)]
            public static extern int waveOutGetDevCaps(int uDeviceID, ref WaveOutCaps pwoc, int cbwoc);
        }
    }
}
