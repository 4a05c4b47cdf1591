using System.Windows.Forms;

namespace ZalsaRen
{
	/* メモリーチャンネル一覧のウィンドウ (中身・枠・キー処理はメインフォームが入れる) */
	class frmMemoryChList : Form
	{
	}
}
