/*
 * A map decoration that shows a single menu image which expands, when touched, into a row or
 * column of image buttons laid out from the decoration's anchor corner. The constructor loads all
 * native images and keeps one pressed flag per button. NotifyGridChanged must run before rendering
 * or hit testing, because it builds the ELImage elements and their envelopes. The touch handlers
 * toggle the expanded flag and update the pressed flags according to the group type: momentary for
 * Normal, exclusive for Radio and toggling for Check. They report clicks through the index/state
 * callback and then call OnDecorationChanged.
 */
using System;
using System.Collections.Generic;

using Brimeto.Ems.Maps.Renderer;
using Brimeto.Ems.Maps.Renderer.Elements;
using Brimeto.Ems.Maps.Renderer.Styles;
using Brimeto.Ems.Maps.Tools;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Shapes;

namespace Brimeto.Ems.Maps.Decorations
{
  [Code(Developers.Joshua)]
  public class DcButtonGroup : DcBase
  {
    #region Constructors

    /// <summary>
    /// Every image is loaded here, and the three per-button lists are filled in description order,
    /// so they stay index-aligned; that shared index is what the click callback reports. Radio and
    /// Normal groups then normalise the pressed flags, while Check keeps each description's
    /// IsPressed as given.
    /// </summary>
    public DcButtonGroup(int i, int j,
        string menu_close,
        string menu_open,
        IReadOnlyList<ButtonDesc> button_desc_list,
        Action<int, bool> on_click,
        ButtonGroupArrangement button_group_arrangement,
        ButtonGroupType button_type,
        float space = 0,
        float hscale = 1.0f,
        float vscale = 1.0f)
        : base(i, j, hscale, vscale)
    {
      Requires.NotNull(menu_close, "menu_close image cannot be null");
      Requires.NotNull(menu_open, "menu_open image cannot be null");
      Requires.NotNullOrEmpty(button_desc_list, "button_desc_list cannot be null or empty");
      ButtonType = button_type;
      _menu_close_native = PlatBase.GetResourceImage(menu_close);
      _menu_open_native = PlatBase.GetResourceImage(menu_open);
      _normal_button_list = new List<INativeImage>();
      _pressed_button_list = new List<INativeImage>();
      _press_state_list = new List<bool>();
      foreach (ButtonDesc bd in button_desc_list)
      {
        _normal_button_list.Add(PlatBase.GetResourceImage(bd.ImageNormal));
        _pressed_button_list.Add(PlatBase.GetResourceImage(bd.ImagePressed));
        _press_state_list.Add(bd.IsPressed);
      }

      if (ButtonType == ButtonGroupType.Radio)
      {
        InitRadioPressedState();
      }
      else if (ButtonType == ButtonGroupType.Normal)
      {
        InitNormalPressedState();
      }
      _on_click = on_click;
      _button_group_arrangement = button_group_arrangement;
      _space = space;
    }
    #endregion

    #region Properties
    public ButtonGroupType ButtonType { get; private set; }
    #endregion

    #region Fields
    private INativeImage _menu_close_native;
    private INativeImage _menu_open_native;
    private List<INativeImage> _normal_button_list;
    private List<INativeImage> _pressed_button_list;
    /// <summary>
    /// Receives a button index and that button's new state; it may be null, and each call site
    /// checks for null first.
    /// </summary>
    private Action<int,bool> _on_click;
    private ButtonGroupArrangement _button_group_arrangement; //horizontal or vertical
    /// <summary>
    /// Gap added before every button along the step direction, including the first one.
    /// </summary>
    private float _space;
    #endregion

    #region Enumerations
    public enum ButtonGroupArrangement
    {
      Horizontal,
      Vertical
    }
    public enum ButtonGroupType
    {
      Normal,
      Radio,
      Check
    }

    #endregion

    #region Methods
    internal override void GetRenderElements(ref List<Element> elements)
    {
      GetRenderElements(ref elements, ButtonType);
    }
    protected internal override bool OnTouchDown(TouchEventArgs ea)
    {
      return OnTouchDown(ea, ButtonType);
    }
    protected internal override bool OnTouchMove(TouchEventArgs ea)
    {
      return OnTouchMove(ea, ButtonType);
    }
    protected internal override bool OnTouchUp(TouchEventArgs ea)
    {
      return OnTouchUp(ea, ButtonType);
    }

    protected internal override void OnTouchOut()
    {
      OnTouchOut(ButtonType);
    }

    /// <summary>
    /// When collapsed, only the menu image is hit; when expanded, any button counts too. Both
    /// states test _menu_close_image's extent, which is sized from the closed image.
    /// </summary>
    protected internal override bool Contains(float x, float y)
    {
      if (_menu_expanded)
      {
        if (_menu_close_image.Extent.Contains(x, y))
          return true;
        foreach (ELImage button in _normal_image_list)
        {
          if (button.Extent.Contains(x, y))
            return true;
        }
        return false;
      }
      else
      {
        if (_menu_close_image.Extent.Contains(x, y))
          return true;
      }
      return false;
    }

    protected internal override void NotifyGridChanged(IMapView mapView)
    {
      base.NotifyGridChanged(mapView);
      _normal_image_list = new List<ELImage>();
      _pressed_image_list = new List<ELImage>();

      // Every step uses the first button's scaled size, so buttons of other sizes still advance by
      // this amount.
      var width = _normal_button_list[0].Width*DpiHScale;
      var height = _normal_button_list[0].Height*DpiVScale;
      _menu_close_image = new ELImage(GetRect(_menu_close_native), _menu_close_native);
      _menu_open_image = new ELImage(GetRect(_menu_open_native), _menu_open_native);

      float x;
      float y;
      AnchorFlags anchor;
      GetPosition(out x, out y, out anchor);

      // i and j give the step direction. Horizontal groups grow rightward (+1) from left anchors
      // and leftward (-1) from right anchors; vertical groups grow +1 from top anchors and -1 from
      // bottom anchors. Any other anchor leaves both at 0, so every button gets the same envelope.
      var i = 0;
      var j = 0;                                       
      if (anchor == AnchorFlags.LeftTop)
      {
        if(_button_group_arrangement==ButtonGroupArrangement.Horizontal)
        {
          i = +1; j = 0;  
        }
        else 
        {
          i = 0; j = +1;  
        }
      }
      else if (anchor == AnchorFlags.LeftBottom)
      {
        if (_button_group_arrangement == ButtonGroupArrangement.Horizontal)
        {
          i = +1; j = 0;  
        }
        else
        {
          i = 0; j = -1;
         
        }
      }
      else if (anchor == AnchorFlags.RightTop)
      {
        if (_button_group_arrangement == ButtonGroupArrangement.Horizontal)
        {
          i = -1; j = 0;  
        }
        else
        {
          i = 0; j = +1; 
        }
      }
      else if (anchor == AnchorFlags.RightBottom)
      {
        if (_button_group_arrangement == ButtonGroupArrangement.Horizontal)
        {
          i = -1; j = 0; 
        }
        else
        {
          i = 0; j = -1;
        }
      }

      //menu_image show after changing the button place with the determination of the anchor
      var x1 = x + i * (float)_menu_close_image.Extent.Width;
      // Together with x1, this moves the start one menu-image width or height along the step
      // direction, so the first button sits beside the menu image rather than over it.
      var y1 = y + j * (float)_menu_close_image.Extent.Height;

      for (var idx = 0; idx < _normal_button_list.Count; ++idx)
      {  
        var x_begin = x1;
        var y_begin = y1;

        AnchorFlagsExt.CalculateScreenPosition(anchor, ref x_begin, ref y_begin, _normal_button_list[idx].Width * DpiHScale, _normal_button_list[idx].Height * DpiVScale, 0.0f);
        // Button idx is offset by idx widths plus (idx+1) gaps. With width 32 and space 4 on a
        // left anchor, button 0 starts 4 past the start and button 1 starts at 40, a step of 36.
        // For negative steps the box keeps its size, because the max is always the min plus width
        // or height.
        var envelope = new EnvelopeD(x_begin + i * width * idx + i * _space*(idx + 1), y_begin + j * height * idx + j * _space*(idx + 1),
                                            x_begin + i * width * idx + width + i * _space*(idx + 1), y_begin + j * height * idx + height + j * _space*(idx + 1));
                       
        _normal_image_list.Add(new ELImage(envelope, _normal_button_list[idx]));
        // The normal and pressed elements share one envelope, so swapping them on press does not
        // move the button.
        _pressed_image_list.Add(new ELImage(envelope, _pressed_button_list[idx]));
      }
    }
    protected override void ReleaseUnmanagedResources()
    {
    }
    /// <summary>
    /// Disposes every native image loaded in the constructor.
    /// </summary>
    protected override void ReleaseManagedResources()
    {
      _menu_close_native.Dispose();
      _menu_open_native.Dispose();
      foreach (var image in _normal_button_list)
        image.Dispose();
      foreach (var image in _pressed_button_list)
        image.Dispose();
    }
    #endregion

    #region  Implements
    private List<Boolean> _press_state_list;
    private Boolean _menu_expanded = false;
    private void InitNormalPressedState()
    {
      for (int i = 0; i < _press_state_list.Count; ++i)
      {
        _press_state_list[i] = false;
      }
    }
    /// <summary>
    /// Clears all flags and then sets exactly one; when no description was pressed, button 0 is the
    /// one set.
    /// </summary>
    private void InitRadioPressedState()
    {
      int first = 0;
      for (int i = 0; i < _press_state_list.Count; ++i)
      {
        if (first == 0 && _press_state_list[i])
        {
          first = i;
        }
        _press_state_list[i] = false;
      }
      _press_state_list[first] = true;
    }

    /// <summary>
    /// Makes idx the only pressed button and returns false if it was already pressed, so touching
    /// the selected radio button again fires no callback.
    /// </summary>
    private bool SetRadioPressed(int idx)
    {
      bool onClick = true;
      for (int i = 0; i < _press_state_list.Count; ++i)
      {
        if (_press_state_list[i])
        {
          _press_state_list[i] = false;
          if (idx == i)
            onClick = false;
        }
      }
      _press_state_list[idx] = true;
      return onClick;
    }
    /// <summary>
    /// Flips one button's flag and returns the new state for the callback.
    /// </summary>
    private bool SetCheckPressed(int idx)
    {
      _press_state_list[idx] = !_press_state_list[idx];
      return _press_state_list[idx];
    }

    private void GetRenderElements(ref List<Element> elements, ButtonGroupType type)
    {
      // Nothing is drawn until NotifyGridChanged has built the element lists.
      if (_normal_image_list == null || _pressed_image_list == null) return;
      if (_menu_expanded)
      {
        elements.Add(_menu_open_image);
        for (int i = 0; i < _normal_image_list.Count; ++i)
        {
          if (_press_state_list[i])
            elements.Add(_pressed_image_list[i]);
          else
            elements.Add(_normal_image_list[i]);
        }
      }
      else
      {
        elements.Add(_menu_close_image);
      }
    }
    /// <summary>
    /// Radio and Check groups fire their callbacks here, while a Normal button is only marked
    /// pressed and fires on touch up. While expanded, touching the open-menu image collapses the
    /// group; otherwise every button under the point is handled, and OnDecorationChanged runs even
    /// when no button was hit. The touch is always reported as handled.
    /// </summary>
    private Boolean OnTouchDown(TouchEventArgs ea, ButtonGroupType type)
    {
      if (_menu_expanded)
      {
        if (_menu_open_image.Extent.Contains(ea.X, ea.Y))
        {
          _menu_expanded = false;
          OnDecorationChanged();
          return true;
        }
        for (int i = 0; i < _normal_image_list.Count; ++i)
        {
          if (_normal_image_list[i].Extent.Contains(ea.X, ea.Y))
          {
            if (type == ButtonGroupType.Normal)
            {
              _press_state_list[i] = true;
            }
            else if (type == ButtonGroupType.Radio)
            {
              if (SetRadioPressed(i))
              {
                if (_on_click != null)
                  _on_click(i, true);
              }
            }
            else if (type == ButtonGroupType.Check)
            {
              var result = SetCheckPressed(i);
              if (_on_click != null)
                _on_click(i, result);
            }
          }
        }
        OnDecorationChanged();
        return true;
      }
      else
      {
        if (_menu_close_image.Extent.Contains(ea.X, ea.Y))
        {
          _menu_expanded = true;
          OnDecorationChanged();
          return true;
        }
      }
      return true;
    }
    /// <summary>
    /// Moves are consumed without changing any state.
    /// </summary>
    private Boolean OnTouchMove(TouchEventArgs ea, ButtonGroupType type)
    {
      return true;
    }
    /// <summary>
    /// For an expanded Normal group, releasing over a pressed button fires the callback with true.
    /// Every button under the point is cleared, and OnDecorationChanged runs only if one of them
    /// was pressed. A button pressed but released elsewhere stays pressed until OnTouchOut.
    /// </summary>
    private Boolean OnTouchUp(TouchEventArgs ea, ButtonGroupType type)
    {
      if (ButtonType == ButtonGroupType.Normal && _menu_expanded)
      {
        bool ondecorationchanged = false;
        for (int i = 0; i < _normal_image_list.Count; ++i)
        {
          if (_normal_image_list[i].Extent.Contains(ea.X, ea.Y))
          {
            if (_press_state_list[i])
            {
              ondecorationchanged = true;
              if(_on_click!=null)
                _on_click(i, true);
            }
            _press_state_list[i] = false;
          }
        }
        if (ondecorationchanged)
          OnDecorationChanged();
      }
      return true;
    }
    /// <summary>
    /// When the touch leaves an expanded Normal group, every pressed flag is cleared so no button
    /// stays drawn as pressed; Radio and Check states are kept.
    /// </summary>
    private void OnTouchOut(ButtonGroupType type)
    {
      if (ButtonType == ButtonGroupType.Normal && _menu_expanded)
      {
        bool ondecorationchanged = false;
        for (int i = 0; i < _press_state_list.Count; ++i)
        {
          if (_press_state_list[i])
            ondecorationchanged = true;
          _press_state_list[i] = false;
        }
        if (ondecorationchanged)
          OnDecorationChanged();
      }
    }
    #endregion

    #region Elements  
    private ELImage _menu_close_image;
    private ELImage _menu_open_image;
    private List<ELImage> _normal_image_list;
    private List<ELImage> _pressed_image_list;
    #endregion
  }
}
