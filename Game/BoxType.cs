/// <summary>
/// Box kinds. None is the only value declared, so it is also the default.
/// </summary>
public enum BoxType
{
    None,
}
