/*
 * A button whose enabled look comes from its own MyEnabled flag and an EnableOption override
 * rather than from the control's Enabled state, with separate normal and hover images for the
 * disabled look.
 */
using System.Drawing;

namespace ZalsaRen
{
  class Y6Ena_Images : Y6_Images
  {
    public Image Dis_Image_Normal;
    public Image Dis_Image_Hover;
    public Y6Ena_Images()
      : base()
    {
    }
  }

  class Y6EnaButton : Y6Button
  {
    /// <summary>
    /// Hides Y6Button.ButtonImages; subclasses such as the image-list button fill this field.
    /// </summary>
    public new Y6Ena_Images ButtonImages;

    private EnableOption _MyEnableOption;

    /// <summary>
    /// コントローラが有効化されているかをあらわす内部的な値
    /// </summary>
    private bool _MyEnabled = true;


    /// <summary>
    /// When false, a disabled button shows the normal disabled image even under the pointer.
    /// </summary>
    private bool _HoverFlg = true;

    public Y6EnaButton(string name)
      : base(name)
    {

    }

    public bool MyEnabled
    {
      // Only ForceEnable and ForceDisable override the stored flag; SwitchByBase and any other
      // option return _MyEnabled.
      get 
      {
        // 本体の有効設定を優先
        if (_MyEnableOption == EnableOption.SwitchByBase) return _MyEnabled;

        // 強制有効化設定なら有効
        if (_MyEnableOption == EnableOption.ForceEnable) return true;

        // 強制無効化設定なら無効
        if (_MyEnableOption == EnableOption.ForceDisable) return false;

        return _MyEnabled;
      }
      // Storing the flag does not redraw, whereas the MyEnabledOption setter invalidates.
      set { _MyEnabled = value; }
    }

    public bool HoverFlg
    {
      get { return _HoverFlg; }
      set { _HoverFlg = value; }
    }

    public EnableOption MyEnabledOption
    {
      get
      {
        return _MyEnableOption;
      }
      set
      {
        _MyEnableOption = value;
        Invalidate();
      }
    }

    public override void BuildImage(Graphics g)
    {
      if (ButtonImages == null) return;

      Image used_image = null;

      if (MyEnabled)
      {

        if (_ON)
        {
          if (_Pressed)
          {
            used_image = ButtonImages.On_Pressed;
          }
          else if (_Hover)
          {
            used_image = ButtonImages.On_Hover;
          }
          else
          {
            used_image = ButtonImages.On_Normal;
          }
        }

        else
        {
          if (_Pressed)
          {
            used_image = ButtonImages.OffPressed;
          }
          else if (_Hover)
          {
            used_image = ButtonImages.OffHover;
          }
          else
          {
            used_image = ButtonImages.OffNormal;
          }
        }

      }
      else if(_Hover && _HoverFlg)
      {
        // Reached only when the button is disabled; _HoverFlg lets a disabled button ignore hover.
        used_image = ButtonImages.Dis_Image_Hover;
      }
      else
      {
        used_image = ButtonImages.Dis_Image_Normal;
      }

      g.Clear(BackColor);

      g.DrawImage(used_image, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);

    }
  }

}
