using System.Collections.Generic;
using UnityEngine;

public class VerticalTouchSlidePanel : TouchSlidePanel
{
    /// <summary>
    /// Only the base's final argument is fixed, to true. interval and slideSpeed pass straight
    /// through.
    /// </summary>
    public VerticalTouchSlidePanel(Rect area, List<ITouchSlidePanelView> views, float interval = 0f, float slideSpeed = 400f)
        : base(area, views, interval, slideSpeed, true)
    {
    }
}
