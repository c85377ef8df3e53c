/// <summary>
/// Two values: None, which is the default, and SDK.
/// </summary>
public enum FromType
{
    None,
    SDK,
}
