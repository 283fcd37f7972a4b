/// <summary>
/// Two camera kinds, CT_Single and CT_Double, with the values 0 and 1.
/// </summary>
public enum CameraType
{
    CT_Single,
    CT_Double,
}
