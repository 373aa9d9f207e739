/// <summary>
/// Enum with two values: listener not required, or listener required.
/// </summary>
public enum MessengerMode
{
    DONT_REQUIRE_LISTENER,
    REQUIRE_LISTENER,
}
