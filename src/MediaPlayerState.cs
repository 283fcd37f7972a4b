/// <summary>
/// The int values are the status codes of the Java MovieTexture.
/// </summary>
public enum MediaPlayerState
{
    NOT_READY,
    READY,
    PLAYING,
    PAUSED,
    STOPPED,
    END,
    ERROR,
    COUNT,
}
