/*
 * Defines a small "Connecting..." window with a Cancel button and a public timer, which Dispose
 * releases, and an empty form that hosts the network error report.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	// ログイン中の表示 (キャンセルボタン付き)
	class frmWorking : Form
	{
		public Timer timer1;
		public Button btnCancel;

		public frmWorking()
		{
			timer1 = new Timer();
			var label = new Label();
			label.Text = "Connecting...";
			label.Location = new Point(8, 10);
			label.AutoSize = true;
			btnCancel = new Button();
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(120, 6);
			ClientSize = new Size(200, 36);
			Controls.Add(label);
			Controls.Add(btnCancel);
		}

		/// <summary>
		/// timer1 is not added to a components container, so base.Dispose would not release it; it
		/// is disposed explicitly here.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				timer1.Dispose();
			}
			base.Dispose(disposing);
		}
	}

	// NETWORK ERROR の報告ウィンドウを載せるフォーム
	class frmReport : Form
	{
	}
}
