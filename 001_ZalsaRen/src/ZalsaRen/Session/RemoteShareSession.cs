/*
 * Wraps native entry points in RemoteShare.dll that parse frames received from the LAN unit, and
 * defines the enums and small helpers that the session code uses around them. tagRecvMessage reads
 * one frame from a socket and, when ParseText recognises it as a text answer, keeps that text in
 * s. The login handlers call ParseOpen and GetFrameSid on the same buffer. The CAT receive thread
 * hands raw frames to ParseCat, which queues responses natively. On the UI thread,
 * CatFormat.pop_cat_response drains that queue one response at a time through CatRead.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using ZalsaRen;

// RemoteShare.cs にない受信フレーム解析 (stubs/RemoteShare.c の "session additions")
partial class RemoteShare
{
    // 受信フレームのメッセージID (RecvFrameValidation の戻り値)
    public enum message_id_n
    {
        /// <summary>
        /// Every member takes its value from MID_NAME, so a value returned by RecvFrameValidation
        /// can be compared against either enum without conversion.
        /// </summary>
        MID_CAT_OPEN_ANS = MID_NAME.MID_UsbCat_OpenAns,
        MID_CAT_CLOSE_ANS = MID_NAME.MID_UsbCat_CloseAns,
        MID_CAT_CONNECT_ANS = MID_NAME.MID_UsbCat_ConnectAns,
        MID_CAT_HELTH_ANS = MID_NAME.MID_UsbCat_HealthAns,
        MID_CAT_DATA = MID_NAME.MID_UsbCat_ReadData,
        MID_USB_AUDIO_OPEN_ANS = MID_NAME.MID_UsbAudio_OpenAns,
        MID_USB_AUDIO_CLOSE_ANS = MID_NAME.MID_UsbAudio_CloseAns,
        MID_USB_AUDIO_CONNECT_ANS = MID_NAME.MID_UsbAudio_ConnectAns,
        MID_USB_AUDIO_HELTH_ANS = MID_NAME.MID_UsbAudio_HealthAns,
        MID_USB_AUDIO_DATA = MID_NAME.MID_UsbAudio_WaveData,
        MID_ANALOG_AUDIO_OPEN_ANS = MID_NAME.MID_AnalogAudio_OpenAns,
        MID_ANALOG_AUDIO_CLOSE_ANS = MID_NAME.MID_AnalogAudio_CloseAns,
        MID_ANALOG_AUDIO_CONNECT_ANS = MID_NAME.MID_AnalogAudio_ConnectAns,
        MID_ANALOG_AUDIO_HELTH_ANS = MID_NAME.MID_AnalogAudio_HealthAns,
        MID_ANALOG_AUDIO_DATA = MID_NAME.MID_AnalogAudio_WaveData,
        MID_LGB_AUDIO_OPEN_ANS = MID_NAME.MID_LoopbackAudio_OpenAns,
        MID_LGB_AUDIO_CLOSE_ANS = MID_NAME.MID_LoopbackAudio_CloseAns,
        MID_LGB_AUDIO_CONNECT_ANS = MID_NAME.MID_LoopbackAudio_ConnectAns,
        MID_LGB_AUDIO_HELTH_ANS = MID_NAME.MID_LoopbackAudio_HealthAns,
        MID_LGB_AUDIO_DATA = MID_NAME.MID_LoopbackAudio_WaveData,
        MID_RS232C_CAT_OPEN_ANS = MID_NAME.MID_Rs232cCat_OpenAns,
        MID_RS232C_CAT_CLOSE_ANS = MID_NAME.MID_Rs232cCat_CloseAns,
        MID_RS232C_CAT_CONNECT_ANS = MID_NAME.MID_Rs232cCat_ConnectAns,
        MID_RS232C_CAT_HELTH_ANS = MID_NAME.MID_Rs232cCat_HealthAns,
        MID_RS232C_CAT_DATA = MID_NAME.MID_Rs232cCat_ReadData,
    }

    // 制御ポートの受信コード (RecvFrameValidation の戻り値)
    public enum CTRL_CODE
    {
        HCHK_ANSWER = 0x83,
    }

    // スコープポートの受信コード (HCHK は SendHchk のデバイス番号)
    public enum SCOPE_CODE
    {
        /// <summary>
        /// HCHK holds the same DIN_SPI_IN device index that LanUnitCmd.DeviceIDs exposes as an int,
        /// so the scope code and the device number cannot drift apart.
        /// </summary>
        HCHK = device_index_n.DIN_SPI_IN,
        HCHK_ANSWER = 0x83,
        PK_DATA = 0x8A,
    }

    // 応答フレーム (Login/Open/Connect) の解析: CmdError、応答でなければ -1
    [DllImport("RemoteShare.dll")]
    public static extern Int32 ParseOpen(byte[] buff, Int32 len);
    // フレームのセッションID (Login 応答が与える)
    [DllImport("RemoteShare.dll")]
    public static extern UInt32 GetFrameSid(byte[] buff);
    // LanUnitCmd/LanUnitPage 応答の文字列: 長さ、文字列応答でなければ -1
    [DllImport("RemoteShare.dll")]
    public static extern Int32 ParseText(byte[] buff, Int32 len, byte[] text, Int32 text_len);
    // CAT データの解析: 応答をバッファ hinst に溜め、その数を返す
    [DllImport("RemoteShare.dll")]
    public unsafe static extern Int32 ParseCat(byte* buff, Int32 len, IntPtr hinst);
    [DllImport("RemoteShare.dll")]
    public static extern Int32 CatSupportedRate(UInt32 bps);
    [DllImport("RemoteShare.dll")]
    static extern UInt32 GetCatCurrentRate();

    /// <summary>
    /// Calls into the native library on every read and caches nothing, so two reads can return
    /// different rates.
    /// </summary>
    public static uint CatCurrentRate
    {
        get { return GetCatCurrentRate(); }
    }
}

// ParseOpen の結果
static class CmdError
{
    /// <summary>
    /// ParseOpen results fall into three groups: negative means the frame is not an answer, 0 means
    /// success, and any other non-negative value is a rejection code that recv_login logs.
    /// </summary>
    public const int SUCCESS = 0;
}

namespace ZalsaRen
{
    // ログインで得たセッション
    struct SESSION_RS
    {
        public uint sid;
    }

    // LAN ユニットのデバイス番号
    static class LanUnitCmd
    {
        public static class DeviceIDs
        {
            public const int DIN_SPI_IN = (int)RemoteShare.device_index_n.DIN_SPI_IN;
        }
    }

    partial class tclsBase
    {
        // 受信フレーム一つ
        public class tagRecvMessage
        {
            /// <summary>
            /// Sized to REMOTE_SIZE, so a single recv never returns more than one buffer's worth of
            /// data.
            /// </summary>
            public byte[] bytes = new byte[RemoteShare.REMOTE_SIZE];
            public int Length;
            public string s;
            /// <summary>
            /// Receive handlers such as recv_login and recv_connect set this once the awaited
            /// answer has arrived.
            /// </summary>
            public bool end_flg;

            public tagRecvMessage(IntPtr sock)
            {
                // Winsock recv returns a negative value on error, and clamping it to 0 keeps the
                // length passed to ParseText non-negative.
                Length = Math.Max(0, WS2.ws2.recv(sock, bytes, bytes.Length, 0));
                var text = new byte[RemoteShare.CMD_LEN];
                // A result of -1 means the frame is not a text answer, and s is then left null
                // rather than set to an empty string.
                int n = RemoteShare.ParseText(bytes, Length, text, text.Length);
                if (n >= 0)
                {
                    s = Encoding.ASCII.GetString(text, 0, n);
                }
            }
        }
    }
}

partial class CatFormat
{
    /// <summary>
    /// An empty string means nothing was pending, and updateTimer_Tick uses that as its signal to
    /// stop draining.
    /// </summary>
    public string packet = "";

    // 受信済み CAT 応答を一つ packet に取り出す (無ければ "")
    public void pop_cat_response(System.IntPtr hinst)
    {
        var buff = new byte[RemoteShare.CAT_LEN];
        int n = RemoteShare.CatRead(buff, buff.Length);
        // Code page 28591 (ISO-8859-1) maps each byte 0–255 to exactly one char, so
        // updateTimer_Tick can turn packet back into the identical bytes; any n of 0 or below
        // yields "".
        packet = (n > 0) ? Encoding.GetEncoding(28591).GetString(buff, 0, n) : "";
    }
}
