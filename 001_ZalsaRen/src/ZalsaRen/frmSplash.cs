using System;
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

		// Shown の処理 (メインフォームの生成と Close) はモーダルループの中で行う
		// (Mono は ShowDialog がループに入る前に閉じたフォームを破棄してしまう)
		protected override void OnShown(EventArgs e)
		{
			this.BeginInvoke((MethodInvoker)(() => base.OnShown(e)));
		}
	}
}
