namespace Common
{
}
