using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A TouchSlidePanel that passes false as the last base argument.
/// </summary>
public class HorizontalTouchSlidePanel : TouchSlidePanel
{
    public HorizontalTouchSlidePanel(Rect area, List<ITouchSlidePanelView> views, float interval = 0f, float slideSpeed = 400f)
        : base(area, views, interval, slideSpeed, false)
    {
    }
}
