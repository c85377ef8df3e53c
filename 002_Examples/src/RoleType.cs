public enum RoleType
{
    None,
}
