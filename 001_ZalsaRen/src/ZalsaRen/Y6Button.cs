/*
 * Image-based buttons that draw one of six bitmaps (on or off, each pressed, hover or normal) onto
 * their client area. Variants switch between a standard and a Custom1 image set and resize to
 * match, and others take their images from an indexed list. Y6Button holds the ON flag and the
 * disabled flag that every BuildImage here reads. The _VS classes keep a second, parallel image
 * set or list and swap it in whenever VS or ImageIndex changes. The list buttons also record the
 * last left press and report whether a point lies in the upper half, for callers' up/down
 * handling.
 */
using System;
using System.Drawing;
using System.Collections.Generic;

namespace ZalsaRen
{
  class Y6_Images
  {
    public Image OffNormal;
    public Image OffHover;
    public Image OffPressed;

    public Image On_Normal;
    public Image On_Hover;
    public Image On_Pressed;

    public Y6_Images()
    {
    }

    /// <summary>
    /// Uses one image for all six states, so the button looks the same in every state.
    /// </summary>
    public Y6_Images(Image all)
    {
      On_Normal = OffNormal = On_Hover = OffHover = On_Pressed = OffPressed = all;
    }
  }

  class Y6Button : APaintCtrl
  {
    public Y6_Images ButtonImages;

    protected bool _Disabled;
    /// <summary>
    /// Backing field for ON; the BuildImage of this class and of its subclasses reads it directly.
    /// </summary>
    protected bool _ON;

    public Y6Button(string name)
      : base(name)
    {
    }


    /// <summary>
    /// コントローラを描画する関係で使用されるpublicメンバです。
    /// </summary>
    public void DoDraw()
    {
      Draw();
    }


    public bool ON
    {
      get { return _ON; }
      set
      {
        if (_ON != value)
        {
          _ON = value;
        }

        // Draw runs on every set, even when the value is unchanged.
        Draw();
      }
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
      // Flipped on each Enabled change rather than read from Enabled; BuildImage shows OffNormal
      // while it is true.
      _Disabled = !_Disabled;
      base.OnEnabledChanged(e);
      Draw();
    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      Draw();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      Draw();
    }


    public override void BuildImage(Graphics g)
    {
      if (ButtonImages == null) return;

      Image used_image = null;

      if (!_Disabled)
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
      else
      {
        // The disabled look reuses OffNormal, because this holder has no separate disabled image.
        used_image = ButtonImages.OffNormal;
      }

      g.Clear(BackColor);

      // A 1:1 copy of the image's top-left client-sized area, so images larger than the control
      // are cropped.
      g.DrawImage(used_image, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);

    }
  }

  class Y6Button_VS : Y6Button
  {
    protected VSize _VS;
    /// <summary>
    /// Image set used when VS is Custom1; it must be assigned before VS is set to Custom1, because
    /// the setter reads its OffNormal size.
    /// </summary>
    public Y6_Images ButtonImages_C1;

    /// <summary>
    /// Elements of other button types are skipped; each matching one is resized and redrawn through
    /// the VS setter and then invalidated.
    /// </summary>
    public static void ChangeButtonsVSize(Y6Button[] buttons, VSize vsize)
    {
      for (int i = 0; i < buttons.Length; i++)
      {
        var btn = buttons[i];
        if (btn is Y6Button_VS)
        {
          (btn as Y6Button_VS).VS = vsize;
          btn.Invalidate();
        }
      }
    }

    public Y6Button_VS(string name)
      : base(name)
    {

    }

    public VSize VS
    {
      get { return _VS; }
      set
      {
        _VS = value;

        // The control takes the size of the chosen set's OffNormal image, so each set decides its
        // own button size.
        if (value == VSize.Custom1)
        {
          Size = ButtonImages_C1.OffNormal.Size;
        }
        else
        {
          Size = ButtonImages.OffNormal.Size;
        }

        Draw();
      }
    }

    public override void BuildImage(Graphics g)
    {
      // Returns early only when the standard set is missing; with VS at Custom1 the drawing then
      // uses ButtonImages_C1.
      if (ButtonImages == null) return;

      var used_image_list = ButtonImages;
      if (_VS == VSize.Custom1)
      {
        used_image_list = ButtonImages_C1;
      }

      Image used_image = null;

      if (!_Disabled)
      {

        if (_ON)
        {
          if (_Pressed)
          {
            used_image = used_image_list.On_Pressed;
          }
          else if (_Hover)
          {
            used_image = used_image_list.On_Hover;
          }
          else
          {
            used_image = used_image_list.On_Normal;
          }
        }
        else
        {
          if (_Pressed)
          {
            used_image = used_image_list.OffPressed;
          }
          else if (_Hover)
          {
            used_image = used_image_list.OffHover;
          }
          else
          {
            used_image = used_image_list.OffNormal;
          }
        }
      }
      else
      {
        used_image = used_image_list.OffNormal;
      }

      g.Clear(BackColor);

      g.DrawImage(used_image, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);

    }



  }

  class Y6EnaImageListButton_VS : Y6EnaImageListButton
  {
    protected VSize _VS;

    /// <summary>
    /// Parallel to ImageList: entry i here is the Custom1 version of ImageList entry i, so this
    /// list needs at least as many entries.
    /// </summary>
    public List<Y6Ena_Images> ImageList_C1 = new List<Y6Ena_Images>();

    public Y6EnaImageListButton_VS(string name)
      : base(name)
    {

    }

    public VSize VS
    {
      get { return _VS; }
      set
      {
        _VS = value;

        if (value == VSize.Custom1)
        {
          // With no index chosen yet (-1), only the size changes and ButtonImages keeps its value.
          if(_InamgeIndex >=0)
          {
            ButtonImages = ImageList_C1[_InamgeIndex];
          }

          // Entry 0 sets the size, so the chosen list must not be empty.
          Size = ImageList_C1[0].OffNormal.Size;
        }
        else
        {
          if(_InamgeIndex >=0)
          {
            ButtonImages = ImageList[_InamgeIndex];
          }

          Size = ImageList[0].OffNormal.Size;
        }

        Draw();
      }
    }

    public override int ImageIndex
    {
      get { return _InamgeIndex; }
      set
      {
        // The range check uses ImageList.Count for both sets; out-of-range values are ignored and
        // the previous index stays.
        if (value >= 0 && value < ImageList.Count)
        {
          _InamgeIndex = value;

          if (_VS == VSize.Custom1)
          {
            ButtonImages = ImageList_C1[value];
          }
          else
          {
            ButtonImages = ImageList[value];
          }
        }
      }
    }
  }

  class Y6EnaImageListButton : Y6EnaButton
  {
    /// <summary>
    /// Stays -1 until a valid ImageIndex is set.
    /// </summary>
    protected int _InamgeIndex = -1;

    public List<Y6Ena_Images> ImageList = new List<Y6Ena_Images>();
    public Y6EnaImageListButton(string name)
      : base(name)
    {

    }

    /// <summary>
    /// Sizes the control to the first list entry, whereas ReSize below uses the current images.
    /// </summary>
    public void ResetSize()
    {
      Size = ImageList[0].OffNormal.Size;
    }


    public void ReSize()
    {
      Size = ButtonImages.OffNormal.Size;
    }

    public Point last_point
    {
      get;
      set;
    }
    public virtual int ImageIndex
    {
      get { return _InamgeIndex; }
      set
      {
        if (value >= 0 && value < ImageList.Count)
        {
          _InamgeIndex = value;

          // Assigns the Y6EnaButton ButtonImages field, which is the one its BuildImage reads.
          ButtonImages = ImageList[value];
        }
      }
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

      // Only left presses are recorded; callers can pass this point to IsEventUpperHalf.
      last_point = e.Location;
    }


    /// <summary>
    /// マウスイベントが上半分かを特定します。
    /// </summary>
    /// <param name="point">マウスの位置</param>
    /// <returns>上半分ならtrue、下半分ならfalse</returns>
    public bool IsEventUpperHalf(Point point)
    {
      bool rezult;

      // The upper half includes the mid-line: with a height of 40, Y from 0 to 20 is upper and 21
      // or more is lower.
      rezult = (ClientRectangle.Location.Y + (ClientRectangle.Height / 2)) >= point.Y;

      return rezult;
    }
  }

  class Y6ImageListButton_VS : Y6ImageListButton
  {
    protected VSize _VS;

    /// <summary>
    /// Custom1 images for each ImageList entry, matched by index.
    /// </summary>
    public List<Y6_Images> ImageList_C1 = new List<Y6_Images>();

    public Y6ImageListButton_VS(string name)
      : base(name)
    {

    }

    public VSize VS
    {
      get { return _VS; }
      set
      {
        _VS = value;

        if (value == VSize.Custom1)
        {
          if(_InamgeIndex >=0)
          {
            ButtonImages = ImageList_C1[_InamgeIndex];
          }

          Size = ImageList_C1[0].OffNormal.Size;
        }
        else
        {
          if(_InamgeIndex >=0)
          {
            ButtonImages = ImageList[_InamgeIndex];
          }

          Size = ImageList[0].OffNormal.Size;
        }

        Draw();
      }
    }

    public override int ImageIndex
    {
      get { return _InamgeIndex; }
      set
      {
        if (value >= 0 && value < ImageList.Count)
        {
          _InamgeIndex = value;

          if (_VS == VSize.Custom1)
          {
            ButtonImages = ImageList_C1[value];
          }
          else
          {
            ButtonImages = ImageList[value];
          }
        }
      }
    }
  }

  class Y6ImageListButton : Y6Button
  {
    protected int _InamgeIndex = -1;

    public List<Y6_Images> ImageList = new List<Y6_Images>();
    public Y6ImageListButton(string name)
      : base(name)
    {

    }

    public void ResetSize()
    {
      Size = ImageList[0].OffNormal.Size;
    }


    public void ReSize()
    {
      Size = ButtonImages.OffNormal.Size;
    }

    public Point last_point
    {
      get;
      set;
    }
    public virtual int ImageIndex
    {
      get { return _InamgeIndex; }
      set
      {
        if (value >= 0 && value < ImageList.Count)
        {
          _InamgeIndex = value;

          // Assigns Y6Button.ButtonImages, the field read by Y6Button.BuildImage.
          ButtonImages = ImageList[value];
        }
      }
    }

    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseDown(e);

      if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

      last_point = e.Location;
    }


    /// <summary>
    /// マウスイベントが上半分かを特定します。
    /// </summary>
    /// <param name="point">マウスの位置</param>
    /// <returns>上半分ならtrue、下半分ならfalse</returns>
    public bool IsEventUpperHalf(Point point)
    {
      bool rezult;

      rezult = (ClientRectangle.Location.Y + (ClientRectangle.Height / 2)) >= point.Y;

      return rezult;
    }
  }

}
