/*
 * Draws a button that, besides its base's on/off, hover and pressed images, can show a separate
 * ACT image set and a single disabled image. BuildImage picks one image from its own ButtonImages
 * field, checking DIS first, then ACT, then the on state, then pressed before hover, and stretches
 * it over the client area. Setting IND redraws at once through ON, while ACT and DIS are plain
 * flags that take effect at the next draw.
 */
using System.Windows.Forms;
using System.Drawing;
namespace ZalsaRen
{
    class Y6ActButton:Y6Button
    {
        /// <summary>
        /// This field hides Y6Button.ButtonImages, and which field an assignment reaches depends on
        /// the static type of the reference; since BuildImage is overridden here, only this field
        /// is drawn.
        /// </summary>
        public Y6Act_Images ButtonImages;

        public Y6ActButton(string name)
            : base(name)
        {
        }

        /// <summary>
        /// IND（OnOff）ビジー状態
        /// </summary>
        public bool IND
        {
            get
            {
                return _ON;
            }
            set
            {
                // Going through ON rather than _ON makes the setter redraw.
                ON = value;
            }
        }

        /// <summary>
        /// 画像切り替え用ACTビジー状態
        /// </summary>
        public bool ACT { get; set; }

        /// <summary>
        /// 画像切り替え用DISビジー状態
        /// </summary>
        public bool DIS { get; set; }

        public override void BuildImage(Graphics g)
        {
            if (ButtonImages == null) return;

            Image bmp = null;


            // DIS wins over everything and shows Dis_Image whatever the on, hover or pressed
            // state; e.g. DIS false, ACT true, off and hovered gives Act_OffHover.
            if (DIS == false)
            {
                if (ACT)
                {
                    if (_ON)
                    {
                        if (_Pressed)
                        {
                            bmp = ButtonImages.Act_On_Pressed;
                        }
                        else if (_Hover)
                        {
                            bmp = ButtonImages.Act_On_Hover;
                        }
                        else
                        {
                            bmp = ButtonImages.Act_On_Normal;
                        }
                    }
                    else
                    {
                        if (_Pressed)
                        {
                            bmp = ButtonImages.Act_OffPressed;
                        }
                        else if (_Hover)
                        {
                            bmp = ButtonImages.Act_OffHover;
                        }
                        else
                        {
                            bmp = ButtonImages.Act_OffNormal;
                        }

                    }
                    
                }
                else if( _ON)
                {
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
                bmp = ButtonImages.Dis_Image;
            }
            g.Clear(this.BackColor);
            g.DrawImage(bmp, ClientRectangle);

        }
    }
}
