/// <summary>
/// Two barrage kinds, Normal and Depth, with the values 0 and 1.
/// </summary>
public enum BarrageType
{
    Normal,
    Depth,
}
