/// <summary>
/// Loaded from Resources/AppInfo/AppInfo.xml by AppMain, which overwrites most fields and sends them
/// all to the version server.
/// </summary>
public class AppInfo
{
    public int os;
    public string os_version;
    public int platform;
    public int type;
    public int app_platform;
    public string app_version_name;
    public int app_version_code;
    public int app_version_build;
    public string device_type;
    public string device_id;
    public string market_id;
    public string guid;
    public int isJailBreakDevice;
    public int updater_version;
    public int cgi_version;
    public string memory_size;
    public int format;
    public string cpu;
}
