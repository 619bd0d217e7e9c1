/// <summary>
/// GameLanguage
/// Cast to int, it indexes the English, simplified and traditional Chinese text tables.
/// </summary>
public enum GameLanguage
{
    English = 0,
    Chinese_S = 1,
    Chinese_T = 2
}
