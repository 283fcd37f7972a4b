using System;
using UnityEngine;

/// <summary>
/// 资源管理
/// </summary>
public class ResMgr : SingletonMonoBehaviour<ResMgr>
{
    /// <summary>
    /// UI预制件路径
    /// </summary>
    public static string UIPrefabsPath = "Prefabs/UI/View/";

    public void Init()
    {

    }
    /// <summary>
    /// 加载uiroot
    /// </summary>
    public GameObject LoadUIRoot()
    {
        // Loads Prefabs/UI/View/UIRoot from a Resources folder; if the asset is absent,
        // Resources.Load gives null and Instantiate throws.
        GameObject obj = Instantiate(LoadRes(UIPrefabsPath+ "UIRoot")) as GameObject;
        return obj;
    }
    /// <summary>
    /// 加载资源
    /// </summary>
    public UnityEngine.Object LoadRes(string path)
    {
        return Resources.Load(path);
    }

}
