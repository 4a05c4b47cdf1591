/*
 * Draws an owner-painted button from a Y6_Images set on top of APaintCtrl. Mouse enter and leave,
 * ON and enabled changes update the state flags and call Draw. BuildImage then picks one of six
 * images from the on state, the inherited _Pressed flag and hover, and stretches it over the
 * client area. A disabled button shows OffNormal, and a button built with fix_normal shows
 * On_Normal at its natural size.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace ZalsaRen
{
    /// <summary>
    /// ボタンコントロール
    /// </summary>
    class Y6Button:APaintCtrl
    {
        public Y6_Images ButtonImages;

        /// <summary>
        /// 使用不可
        /// </summary>
        protected bool _Disabled = false;

        /// <summary>
        /// ホバー
        /// </summary>
        protected bool _Hover = false;

        /// <summary>
        /// 表示
        /// </summary>
        protected bool _ON = false;

        /// <summary>
        /// 常にnormalで描画する（ブラインド確認用）
        /// </summary>
        private bool _FixNormal = false;

        public Y6Button( string name)
            : base(name)
        {
        }

        /// <summary>
        /// 再描画
        /// </summary>
        public void DoDraw()
        {
            this.Draw();
        }

        /// <summary>
        /// 点灯状態
        /// </summary>
        public bool ON
        {
            get
            {
                return _ON;
            }
            set
            {
                // Draw is called even when the value is unchanged, so setting ON also forces a
                // repaint.
                if (_ON != value)
                {
                    this._ON = value;
                }
                this.Draw();
            }
        }

        /// <summary>
        /// ホバー状態
        /// </summary>
        public bool Hover
        {
            get
            {
                return this._Hover;
            }
            private set
            {
            }
        }

        /// <summary>
        /// 使用可否状態
        /// </summary>
        /// <param name="e"></param>
        protected override void OnEnabledChanged(EventArgs e)
        {
            // _Disabled is flipped on each change instead of being copied from Enabled, so it
            // matches !Enabled only as long as it starts false while Enabled is true.
            _Disabled = !_Disabled;
            base.OnEnabledChanged(e);
            this.Draw();
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="fix_normal">常にnormalで描画する（ブラインド確認用）</param>
        public Y6Button( string name, bool fix_normal = false)
            : base(name)
        {
            // In design mode fix_normal is not stored; a call with only a name binds to the
            // one-parameter constructor above, since C# prefers the overload that needs no default
            // argument, so _FixNormal stays false there.
            if( this.DesignMode) return;

            _FixNormal = fix_normal;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            this._Hover = true;
            this.Draw();

        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this._Hover = false;
            this.Draw();
        }

        public override void BuildImage(Graphics g)
        {
            if (ButtonImages == null) return;

            // The fixed image is drawn unscaled at the top-left corner, unlike the other paths,
            // which stretch to ClientRectangle.
            if (_FixNormal)
            {
                g.Clear(this.BackColor);
                g.DrawImage(ButtonImages.On_Normal, System.Drawing.Point.Empty);
                return;
            }
            System.Drawing.Image bmp = null;
            
            if (this._Disabled == false)
            {
                // Pressed is checked before hover, so holding the button down while the pointer is
                // over it shows the pressed image.
                if (_ON)
                {
                    if (_Pressed)
                    {
                        bmp = ButtonImages.On_Pressed;
                    }
                    else if (_Hover)
                    {
                        bmp = ButtonImages.On_Hover;
                    }
                    else
                    {
                        bmp = ButtonImages.On_Normal;
                    }


                }
                else
                {
                    if (_Pressed)
                    {
                        bmp = ButtonImages.OffPressed;
                    }
                    else if (_Hover)
                    {
                        bmp = ButtonImages.OffHover;
                    }
                    else
                    {
                        bmp = ButtonImages.OffNormal;
                    }

                }
            }
            else
            {
                // A disabled button shows OffNormal whatever its on state.
                bmp = ButtonImages.OffNormal;
            }

            g.Clear(this.BackColor);
            g.DrawImage(bmp, ClientRectangle);
        }
    }
}
