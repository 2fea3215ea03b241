/*
 * Holder for the local asset bundle versions; nothing reads or fills it yet.
 */
using XLua;


// 本地资源包版本数据管理器
[Hotfix]
public class CLocalABVerDataMgr
{
}
