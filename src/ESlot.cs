/// <summary>
/// ESlot
/// The three clothing parts, taken as ESlot.Null + part, as ESkin takes ESkin.Null + suit.
/// </summary>
public enum ESlot
{
    Null = 200,
    Part1,
    Part2,
    Part3
}
