/*
 * Tracks one waiting popup and tells it when activation moves to a control outside it.
 */
using System;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* アプリ全体のイベント (Global.WellavioEvent) */
	class GlobalEvent
	{
		/* アクティブの移動を待っている箱 (ポップアップ) */
		public Control ActiveChangingWaitControl { get; set; }

		/* コントロールがアクティブになった: 待っている箱の外なら、箱に知らせる */
		public void NotifyActiveChanging(object sender, EventArgs e)
		{
			var wait = ActiveChangingWaitControl as WellavioBasicBox;
			if (wait == null) return;
			// Walks from the sender up its parent chain. If the waiting box is the sender or any
			// of its ancestors, the activation is inside and is ignored.
			for (var c = sender as Control; c != null; c = c.Parent) {
				if (c == wait) return;
			}
			// The wait is cleared before the callback, so it fires once and the handler may
			// register a new wait.
			ActiveChangingWaitControl = null;
			if (wait.ActiveControlChanging != null) wait.ActiveControlChanging(sender, e);
		}
	}
}
