using System;
using System.Threading;

namespace ZalsaRen
{
	// CAT 受信側: 受信スレッドが RemoteShare の CAT バッファに溜め、UI タイマが取り出す
	internal class CatReadParam
	{
		public AutoResetEvent wup_event = new AutoResetEvent(false);
		public bool terminate;
		// ParseCat のバッファ (0 = RemoteShare の CAT バッファ、CatRead で取り出す)
		public IntPtr HINST = IntPtr.Zero;
	}
}
