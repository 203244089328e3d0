/// <summary>
/// Declares an internal class with no members of any kind.
/// </summary>
internal class EmptyType
{
}
