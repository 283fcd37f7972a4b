 /// <summary>
 /// 保存到本地数据的key值
 /// </summary>
public class PlayerPrefKey
{
    /// <summary>
    /// A PlayerPrefs key; renaming it makes earlier saved values unreachable.
    /// </summary>
    public static string FirstLaunch = "FirstLaunch";
}
