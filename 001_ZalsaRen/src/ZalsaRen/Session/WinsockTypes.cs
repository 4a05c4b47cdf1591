using System;
using System.Runtime.InteropServices;

namespace WS2
{
	// Winsock の構造体 (ws2.cs の引数)
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct WSADATA
	{
		public UInt16 wVersion;
		public UInt16 wHighVersion;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szDescription;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
		public string szSystemStatus;
		public UInt16 iMaxSockets;
		public UInt16 iMaxUdpDg;
		public IntPtr lpVendorInfo;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct sockaddr_in
	{
		public Int16 sin_family;
		public UInt16 sin_port;
		public UInt32 sin_addr;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public byte[] sin_zero;
	}
}
