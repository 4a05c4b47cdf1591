/*
 * Wraps a path that RemoteShare creates for an address and port, together with its socket and an
 * async socket wrapper. Release closes and removes the path.
 */
using System;
using System.Net.Sockets;

namespace ZalsaRen
{
    class SessionPath
    {
        public IntPtr Handle;
        public IntPtr Sock;
        public WS2.VSockAsync AsyncSock;
        public SessionPath(string addr, int port)
        {
            IntPtr work = RemoteShare.CreatePath(addr, port);
            // If CreatePath returns zero, Handle stays zero and AsyncSock stays null.
            if (work != IntPtr.Zero)
            {
                Handle = work;
                Sock = RemoteShare.GetPathSock(Handle);
                AsyncSock = new WS2.VSockAsync();
                AsyncSock.AsyncSetup(Sock);
            }
        }

        public void Release() {
            if (AsyncSock != null) {
                AsyncSock.AsyncClose();
            }
            RemoteShare.RemovePath(Handle);
            Handle = IntPtr.Zero;
            Sock =new IntPtr(-1);
            AsyncSock = null;
        }

    }
}
