public enum MenuPanelID
{
    Achieve,
    Sign,
    Task
}
