// 応答待ちの間の表示・キャンセル (WaitCancel など) の共通インタフェース
public delegate void OnUnloadingEventHandlerT();

/// <summary>
/// Read-only here, so only the implementing dialog decides when the wait is cancelled.
/// </summary>
public interface IWaitDlg
{
    event OnUnloadingEventHandlerT OnUnloadingEvent;

    void Success(bool bSuccess);

    bool Cancelled { get; }

    void Beat();
}
