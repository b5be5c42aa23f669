using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row (or column) of cards drawn with IMGUI inside an area, slid by dragging a finger or by
/// SlideNext/SlidePrevious. CurrentIndex is the first card shown; it stops where the last card
/// reaches the end of the area, and the slide snaps to whole cards.
/// </summary>
public abstract class TouchSlidePanel
{
    private Rect area;
    private List<ITouchSlidePanelView> views;
    private float interval;
    private float slideSpeed;
    private bool vertical;

    private float offset;
    private int targetIndex;
    private bool dragging;
    private float lastTouch;

    public bool Active = true;
    public bool EnableSlide = true;

    protected TouchSlidePanel(Rect area, List<ITouchSlidePanelView> views, float interval, float slideSpeed, bool vertical)
    {
        this.area = area;
        this.views = views;
        this.interval = interval;
        this.slideSpeed = slideSpeed;
        this.vertical = vertical;
    }

    private float Step
    {
        get
        {
            if (views.Count == 0)
            {
                return 0f;
            }
            return (vertical ? views[0].Height : views[0].Width) + interval;
        }
    }

    private float AreaLength
    {
        get { return vertical ? area.height : area.width; }
    }

    private int MaxIndex
    {
        get
        {
            if (Step <= 0f)
            {
                return 0;
            }
            int shown = Mathf.Max(1, Mathf.FloorToInt((AreaLength + interval) / Step));
            return Mathf.Max(0, views.Count - shown);
        }
    }

    public int CurrentIndex
    {
        get { return targetIndex; }
        set
        {
            targetIndex = Mathf.Clamp(value, 0, MaxIndex);
            offset = targetIndex * Step;
        }
    }

    public int CurrentPage
    {
        get { return targetIndex; }
    }

    public int TotalPage
    {
        get { return MaxIndex + 1; }
    }

    public void SlideNext()
    {
        targetIndex = Mathf.Min(targetIndex + 1, MaxIndex);
    }

    public void SlidePrevious()
    {
        targetIndex = Mathf.Max(targetIndex - 1, 0);
    }

    public void OnDraw()
    {
        UpdateSlide();
        float step = Step;
        bool moving = dragging || offset != targetIndex * step;
        for (int i = 0; i < views.Count; i++)
        {
            float pos = i * step - offset;
            if (pos + step <= 0f || pos >= AreaLength)
            {
                continue;
            }
            if (vertical)
            {
                views[i].OnDrawView(0f, pos, Active && !moving);
            }
            else
            {
                views[i].OnDrawView(pos, 0f, Active && !moving);
            }
        }
    }

    // Drags move the cards with the finger; on release they snap to the nearest card and then
    // slide towards the target at slideSpeed pixels a second.
    private void UpdateSlide()
    {
        bool down = Input.touchCount > 0 || Input.GetMouseButton(0);
        Vector2 touch = Input.touchCount > 0 ? Input.GetTouch(0).position : (Vector2)Input.mousePosition;
        touch.y = Screen.height - touch.y;
        float along = vertical ? touch.y : touch.x;
        if (down && Active && EnableSlide)
        {
            if (dragging)
            {
                offset = Mathf.Clamp(offset - (along - lastTouch), 0f, MaxIndex * Step);
            }
            else if (area.Contains(touch))
            {
                dragging = true;
            }
            lastTouch = along;
            return;
        }
        if (dragging)
        {
            dragging = false;
            targetIndex = Step > 0f ? Mathf.Clamp(Mathf.RoundToInt(offset / Step), 0, MaxIndex) : 0;
        }
        offset = Mathf.MoveTowards(offset, targetIndex * Step, slideSpeed * Time.deltaTime);
    }
}
