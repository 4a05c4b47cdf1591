using System;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* メモリーチャンネル一覧のウィンドウ (中身・枠・キー処理はメインフォームが入れる) */
	class frmMemoryChList : Form
	{
		// Mono は題名も ControlBox もないツールウィンドウにも題名バーを描くが、ClientSize からの大きさには数えない
		// (一覧が 20 ドット低くなる): 描くとおりに数えさせる
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams cp = base.CreateParams;
				if (Type.GetType("Mono.Runtime") != null && (cp.ExStyle & 0x80) != 0) {	// WS_EX_TOOLWINDOW
					cp.Style |= 0x00C00000;	// WS_CAPTION
				}
				return cp;
			}
		}

		// 上下キーはフォームの KeyDown (一覧の行送り) へ渡す (メインフォームと同じ)
		protected override bool ProcessDialogKey(Keys keyData)
		{
			Keys key = (Keys)(keyData & Keys.KeyCode);
			if (key == Keys.Up || key == Keys.Down) {
				return false;
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
