/*
 * Collects received text and looks for a wait string in it. DoSearch finds the first ordinal match
 * and keeps the text before it. RemoveHist then drops everything up to the end of that match, so
 * the next search starts after it.
 */
using System;

namespace LanUnitSetting
{
    // 受信文字列をためて、待ち文字列 (エコーやプロンプト) を探す
    public class clsRecvItem
    {
        private string m_Hist = "";
        private int m_FoundEnd = -1;

        public string WaitString { get; set; } = "";

        // 見つかった待ち文字列より前の受信文字列
        public string HistPreKeyword { get; private set; } = "";

        public void RecvData(string strData, bool bClear)
        {
            if (bClear)
            {
                m_Hist = "";
            }
            m_Hist += strData;
        }

        public bool DoSearch()
        {
            int pos = m_Hist.IndexOf(WaitString, StringComparison.Ordinal);
            if (pos < 0)
            {
                return false;
            }
            HistPreKeyword = m_Hist.Substring(0, pos);
            // Example: history "ab> c" with wait string "> " gives position 2, prefix "ab" and end
            // 4, and RemoveHist then leaves "c".
            m_FoundEnd = pos + WaitString.Length;
            return true;
        }

        // 見つかった待ち文字列までを捨てる
        public void RemoveHist()
        {
            if (m_FoundEnd < 0)
            {
                return;
            }
            m_Hist = m_Hist.Substring(m_FoundEnd);
            m_FoundEnd = -1;
        }
    }
}
