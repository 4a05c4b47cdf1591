/*
 * Lets code reach the header and scope of either channel window through one interface. The
 * main-side and sub-side window classes differ only in type. Each passes the channel number and
 * name to ChWindow and exposes the inherited header and scope fields through explicit interface
 * members.
 */
namespace ZalsaRen
{
    /// <summary>
    /// チャンネル画面のうちヘッダとスコープを共通に扱う (FT-710 のレイアウト)
    /// </summary>
    interface IShowChWindow
    {
        WellavioFrame ChHeader1_G3_1 { get; }
        ScopeWindow ChScope_G4_1 { get; }
    }

    /// <summary>
    /// 操作画面を持つ MAIN 側のチャンネル画面 (ChWindow_G2_3[0])
    /// </summary>
    class ChOpeWindow : ChWindow, IShowChWindow
    {
        public ChOpeWindow(int ch, string name)
            : base(ch, name)
        {
        }

        /// <summary>
        /// These are explicit implementations, so the members are reached only through an
        /// IShowChWindow reference.
        /// </summary>
        WellavioFrame IShowChWindow.ChHeader1_G3_1 { get { return ChHeader1_G3_1; } }
        ScopeWindow IShowChWindow.ChScope_G4_1 { get { return ChScope_G4_1; } }
    }

    /// <summary>
    /// SUB 側のチャンネル画面 (ChWindow_G2_3[1])
    /// </summary>
    class ChSubWindow : ChWindow, IShowChWindow
    {
        public ChSubWindow(int ch, string name)
            : base(ch, name)
        {
        }

        WellavioFrame IShowChWindow.ChHeader1_G3_1 { get { return ChHeader1_G3_1; } }
        ScopeWindow IShowChWindow.ChScope_G4_1 { get { return ChScope_G4_1; } }
    }
}
