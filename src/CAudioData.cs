/*
 * Pairs an audio table ID with its name, one row per record.
 */
using XLua;
[Hotfix]


public class CAudioData
{
    public uint AudioID;
    public string AudioName;
}
