/*
 * Draws a frequency readout with one character per fixed slot, or a tag string in its place, and
 * turns wheel, hover, click and vertical-drag input over the digits into per-field results. The
 * nested FreqDigits builds ten character slots and eight hit zones from a fixed pixel table. Hover
 * maps a zone to a highlight index, and the characters up to that index are coloured cyan. The
 * wheel maps a zone to a FiledID passed to FreqWheel, and the two GetAFreqCtrl… methods map a
 * click or a drag to a FiledID plus UP or DOWN. SetupFreqFont and SetupTagFont must run before the
 * first paint, because BuildImage draws with the fonts they create. Wheel use, and clicks or drags
 * on zones after the first two, switch tag mode back to the frequency.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;


namespace ZalsaRen
{
  class AFreqCtrl : APaintCtrl
  {
    #region Fields

    /// <summary>
    /// Vertical offset added to _adjLocation.Y for every character; with the Center line alignment,
    /// the text's vertical centre sits 20 px below the adjusted origin.
    /// </summary>
    private const int y_pos = 20;

    /// <summary>
    /// Holds the slot positions, hit zones and highlight flags; it is built once from the height
    /// passed to the constructor, so later Height changes do not move the zones.
    /// </summary>
    readonly FreqDigits _digits;

    /// <summary>
    /// 周波数文字列の先頭の0を消さないモードにします。
    /// </summary>
    public bool IsForceFreqMode;

    /// <summary>
    /// When true and IsForceFreqMode is false, BuildImage draws TagText instead of FreqText; the
    /// wheel handler and clicks or drags on zones after the first two reset it to false.
    /// </summary>
    public bool IsTagMode;

    /// <summary>
    /// BuildImage picks a brush per character: highlighted characters get the cyan brush ahead of
    /// red, and red ahead of white.
    /// </summary>
    private Brush _normalColorBrush = new SolidBrush(ColorStore.TextWhite);
    private Brush _selectColorBrush = new SolidBrush(ColorStore.TextCyan);
    private Brush _redColorBrush = new SolidBrush(ColorStore.TextRed);

    /// <summary>
    /// レッドモードのフラグを表します。
    /// </summary>
    private bool _red_enable;

    /// <summary>
    /// With Near/Center alignment, each DrawString call puts the character's left edge at x and its
    /// vertical centre at y; measuring trailing spaces lets a space in the tag text still advance
    /// the tag cursor.
    /// </summary>
    private StringFormat _sf = new StringFormat()
    {
      Alignment = StringAlignment.Near,
      LineAlignment = StringAlignment.Center,
      FormatFlags = StringFormatFlags.MeasureTrailingSpaces
    };

    #region Mouse & Hilight

    /// <summary>
    /// Location of the last left-button press; the drag method picks its field from here rather
    /// than from the current point. Until the first press it is (0,0), which lies inside zone 0.
    /// </summary>
    private Point _lastMouseDownPoint;
    /// <summary>
    /// XY移動中フラグを表します。
    /// </summary>
    bool _drag_updown;

    /// <summary>
    /// Raised from OnMouseWheel with this control, the field under the cursor and the raw wheel
    /// delta, whose sign gives the direction.
    /// </summary>
    public Action<AFreqCtrl, AFreqCtrl.FiledID, int> FreqWheel;

    public int HilightIndex { get { return _hilight_index; } }

    /// <summary>
    /// -1 when nothing is highlighted; otherwise the last character index (2, 6 or 9) of the
    /// highlighted prefix, set by OnMouseMove.
    /// </summary>
    private int _hilight_index = -1;

    public bool HilightEnable { get { return _hilight_enable; } set { _hilight_enable = value; } }

    /// <summary>
    /// When false, the highlight is still tracked but BuildImage ignores it when choosing colours.
    /// </summary>
    private bool _hilight_enable = true;

    /// <summary>
    /// マウスがこのコントローラ内に入っているか
    /// </summary>
    private bool _isMouseEntered;
    #endregion Mouse & Hilight

    // 周波数表示位置調整
    Point _adjLocation;

    /// <summary>
    /// Drawn one character per slot: character i goes to x_list[i], so the layout holds ten
    /// characters.
    /// </summary>
    string _FreqText = string.Empty;

    string _tagText = string.Empty;

    Font _FreqFont;
    Font _tagFont;

    /// <summary>
    /// Pixels subtracted from each measured tag character width to tighten tag spacing; a negative
    /// value widens it.
    /// </summary>
    int _tagPitch;

    #endregion Fields

    public string FreqText
    {
      get { return _FreqText; }
      set
      {
        _FreqText = value;

        // コントローラの再描画を要請する
        Draw();
      }
    }


    public string TagText
    {
      get { return _tagText; }
      set 
      { 
        _tagText = value;

        // コントローラの再描画を要請する
        Draw();
      }
    }

    /// <summary>
    /// Only stores the flag; the colour change appears on the next draw triggered elsewhere, such
    /// as a text change or a hover change.
    /// </summary>
    public bool RedEnable
    {
      get { return _red_enable; }
      set { _red_enable = value; }
    }

    /// <summary>
    /// The height is fixed into FreqDigits here, so the hit zones span the full height given at
    /// construction.
    /// </summary>
    public AFreqCtrl(string name, int height)
      : base(name)
    {
      Height = height;
      _digits = new FreqDigits(height);
    }

    #region Mouse Events

    protected override void OnMouseWheel(MouseEventArgs e)
    {
      base.OnMouseWheel(e);

      // Wheel input counts only while the pointer is inside the control, as tracked by
      // OnMouseEnter and OnMouseLeave.
      if (!_isMouseEntered) return;

      // Any wheel use over the control drops tag mode, even when no handler is attached or the
      // pointer is past the last zone.
      if (IsTagMode)
      {
        IsTagMode = false;
        Invalidate();
      }

      if (FreqWheel == null) return;
      // Zones 0 and 1 both mean the leading field, and zones 2 to 7 map one to one onto KHZ1
      // through HZ3; a point right of the last zone (x of 327 or more) raises nothing.
      if(_digits.HilightRect[0].Contains(e.Location)
      || _digits.HilightRect[1].Contains(e.Location))
      {
        FreqWheel(this, FiledID.MHZ_2, e.Delta);
      }
      else if (_digits.HilightRect[2].Contains(e.Location))
      {
        FreqWheel(this, FiledID.KHZ1, e.Delta);
      }
      else if (_digits.HilightRect[3].Contains(e.Location))
      {
        FreqWheel(this, FiledID.KHZ2, e.Delta);
      }
      else if (_digits.HilightRect[4].Contains(e.Location))
      {
        FreqWheel(this, FiledID.KHZ3, e.Delta);
      }
      else if (_digits.HilightRect[5].Contains(e.Location))
      {
        FreqWheel(this, FiledID.HZ1, e.Delta);
      }
      else if (_digits.HilightRect[6].Contains(e.Location))
      {
        FreqWheel(this, FiledID.HZ2, e.Delta);
      }
      else if (_digits.HilightRect[7].Contains(e.Location))
      {
        FreqWheel(this, FiledID.HZ3, e.Delta);
      }

    }

    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);

      _isMouseEntered = true;

    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
      base.OnMouseMove(e);

      // Starting from the current index means that a point outside every zone, or any move during
      // a drag, keeps the existing highlight.
      var newIndex = _hilight_index;

      if(!_drag_updown)
      {
        // The index is the last character lit, so the prefix grows by group: the leading zones
        // light characters 0–2, the three middle zones 0–6, and the last three 0–9.
        if (_digits.HilightRect[0].Contains(e.Location)
          || _digits.HilightRect[1].Contains(e.Location))
        {
          if (_hilight_index != 2) newIndex = 2;
        }
        else if (_digits.HilightRect[2].Contains(e.Location))
        {
          if (_hilight_index != 6) newIndex = 6;
        }
        else if (_digits.HilightRect[3].Contains(e.Location))
        {
          if (_hilight_index != 6) newIndex = 6;
        }
        else if (_digits.HilightRect[4].Contains(e.Location))
        {
          if (_hilight_index != 6) newIndex = 6;
        }
        else if (_digits.HilightRect[5].Contains(e.Location))
        {
          if (_hilight_index != 9) newIndex = 9;
        }
        else if (_digits.HilightRect[6].Contains(e.Location))
        {
          if (_hilight_index != 9) newIndex = 9;
        }
        else if (_digits.HilightRect[7].Contains(e.Location))
        {
          if (_hilight_index != 9) newIndex = 9;
        }
      }

      // Only a change of index rebuilds the flags and redraws, so moves inside one group do no
      // work.
      if (_hilight_index != newIndex)
      {
        _digits.SetHilightPosition(newIndex);
        _hilight_index = newIndex;

        Draw();
      }
    }

    protected override void OnMouseLeave(EventArgs e)
    {
      base.OnMouseLeave(e);

      _isMouseEntered = false;
      // Index and flags are cleared together, so BuildImage and HilightIndex stay in step.
      _hilight_index = -1;
      _digits.ClearHilightPosition();
      Draw();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
      base.OnMouseDown(e);

      // Only the left button starts a drag; other buttons leave _lastMouseDownPoint unchanged.
      if (e.Button != System.Windows.Forms.MouseButtons.Left) return;

      _lastMouseDownPoint = e.Location;
      _drag_updown = true;
    }

    protected override void OnMouseCaptureChanged(EventArgs e)
    {
      base.OnMouseCaptureChanged(e);

      // WinForms changes capture when the button is released or capture is lost; clearing here
      // ends the drag so hover highlighting resumes.
      _drag_updown = false;
    }

    #endregion

    public void SetupFreqFont(Font font, int height, Point adjpos)
    {
      // Height is taken in pixels regardless of the source font's size and unit; only the family
      // and style are copied.
      _FreqFont = new Font(font.FontFamily, height, font.Style, GraphicsUnit.Pixel);

      // Only the Y of this point is used, as an offset for both the frequency text and the tag
      // text.
      _adjLocation = adjpos;

    }

    public void SetupTagFont(Font font, int height, int tag_pitch)
    {
      _tagFont = new Font(font.FontFamily, height, font.Style, GraphicsUnit.Pixel);

      _tagPitch = tag_pitch;
    }

    public override void BuildImage(Graphics g)
    {
      g.Clear(BackColor);

      g.SmoothingMode = SmoothingMode.AntiAlias;
      g.TextRenderingHint = TextRenderingHint.AntiAlias;

     // IsForceFreqMode overrides tag mode, so the frequency stays visible even while IsTagMode is
     // set.
     if (!IsTagMode || IsForceFreqMode)
      {
        for (int i = 0; i < _FreqText.Length; i++)
        {
          var str = _FreqText[i].ToString();

          var color = _normalColorBrush;
          // Highlight wins over red, so a highlighted digit is cyan even in red mode.
          if (_hilight_enable && _digits.IsHilightPosition[i])
          {
            color = _selectColorBrush;
          }
          else if (_red_enable)
          {
            color = _redColorBrush;
          }

          g.DrawString(str, _FreqFont, color, _digits.x_list[i], _adjLocation.Y + y_pos, _sf);

        }
      }
      else
      {
        // Tag characters are placed by running measurement rather than fixed slots; for example, a
        // 20 px wide character with a pitch of 4 moves the next one 16 px right.
        int x = 0;
        for (int i = 0; i < _tagText.Length; i++)
        {
          var str = _tagText[i].ToString();

          g.DrawString(str, _tagFont, _red_enable ? _redColorBrush : _normalColorBrush, x, _adjLocation.Y + y_pos, _sf);

          // Measured with a 100 px layout width and the same format, so trailing spaces count
          // toward the width.
          var size = g.MeasureString(str, _tagFont, 100, _sf);
          x += (int)size.Width - _tagPitch;

        }

      }


    }

    #region Nested Types

    /// <summary>
    /// 周波数表示エリアの電光掲示式数字表示描画エリアを管理します。
    /// </summary>
    class FreqDigits
    {
      /// <summary>
      /// Left x of each of the ten character slots; slots 2 and 6 are only 16 px wide and split the
      /// digits into groups of two, three and three.
      /// </summary>
      public int[] x_list = new int[10];
      /// <summary>
      /// One flag per slot; true makes BuildImage colour that character with the highlight brush.
      /// </summary>
      public bool[] IsHilightPosition = new bool[10];

      /// <summary>
      /// Eight hit zones, built in the constructor, that cover x 0 to 327 without gaps.
      /// </summary>
      public Rectangle[] HilightRect = new Rectangle[8];

      public FreqDigits(int height)
      {
        x_list[0] = 0;
        x_list[1] = 36;
        x_list[2] = 72;
        x_list[3] = 88;
        x_list[4] = 124;
        x_list[5] = 160;
        x_list[6] = 196;
        x_list[7] = 212;
        x_list[8] = 248;
        x_list[9] = 284;

        var rect_list = new Rectangle[10];

        for (int i = 0; i < x_list.Length; i++)
        {
          // Each slot rectangle starts 7 px right of its character position; for slot 1 that is
          // 43..79.
          rect_list[i] = new Rectangle(x_list[i] + 7, 0, 36, height - 1);
        }

        // The narrow separator slots get 10 px rectangles so the neighbouring zones can absorb
        // them.
        rect_list[2].Width = 10;
        rect_list[6].Width = 10;

        // Worked out: zone 0 = 0..43, 1 = 43..89, 2 = 89..131, 3 = 131..167, 4 = 167..213, 5 =
        // 213..255, 6 = 255..291, 7 = 291..327, all full height. Zones 1 and 4 take in the narrow
        // rect after them, and zones 2 and 5 run from a narrow rect's right edge to the next
        // slot's right edge.
        HilightRect[0] = new Rectangle(0, 0, rect_list[0].Width + rect_list[0].X, height);
        HilightRect[1] = new Rectangle(rect_list[1].X, 0, rect_list[1].Width + rect_list[2].Width, height);
        HilightRect[2] = new Rectangle(rect_list[2].Right, 0, rect_list[3].Right - rect_list[2].Right, height);
        HilightRect[3] = new Rectangle(rect_list[4].X, 0, rect_list[4].Width, height);
        HilightRect[4] = new Rectangle(rect_list[5].X, 0, rect_list[4].Width + rect_list[6].Width, height);
        HilightRect[5] = new Rectangle(rect_list[6].Right, 0, rect_list[7].Right - rect_list[6].Right, height);
        HilightRect[6] = new Rectangle(rect_list[8].X, 0, rect_list[8].Width, height);
        HilightRect[7] = new Rectangle(rect_list[9].X, 0, rect_list[9].Width, height);


      }

      public void ClearHilightPosition()
      {
        for (int i = 0; i < IsHilightPosition.Length; i++)
        {
          IsHilightPosition[i] = false;
        }

      }
      /// <summary>
      /// Lights every slot from 0 through position, not just one, so 6 lights characters 0 to 6; a
      /// negative position leaves all flags false.
      /// </summary>
      public void SetHilightPosition(int position)
      {
        // 既存のポジションを削除
        for (int i = 0; i < IsHilightPosition.Length; i++)
        {
          IsHilightPosition[i] = false;
        }

        // 新規ポジションにセットする。
        for (int i = 0; i <= position; i++)
        {
          IsHilightPosition[i] = true;
        }
      }
    }

    /// <summary>
    /// Values 0–6 follow hit zones 1–7, with zones 0 and 1 sharing 0; the aliases reuse those
    /// values, so code comparing values cannot tell an alias from its target.
    /// </summary>
    public enum FiledID : int
    {
      MHZ_2 = 0,
      KHZ1 = 1,
      KHZ2 = 2,
      KHZ3 = 3,
      HZ1 = 4,
      HZ2 = 5,
      HZ3 = 6,
      None = -1,
      MHZ3 = MHZ_2,       // MHz 桁 (バンド選択)
      BAND = MHZ_2,
      khz_digit = KHZ3,   // ホイール: 選局ステップ
      sec_digit = KHZ2,   // Shift+ホイール: CH ステップ
    }

    #endregion

    #region 対話用内部処理

    /// <summary>
    /// 周波数を表示するコントローラで発生したマウスイベントの情報を保持する構造体です。
    /// </summary>
    public class AFreqCtrlMouseEventStatus
    {
      /// <summary>
      /// マウスイベントの発生した範囲を設定、取得する。
      /// </summary>
      public CLICK_RANGE ClickRange { set; get; }
      /// <summary>
      /// マウスイベントの発生した周波数桁をを設定、取得する。
      /// </summary>
      public AFreqCtrl.FiledID Filed { set; get; }

      /// <summary>
      /// クリックした範囲
      /// </summary>
      public enum CLICK_RANGE
      {
        UP,
        DOWN
      }
    }

    /// <summary>
    /// AFreqCtrlが発するマウスイベント情報を計算して返します。
    /// </summary>
    /// <param name="point">マウスカーソルの位置情報</param>
    /// <returns>AFreqCtrlが発するマウスイベント情報</returns>
    public AFreqCtrl.AFreqCtrlMouseEventStatus GetAFreqCtrlMouseEventStatus(Point point)
    {
      // Starts from a filled object and is set to null when the point misses every zone, so
      // callers get null for clicks right of x 327.
      AFreqCtrl.AFreqCtrlMouseEventStatus state = new AFreqCtrl.AFreqCtrlMouseEventStatus();
      Rectangle rect = _digits.HilightRect[0];
      // False only for the two leading zones, which are the only clicks that leave tag mode on.
      bool isRedlessMode = true;
      if (_digits.HilightRect[0].Contains(point) || _digits.HilightRect[1].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.MHZ_2;
        rect = _digits.HilightRect[0];
        isRedlessMode = false;
      }
      else if (_digits.HilightRect[2].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ1;
        rect = _digits.HilightRect[2];
      }
      else if (_digits.HilightRect[3].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ2;
        rect = _digits.HilightRect[3];
      }
      else if (_digits.HilightRect[4].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ3;
        rect = _digits.HilightRect[4];
      }
      else if (_digits.HilightRect[5].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.HZ1;
        rect = _digits.HilightRect[5];
      }
      else if (_digits.HilightRect[6].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.HZ2;
        rect = _digits.HilightRect[6];
      }
      else if (_digits.HilightRect[7].Contains(point))
      {
        state.Filed = AFreqCtrl.FiledID.HZ3;
        rect = _digits.HilightRect[7];
      }
      else
      {
        state = null;
      }

      if (state != null)
      {
        if (IsTagMode && isRedlessMode)
        {
          IsTagMode = false;
          Invalidate();
        }

        // All zones share Y 0 and the full height, so the split is the control's mid-line: with a
        // height of 60, Y from 0 to 30 counts as UP and 31 or more as DOWN.
        if (rect.Location.Y + (rect.Height / 2) >= point.Y)
        {
          state.ClickRange = AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP;
        }
        else
        {
          state.ClickRange = AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.DOWN;
        }
      }

      return state;
    }
    /// <summary>
    /// マウスドラッグイベント情報を計算して返します。
    /// </summary>
    /// <param name="point">マウスカーソルの位置</param>
    /// <param name="neutral">ニュートラル範囲を表す整数値</param>
    /// <returns>AFreqCtrlが発するマウスイベント情報</returns>
    public AFreqCtrl.AFreqCtrlMouseEventStatus GetAFreqCtrlMouseDragEventStatus(Point point, int neutral)
    {
      AFreqCtrl.AFreqCtrlMouseEventStatus state = new AFreqCtrl.AFreqCtrlMouseEventStatus();
      Rectangle rect = _digits.HilightRect[0];
      bool isRedlessMode = true;

      // The field comes from where the drag started, so the gesture keeps adjusting that field
      // even if the pointer wanders into another zone.
      if (_digits.HilightRect[0].Contains(_lastMouseDownPoint) || _digits.HilightRect[1].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.MHZ_2;
        rect = _digits.HilightRect[0];
        isRedlessMode = false;
      }
      else if (_digits.HilightRect[2].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ1;
        rect = _digits.HilightRect[2];
      }
      else if (_digits.HilightRect[3].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ2;
        rect = _digits.HilightRect[3];
      }
      else if (_digits.HilightRect[4].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.KHZ3;
        rect = _digits.HilightRect[4];
      }
      else if (_digits.HilightRect[5].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.HZ1;
        rect = _digits.HilightRect[5];
      }
      else if (_digits.HilightRect[6].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.HZ2;
        rect = _digits.HilightRect[6];
      }
      else if (_digits.HilightRect[7].Contains(_lastMouseDownPoint))
      {
        state.Filed = AFreqCtrl.FiledID.HZ3;
        rect = _digits.HilightRect[7];
      }
      else
      {
        state = null;
      }
      if (state != null)
      {
        if (IsTagMode && isRedlessMode)
        {
          IsTagMode = false;
          Invalidate();
        }

        // Screen Y grows downward, so a positive difference is a downward drag. With neutral 5 and
        // a press at Y 30, Y 38 gives DOWN, Y 33 gives null and Y 22 gives UP.
        var diff = point.Y - _lastMouseDownPoint.Y;
        var absDiff = Math.Abs(diff);

        if (absDiff > neutral)
        {
          if (diff > 0)
          {
            state.ClickRange = AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.DOWN;
          }
          else
          {
            state.ClickRange = AFreqCtrl.AFreqCtrlMouseEventStatus.CLICK_RANGE.UP;
          }
        }
        else
        {
          // Movement inside the neutral band returns null, the same as a press outside every zone,
          // so null means no step in both cases.
          state = null;
        }
      }

      return state;
    }

    #endregion

  }
}
