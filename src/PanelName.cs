public enum PanelName
{
    CheckLinePanel,
    CheckNetPanelNoWeb,
    CheckNetPanelWeb,
    MuitGameName,
    MuitGamePass
}
