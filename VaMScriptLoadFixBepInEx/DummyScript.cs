/// <summary>
/// An empty public class with no members, fields or behaviour of its own.
/// </summary>
public class DummyScript
{
}
