/*
 * Builds a panel with a title bar along the top and a read-only, multi-line, non-wrapping text
 * area with both scroll bars filling the rest. The caller sets the text through the public
 * TitleLabel and MessageTextBox.
 */
using System.Windows.Forms;
using System.Drawing;

// レポートウインドウ
namespace ZalsaRen {
    class ReportWindow : KameBasicBox {

		public Label TitleLabel;
		public TextBox MessageTextBox;

		public ReportWindow(string name) : base(name)
		{
			TitleLabel = new Label();
			TitleLabel.Name = "TitleLabel";
			TitleLabel.Font = new Font("Arial", 26, FontStyle.Regular, GraphicsUnit.Pixel);
			TitleLabel.BackColor = Color.FromArgb(50, 50, 50);
			TitleLabel.ForeColor = Color.FromArgb(230, 230, 230);
			TitleLabel.BorderStyle = BorderStyle.None;
			TitleLabel.Height = 40; 
			TitleLabel.TextAlign = ContentAlignment.MiddleLeft;
			TitleLabel.Dock = DockStyle.Top;

			MessageTextBox = new TextBox();
			MessageTextBox.Name = "MessageTextBox";
			MessageTextBox.Font = new Font("Arial", 16, FontStyle.Bold, GraphicsUnit.Pixel);
			MessageTextBox.BackColor = Color.FromArgb(70, 70, 70);
			MessageTextBox.ForeColor = Color.FromArgb(230, 230, 230);
			MessageTextBox.BorderStyle = BorderStyle.FixedSingle;
			MessageTextBox.ScrollBars = ScrollBars.Both;
			MessageTextBox.Multiline = true;
			MessageTextBox.WordWrap = false;
			MessageTextBox.Dock = DockStyle.Fill;
			MessageTextBox.ReadOnly = true;

			// The fill-docked text box is added before the top-docked label because the last-added
			// control docks first; the label takes its 40-pixel strip and the box fills what
			// remains.
			this.Controls.Add(MessageTextBox);
			this.Controls.Add(TitleLabel);

		}

    }
}
