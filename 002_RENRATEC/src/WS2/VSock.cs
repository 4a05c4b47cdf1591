/*
 * Wraps a raw Winsock 2 socket in a Windows Forms control and turns Winsock's window-message
 * notifications into .NET events. Each socket is registered with WSAAsyncSelect, so Winsock posts
 * WM_VSOCK to this control's Handle. WndProc hands those messages to VSockEvent, which raises
 * ConnectEvent, DataArrivalEvent or CloseEvent, while failures go through RaiseError, which closes
 * the socket and raises ErrorEvent. In TCP mode Connect starts a non-blocking connect whose result
 * arrives as FD_CONNECT; in UDP mode Bind or the first SendData creates the socket, and udp_remote
 * is both the sendto destination and the recvfrom source, so it follows the last sender. Received
 * bytes pile up in m_recvStream until GetData takes them, and InitWinsock2 has to succeed before
 * any socket is created.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.IO;

namespace WS2
{
    public enum VSockState
    {
        WinsockReady,
        sckOpen,
        sckListening,
        sckConnectionPending,
        sckResolvingHost,
        sckHostResolved,
        sckConnecting,
        sckConnected,
        sckClosing,
        sckError,
        sckClosed
    }

    public enum VSockProtocol
    {
        sckTCPProtocol,
        sckUDPProtocol
    }

    /// <summary>
    /// Thrown only for bad input found before a socket call (an unparsable address, or Bind on
    /// TCP); failures that Winsock reports go to ErrorEvent instead of being thrown.
    /// </summary>
    public class VSockException : System.Exception
    {
        public VSockException(string message)
            : base(message)
        {
        }
    }

    //Windows2000,XP未リリースソースのため、Windows7で問題発生時の修正は未検証
    public class VSock : Control
    {
        /// <summary>
        /// Size of the scratch buffer m_rcvbuff, so one recv or recvfrom call returns at most 2048
        /// bytes.
        /// </summary>
        const int BUFSIZ = 2048;
        /// <summary>
        /// 0x8000 is WM_APP, the first message number Windows leaves for an application's private
        /// use; every socket notification arrives under this one number and is told apart by WParam
        /// and LParam.
        /// </summary>
        const int WM_VSOCK = 0x8000;

        /// <summary>
        /// Only Number and Description carry data; RaiseError passes -1 for Scode and HelpContext
        /// and empty strings for Source and HelpFile, and ignores whatever a handler writes to
        /// CancelDisplay.
        /// </summary>
        public delegate void ErrorEventHandlerT(SocketError Number, String Description,
                                                      int Scode, String Source,
                                                      String HelpFile, int HelpContext,
                                                      ref bool CancelDisplay);
        public delegate void ConnectEventHandlerT();
        public delegate void DataArrivalEventHandlerT(int bytesTotal);
        public delegate void CloseEventHandlerT();

        /// <summary>
        /// Each event starts with an empty handler, so raising it needs no null check even when
        /// nobody has subscribed.
        /// </summary>
        public event ErrorEventHandlerT ErrorEvent = new ErrorEventHandlerT((SocketError Number, String Description, int Scode, String Source, String HelpFile, int HelpContext, ref bool CancelDisplay) => { });
        public event ConnectEventHandlerT ConnectEvent = new ConnectEventHandlerT(() => { });
        public event DataArrivalEventHandlerT DataArrivalEvent = new DataArrivalEventHandlerT((bytesTotal) => { });
        public event CloseEventHandlerT CloseEvent = new CloseEventHandlerT(() => { });

        /// <summary>
        /// Current socket handle, or INVALID_SOCKET when there is none; the UDP paths test this
        /// value to decide whether a socket still has to be created.
        /// </summary>
        IntPtr m_hSock;
        byte[] m_rcvbuff;
        /// <summary>
        /// Collects received bytes across notifications until GetData copies and empties it;
        /// RaiseError and FD_CLOSE also empty it.
        /// </summary>
        MemoryStream m_recvStream;

        /// <summary>
        /// UDP peer address: RemoteHost and RemotePort read and write it directly, sendto sends to
        /// it, and recvfrom overwrites it with the sender of each datagram.
        /// </summary>
        sockaddr_in udp_remote;

        /// <summary>
        /// Set only inside this class, and the only values assigned here are sckClosed,
        /// sckConnecting, sckConnected and sckError.
        /// </summary>
        public VSockState State { get; private set; }

        public string RemoteHost
        {
            get
            {
                if (m_Protocol == VSockProtocol.sckUDPProtocol)
                {
                    return udp_remote.sin_addr.S_un_b.s_b1.ToString() + "." +
                           udp_remote.sin_addr.S_un_b.s_b2.ToString() + "." +
                           udp_remote.sin_addr.S_un_b.s_b3.ToString() + "." +
                           udp_remote.sin_addr.S_un_b.s_b4.ToString();
                }
                else
                {
                    return m_RemoteHost;
                }
            }

            set
            {
                if (m_Protocol == VSockProtocol.sckUDPProtocol)
                {
                    // inet_addr turns a dotted IPv4 string into a network-order address value.
                    udp_remote.sin_addr.S_addr = ws2.inet_addr(value);
                }
                else
                {
                    m_RemoteHost = value;
                }
            }
        }

        public int RemotePort
        {
            get
            {
                if (m_Protocol == VSockProtocol.sckUDPProtocol)
                {
                    // sin_port is kept in network byte order and htons swaps it back, e.g. port 80
                    // is stored as 0x5000 on a little-endian host and htons(0x5000) gives 0x0050 =
                    // 80.
                    return ws2.htons(udp_remote.sin_port);
                }
                else
                {
                    return m_RemotePort;
                }
            }

            set
            {
                if (m_Protocol == VSockProtocol.sckUDPProtocol)
                {
                    // The cast keeps only the low 16 bits, so 65616 becomes 80.
                    udp_remote.sin_port = ws2.htons((ushort)value);
                }
                else
                {
                    m_RemotePort = value;
                }
            }
        }

        public int LocalPort { get; set; }

        string m_RemoteHost;
        int m_RemotePort;
        VSockProtocol m_Protocol;
        public VSockProtocol Protocol
        {
            get { return m_Protocol; }
            set { m_Protocol = value; }
        }

        public VSock()
        {
            m_hSock = ws2.INVALID_SOCKET;
            State = VSockState.sckClosed;
            // Protocol is set before RemotePort so the default port 80 lands in m_RemotePort, the
            // TCP field; udp_remote starts with port 0.
            Protocol = VSockProtocol.sckTCPProtocol;
            RemotePort = 80;
            m_rcvbuff = new byte[BUFSIZ];
            m_recvStream = new MemoryStream();
        }

        protected override void WndProc(ref Message m)
        {
            // Socket notifications are handled first, and every message, WM_VSOCK included, still
            // goes on to the base window procedure.
            if (m.Msg == WM_VSOCK)
            {
                VSockEvent(m);
            }
            base.WndProc(ref m);
        }

        public void Connect(string host = null)
        {
            this.Connect(host, RemotePort);
        }

        public void Connect(string host, int port)
        {
            if (host == null)
            {
                host = this.RemoteHost;
            }

            try
            {
                // Only numeric IP literals pass; a host name makes Parse throw, and its message is
                // rethrown as VSockException.
                System.Net.IPAddress ipaddr = System.Net.IPAddress.Parse(host);
            }
            catch (System.Exception ex)
            {
                throw new VSockException(ex.Message);
            }

            sockaddr_in addr = new sockaddr_in();
            addr.sin_family = (ushort)System.Net.Sockets.AddressFamily.InterNetwork;
            addr.sin_addr.S_addr = ws2.inet_addr(host);
            if (addr.sin_addr.S_addr == ws2.INADDR_NONE)
            {
                throw new VSockException("inet_addr() returned INADDR_NONE. failed");
            }
            addr.sin_port = ws2.htons((ushort)port);

            IntPtr hSock = ws2.socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
            if (hSock == ws2.INVALID_SOCKET)
            {
                SocketError err = ws2.WSAGetLastError();
                RaiseError(err, hSock);
                return;
            }
            m_hSock = hSock;

            // WSAAsyncSelect also puts the socket into non-blocking mode; asking for FD_CONNECT
            // alone makes the first notification the connect result, and VSockEvent widens the
            // mask after that.
            if (ws2.WSAAsyncSelect(m_hSock, Handle, WM_VSOCK,
                              ws2.FD_CONNECT) == ws2.SOCKET_ERROR)
            {
                SocketError err = ws2.WSAGetLastError();

                RaiseError(err, m_hSock);
                return;
            }

            State = VSockState.sckConnecting;

            this.RemoteHost = host;
            this.RemotePort = port;

            // On a non-blocking socket connect normally fails with WouldBlock while the handshake
            // runs; that case is left to FD_CONNECT, whose LParam high word carries the final
            // error.
            if (ws2.connect(m_hSock, ref addr, Marshal.SizeOf(addr)) == ws2.SOCKET_ERROR)
            {
                SocketError err = ws2.WSAGetLastError();
                if (err != SocketError.WouldBlock)
                {
                    RaiseError(err, m_hSock);
                    return;
                }
            }
        }

        public void Close()
        {
            if (this.Protocol == VSockProtocol.sckTCPProtocol)
            {
                // State becomes sckClosed even when there is no socket to close.
                State = VSockState.sckClosed;
                if ((UInt32)m_hSock == (UInt32)ws2.INVALID_SOCKET)
                {
                    return;
                }

                // A mask of 0 cancels notifications for this socket, so Winsock posts no further
                // FD_READ or FD_CLOSE for it.
                ws2.WSAAsyncSelect(this.m_hSock, Handle, WM_VSOCK, 0);

                SocketError err;
                // If shutdown fails, the socket is closed at once and the drain below is skipped.
                if (ws2.shutdown(this.m_hSock, ws2.SD_BOTH) == ws2.SOCKET_ERROR)
                {
                    Console.WriteLine("Close(shutdown) : " + (err = ws2.WSAGetLastError()).ToString());
                    if (ws2.closesocket(this.m_hSock) == ws2.SOCKET_ERROR)
                    {
                        Console.WriteLine("Close(closesocket) : " + (err = ws2.WSAGetLastError()).ToString());
                    }
                    this.m_hSock = ws2.INVALID_SOCKET;
                    return;
                }


                int r;
                // Reads and discards whatever is still pending after shutdown; the socket stays
                // non-blocking, so once nothing is left recv fails with WouldBlock or returns 0
                // and the loop ends.
                do
                {
                    r = ws2.recv(m_hSock, m_rcvbuff, m_rcvbuff.Length, 0);
                } while (r != ws2.SOCKET_ERROR && r != 0);
            }

            // UDP sockets come here directly, with no shutdown, no drain and no change to State.
            ws2.closesocket(this.m_hSock);
            this.m_hSock = ws2.INVALID_SOCKET;

        }

        public void GetData(out byte[] data)
        {
            // ToArray copies the buffered bytes; SetLength(0) then also moves Position back to 0,
            // so the next Write in VSockEvent starts a fresh buffer.
            data = m_recvStream.ToArray();
            m_recvStream.SetLength(0);
        }

        public void SendData(string data, bool retry)
        {
            // ASCII encoding turns every character outside 0-127 into '?'.
            SendData(System.Text.Encoding.ASCII.GetBytes(data), retry);
        }

        public void SendData(byte[] data, bool retry)
        {
            if (this.Protocol == VSockProtocol.sckTCPProtocol)
            {
                SocketError err;
                // A send call that does not fail returns at once; with retry true the call repeats
                // for as long as Winsock answers WouldBlock, and with retry false WouldBlock is
                // handled like any other error.
                do
                {
                    if (ws2.send(m_hSock, data, data.Length, 0) != ws2.SOCKET_ERROR)
                        return;
                    err = ws2.WSAGetLastError();
                } while (retry && err == SocketError.WouldBlock);

                // Any error that ends the loop closes the socket through RaiseError.
                RaiseError(err, m_hSock);
            }
            else
            {
                // The UDP socket is created on the first send when Bind has not made one.
                if ((UInt32)m_hSock == (UInt32)ws2.INVALID_SOCKET)
                {
                    try
                    {
                        System.Net.IPAddress ipaddr = System.Net.IPAddress.Parse(RemoteHost);
                    }
                    catch (System.Exception ex)
                    {
                        throw new VSockException(ex.Message);
                    }

                    this.udp_remote.sin_family = (ushort)System.Net.Sockets.AddressFamily.InterNetwork;

                    IntPtr hSock = ws2.socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                    if (hSock == ws2.INVALID_SOCKET)
                    {
                        SocketError err2 = ws2.WSAGetLastError();
                        RaiseError(err2, hSock);
                        return;
                    }
                    m_hSock = hSock;

                    // Asking for FD_READ lets replies to this socket arrive as DataArrivalEvent.
                    if (ws2.WSAAsyncSelect(m_hSock, Handle, WM_VSOCK,
                                      ws2.FD_READ) == ws2.SOCKET_ERROR)
                    {
                        SocketError err3 = ws2.WSAGetLastError();

                        RaiseError(err3, m_hSock);
                        return;
                    }
                }

                // sendto targets udp_remote, which recvfrom replaces with each sender, so after
                // data has arrived a send goes back to the last sender unless RemoteHost and
                // RemotePort are set again.
                if (ws2.sendto(this.m_hSock, data, data.Length, 0, ref this.udp_remote, Marshal.SizeOf(this.udp_remote)) == ws2.SOCKET_ERROR)
                {
                    SocketError err4 = ws2.WSAGetLastError();
                    RaiseError(err4, m_hSock);
                    return;
                }
            }
        }

        public void Bind()
        {
            if (this.Protocol == VSockProtocol.sckUDPProtocol)
            {
                // If a socket already exists Bind does nothing, so LocalPort has to be set before
                // the first Bind or SendData.
                if ((UInt32)m_hSock == (UInt32)ws2.INVALID_SOCKET)
                {
                    sockaddr_in local = new sockaddr_in();

                    local.sin_family = (ushort)System.Net.Sockets.AddressFamily.InterNetwork;
                    // INADDR_ANY accepts datagrams on every local interface at LocalPort, and
                    // htons puts the port into network order.
                    local.sin_addr.S_addr = ws2.INADDR_ANY;
                    local.sin_port = ws2.htons((ushort)this.LocalPort);

                    this.udp_remote.sin_family = local.sin_family;

                    IntPtr hSock = ws2.socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                    if (hSock == ws2.INVALID_SOCKET)
                    {
                        SocketError err = ws2.WSAGetLastError();
                        RaiseError(err, hSock);
                        return;
                    }
                    m_hSock = hSock;

                    if (ws2.WSAAsyncSelect(m_hSock, Handle, WM_VSOCK,
                                     ws2.FD_READ) == ws2.SOCKET_ERROR)
                    {
                        SocketError err = ws2.WSAGetLastError();

                        RaiseError(err, m_hSock);
                        return;
                    }



                    if (ws2.bind(m_hSock, ref local, Marshal.SizeOf(local)) == ws2.SOCKET_ERROR)
                    {
                        SocketError err2 = ws2.WSAGetLastError();
                        RaiseError(err2, m_hSock);
                        return;
                    }
                }
            }
            else
            {
                throw new VSockException("TCPのBind()は未サポートです");
            }

        }

        void VSockEvent(Message msg)
        {
            // WParam is the socket the notification is about, and LParam holds the event in its
            // low word and the error in its high word, e.g. 0x274D0010 is FD_CONNECT (0x10) with
            // error 0x274D = 10061, ConnectionRefused.
            IntPtr sock = (IntPtr)msg.WParam;
            SocketError err = (SocketError)WSAGETSELECTERROR(msg.LParam);

            if (err != SocketError.Success)
            {
                // Errors on the current socket go to RaiseError; any other handle is silenced,
                // shut down and closed without raising an event.
                if (m_hSock == sock)
                {
                    RaiseError(err, sock);
                    
                }
                else
                {
                    ws2.WSAAsyncSelect(sock, Handle, WM_VSOCK, 0);

                    if (ws2.shutdown(sock, ws2.SD_BOTH) == ws2.SOCKET_ERROR)
                    {
                        Console.WriteLine("VSockEvent(shutdown) : " + ws2.WSAGetLastError().ToString());
                    }
                    if (ws2.closesocket(sock) == ws2.SOCKET_ERROR)
                    {
                        Console.WriteLine("VSockEvent(closesocket) : " + ws2.WSAGetLastError().ToString());
                    }
                }
                return;
            }

            UInt16 evt = WSAGETSELECTEVENT(msg.LParam);

            switch (evt)
            {
                case ws2.FD_CONNECT:
                    // The connect is done, so the mask is widened to reading and closing; the new
                    // mask replaces the old one.
                    if (ws2.WSAAsyncSelect(this.m_hSock, this.Handle, WM_VSOCK,
                        ws2.FD_READ | ws2.FD_CONNECT | ws2.FD_CLOSE) == ws2.SOCKET_ERROR)
                    {
                        err = ws2.WSAGetLastError();
                        RaiseError(err, m_hSock);
                        return;
                    }

                    State = VSockState.sckConnected;

                    ConnectEvent();
                    break;


                case ws2.FD_READ:
                    if (this.Protocol == VSockProtocol.sckTCPProtocol)
                    {
                        int len;
                        // Drains everything readable, e.g. 3000 pending bytes come in as 2048 and
                        // then 952 before recv fails with WouldBlock; a return of 0 means the peer
                        // has finished sending.
                        while (true)
                        {
                            len = ws2.recv(m_hSock, m_rcvbuff, m_rcvbuff.Length, 0);
                            if (len == ws2.SOCKET_ERROR)
                            {
                                err = ws2.WSAGetLastError();

                                if (err != SocketError.WouldBlock)
                                {
                                    RaiseError(err, m_hSock);
                                    return;
                                }
                                break;
                            }
                            else if (len == 0) break;
                            else if (len > 0)
                            {
                                m_recvStream.Write(m_rcvbuff, 0, len);
                            }
                        }
                        // The count is the total still buffered, not just this batch, and a
                        // notification that finds nothing new still raises the event with the
                        // unchanged total.
                        DataArrivalEvent((int)m_recvStream.Length);
                    }
                    else
                    {
                        int len;
                        // fromlen is in/out: the size of udp_remote going in, and the length of
                        // the sender address coming back.
                        int fromlen = Marshal.SizeOf(this.udp_remote);
                        // One datagram is read per FD_READ; a datagram larger than BUFSIZ makes
                        // recvfrom fail with MessageSize, which goes to RaiseError.
                        if ((len = ws2.recvfrom(this.m_hSock, this.m_rcvbuff, this.m_rcvbuff.Length,
                                                0, ref this.udp_remote, ref fromlen)) == ws2.SOCKET_ERROR)
                        {
                            err = ws2.WSAGetLastError();

                            if (err != SocketError.WouldBlock)
                            {

                                RaiseError(err, m_hSock);
                                return;
                            }
                            break;
                        }
                        else if (len == 0)
                        {
                            break;
                        }
                        else if (len > 0)
                        {
                            m_recvStream.Write(m_rcvbuff, 0, len);
                        }
                        DataArrivalEvent((int)m_recvStream.Length);
                    }
                    break;


                case ws2.FD_CLOSE:
                    // Unread data is discarded before CloseEvent, so GetData called from a
                    // CloseEvent handler returns an empty array.
                    m_recvStream.SetLength(0);
                    State = VSockState.sckClosed;
                    LanUnitSetting.WellavioLog.FN(string.Format("[ {0}:{1} ] FD_CLOSE",
                        this.m_RemoteHost?? "NULL" , this.m_RemotePort));

                    ws2.closesocket(sock);
                    // m_hSock is cleared only when the closed socket is the current one.
                    if (m_hSock == sock)
                    {
                        m_hSock = ws2.INVALID_SOCKET;
                    }

                    CloseEvent();
                    break;
            }
        }

        //  Private Subs/Functions
        private void RaiseError(System.Net.Sockets.SocketError err, IntPtr sock)
        {
            // Every failure path ends here: the socket is closed, and m_hSock and the receive
            // buffer are cleared before ErrorEvent is raised, so a handler sees State sckError and
            // no open socket.
            State = VSockState.sckError;

            if (sock != ws2.INVALID_SOCKET)
            {
                ws2.closesocket(sock);
            }
            m_hSock = ws2.INVALID_SOCKET;
            m_recvStream.SetLength(0);

            bool noop = false;

            // The description is the system's message text for the Winsock error code.
            var errMsg = FormatMessage(err);
            LanUnitSetting.WellavioLog.FN(string.Format("[ {0}:{1} ] {2} {3}", this.m_RemoteHost ?? "NULL", this.m_RemotePort, err, errMsg));
            ErrorEvent(err, errMsg, -1,
                       "", "", -1,
                       ref noop);
        }

        public static bool InitWinsock2()
        {
            // MAKEWORD(2, 2) = 0x0202 asks for Winsock 2.2.
            ushort wVersionRequested = MAKEWORD(2, 2);

            WSADATA wsaData = new WSADATA();

            if (ws2.WSAStartup(wVersionRequested, out wsaData) != 0)
            {
                return false;
            }

            // A different negotiated version undoes the startup, so WSAStartup and WSACleanup stay
            // paired.
            if (wsaData.wVersion != wVersionRequested)
            {
                // 有り得ないかもしれないが
                DeleteWinsock2();
                return false;
            }

            return true;
        }

        public static bool DeleteWinsock2()
        {
            if(ws2.WSAIsBlocking()!= 0)
            {
                    ws2.WSACancelBlockingCall();
            }
            ws2.WSACleanup();
                        
            // Returns true whatever WSACleanup reports.
            return true;
        }
        //#define MAKEWORD(low,high) \
        //((WORD) (((BYTE) ((DWORD_PTR) (low) & 65535)) | ((WORD) ((BYTE) ((DWORD_PTR) (high) & 65535))) << 8))
        private static UInt16 MAKEWORD(int a, int b)
        {
            // The low byte comes from a and the high byte from b, each masked to 8 bits:
            // MAKEWORD(2, 2) = 0x0202 and MAKEWORD(1, 2) = 0x0201.
            return (UInt16)(((byte)(((int)a) & 0xff))
                      | (((UInt16)((byte)(((int)b) & 0xff))) << 8));
        }
        //#define WSAGETSELECTEVENT(lParam) \
        //      (LOWORD(lParam))
        private static UInt16     WSAGETSELECTEVENT(IntPtr lParam){return (UInt16)lParam;}
        //#define WSAGETSELECTERROR(lParam)     \
        //      (HIWORD(lParam))
        private static UInt16     WSAGETSELECTERROR(IntPtr lParam){return (UInt16)((((int)(lParam)) >> 16) & 0xffff);}

        private static string FormatMessage(System.Net.Sockets.SocketError err)
        {
            StringBuilder msg = new StringBuilder(255);

            // Language id 0 lets the system choose the language, and Capacity 255 caps the text
            // length; if the call fails the builder stays empty and an empty string is returned.
            ws2.FormatMessage(ws2.FORMAT_MESSAGE_FROM_SYSTEM,
                        IntPtr.Zero, (UInt32)err, 0,
                        msg, msg.Capacity, IntPtr.Zero);

            return (msg.ToString());
        }

        public static void WinsockDefines()
        {
            foreach (var val in Enum.GetValues(typeof(System.Net.Sockets.SocketError)))
            {
            }
        }
    }
}
