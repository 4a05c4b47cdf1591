// Stand-in for NAudio.WinForms' WaveOut (the package is not served here): only the static
// device queries the program calls, answered by winmm.dll like the real class does.
using System;
using System.Runtime.InteropServices;

namespace NAudio.Wave
{
	/// <summary>
	/// Unlike NAudio's WaveOut, this static class plays nothing.
	/// </summary>
	public static class WaveOut
	{
		[DllImport("winmm.dll")]
		static extern int waveOutGetNumDevs();

		[DllImport("winmm.dll", CharSet = CharSet.Auto)]
		static extern NAudio.MmResult waveOutGetDevCaps(IntPtr deviceID, out WaveOutCapabilities waveOutCaps, int waveOutCapsSize);

		public static int DeviceCount
		{
			get { return waveOutGetNumDevs(); }
		}

		public static WaveOutCapabilities GetCapabilities(int devNumber)
		{
			WaveOutCapabilities caps;
			MmException.Try(waveOutGetDevCaps((IntPtr)devNumber, out caps, Marshal.SizeOf(typeof(WaveOutCapabilities))), "waveOutGetDevCaps");
			return caps;
		}
	}
}
