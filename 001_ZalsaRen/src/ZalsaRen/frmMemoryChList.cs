using System.Windows.Forms;

namespace ZalsaRen
{
	/* メモリーチャンネルリストのウィンドウ (中身は setup_Memch が入れる) */
	class frmMemoryChList : Form
	{
	}
}
