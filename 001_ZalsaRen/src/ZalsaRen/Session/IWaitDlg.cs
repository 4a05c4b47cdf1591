namespace ZalsaRen
{
	public delegate void OnUnloadingEventHandlerT();

	// 受信待ちの間の待機ダイアログ (WaitCancel)
	interface IWaitDlg
	{
		event OnUnloadingEventHandlerT OnUnloadingEvent;
		bool Cancelled { get; }
		void Success(bool bSuccess);
		void Beat();
	}
}
