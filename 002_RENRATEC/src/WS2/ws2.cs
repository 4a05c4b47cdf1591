/*
 * Declares the Winsock 2 and kernel32 entry points and constants that VSock calls directly, with
 * socket handles passed as IntPtr and addresses as sockaddr_in by reference.
 */
using System;
using System.Runtime.InteropServices;
using System.Net.Sockets;
using System.Text;

namespace WS2
{
    public class ws2
    {
        /// <summary>
        /// Return value of most Winsock calls on failure; the actual code then comes from
        /// WSAGetLastError.
        /// </summary>
        public const int SOCKET_ERROR = -1;
        /// <summary>
        /// A SOCKET is pointer-sized, so -1 as IntPtr matches INVALID_SOCKET (~0) in both 32-bit
        /// and 64-bit processes.
        /// </summary>
        public static readonly IntPtr INVALID_SOCKET = (IntPtr)(-1);
        /// <summary>
        /// inet_addr's failure value, which is also the valid broadcast address 255.255.255.255.
        /// </summary>
        public const uint INADDR_NONE = 0xFFFFFFFF;
        public const uint INADDR_ANY = 0;

        /// <summary>
        /// Bit flags for WSAAsyncSelect, combined with |; the event comes back in the low word of
        /// the notification's LParam, and FD_ALL_EVENTS 0x3FF is all ten bits set.
        /// </summary>
        public const ushort FD_READ = 0x01;
        public const ushort FD_WRITE = 0x02;
        public const ushort FD_OOB = 0x04;
        public const ushort FD_ACCEPT = 0x08;
        public const ushort FD_CONNECT = 0x10;
        public const ushort FD_CLOSE = 0x20;
        public const ushort FD_QOS = 0x40;
        public const ushort FD_GROUP_QOS = 0x80;
        public const ushort FD_ROUTING_INTERFACE_CHANGE = 0x100;
        public const ushort FD_ADDRESS_LIST_CHANGE = 0x200;
        public const ushort FD_ALL_EVENTS = 0x3FF;

        /// <summary>
        /// Modes for shutdown; SD_BOTH stops both sending and receiving.
        /// </summary>
        public const int SD_RECEIVE = 0x00;
        public const int SD_SEND = 0x01;
        public const int SD_BOTH = 0x02;

        public const uint FORMAT_MESSAGE_FROM_SYSTEM = 0x00001000;

        /// <summary>
        /// These imports need no SetLastError because Winsock errors are read with WSAGetLastError.
        /// </summary>
        [DllImport("Ws2_32.dll")]
        public static extern int WSAStartup(ushort Version, out WSADATA Data);
        [DllImport("Ws2_32.dll")]
        public static extern SocketError WSAGetLastError();
        [DllImport("Ws2_32.dll")]
        public static extern int WSAIsBlocking();
        [DllImport("Ws2_32.dll")]
        public static extern int WSACancelBlockingCall();
        [DllImport("Ws2_32.dll")]
        public static extern int WSAAsyncSelect(IntPtr s, IntPtr hWnd, int wMsg, uint lEvent);
        [DllImport("Ws2_32.dll")]
        public static extern IntPtr socket(AddressFamily af, SocketType type, ProtocolType protocol);
        [DllImport("Ws2_32.dll")]
        public static extern int send(IntPtr s, byte[] buf, int len, int flags);
        [DllImport("Ws2_32.dll")]
        public static extern int recv(IntPtr s, byte[] buf, int len, int flags);
        [DllImport("Ws2_32.dll")]
        public static extern int sendto(IntPtr s, byte[] buf, int len, int flags, ref sockaddr_in to, int tolen);
        [DllImport("Ws2_32.dll")]
        public static extern int recvfrom(IntPtr s, byte[] buf, int len, int flags, ref sockaddr_in from, ref int fromlen);
        [DllImport("Ws2_32.dll")]
        public static extern IntPtr accept(IntPtr s, ref sockaddr_in addr, ref int addrsize);
        [DllImport("Ws2_32.dll")]
        public static extern int listen(IntPtr s, int backlog);
        /// <summary>
        /// Ansi marshals the string as the char* that inet_addr expects.
        /// </summary>
        [DllImport("Ws2_32.dll", CharSet = CharSet.Ansi)]
        public static extern uint inet_addr(string cp);
        [DllImport("Ws2_32.dll")]
        public static extern ushort htons(ushort hostshort);
        [DllImport("Ws2_32.dll")]
        public static extern int connect(IntPtr s, ref sockaddr_in addr, int addrsize);
        [DllImport("Ws2_32.dll")]
        public static extern int shutdown(IntPtr s, int how);
        [DllImport("Ws2_32.dll")]
        public static extern int closesocket(IntPtr s);
        [DllImport("Ws2_32.dll")]
        public static extern int bind(IntPtr s, ref sockaddr_in addr, int addrsize);
        [DllImport("Ws2_32.dll")]
        public static extern int WSACleanup();
        /// <summary>
        /// With the default Ansi marshaling the runtime binds this to FormatMessageA, and nSize
        /// counts characters in lpBuffer.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern UInt32 FormatMessage(UInt32 dwFlags, IntPtr lpSource, UInt32 dwMessageId,
                           UInt32 dwLanguageId, StringBuilder lpBuffer,
                           Int32 nSize, IntPtr Arguments);
    }
}
