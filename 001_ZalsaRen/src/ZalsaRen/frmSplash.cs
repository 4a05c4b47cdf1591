/*
 * Borderless splash form sized to its background image and titled with the assembly title. OnShown
 * delays the base Shown event by one 300 ms timer tick, and the timer disposes itself when it
 * fires, so Shown handlers run once after the form is on screen.
 */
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

		// Shown の処理 (メインフォームの生成と Close) はモーダルループの中で、画面が描かれてから行う
		// (Mono は ShowDialog がループに入る前に閉じたフォームを破棄してしまう)
		protected override void OnShown(EventArgs e)
		{
			var timer = new Timer() { Interval = 300 };
			timer.Tick += (so, ea) => {
				timer.Dispose();
				base.OnShown(e);
			};
			timer.Start();
		}
	}
}
