/// <summary>
/// GameState
/// The round's state in GameMaster. The first value is the one before the player's Start sets
/// ReadyToRePlay, so it must not be Playing.
/// </summary>
public enum GameState
{
    WaitToStart,
    ReadyToRePlay,
    Playing,
    LevelComplete,
    LevelFail
}
