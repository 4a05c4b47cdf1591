/*
 * Two image-driven buttons that extend the base button with an active state, and in the second
 * class a blink phase, picking one bitmap per paint from flag combinations. DIS outranks
 * everything; then ACT chooses between the active image set and the inherited base images; then
 * ON; then pressed over hover over normal. Each button hides the inherited ButtonImages field with
 * a richer image-holder type, so images must be assigned through a reference of the button's own
 * type for its BuildImage to see them.
 */
using System.Drawing;

namespace ZalsaRen
{
  class Y6Act_Images : Y6_Images
  {
    /// <summary>
    /// Images used while ACT is set, split by ON state and by pressed, hover or normal; the six
    /// inherited images serve when ACT is false.
    /// </summary>
    public Image Act_OffNormal;
    public Image Act_OffHover;
    public Image Act_OffPressed;

    public Image Act_On_Normal;
    public Image Act_On_Hover;
    public Image Act_On_Pressed;

    /// <summary>
    /// Shown whenever DIS is true, whatever the other flags are.
    /// </summary>
    public Image Dis_Image;

    public Y6Act_Images()
      : base()
    {
    }
  }

  class Y6ActButton : Y6Button
  {
    /// <summary>
    /// Hides Y6Button.ButtonImages: this BuildImage reads only this field, and an assignment made
    /// through a Y6Button reference lands in the other field.
    /// </summary>
    public new Y6Act_Images ButtonImages;

    public Y6ActButton(string name)
      : base(name)
    {

    }

    #region インジケータ用のプロパティ

    /// <summary>
    /// Alias of ON that reads the backing field and writes through the ON setter, so setting it
    /// also calls Draw.
    /// </summary>
    public bool IND
    {
      get { return _ON; }
      set { ON = value; }
    }

    #endregion

    /// <summary>
    /// Like DIS, a plain auto-property: changing it calls nothing, so the new image appears on the
    /// next draw.
    /// </summary>
    public bool ACT
    {
      get;
      set;
    }

    public bool DIS
    {
      get;
      set;
    }

    public override void BuildImage(Graphics g)
    {
      // Nothing is drawn, not even the background, until images are assigned.
      if (ButtonImages == null) return;

      Image used_image = null;

      if (!DIS)
      {

        if (ACT)
        {
          if (_ON)
          {
            if (_Pressed)
            {
              used_image = ButtonImages.Act_On_Pressed;
            }
            else if (_Hover)
            {
              used_image = ButtonImages.Act_On_Hover;
            }
            else
            {
              used_image = ButtonImages.Act_On_Normal;
            }
          }
          else
          {
            if (_Pressed)
            {
              used_image = ButtonImages.Act_OffPressed;
            }
            else if (_Hover)
            {
              used_image = ButtonImages.Act_OffHover;
            }
            else
            {
              used_image = ButtonImages.Act_OffNormal;
            }

          }

        }
        else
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

      }
      else
      {
        // DIS works independently of the Enabled-driven _Disabled flag of the base class.
        used_image = ButtonImages.Dis_Image;
      }

      g.Clear(BackColor);

      // Source and destination are both the client rectangle, so the image's top-left client-sized
      // area is copied at 1:1 scale.
      g.DrawImage(used_image, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);

    }
  }

  class Y6ActBlink_Images : Y6_Images
  {
    /// <summary>
    /// Images for ACT with BLINK true (ActOn_) and with BLINK false (ActOff_), each split by ON and
    /// by pressed, hover or normal.
    /// </summary>
    public Image ActOn_OffNormal;
    public Image ActOn_OffHover;
    public Image ActOn_OffPressed;

    public Image ActOn_On_Normal;
    public Image ActOn_On_Hover;
    public Image ActOn_On_Pressed;

    public Image ActOff_OffNormal;
    public Image ActOff_OffHover;
    public Image ActOff_OffPressed;

    public Image ActOff_On_Normal;
    public Image ActOff_On_Hover;
    public Image ActOff_On_Pressed;


    /// <summary>
    /// Separate from Y6Act_Images.Dis_Image, because this holder derives directly from Y6_Images.
    /// </summary>
    public Image Dis_Image;

    public Y6ActBlink_Images()
      : base()
    {
    }
  }

  class Y6ActBlinkButton : Y6ActButton
  {
    /// <summary>
    /// Hides Y6ActButton.ButtonImages in turn, so images for this button must go in this field.
    /// </summary>
    public new Y6ActBlink_Images ButtonImages;

    public Y6ActBlinkButton(string name)
      : base(name)
    {

    }

    /// <summary>
    /// Chooses the blink phase only while ACT is set and otherwise has no effect on the image;
    /// toggling it alone does not redraw.
    /// </summary>
    public bool BLINK
    {
      get;
      set;
    }

    public override void BuildImage(Graphics g)
    {
      if (ButtonImages == null) return;

      Image used_image = null;

      if (!DIS)
      {

        if (ACT)
        {
          if (_ON)
          {
            // BLINK picks the ActOn_ set and its absence the ActOff_ set, both under the same
            // pressed over hover over normal order.
            if (BLINK)
            {
              if (_Pressed)
              {
                used_image = ButtonImages.ActOn_On_Pressed;
              }
              else if (_Hover)
              {
                used_image = ButtonImages.ActOn_On_Hover;
              }
              else
              {
                used_image = ButtonImages.ActOn_On_Normal;
              }
            }
            else
            {
              if (_Pressed)
              {
                used_image = ButtonImages.ActOff_On_Pressed;
              }
              else if (_Hover)
              {
                used_image = ButtonImages.ActOff_On_Hover;
              }
              else
              {
                used_image = ButtonImages.ActOff_On_Normal;
              }
            }

          }
          else
          {
            if (BLINK)
            {
              if (_Pressed)
              {
                used_image = ButtonImages.ActOn_OffPressed;
              }
              else if (_Hover)
              {
                used_image = ButtonImages.ActOn_OffHover;
              }
              else
              {
                used_image = ButtonImages.ActOn_OffNormal;
              }
            }
            else
            {
              if (_Pressed)
              {
                used_image = ButtonImages.ActOff_OffPressed;
              }
              else if (_Hover)
              {
                used_image = ButtonImages.ActOff_OffHover;
              }
              else
              {
                used_image = ButtonImages.ActOff_OffNormal;
              }
            }
          }

        }
        else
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

      }
      else
      {
        used_image = ButtonImages.Dis_Image;
      }

      g.Clear(BackColor);

      g.DrawImage(used_image, ClientRectangle, ClientRectangle, GraphicsUnit.Pixel);

    }


  }

}
