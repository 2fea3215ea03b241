/*
 * Holder for the server's asset bundle versions; nothing reads or fills it yet.
 */
using XLua;


// 服务器资源包版本数据管理器
[Hotfix]
public class CServerABVerDataMgr
{
}
