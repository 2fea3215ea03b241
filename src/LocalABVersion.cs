/*
 * Pairs an asset bundle name with its local version number, both set by the constructor.
 */
using UnityEngine;
using XLua;


// 本地快照版本数据
[Hotfix]
public class LocalABVersion
{
    public string abname;
    public uint  version;
    public LocalABVersion(string abnameIn, uint intVersionIn)
    {
        abname       = abnameIn;
        version      = intVersionIn;
    }
}
