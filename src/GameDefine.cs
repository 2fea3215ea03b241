/*
 * Names of the asset bundles and the folder they are loaded from.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class GameDefine
{
    /// <summary>
    /// 数据表资源包
    /// </summary>
    public const string CsvAssetBundle = "csv";
    /// <summary>
    /// 界面资源包
    /// </summary>
    public const string UIAssetBundle = "ui";
    /// <summary>
    /// 建筑、角色、特效资源包
    /// </summary>
    public const string BuildingAssetBundle = "building";
    /// <summary>
    /// 场景资源包
    /// </summary>
    public const string SceneAssetBundle = "scene";

    /// <summary>
    /// 资源包目录, read each time because the engine sets it at run time.
    /// </summary>
    public static string AssetBundleSavePath
    {
        get
        {
            return Application.streamingAssetsPath;
        }
    }
}
