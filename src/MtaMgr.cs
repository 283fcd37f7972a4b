/*
 * Sends custom key-value analytics events through MtaService after adding a fixed set of default
 * fields. Callers either pass their own dictionary or use TrackCustomKVEventDefaultParam, which
 * starts from an empty one.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Mta数据统计模块
/// </summary>
public class MtaMgr
{
    /// <summary>
    /// 初始化 GetAccId
    /// </summary>
    public static void Init()
    {
        String strAccId = null;
        strAccId = "YOUR_MTA_ACC_ID";
    }

    /// <summary>
    /// 统一使用这个参数提交，不然后台有些图表没法统计数据出来
    /// </summary>
    /// <param name="dict"></param>
    private static void MakeDefaultParam(Dictionary<String, String> dict)
    {
        dict.Add("qq", "1");
        dict.Add("wx_openid", "1");
        // The version is formatted as name.build, while every other field is the fixed string "1".
        dict.Add("app_ver", string.Format("{0}.{1}", AppMain.Instance.AppData.app_version_name, AppMain.Instance.AppData.app_version_build));
        dict.Add("os_ver", "1");
        dict.Add("call_type", "1");
        dict.Add("ref_page", "1");
        dict.Add("channel_id", "1");
        dict.Add("is_auto", "1");
        dict.Add("cur_page", "1");
        dict.Add("omgid", "1");
        dict.Add("omgbizid", "1");
    }

    public static void TrackCustomKVEventDefaultParam(String name)
    {
        Dictionary<string, string> dict = new Dictionary<string, string>();
        TrackCustomKVEvent(name, dict);
    }

    public static void TrackCustomKVEvent(String name, Dictionary<String, String> dict)
    {
        // The defaults are added in place, so the caller's dictionary keeps these extra keys
        // afterwards.
        MakeDefaultParam(dict);
        MtaService.TrackCustomKVEvent(name, dict);
    }
}
