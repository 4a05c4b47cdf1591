using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* 起動中に表示するスプラッシュ画面 */
	class frmSplash : Form
	{
		public frmSplash()
		{
			this.FormBorderStyle = FormBorderStyle.None;
			this.StartPosition = FormStartPosition.CenterScreen;
			this.ShowInTaskbar = false;
			this.Text = VersionUtil.AssemblyTitle;
			this.BackgroundImage = ResourceData.Load(@"\ver\SplashVerBase_230803.png");
			this.ClientSize = this.BackgroundImage.Size;
		}
	}
}
