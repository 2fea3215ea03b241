/*
 * Plain record of an asset bundle's ID, name, version, hash string and description.
 */
using XLua;


[Hotfix]
public class CServerABVerData
{
    public uint AssetBundleId;
    public string AssetBundleName;
    public uint AssetbundleVersion;
    public string AssetbundleMd5Str;
    public string DescriptionStr;
}
