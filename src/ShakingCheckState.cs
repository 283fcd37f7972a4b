/// <summary>
/// Five states, START, STABLE, FIRST, SECOND and END, valued 0 to 4 in that order.
/// </summary>
public enum ShakingCheckState
{
    START,
    STABLE,
    FIRST,
    SECOND,
    END,
}
