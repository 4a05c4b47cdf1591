using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* コントロールを載せるポップアップ: Show(基準, 位置) で開き、フォーカスが外へ移ると閉じる */
	class PopupBox : ToolStripDropDown
	{
		ToolStripControlHost _Host;

		public PopupBox(Control content)
		{
			AutoSize = false;
			AutoClose = true;
			DropShadowEnabled = false;
			Margin = Padding.Empty;
			Padding = Padding.Empty;
			_Host = new ToolStripControlHost(content) {
				AutoSize = false,
				Margin = Padding.Empty,
				Padding = Padding.Empty,
			};
			Items.Add(_Host);
			// Mono の ToolStripControlHost はファイナライザ (Dispose(false)) でも載せたコントロールを Dispose し、
			// 終了時にファイナライザのスレッドで二度目の裏画面解放が例外になる (LogAndExit がそのスレッドを終え、
			// ランタイムの終了処理が 40 秒待つ)。Windows と同じく、ファイナライザでは何もしない
			GC.SuppressFinalize(_Host);
			Size = content.Size;
			content.SizeChanged += (so, ea) => { Size = _Host.Size = content.Size; };
		}

		// Mono は開いている間のキーを載せたコントロールより先にここへ渡す (Esc・矢印で閉じる):
		// Windows と同じく、フォーカスのあるコントロールに先に渡す
		public override bool PreProcessMessage(ref Message msg)
		{
			if (_Host.Control.ContainsFocus) return false;
			return base.PreProcessMessage(ref msg);
		}
	}

	/* メモリータグ入力用テキストボックス: 無線機のメモリーに ASCII で書くので、ASCII の表示文字だけを受け付ける */
	class TextBoxForTag : TextBox
	{
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			char c = e.KeyChar;
			if (!char.IsControl(c) && (c < 0x20 || c > 0x7e)) {
				e.Handled = true;
				return;
			}
			base.OnKeyPress(e);
		}
	}
}
