/// <summary>
/// ESlot
/// The three clothing parts, taken as (ESlot)(200 + part), as ESkin takes 100 + suit.
/// </summary>
public enum ESlot
{
    Null = 200,
    Part1,
    Part2,
    Part3
}
