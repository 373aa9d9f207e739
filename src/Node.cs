/// <summary>
/// Declares a class with no members of its own.
/// </summary>
public class Node
{
}
