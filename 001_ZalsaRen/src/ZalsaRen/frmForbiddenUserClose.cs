/*
 * Form that cancels user-initiated closing; ForceClose sets a flag for a single Close call and
 * clears it afterwards, so the block stays in force.
 */
using System.Windows.Forms;

namespace ZalsaRen
{
	/* ユーザーが閉じられないダイアログ (処理の終わりに ForceClose で閉じる) */
	class frmForbiddenUserClose : Form
	{
		private bool _force;

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			if (!_force && e.CloseReason == CloseReason.UserClosing)
			{
				e.Cancel = true;
			}
			base.OnFormClosing(e);
		}

		public void ForceClose()
		{
			_force = true;
			this.Close();
			_force = false;
		}
	}
}
