/*
 * Builds the audio setup dialog in code. An AudioSetupWindow holding the sliders sits at x = 100,
 * and each of six rows adds a title label on the left and a value label on the right, with the
 * row's slider placed at the same y inside that window. The constructor steps y by 34 per row, so
 * the button row and the client height follow from the row count. Callers reach the sliders, value
 * labels and buttons through public fields, and IsAH076H hides the SUB receive row.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* オーディオ設定ダイアログ (Setup > Audio Setup) */
	class frmAudioSetup : Form
	{
		public AudioSetupWindow audioSetupWindow1;
		public Label TX_Value;
		public Label TXMONI_Value;
		public Label AMP_Value;
		public Label BEEP_Value;
		public Label[] RxCh_Value = new Label[2];
		public Button btnOK;
		public Button btnApply;
		private Label[] RxCh_Title = new Label[2];
		private bool _IsAH076H;

		public frmAudioSetup()
		{
			this.Text = "Audio Setup";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.ShowInTaskbar = false;
			this.StartPosition = FormStartPosition.CenterParent;

			audioSetupWindow1 = new AudioSetupWindow();
			audioSetupWindow1.Location = new Point(100, 8);
			// Six rows of 34 pixels, one for each AddRow call below.
			audioSetupWindow1.Size = new Size(300, 6 * 34);
			this.Controls.Add(audioSetupWindow1);

			// 行: タイトル, スライダー, 値
			int y = 0;
			// Slider positions are in audioSetupWindow1's own coordinates, while AddRow places the
			// labels in form coordinates 14 pixels below the row's y.
			TX_Value = AddRow("MIC", y); audioSetupWindow1.setup_TX(new Point(28, y)); y += 34;
			RxCh_Value[0] = AddRow("MAIN", y, out RxCh_Title[0]); audioSetupWindow1.setup_RxCh(new Point(0, y), 0); y += 34;
			RxCh_Value[1] = AddRow("SUB", y, out RxCh_Title[1]); audioSetupWindow1.setup_RxCh(new Point(0, y), 1); y += 34;
			TXMONI_Value = AddRow("TX MONI", y); audioSetupWindow1.setup_TXMONI(new Point(28, y)); y += 34;
			AMP_Value = AddRow("AMP", y); audioSetupWindow1.setup_AMP(new Point(28, y)); y += 34;
			BEEP_Value = AddRow("BEEP", y); audioSetupWindow1.setup_BEEP(new Point(0, y)); y += 34;

			btnOK = new Button() { Text = "OK", Location = new Point(252, y + 16) };
			btnApply = new Button() { Text = "Apply", Location = new Point(336, y + 16) };
			var btnCancel = new Button() { Text = "Cancel", Location = new Point(168, y + 16), DialogResult = DialogResult.Cancel };
			this.Controls.AddRange(new Control[] { btnCancel, btnOK, btnApply });
			this.CancelButton = btnCancel;
			// The buttons sit 16 pixels under the last row, and the client area ends 10 pixels
			// under them.
			this.ClientSize = new Size(460, btnOK.Bottom + 10);
		}

		private Label AddRow(string title, int y)
		{
			Label t;
			return AddRow(title, y, out t);
		}

		private Label AddRow(string title, int y, out Label t)
		{
			t = new Label() { Text = title, Location = new Point(12, y + 14), AutoSize = true };
			var v = new Label() { Text = "0", Location = new Point(404, y + 14), AutoSize = true };
			this.Controls.Add(t);
			this.Controls.Add(v);
			return v;
		}

		/* FTDX10 / FT-710 (AH076H): 受信はメインのみ */
		public bool IsAH076H
		{
			get { return _IsAH076H; }
			set
			{
				_IsAH076H = value;
				// The SUB title, value label, slider content and icon are hidden or shown
				// together; setting false shows all four again.
				RxCh_Title[1].Visible = RxCh_Value[1].Visible = !value;
				audioSetupWindow1.RxCh_Content[1].Visible = audioSetupWindow1.RxCh_Icon[1].Visible = !value;
			}
		}
	}
}
