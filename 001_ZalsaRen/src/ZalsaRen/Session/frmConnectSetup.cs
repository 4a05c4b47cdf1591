/*
 * A modal dialog that edits Global.theConnectionSetup. The constructor stacks a labelled row for
 * each setting using AddRow, then loads the current values into the controls. When the dialog is
 * shown, every control except Cancel and the labels is disabled while RemoteRunning is true. OK
 * writes all fields back, and it raises CommitEvent only when the transceiver selection changed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	// Setup > Connection Setup: LAN ユニットへの接続設定 (Global.theConnectionSetup)
	class frmConnectSetup : Form
	{
		/// <summary>
		/// Invoked only when OK is pressed with a different transceiver than the one already
		/// stored.
		/// </summary>
		public Action CommitEvent;
		/// <summary>
		/// Read in the Shown handler, so it must be set before the dialog is displayed.
		/// </summary>
		public bool RemoteRunning;

		internal ComboBox cmbTransceiver = new ComboBox();
		internal TextBox txtRemoteAddress = new TextBox();
		internal TextBox txtUser = new TextBox();
		internal TextBox txtPassword = new TextBox();
		internal NumericUpDown numControlPort = new NumericUpDown();
		internal NumericUpDown numCATPort = new NumericUpDown();
		internal NumericUpDown numAudioPort = new NumericUpDown();
		internal NumericUpDown numScopePort = new NumericUpDown();
		internal ComboBox cmbAudioQuality = new ComboBox();
		internal Button btnOK = new Button();
		internal Button btnCancel = new Button();

		/// <summary>
		/// The top of the next row. AddRow adds 28 per row, so after nine rows _y is 10 + 9 × 28 =
		/// 262, the buttons sit at y 268, and the client height is 302.
		/// </summary>
		private int _y = 10;

		public frmConnectSetup(Form owner)
		{
			Owner = owner;
			Text = "Connection Setup";
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;

			cmbTransceiver.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbTransceiver.Items.AddRange(new object[] { "FTDX10", "FT-710" });
			cmbAudioQuality.DropDownStyle = ComboBoxStyle.DropDownList;
			cmbAudioQuality.Items.AddRange(new object[] { "High (16kHz)", "Low (8kHz)", "High (16kHz, u-law)", "Low (8kHz, u-law)" });
			txtPassword.PasswordChar = '*';
			foreach (var n in new[] { numControlPort, numCATPort, numAudioPort, numScopePort })
			{
				n.Minimum = 0;
				n.Maximum = 65535;
			}

			AddRow("Transceiver", cmbTransceiver);
			AddRow("Remote Address", txtRemoteAddress);
			AddRow("User", txtUser);
			AddRow("Password", txtPassword);
			AddRow("Control Port", numControlPort);
			AddRow("CAT Port", numCATPort);
			AddRow("Audio Port", numAudioPort);
			AddRow("Scope Port", numScopePort);
			AddRow("Audio Quality", cmbAudioQuality);

			btnOK.Text = "OK";
			btnOK.Location = new Point(130, _y + 6);
			btnOK.Click += btnOK_Click;
			btnCancel.Text = "Cancel";
			btnCancel.Location = new Point(215, _y + 6);
			btnCancel.DialogResult = DialogResult.Cancel;
			Controls.Add(btnOK);
			Controls.Add(btnCancel);
			AcceptButton = btnOK;
			CancelButton = btnCancel;
			ClientSize = new Size(300, _y + 40);

			var cs = Global.theConnectionSetup;
			// Any stored value other than "FT-710", including null or empty, selects FTDX10 at
			// index 0.
			cmbTransceiver.SelectedIndex = (cs.Transceiver == "FT-710") ? 1 : 0;
			txtRemoteAddress.Text = cs.RemoteAddress;
			txtUser.Text = cs.User;
			txtPassword.Text = cs.Password;
			numControlPort.Value = cs.ControlPort;
			numCATPort.Value = cs.CATPort;
			numAudioPort.Value = cs.AudioPort;
			numScopePort.Value = cs.ScopePort;
			// Clamped to the four quality items, so a stored 5 selects index 3 and -1 selects
			// index 0.
			cmbAudioQuality.SelectedIndex = Math.Max(0, Math.Min(3, cs.AudioQuality));

			Shown += (so, ea) =>
			{
				// 接続中は変更できない
				foreach (Control c in Controls)
				{
					// Cancel and the labels stay enabled, so the dialog can always be dismissed
					// even while a connection is running.
					if (c != btnCancel && !(c is Label))
					{
						c.Enabled = !RemoteRunning;
					}
				}
			};
		}

		private void AddRow(string caption, Control c)
		{
			var l = new Label();
			l.Text = caption;
			l.Location = new Point(10, _y + 3);
			l.Size = new Size(110, 20);
			c.Location = new Point(125, _y);
			c.Width = 165;
			Controls.Add(l);
			Controls.Add(c);
			_y += 28;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			var cs = Global.theConnectionSetup;
			// SelectedItem is never null here, because the constructor always sets a SelectedIndex
			// on a DropDownList.
			var radio = (string)cmbTransceiver.SelectedItem;
			bool radio_changed = (cs.Transceiver != radio);

			cs.Transceiver = radio;
			// Only the address is trimmed; the user name and password are stored exactly as typed.
			cs.RemoteAddress = txtRemoteAddress.Text.Trim();
			cs.User = txtUser.Text;
			cs.Password = txtPassword.Text;
			cs.ControlPort = (int)numControlPort.Value;
			cs.CATPort = (int)numCATPort.Value;
			cs.AudioPort = (int)numAudioPort.Value;
			cs.ScopePort = (int)numScopePort.Value;
			cs.AudioQuality = cmbAudioQuality.SelectedIndex;

			if (radio_changed && CommitEvent != null)
			{
				CommitEvent();
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
