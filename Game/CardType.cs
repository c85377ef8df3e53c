/// <summary>
/// Five card kinds. Normal, the first, is the enum's default value.
/// </summary>
public enum CardType
{
    Normal,
    AllPower,
    Boom,
    Repeal,
    Replace,
}
