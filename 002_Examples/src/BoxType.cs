public enum BoxType
{
    None,
}
