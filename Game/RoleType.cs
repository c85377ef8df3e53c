/// <summary>
/// Role kinds. None is the only value declared.
/// </summary>
public enum RoleType
{
    None,
}
