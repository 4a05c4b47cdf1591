using System;
using System.Text;

internal class CatDataMeterSw : CatData {
    public int Main;
    public int Sub;
    /// <summary>
    /// MS のパース
    /// </summary>
    /// <param name="s"></param>
    public  static CatDataMeterSw TryParse(string s) {
        if (s.Length == 2 && UTL.IsDecString(s)) {
            int val = Convert.ToInt32(s);
            // The tens digit is main and the units digit is sub, so "12" gives Main 1, Sub 2.
            // Other input returns null.
            CatDataMeterSw data = new CatDataMeterSw() { Cmd = CMD.MS, Main = val / 10, Sub = val % 10 };
            return data;
        }
        return null;
    }
    /// <summary>
    /// MS の設定値を作る
    /// </summary>
    /// <param name="main"></param>
    /// <param name="sub"></param>
    /// <returns></returns>
    public  static byte[] CreateVal(int main,int sub) {
        // "MSmn;" 
        string s = string.Format("MS{0:0}{1:0};", main % 10, sub % 10 );
        // Only the last digit of each value is sent: main 1, sub 2 yields "MS12;".
        return Encoding.ASCII.GetBytes(s);
    }
    /// <summary>
    /// MS値の問い合わせ
    /// </summary>
    /// <returns></returns>
    public  static byte[] CreateRead() {
        // "MS;"
        string s = string.Format("MS;");
        return Encoding.ASCII.GetBytes(s);
    }
    public CatDataMeterSw():base(CMD.Unknown) {
    }
}
