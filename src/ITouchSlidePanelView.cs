/// <summary>
/// One card of a touch slide panel. Width and Height are in screen pixels; OnDrawView gets the
/// card's position inside the panel's area.
/// </summary>
public interface ITouchSlidePanelView
{
    float Width { get; }
    float Height { get; }
    void OnDrawView(float startX, float startY, bool buttonActive = true);
}
