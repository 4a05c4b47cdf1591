/*
 * Declares P/Invoke entry points into Ws2_32.dll and kernel32.dll with Winsock constants, so the
 * program can drive raw sockets through IntPtr handles. Passing sockets as IntPtr lets
 * INVALID_SOCKET (-1) match the native invalid handle in both 32- and 64-bit processes. The FD_*
 * values are bit flags combined into the lEvent mask of WSAAsyncSelect, and the SD_* values choose
 * the direction for shutdown. WSAStartup must succeed before other Winsock calls, and WSACleanup
 * balances it.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.Net.Sockets;

namespace WS2
{
	public class ws2
	{
		public static readonly IntPtr INVALID_SOCKET = (IntPtr)(-1);

		/// <summary>
		/// Most Int32 calls return this on failure, and WSAGetLastError then gives the specific
		/// code.
		/// </summary>
		public const int SOCKET_ERROR = -1;

		/// <summary>
		/// inet_addr returns this for text it cannot parse, which is the same value as the address
		/// 255.255.255.255.
		/// </summary>
		public const uint INADDR_NONE = 0xFFFFFFFF;

		public const uint INADDR_ANY = 0x00000000;

		public const ushort FD_READ = 0x01;

		public const ushort FD_WRITE = 0x02;

		public const ushort FD_OOB = 0x04;

		public const ushort FD_ACCEPT = 0x08;

		public const ushort FD_CONNECT = 0x010;

		public const ushort FD_CLOSE = 0x20;

		public const ushort FD_QOS = 0x40;

		public const ushort FD_GROUP_QOS = 0x80;

		public const ushort FD_ROUTING_INTERFACE_CHANGE = 0x100;

		public const ushort FD_ADDRESS_LIST_CHANGE = 0x200;

		/// <summary>
		/// The OR of the ten flags above, 0x001 through 0x200.
		/// </summary>
		public const ushort FD_ALL_EVENTS = 0x3ff;

		public const int SD_RECEIVE = 0;

		public const int SD_SEND = 1;

		public const int SD_BOTH = 2;

		public const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

		[DllImport("Ws2_32.dll")]
		public static extern Int32 WSAStartup(UInt16 Version, out WSADATA Data);

		/// <summary>
		/// Declared as returning SocketError, so codes arrive as the framework enum.
		/// </summary>
		[DllImport("Ws2_32.dll")]
		public static extern SocketError WSAGetLastError();

		[DllImport("Ws2_32.dll")]
		public static extern Int32 WSAIsBlocking();

		[DllImport("Ws2_32.dll")]
		public static extern Int32 WSACancelBlockingCall();

		/// <summary>
		/// wMsg is posted to hWnd with the socket in wParam and the event and error words in
		/// lParam; an lEvent of 0 cancels notifications.
		/// </summary>
		[DllImport("Ws2_32.dll")]
		public static extern Int32 WSAAsyncSelect(
			IntPtr s,
			IntPtr hWnd,
			Int32 wMsg,
			UInt32 lEvent);

		[DllImport("Ws2_32.dll")]
		public static extern IntPtr socket(AddressFamily af, SocketType type, ProtocolType protocol);


		[DllImport("Ws2_32.dll")]
		public static extern int send(
			IntPtr s,
			byte[] buf,
			int len,
			int flags);

		/// <summary>
		/// Returns the byte count, 0 when the peer has closed gracefully, or SOCKET_ERROR.
		/// </summary>
		[DllImport("Ws2_32.dll")]
		public static extern int recv(
			IntPtr s,
			byte[] buf,
			int len,
			int flags);

		[DllImport("Ws2_32.dll")]
		public static extern int sendto(
			IntPtr s,
			byte[] buf,
			int len,
			int flags,
			ref sockaddr_in to,
			int tolen);

		[DllImport("Ws2_32.dll")]
		public static extern int recvfrom(
			IntPtr s,
			byte[] buf,
			int len,
			int flags,
			ref sockaddr_in from,
			ref int fromlen
			);

		/// <summary>
		/// addrsize is in and out: pass the size of the address buffer; INVALID_SOCKET is returned
		/// on failure.
		/// </summary>
		[DllImport("Ws2_32.dll")]
		public static extern IntPtr accept(IntPtr s, ref sockaddr_in addr, ref Int32 addrsize);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 listen(IntPtr s, Int32 backlog);

		[DllImport("Ws2_32.dll", CharSet = CharSet.Ansi)]
		public static extern UInt32 inet_addr(String cp);

		/// <summary>
		/// Converts a port to network byte order, e.g. 80 (0x0050) becomes 0x5000 on a
		/// little-endian host.
		/// </summary>
		[DllImport("Ws2_32.dll")]
		public static extern UInt16 htons(UInt16 hostshort);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 connect(IntPtr s, ref sockaddr_in addr, Int32 addrsize);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 shutdown(IntPtr s, Int32 how);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 closesocket(IntPtr s);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 bind(IntPtr s, ref sockaddr_in addr, Int32 addrsize);

		[DllImport("Ws2_32.dll")]
		public static extern Int32 WSACleanup();

		/// <summary>
		/// With the default ANSI character set the runtime binds FormatMessageA, and nSize counts
		/// characters of lpBuffer.
		/// </summary>
		[DllImport("kernel32.dll")]
		public static extern UInt32 FormatMessage(
			UInt32 dwFlags,
			IntPtr lpSource,
			UInt32 dwMessageId,
			UInt32 dwLanguageId,
			StringBuilder lpBuffer,
			Int32 nSize,
			IntPtr Arguments);
	}
}
