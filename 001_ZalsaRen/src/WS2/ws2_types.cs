using System;
using System.Runtime.InteropServices;

namespace WS2
{
	// Winsock の構造体 (ws2.cs の WSAStartup, connect, bind, sendto などが使う)
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct WSADATA
	{
		public UInt16 wVersion;
		public UInt16 wHighVersion;
		public UInt16 iMaxSockets;
		public UInt16 iMaxUdpDg;
		public IntPtr lpVendorInfo;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 257)]
		public string szDescription;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
		public string szSystemStatus;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct in_addr_b
	{
		public byte s_b1;
		public byte s_b2;
		public byte s_b3;
		public byte s_b4;
	}

	/// <summary>
	/// Explicit layout overlays the four bytes on S_addr, so both views share the same 4 bytes in
	/// memory order.
	/// </summary>
	[StructLayout(LayoutKind.Explicit)]
	public struct in_addr
	{
		[FieldOffset(0)]
		public in_addr_b S_un_b;
		[FieldOffset(0)]
		public UInt32 S_addr;
	}

	/// <summary>
	/// 16 bytes in all (2 + 2 + 4 + 8). sin_port and sin_addr hold network byte order, e.g. port 80
	/// is stored as 0x5000 on a little-endian machine.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct sockaddr_in
	{
		public UInt16 sin_family;
		public UInt16 sin_port;
		public in_addr sin_addr;
		public UInt64 sin_zero;
	}
}
