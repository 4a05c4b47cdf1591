/*
 * Uses a Windows Forms control's window to receive Winsock notifications for one socket:
 * AsyncSetup asks WSAAsyncSelect to post WM_VSOCK when data can be read, WndProc passes that
 * message to VSockEvent, which decodes the error and event words from LParam, reports errors
 * through ErrorEvent and, on FD_READ, sets the received flag and fires DataArrivalEvent.
 * AsyncClose stops the notifications and forgets the socket. The control never reads data itself,
 * and the flag stays set until a caller clears it through IsRecved.
 */
using System;
using System.Windows.Forms;
using System.Net.Sockets;
using System.Text;

namespace WS2
{
	// ws2 の socket を非同期イベント対応付けるクラス
	public class VSockAsync : Control
	{
		IntPtr m_hSock;
		bool m_ExistData;

		// 非同期ソケットイベント通知に使用するウィンドウメッセージ
		const int WM_VSOCK = 0x8000;

		// コンストラクタ
		public VSockAsync()
		{
			m_hSock = ws2.INVALID_SOCKET;

		}

		protected override void WndProc(ref Message m)
		{
			// WM_VSOCK イベントであるか判断する
			if (m.Msg == WM_VSOCK)
			{
				// WM_VSOCK イベントの処理を行う
				VSockEvent(m);
			}

			// The base handler runs for every message, including WM_VSOCK after it has been
			// handled.
			base.WndProc(ref m);

		}

		/// <summary>
		/// Reading Handle creates the window if needed, and notifications arrive on the thread that
		/// owns it; only FD_READ is requested, so no other event is posted. On failure ErrorEvent
		/// is raised and false returned, though m_hSock keeps fd.
		/// </summary>
		public bool AsyncSetup(IntPtr fd)
		{
			// ソケットを保持
			m_hSock = fd;

			// このウィンドウに非同期 Socket イベントを供給するように
			// Winsock に要求する
			int iRet = ws2.WSAAsyncSelect(m_hSock, Handle, WM_VSOCK, ws2.FD_READ);
			if (iRet == -1)
			{
				SocketError dLastErr = ws2.WSAGetLastError();
				RaiseError(dLastErr, m_hSock);
				return false;
			}

			return true;
		}

		public void AsyncClose()
		{
			// non socket?
			if (m_hSock == ws2.INVALID_SOCKET)
			{
				return;
			}

			// An event mask of zero cancels all notifications for the socket; the socket itself
			// stays open.
			ws2.WSAAsyncSelect(m_hSock, Handle, WM_VSOCK, 0);

			m_hSock = ws2.INVALID_SOCKET;
		}

		// Windows Sockets の非同期処理のメッセージの種類を区別するメソッド
		private void VSockEvent(Message msg)
		{
			// WParam names the socket the notification is for; messages for any other socket are
			// ignored.
			IntPtr hSock = msg.WParam;
			SocketError lError = (SocketError)WSAGETSELECTERROR(msg.LParam);
			if (m_hSock == hSock)
			{
				// エラーあり
				if (lError != 0)
				{
					// No return follows, so a notification that carries an error and FD_READ
					// raises both events.
					RaiseError(lError, hSock);
				}

				ushort lEvent = WSAGETSELECTEVENT(msg.LParam);
				switch (lEvent)
				{
					case ws2.FD_READ:
						m_ExistData = true;
						if (DataArrivalEvent != null)
						{
							DataArrivalEvent();
						}
						break;
					default:
						break;
				}
			}
		}

		// プロパティ
		public bool IsRecved
		{
			get { return m_ExistData; }
			set { m_ExistData = value; }
		}
		public IntPtr Sock
		{
			get { return m_hSock; }
		}

		#region event

		// Windows Sockets の非同期処理でエラー発生時に送出されるイベント
		public delegate void ErrorEventHandlerT(
			SocketError Number,
			string Description,
			int Scode,
			string Source,
			string HelpFile,
			int HelpContext,
			ref Boolean CancelDisplay
			);
		public event ErrorEventHandlerT ErrorEvent;


		// Windows Sockets の非同期処理でエラー発生時に送出されるイベント発行時に実行するルーチン
		private void RaiseError(SocketError err, IntPtr sock)
		{
			if (ErrorEvent != null)
			{
				// Only Number and Description carry data; the other arguments are fixed at -1 or
				// empty strings.
				bool Cancel = false;
				string sMsg = FormatMessage(err);
				ErrorEvent(err,     // int Number,
						   sMsg,    // string Description,
						   -1,      // int Scode,
						   "",      // string Source,
						   "",      // string HelpFile,
						   -1,      // int HelpContext,
						   ref Cancel); // ref Boolean CancelDisplay
			}
		}

		// Windows Sockets の非同期処理でデータ受信時に送出されるイベント
		public delegate void DataArrivalEventHandlerT();
		public event DataArrivalEventHandlerT DataArrivalEvent;

		#endregion

		#region Windows Sockets wrap method

		// lparam からをイベントを獲得する。
		private static ushort WSAGETSELECTEVENT(IntPtr lParam)
		{
			// The low 16 bits of LParam hold the event and the high 16 bits the error, e.g.
			// 0x00050001 gives event 1 and error 5.
			return unchecked((ushort)(int)lParam);
		}

		// lparam からエラーコードを獲得する。
		private static ushort WSAGETSELECTERROR(IntPtr lParam)
		{
			return unchecked((ushort)((int)lParam >> 16 & 0xFFFF));
		}

		// WSAGetLastError の日本語表現を取得
		private static String FormatMessage(SocketError err)
		{
			// The text is limited to the 255-character capacity passed as nSize, and language 0
			// lets the system choose the language.
			StringBuilder lpMsgBuf = new StringBuilder(255);

			// エラーメッセージを取得
			ws2.FormatMessage(
				(uint)(ws2.FORMAT_MESSAGE_FROM_SYSTEM), // DWORD dwFlags,
				(IntPtr)0,                  // LPCVOID lpSource,
				(uint)err,          // DWORD dwMessageId,
				(uint)0,            // DWORD dwLanguageId,
				lpMsgBuf,       // LPTSTR lpBuffer,
				lpMsgBuf.Capacity,              // DWORD nSize,
				(IntPtr)0                       // va_list *Arguments
			);
			return lpMsgBuf.ToString();

		}

		#endregion

		public static void WinsockDefines()
		{
			// System.Net.Sockets.SocketError はよかんじにやられてるのでいらないけど

			foreach (object d in System.Enum.GetValues(typeof(SocketError)))
			{
			}
		}
	}

}
