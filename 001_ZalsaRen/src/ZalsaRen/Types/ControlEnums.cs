namespace ZalsaRen
{
    /* クリック音 (BeepPlayer の読み込み順: normal, error, notice, QMB) */
    public enum Beep
    {
        Normal,
        Error,
        Notify,
        QMB,
    }

    /* Y6EnaButton の有効/無効の決め方 */
    public enum EnableOption
    {
        None,
        SwitchByBase,
        ForceEnable,
        ForceDisable,
    }

    /* VFO 表示のオペレーションモード */
    public enum OperationMode
    {
        Vfo,
        Qmb,
        MCh,
        MChTag,
        M = MCh,            // メモリー呼び出し側の名前 (V/M の表は Vfo..Emg の 7 つ)
        MTag = MChTag,
        MT,
        Pms,
        Emg,
        /* 電波型式 (select_mode と比べる: Mode と同じ値) */
        FM = Mode.FM_WIDE,
        FM_N = Mode.FM_N,
        DATA_FM = Mode.DATA_FM,
        DATA_FM_N = Mode.D_FM_N,
    }

    /* ボタンの縦サイズ */
    public enum VSize
    {
        Normal,
        Custom1,
    }

    /* 操作パネルの位置 */
    public enum OpeLayout
    {
        Non,
        Left,
        Right,
        Top,
        Bottom,
        Only,
    }

    /* 2 画面の並べ方 */
    public enum WindowLayout
    {
        UpDown,
        LeftRight,
        Small,
        Horizon = UpDown,   // 上下展開（操作ウィンドウは左右）
    }

    /* 警告表示の種類 */
    public enum AlertID
    {
        ControlPort,
        CatPort,
        CatData,
        CatUsb,
        AudioPort,
        ScopePort,
        ScopeData,
    }

    /* VFO 表示 (VFO-A/B) */
    public enum VfoType
    {
        Master,
        VfoA,
        VfoB,
    }

    /* VFO ボタンの動作 */
    public enum VfoAction
    {
        None,
        Qmb,
        MemCh,
    }

    /* スコープのサイドマーカー位置 */
    public enum SideMarkerPosition
    {
        None,
        Left,
        Right,
    }

    /* フィルタ表示のサイズ */
    public enum FilterSizeMode
    {
        Large,
        Small,
    }

    /* スコープフッターの表示形式 */
    public enum ScopeFooterStyle
    {
        StyleA,
        StyleB,
    }

    /* AF-FFT 枠の並べ方 */
    public enum AF_FrameLayout
    {
        LR,
        UD,
    }

    /* 受信機 (chParam / OpeButtons の添字) */
    public enum RadioCh
    {
        MAIN,
        SUB,
    }
}
