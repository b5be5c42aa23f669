/// <summary>
/// The kind of game the player started; GlobalPlayerInfo.currentGameMode keeps it across scenes.
/// </summary>
public enum GameMode
{
    SingleMission,
    Adventure,
    MainMap,
    EndlessChallenge,
    Guide,
    LANGame,
    InterGame,
}
