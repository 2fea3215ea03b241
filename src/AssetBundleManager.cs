/*
 * Loads asset bundles by name from a folder and keeps each one loaded, so every later request for
 * the same name gets the same bundle. GetAssetBundle loads a bundle from GameDefine's folder on
 * its first request. A bundle destroyed since it was kept counts as not loaded.
 */
using System.Collections.Generic;
using UnityEngine;
using XLua;

[Hotfix]
public static class AssetBundleManager
{
    /// <summary>
    /// 已加载的资源包, by bundle name.
    /// </summary>
    private static readonly Dictionary<string, AssetBundle> AssetBundleDictionary = new Dictionary<string, AssetBundle>();

    /// <summary>
    /// 从本地目录加载资源包: Path + "/" + Name, once; a bundle already loaded is kept.
    /// </summary>
    public static void LoadAssetBundleFromLocal(string Path, string Name)
    {
        AssetBundle CurAssetBundle = null;
        // Unity's null check is also true for a bundle that was destroyed, which is then loaded
        // again.
        if (AssetBundleDictionary.TryGetValue(Name, out CurAssetBundle) && CurAssetBundle != null)
        {
            return;
        }

        AssetBundleDictionary[Name] = AssetBundle.LoadFromFile(Path + "/" + Name);
    }

    /// <summary>
    /// 获取资源包, loading it from GameDefine.AssetBundleSavePath on first use.
    /// </summary>
    public static AssetBundle GetAssetBundle(string Name)
    {
        LoadAssetBundleFromLocal(GameDefine.AssetBundleSavePath, Name);
        return AssetBundleDictionary[Name];
    }
}
