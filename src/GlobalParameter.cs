/// <summary>
/// The video that a MediaPlayer loads by itself on its first Update when m_bFirst is left false.
/// </summary>
public class GlobalParameter
{
    public static string m_VID;
    public static int m_PlayType;
}
