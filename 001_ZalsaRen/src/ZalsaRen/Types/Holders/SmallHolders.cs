using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
    /// <summary>
    /// バンド名と周波数範囲 (Min 以上 Max 未満)
    /// </summary>
    class BandRange
    {
        public string Text;
        public int Min;
        public int Max;
    }

    /// <summary>
    /// 基本設定の値
    /// </summary>
    class BasicProp
    {
        /// <summary>
        /// 画面レイアウト (レイアウトボタンの順)
        /// </summary>
        public enum LayoutPattern
        {
            Standard,
            Portrait,
            Portrait_R,
            Vertical,
            Horizontal,
            Horizontal_R,
            Portrait_ONLY,
            Horizontal_ONLY,
        }
    }

    /// <summary>
    /// 定数
    /// </summary>
    static class Define
    {
        public const int CH_MAX = 2;   // MAIN, SUB
    }

    /// <summary>
    /// チャンネルごとの周波数入力の上下限 (メモリの範囲指定など)。既定は FreqConst の範囲
    /// </summary>
    class FreqLimit
    {
        public static FreqLimit[] Instance = { new FreqLimit(), new FreqLimit() };

        public int Max = FreqConst.MAX;
        public int Min = FreqConst.MIN;

        public bool IS_RANGE(int freq)
        {
            return Min <= freq && freq <= Max;
        }

        public void SetLimit(int max, int min)
        {
            Max = max;
            Min = min;
        }

        public void ResetLimit()
        {
            Max = FreqConst.MAX;
            Min = FreqConst.MIN;
        }
    }

    /// <summary>
    /// 表示文字列
    /// </summary>
    static class YfcString
    {
        public const string CH1 = "MAIN";
        public const string CH2 = "SUB";
    }

    /// <summary>
    /// ウィンドウ操作
    /// </summary>
    static class W32
    {
        /// <summary>
        /// ウィンドウの入力を有効/無効にする (user32 EnableWindow と同じ: 以前無効なら true)
        /// </summary>
        public static bool EnableWindow(IntPtr hWnd, bool enable)
        {
            Control c = Control.FromHandle(hWnd);
            if (c == null) return false;
            bool was_disabled = !c.Enabled;
            c.Enabled = enable;
            return was_disabled;
        }
    }
}
