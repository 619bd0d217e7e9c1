/// <summary>
/// GameScenes
/// The scene the game is in; Title is the default until GameMaster or ShopManager1 sets it.
/// </summary>
public enum GameScenes
{
    Title,
    MainGame,
    Shop,
    Turning
}
