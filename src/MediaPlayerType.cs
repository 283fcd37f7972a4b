public class MediaPlayerType
{
    /// <summary>
    /// The guide's sample video. It is outside SceneParameter's 0 to 7, so getScene gives the 2D
    /// screen plane.
    /// </summary>
    public const int GUIDE_THEATER = 8;
}
