public enum PanelType
{
    Balance,
    Dead,
    Pause,
    Setting,
    Shop
}
