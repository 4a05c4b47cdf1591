using System;
using System.Drawing;
using System.Windows.Forms;

namespace ZalsaRen
{
	/* 部品共通: フォーカス許可とブレンド (スモーク) 描画 */
	interface ICustomControl
	{
		bool AllowFocus { get; set; }
		bool Blend { get; set; }
		void OnPaintBlend(PaintEventArgs e);
	}

	/* 背景色と背景画像 (原寸、左上) を描くパネル。部品ライブラリの基底 */
	class WellavioPanel : Panel, ICustomControl
	{
		protected SolidBrush _Brush;
		protected bool _Hover;

		SolidBrush _BlendBrush = new SolidBrush(Color.Transparent);
		bool _PrimVisible = true;
		bool _SecondVisible = true;

		/* 描画回数 (MyCounter) */
		public static long PaintCount;

		public WellavioPanel(string name)
		{
			Name = name;
			SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
				| ControlStyles.ResizeRedraw | ControlStyles.SupportsTransparentBackColor | ControlStyles.Selectable, true);
			_Brush = new SolidBrush(BackColor);
			AllowFocus = true;
		}

		#region property
		public bool AllowFocus { get; set; }

		public bool Blend { get; set; }

		public bool Hover { get { return _Hover; } }

		/* 表示条件 1 (機種など) : Visible = PrimVisible && SecondVisible */
		public bool PrimVisible {
			get { return _PrimVisible; }
			set { _PrimVisible = value; Visible = _PrimVisible && _SecondVisible; }
		}

		/* 表示条件 2 (状態など) */
		public bool SecondVisible {
			get { return _SecondVisible; }
			set { _SecondVisible = value; Visible = _PrimVisible && _SecondVisible; }
		}

		/* 背景画像の差し替え: 前の画像は破棄してすぐ描く */
		public Image NewBackgroundImage {
			set {
				Image old = BackgroundImage;
				BackgroundImage = value;
				if (old != null && old != value) old.Dispose();
				Invalidate();
				Update();
			}
		}
		#endregion property

		#region static
		/* ドッキングで決まった横位置のままドッキングを外し、縦位置を top にする */
		public static void DockFree(Control ctrl, int top)
		{
			int left = ctrl.Left;
			ctrl.Dock = DockStyle.None;
			ctrl.Location = new Point(left, top);
		}

		/* 子孫すべてにマウスの出入りイベントをつける */
		public static void SetMouseEnterLeaveChildlen(Control ctrl, EventHandler enter, EventHandler leave)
		{
			ctrl.MouseEnter += enter;
			ctrl.MouseLeave += leave;
			foreach (Control c in ctrl.Controls) SetMouseEnterLeaveChildlen(c, enter, leave);
		}

		/* 子孫すべてのカーソルを変える */
		public static void SetCursorChildlen(Control ctrl, Cursor cursor)
		{
			ctrl.Cursor = cursor;
			foreach (Control c in ctrl.Controls) SetCursorChildlen(c, cursor);
		}
		#endregion static

		/* 自分と子孫のブレンド (スモーク) を設定する */
		public void SetBlendChildlen(bool blend, Color color)
		{
			SetBlend(this, blend, color);
		}

		static void SetBlend(Control ctrl, bool blend, Color color)
		{
			var cc = ctrl as ICustomControl;
			if (cc != null) cc.Blend = blend;
			var wp = ctrl as WellavioPanel;
			if (wp != null) wp._BlendBrush.Color = color;
			ctrl.Invalidate();
			foreach (Control c in ctrl.Controls) SetBlend(c, blend, color);
		}

		public virtual void OnPaintBlend(PaintEventArgs e)
		{
			if (Blend) e.Graphics.FillRectangle(_BlendBrush, ClientRectangle);
		}

		protected void MyCounter()
		{
			PaintCount++;
		}

		/* Panel 標準の背景描画 (BackgroundImageLayout に従う) */
		protected void PaintDefaultBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
		}

		protected override void OnBackColorChanged(EventArgs e)
		{
			_Brush = new SolidBrush(BackColor);
			base.OnBackColorChanged(e);
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			MyCounter();
			if (BackColor.A != 0) e.Graphics.FillRectangle(_Brush, ClientRectangle);
			Image img = BackgroundImage;
			if (img != null) e.Graphics.DrawImage(img, new Rectangle(Point.Empty, img.Size));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			OnPaintBlend(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			_Hover = true;
			base.OnMouseEnter(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			_Hover = false;
			base.OnMouseLeave(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			if (AllowFocus && !Focused) Focus();
			base.OnMouseDown(e);
		}

		protected override void OnGotFocus(EventArgs e)
		{
			base.OnGotFocus(e);
			Global.WellavioEvent.NotifyActiveChanging(this, e);
		}
	}

	/* ポップアップなどの箱: フォーカスが外へ移ると閉じる仕組みを持つ */
	class WellavioBasicBox : WellavioPanel
	{
		/* 他のコントロールがアクティブになる時に呼ばれる (GlobalEvent から) */
		public EventHandler ActiveControlChanging;

		public WellavioBasicBox(string name)
			: base(name)
		{
		}

		/* 閉じる: 親から外す */
		public void MyClose()
		{
			if (Global.WellavioEvent.ActiveChangingWaitControl == this) {
				Global.WellavioEvent.ActiveChangingWaitControl = null;
			}
			Parent = null;
		}

		/* アクティブが箱の外へ移ったら閉じるハンドラ */
		public EventHandler cre_ActiveChangingAutoCloseHandler()
		{
			return (so, ea) => MyClose();
		}

		/* 子孫がフォーカスを取らないようにする (箱がフォーカスを持ち続ける) */
		public void StripFocusChildren()
		{
			foreach (Control c in Controls) StripFocus(c);
		}

		static void StripFocus(Control ctrl)
		{
			var cc = ctrl as ICustomControl;
			if (cc != null) cc.AllowFocus = false;
			ctrl.TabStop = false;
			foreach (Control c in ctrl.Controls) StripFocus(c);
		}
	}

	/* 背景色だけのパネル (画像・ブレンドを描かない) */
	class WellavioPanelNoDraw : WellavioPanel
	{
		public WellavioPanelNoDraw(string name)
			: base(name)
		{
		}

		/* ポップアップを載せる最上位のパネル */
		public WellavioPanel GetTopLevelLayer()
		{
			WellavioPanel top = this;
			for (Control c = Parent; c is WellavioPanel; c = c.Parent) top = (WellavioPanel)c;
			return top;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			if (BackColor.A != 0) e.Graphics.FillRectangle(_Brush, ClientRectangle);
		}

		protected override void OnPaint(PaintEventArgs e)
		{
		}
	}

	/* 背景画像を BackgroundImageLayout に従って敷き詰める箱 */
	class WellavioFillImageBox : WellavioBasicBox
	{
		public WellavioFillImageBox(string name)
			: base(name)
		{
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			MyCounter();
			PaintDefaultBackground(e);
		}
	}

	/* 背景画像の上に 1 枚 (ImageL1) を重ねて描く箱 */
	class WellavioMutiImageL1 : WellavioBasicBox
	{
		Image _ImageL1;

		public WellavioMutiImageL1(string name)
			: base(name)
		{
		}

		public Image ImageL1 {
			get { return _ImageL1; }
			set { _ImageL1 = value; Invalidate(); }
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			if (_ImageL1 != null) e.Graphics.DrawImage(_ImageL1, new Rectangle(Point.Empty, _ImageL1.Size));
		}
	}

	/* 画像リストから 1 枚 (または既定画像) を描く箱 */
	class WellavioImageListBox : WellavioBasicBox
	{
		int _ImageIndex = -1;

		public System.Collections.Generic.List<Image> ImageList = new System.Collections.Generic.List<Image>();
		public Image DefaultImage;
		public bool IsDefault;

		public WellavioImageListBox(string name)
			: base(name)
		{
		}

		public int ImageIndex {
			get { return _ImageIndex; }
			set {
				if (0 <= value && value < ImageList.Count) {
					_ImageIndex = value;
					Invalidate();
				}
			}
		}

		public void ResetSize()
		{
			Size = ImageList[0].Size;
		}

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			base.OnPaintBackground(e);
			Image img = IsDefault ? DefaultImage : (_ImageIndex >= 0 ? ImageList[_ImageIndex] : null);
			if (img != null) e.Graphics.DrawImage(img, new Rectangle(Point.Empty, img.Size));
		}
	}
}
