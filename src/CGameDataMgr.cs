/*
 * Owns one instance of every static-data manager, each created empty in the constructor, and loads
 * their tables in LoadAllCsv. Until LoadAllCsv runs, the audio, map, building, object, schedule,
 * event and guide lookups find nothing.
 */
using XLua;


[LuaCallCSharp(GenFlag.No)]
public class CGameDataMgr
{
    // 版本数据管理器
    public CServerABVerDataMgr SerABVerDataMgr;
    public CLocalABVerDataMgr LocalABVerDataMgr;

    public CTipsDataMgr TipsDataMgr;
    [LuaCallCSharp(GenFlag.No)]
    public static CGameDataMgr Instance = new CGameDataMgr();

    public CAudioDataMgr AudioDataMgr;
    public CMapDataMgr MapDataMgr;
    public CBuildingDataMgr BuildingDataMgr;
    public CObjectDataMgr ObjectDataMgr;
    public CRoleDataMgr RoleDataMgr;
    public CDailyScheduleDataMgr DailyScheduleDataMgr;
    public CTaskDataMgr TaskDataMgr;
    public CEventDataMgr EventDataMgr;
    public CGuideDataMgr GuideDataMgr;

    public CGameDataMgr()
    {
        SerABVerDataMgr = new CServerABVerDataMgr();
        LocalABVerDataMgr = new CLocalABVerDataMgr();
        TipsDataMgr = new CTipsDataMgr();
        AudioDataMgr = new CAudioDataMgr();
        MapDataMgr = new CMapDataMgr();
        BuildingDataMgr = new CBuildingDataMgr();
        ObjectDataMgr = new CObjectDataMgr();
        RoleDataMgr = new CRoleDataMgr();
        DailyScheduleDataMgr = new CDailyScheduleDataMgr();
        TaskDataMgr = new CTaskDataMgr();
        EventDataMgr = new CEventDataMgr();
        GuideDataMgr = new CGuideDataMgr();
    }

    /// <summary>
    /// Call once: the dictionary-backed loaders throw on the repeated IDs a second pass would add,
    /// and the guide list would double.
    /// </summary>
    public void LoadAllCsv()
    {
        // 游戏逻辑静态数据加载
        TipsDataMgr.LoadTipsCsvFile();
        AudioDataMgr.LoadAudioDataFile();
        MapDataMgr.LoadGameMapDataFile();
        BuildingDataMgr.LoadBuidingDataFile();
        ObjectDataMgr.LoadObjectDataFile();
        RoleDataMgr.LoadRoleDataFile();
        DailyScheduleDataMgr.LoadDailyScheduleDataFile();
        TaskDataMgr.LoadTaskDataFile();
        EventDataMgr.LoadEventDataFile();
        GuideDataMgr.LoadGuideDataFile();
    }
}
