/*
 * A dialog that edits the support key file. It loads the file when constructed and shows the log
 * flag and the OPT list. Save writes both back, re-encrypting the file, and then shows the file's
 * path.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* サポート用フォーム (マジックキーファイルが有効な時だけ開く)
	   リモートサポートキーファイルを作成する */
	class SupportForm : Form
	{
		private CheckBox LogEnable_Check;
		private TextBox OptParams_Text;
		private Button Save_Button;
		private SupportKeyFile theSupportKeyFile = new SupportKeyFile();

		public SupportForm()
		{
			this.Text = VersionUtil.AssemblyTitle + " Support";
			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.ClientSize = new Size(360, 110);

			// The result of DoLoad is ignored, so if the file is invalid the controls show the
			// defaults: unchecked and an empty list.
			theSupportKeyFile.DoLoad();

			LogEnable_Check = new CheckBox() { Text = "Log Enable", Location = new Point(12, 12), AutoSize = true, Checked = theSupportKeyFile.LogEnable };
			var label = new Label() { Text = "OPT", Location = new Point(12, 44), AutoSize = true };
			OptParams_Text = new TextBox() { Location = new Point(60, 40), Width = 288, Text = string.Join(",", theSupportKeyFile.OptParams) };
			Save_Button = new Button() { Text = "Save", Location = new Point(273, 74) };
			Save_Button.Click += (so, ea) =>
			{
				theSupportKeyFile.LogEnable = LogEnable_Check.Checked;
				// Splits on both commas and spaces and drops empty entries, so "a, b,,c" becomes
				// a, b and c.
				theSupportKeyFile.OptParams = OptParams_Text.Text.Split(new char[] { ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
				theSupportKeyFile.DoSave();
				MessageBox.Show(theSupportKeyFile.FullName, this.Text);
			};
			this.Controls.AddRange(new Control[] { LogEnable_Check, label, OptParams_Text, Save_Button });
		}
	}
}
