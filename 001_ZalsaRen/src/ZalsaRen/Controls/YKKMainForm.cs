using System.Windows.Forms;

/* メインフォームの参照 (YM のデバッグ表示が座標変換に使う。メインフォームが自分を入れる) */
static class YKKMainForm
{
	public static Form Form;
}
