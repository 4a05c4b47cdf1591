using System;
using System.Threading;

namespace ZalsaRen
{
	// CAT 受信側: 受信スレッドが RemoteShare の CAT バッファに溜め、UI タイマが取り出す
	internal class CatReadParam
	{
		public AutoResetEvent wup_event = new AutoResetEvent(false);
		public bool terminate;
		// ParseCat / CatPop のバッファ (0 = RemoteShare の CAT バッファ)
		public IntPtr HINST = IntPtr.Zero;
	}
}
