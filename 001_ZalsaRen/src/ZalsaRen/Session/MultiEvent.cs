/*
 * Wraps Linux file descriptors so one thread can block on several at once through libc poll.
 * EventFD and TimerFD own descriptors they create, while SockFD only borrows a socket number.
 * MultiEvent polls every added descriptor and calls the ready one's Consume before returning it.
 * Release closes them all.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZalsaRen
{
	// 待ち合わせできるファイル記述子 (evobj で区別する)
	class FDBase
	{
		/// <summary>
		/// -1 means no descriptor. poll skips negative descriptors, and Close does nothing for
		/// them.
		/// </summary>
		public int evobj = -1;

		// 通知を受けた後の処理 (読み捨て)
		internal virtual void Consume()
		{
		}

		internal virtual void Close()
		{
			if (evobj >= 0)
			{
				FdNative.close(evobj);
				evobj = -1;
			}
		}

		protected void ReadCounter()
		{
			var v = new byte[8];
			// Reading the 8-byte counter resets an eventfd to zero and clears a fired timerfd, so
			// poll stops reporting it.
			FdNative.read(evobj, v, (IntPtr)8);
		}
	}

	// スレッド終了などの通知 (eventfd)
	class EventFD : FDBase
	{
		public void Create()
		{
			// Non-blocking, so Consume cannot hang when the counter is already zero.
			evobj = FdNative.eventfd(0, FdNative.EFD_NONBLOCK);
		}

		public void Set()
		{
			if (evobj < 0)
			{
				return;
			}
			// Adds 1 to the counter. Several Set calls before a Wait wake it only once, because
			// one read takes the whole count.
			FdNative.write(evobj, BitConverter.GetBytes(1L), (IntPtr)8);
		}

		internal override void Consume()
		{
			ReadCounter();
		}
	}

	// ソケットの受信 (データはソケットの持ち主が読む)
	class SockFD : FDBase
	{
		private readonly IntPtr _sock;

		public SockFD(IntPtr sock)
		{
			_sock = sock;
		}

		public void Create(int ev)
		{
			// The socket number itself is polled, and ev is not used.
			evobj = (int)_sock;
		}

		internal override void Close()
		{
			// Only the number is dropped; the socket stays open for its owner.
			evobj = -1;
		}
	}

	// 一回だけのタイマ (timerfd)
	class TimerFD : FDBase
	{
		private readonly int _ms;

		public TimerFD(int ms)
		{
			_ms = ms;
			evobj = FdNative.timerfd_create(FdNative.CLOCK_MONOTONIC, FdNative.TFD_NONBLOCK);
		}

		public void StartOnce()
		{
			// This follows itimerspec on 64-bit Linux: the interval pair comes first and stays
			// zero, so the timer fires once. Then comes the value as seconds and nanoseconds, for
			// example 1500 ms gives 1 s and 500000000 ns.
			var spec = new long[4];
			spec[2] = _ms / 1000;
			spec[3] = (_ms % 1000) * 1000000L;
			FdNative.timerfd_settime(evobj, 0, spec, IntPtr.Zero);
		}

		internal override void Consume()
		{
			ReadCounter();
		}
	}

	// 複数の FD を待つ (poll)
	class MultiEvent
	{
		private readonly List<FDBase> _list = new List<FDBase>();

		public void Add(FDBase fd)
		{
			_list.Add(fd);
		}

		// 通知のあった FD を一つ返す
		public FDBase Wait()
		{
			// The array is rebuilt from the list on every call, so descriptors added later are
			// included.
			var fds = new FdNative.pollfd[_list.Count];
			for (int n = 0; n < fds.Length; n++)
			{
				fds[n].fd = _list[n].evobj;
				fds[n].events = FdNative.POLLIN;
			}
			// A timeout of -1 blocks without limit. An error or signal returns null.
			if (FdNative.poll(fds, (uint)fds.Length, -1) <= 0)
			{
				return null;
			}
			for (int n = 0; n < fds.Length; n++)
			{
				// The first ready entry in Add order wins, and others stay pending for the next
				// Wait. Any revents bit counts, including error or hang-up.
				if (fds[n].revents != 0)
				{
					_list[n].Consume();
					return _list[n];
				}
			}
			return null;
		}

		public void Release()
		{
			foreach (var fd in _list)
			{
				fd.Close();
			}
			// Clearing the list means a later Wait polls nothing until descriptors are added
			// again.
			_list.Clear();
		}
	}

	static class FdNative
	{
		public const int EFD_NONBLOCK = 0x800;
		public const int TFD_NONBLOCK = 0x800;
		public const int CLOCK_MONOTONIC = 1;
		public const short POLLIN = 1;

		/// <summary>
		/// Matches C struct pollfd (int, short, short), so the array can be passed to poll
		/// directly.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		public struct pollfd
		{
			public int fd;
			public short events;
			public short revents;
		}

		[DllImport("libc", SetLastError = true)]
		public static extern int eventfd(uint initval, int flags);
		[DllImport("libc", SetLastError = true)]
		public static extern int timerfd_create(int clockid, int flags);
		[DllImport("libc", SetLastError = true)]
		public static extern int timerfd_settime(int fd, int flags, long[] new_value, IntPtr old_value);
		[DllImport("libc", SetLastError = true)]
		public static extern int poll([In, Out] pollfd[] fds, uint nfds, int timeout);
		[DllImport("libc", SetLastError = true)]
		public static extern IntPtr read(int fd, byte[] buf, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		public static extern IntPtr write(int fd, byte[] buf, IntPtr count);
		[DllImport("libc", SetLastError = true)]
		public static extern int close(int fd);
	}
}
