/*
 * Declares the P/Invoke surface of the native RemoteShare library, plus the message ID and device
 * index enums and buffer-size constants its callers use. The send functions take a handle from
 * CreatePath, and all of them except SendLogin also take a session id, sid. RemovePath releases
 * such a handle. Received frames are read through RecvRaw and RecvFrameValidation. CAT and scope
 * data move through the Save, Read and Write buffer functions.
 */
using System;
using System.Runtime.InteropServices;

partial class RemoteShare
{
    /// <summary>
    /// Values come from declaration order. MID_NULL is 0, the login group is 1 to 4, then each
    /// device gets five values in the order open, close, connect, health, data, so
    /// MID_UsbCat_OpenAns is 5 and MID_DinUart_ReadData is 39. Inserting a member shifts every
    /// later value.
    /// </summary>
    public enum MID_NAME
    {
        MID_NULL,
        MID_LoginAns,
        MID_Login_HealthAns,
        MID_Login_DataAns,
        MID_LogoutAns,
        MID_UsbCat_OpenAns,
        MID_UsbCat_CloseAns,
        MID_UsbCat_ConnectAns,
        MID_UsbCat_HealthAns,
        MID_UsbCat_ReadData,

        MID_UsbAudio_OpenAns,
        MID_UsbAudio_CloseAns,
        MID_UsbAudio_ConnectAns,
        MID_UsbAudio_HealthAns,
        MID_UsbAudio_WaveData,

        MID_AnalogAudio_OpenAns,
        MID_AnalogAudio_CloseAns,
        MID_AnalogAudio_ConnectAns,
        MID_AnalogAudio_HealthAns,
        MID_AnalogAudio_WaveData,

        MID_LoopbackAudio_OpenAns,
        MID_LoopbackAudio_CloseAns,
        MID_LoopbackAudio_ConnectAns,
        MID_LoopbackAudio_HealthAns,
        MID_LoopbackAudio_WaveData,

        MID_Rs232cCat_OpenAns,
        MID_Rs232cCat_CloseAns,
        MID_Rs232cCat_ConnectAns,
        MID_Rs232cCat_HealthAns,
        MID_Rs232cCat_ReadData,

        MID_DinSpi_OpenAns,
        MID_DinSpi_CloseAns,
        MID_DinSpi_ConnectAns,
        MID_DinSpi_HealthAns,
        MID_DinSpi_ScopeData,

        MID_DinUart_OpenAns,
        MID_DinUart_CloseAns,
        MID_DinUart_ConnectAns,
        MID_DinUart_HealthAns,
        MID_DinUart_ReadData,
    }

    /// <summary>
    /// Also numbered by order, from LOGIN_SESSION 0 to DIN_SPI_OUT 8. DEVICE_MAX is 9, the count of
    /// entries before it.
    /// </summary>
    public enum device_index_n
    {
        //	接続セッション情報
        LOGIN_SESSION,

        //	ユニット デバイス　CAT伝文やり取り
        USB_CAT,

        //	ユニットに直結されたオーディオ デバイス
        USB_AUDIO,

        //	アナログ入出力ピン音声入出力サービス
        ANALOG_AUDIO,

        //	loopback 音声入力
        LOOPBACK_AUDIO,

        //	RS232C端子のRTS/CTS制御 CAT伝文やり取り
        RS232C_CAT,

        //	DINピンのSPIポートオーディオ入力
        DIN_SPI_IN,

        //	DINピンのUARTポート CAT伝文やり取り
        DIN_UART,

        //	DINピンのSPIポートオーディオ出力
        DIN_SPI_OUT,

        //	最大デバイス数
        DEVICE_MAX,
    }



    /// <summary>
    /// Const values are copied into calling code at compile time, so changing one needs its callers
    /// rebuilt.
    /// </summary>
    public const int REMOTE_SIZE = 16640;
    public const int PCM_DATA_MAX = 1280;
    public const int SCOPE_LEN = 4096;
    public const int CAT_LEN = 16384;
    public const int CMD_LEN = 255;

    //  P/Invoke呼び出し
    [DllImport("RemoteShare.dll", CharSet = CharSet.Unicode)]
    public static extern void Setup([MarshalAs(UnmanagedType.LPWStr)] string app_path, int cat_max);
    /// <summary>
    /// CharSet.Unicode marshals addr as UTF-16.
    /// </summary>
    [DllImport("RemoteShare.dll", CharSet = CharSet.Unicode)]
    public static extern IntPtr CreatePath(string addr, int port);
    [DllImport("RemoteShare.dll")]
    public static extern void RemovePath(IntPtr hPath);
    [DllImport("RemoteShare.dll")]
    public static extern IntPtr GetPathSock(IntPtr hPath);
    /// <summary>
    /// The byte array is passed as a pointer to its first element, so dst must hold at least len
    /// bytes.
    /// </summary>
    [DllImport("RemoteShare.dll")]
    public static extern Int32 ScopeRead(byte[] dst, Int32 len);
    [DllImport("RemoteShare.dll")]
    public static extern void ScopeSave(byte[] buff);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 GetScopeCount();
    [DllImport("RemoteShare.dll")]
    public static extern void CatClear();
    [DllImport("RemoteShare.dll")]
    public static extern void CatSave(byte[] buff);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 CatRead(byte[] dst, Int32 len);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 CatWrite(byte[] src, Int32 len);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 GetCatRecvCount();
    [DllImport("RemoteShare.dll")]
    public static extern Int32 GetCatFullCount();
    /// <summary>
    /// The only send call that takes no sid.
    /// </summary>
    [DllImport("RemoteShare.dll", CharSet = CharSet.Unicode)]
    public static extern Int32 SendLogin(IntPtr hPath, string user, string pw);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendLogout(IntPtr hPath, uint sid, uint sleep);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendCatOpen(IntPtr hPath, uint sid, Int32 recvPort, uint baudRate, Int32 dev);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendDevPortOpen(IntPtr hPath, uint sid, Int32 recvPort, Int32 dev);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendDevPortConnect(IntPtr hPath, uint sid, Int32 dev);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendHchk(IntPtr hPath, uint sid, Int32 dev);
    /// <summary>
    /// packet_id and delay_ms are 16-bit, so nothing above 65535 can be passed.
    /// </summary>
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendCatWrite(IntPtr hPath, uint sid, Int32 dev, byte[] src, Int32 len, ushort packet_id, ushort delay_ms);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendCatRate(IntPtr hPath, uint sid, Int32 dev, uint bps);
    //	PCMデータ出力先
    [DllImport("RemoteShare.dll")]
    public static extern Int32 GetPcmDataOffsetConst();
    /// <summary>
    /// Scalars are narrowed to fixed widths: seq and the two latencies are 16-bit, and channels and
    /// resendMode are 8-bit.
    /// </summary>
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendAudioWave(IntPtr hPath, uint sid, Int32 dev, ushort seq, uint sampleRate, byte channels, byte resendMode, ushort playbackLatency, ushort recordLatency, byte[] pcmData, ushort pcmDataLen, bool ulaw);
    //	PCMデータ形式の変換
    [DllImport("RemoteShare.dll")]
    public unsafe static extern UInt16 ConvertAudioWave(Byte format, Byte* buff, UInt16 len, byte[] pcmData);
    /// <summary>
    /// text is marshalled as UTF-16 because of CharSet.Unicode.
    /// </summary>
    [DllImport("RemoteShare.dll", CharSet = CharSet.Unicode)]
    public static extern Int32 SendLanUnitCmd(IntPtr hPath, uint sid, string text);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 SendLanUnitPage(IntPtr hPath, uint sid, byte[] src, Int32 len, Int32 page_index, Int32 page_type, bool en_ack);
    /// <summary>
    /// Takes the same handle and buffer arguments as RecvRaw, with len bounding how much of buff is
    /// used.
    /// </summary>
    [DllImport("RemoteShare.dll")]
    public static extern Int32 RecvFrameValidation(IntPtr hPath, byte[] buff, Int32 len);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 RecvRaw(IntPtr hPath, byte[] buff, Int32 len);
}
