/// <summary>
/// Three time units, Hour, Minute and Second, valued 0 to 2.
/// </summary>
public enum TimeType
{
    Hour,
    Minute,
    Second,
}
