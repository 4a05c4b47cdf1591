namespace LanUnitSetting
{
    // アプリケーション共通のオブジェクト
    static class App
    {
        /// <summary>
        /// Must be assigned before the form runs. frmConnect logs through it with no null check.
        /// </summary>
        public static WellavioLog theWellavioLog;

        // KameLog.FN などが使う名前 (theWellavioLog と同じもの)
        public static KameLog theKameLog { get { return theWellavioLog; } }
    }

    // ログ (KameLog の別名)
    public class WellavioLog : KameLog
    {
    }

    // 設定とユニットの定数
    static class Resource
    {
        public static clsIniFile theIniFile = new clsIniFile(VBX.App.Path + @"\LanUnitSetting.ini");

        // ユニットのシェルのプロンプト (コマンドの応答の終わり)
        public static string thePrompt = "LAN10> ";

        // ログ出力の有無
        public static bool theLog = true;
    }
}
