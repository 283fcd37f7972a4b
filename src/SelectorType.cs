/// <summary>
/// Three selector kinds, Normal, Focused and HallItem, valued 0 to 2.
/// </summary>
public enum SelectorType
{
    Normal,
    Focused,
    HallItem,
}
