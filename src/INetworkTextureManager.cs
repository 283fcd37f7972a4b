/// <summary>
/// What callers use through NetworkTextureManager.Instance.
/// </summary>
public interface INetworkTextureManager
{
    bool DownloadTexture(string url, NetworkTextureManager.DownloadTextureCallback callback);
    void Update();
}
