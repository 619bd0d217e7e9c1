/// <summary>
/// ESkin
/// 皮肤枚举
/// </summary>
public enum ESkin
{
    /// <summary>
    /// Null is set to 100, so Pifu1 through Pifu9 take 101 to 109.
    /// </summary>
    Null = 100,
    Pifu1,
    Pifu2,
    Pifu3,
    Pifu4,
    Pifu5,
    Pifu6,
    Pifu7,
    Pifu8,
    Pifu9
}
