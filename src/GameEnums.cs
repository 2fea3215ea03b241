/*
 * The game's enums. Where a value is cast to or from an int, used as an index or read from a
 * table, the value is fixed here and the tables follow it. The column enums give each table's
 * column order: a member's value is the index of its column in every row.
 */

/// <summary>
/// 游戏界面枚举, the ten screens CGameUIManager builds; the guide table's UIEnum column holds
/// these values, and CGameUIManager rejects 10 or more.
/// </summary>
public enum GameUIEnum
{
    MainUI = 0,
    BuildingUI = 1,
    BuildConfirmUI = 2,
    OffLineRevenueUI = 3,
    TaskUI = 4,
    DoubleIncomeUI = 5,
    SettingUI = 6,
    PlayerTopUI = 7,
    EventUI = 8,
    GuideUI = 9,
}

/// <summary>
/// 界面事件类型, the pointer events XPointEvent forwards, plus its long press.
/// </summary>
public enum GameEventTriggerType
{
    PointerEnter,
    PointerExit,
    PointerDown,
    PointerUp,
    PointerClick,
    Drag,
    Drop,
    Scroll,
    InitializePotentialDrag,
    BeginDrag,
    Press,
}

/// <summary>
/// 游戏状态, passed back when a scene load finishes.
/// </summary>
public enum GameState_Enum
{
    GameState_Game,
}

/// <summary>
/// 角色状态机状态, one per state class in CPlayerState.cs; PlayerState_Count is a state's
/// value before its constructor sets one.
/// </summary>
public enum PlayerState_Enum
{
    PlayerState_Idle,
    PlayerState_Move,
    PlayerState_Skill,
    PlayerState_Hit,
    PlayerState_Anger,
    PlayerState_Dead,
    PlayerState_Count,
}

/// <summary>
/// 角色类型
/// </summary>
public enum RoleType_Enum
{
    FiremanType = 0,
    WorkerType = 1,
}

/// <summary>
/// 角色调度状态, held in CPlayerBase.PlayerAction as an int; -1 there means no dispatch, so no
/// member is -1.
/// </summary>
public enum RoleState_Enum
{
    FreeState = 0,
    AssignmentState = 1,
    CalculationState = 2,
    SchedulingState = 3,
}

/// <summary>
/// 玩家属性类型, the keys of the player's property dictionary.
/// </summary>
public enum PropertyType_Enum
{
    RestaurantIncomeType,
    DormitoryIncomeType,
    GarageIncomeType,
    RestaurantUpgradeType,
    DormitoryUpgradeType,
    GarageUpgradeType,
    GrossEarningsType,
    OfflineRevenueType,
    OfflineTimeType,
    EventProceedsType,
}

/// <summary>
/// 物品属性类型, the attribute keys of the object table's WorkingAddition cell; the value also
/// indexes the building panel's icon names, where 1 is "Money_2".
/// </summary>
public enum ArticlePropertyType_Enum
{
    MoneyType = 1,
}

/// <summary>
/// 建筑类型, the building table's BuildingType column and the schedule and task tables'
/// building types; 0 or any other value builds a plain CBuildingBase.
/// </summary>
public enum BuildingType_Enum
{
    BedRoomType = 1,
    ClassroomType = 2,
    RestaurantType = 3,
    GarageType = 4,
}

/// <summary>
/// 任务类型, the task table's Type column.
/// </summary>
public enum TaskType_Enum
{
    ObjectUpgrade = 1,
    UnlockBuildings = 2,
}

/// <summary>
/// 事件类型, the event table's Type column; CEventDataMgr files a type under slot value - 1, so
/// the three types are 1 to 3.
/// </summary>
public enum EventType_Enum
{
    EventType_None = 0,
    EventType_Random = 1,
    EventType_Coin = 2,
    EventType_Tourrist = 3,
}

/// <summary>
/// 事件奖励类型, the event table's RewardType column; any value other than EventReward_Coin pays
/// diamonds.
/// </summary>
public enum EventReward_Type
{
    EventReward_None = 0,
    EventReward_Coin = 1,
}

/// <summary>
/// 交互后续事件类型, the object table's TriggerEvent column; 0 means no event after the use.
/// </summary>
public enum InteractiveEventType_Enum
{
    IncomeEventType = 1,
    ActionEventType = 2,
}

/// <summary>
/// 排队方式, the value after # in the building table's ActionQueen pieces; UnawareType picks the
/// furniture at random and any other value takes it in list order. A piece without # is 0.
/// </summary>
public enum QueenType_Enum
{
    UnawareType = 0,
}

/// <summary>
/// 引导框移动方式, the guide table's MoveType column.
/// </summary>
public enum TranslateType
{
    Direct = 0,
}

/// <summary>
/// 摄像机后期效果
/// </summary>
public enum enEffectCameraType
{
    None = 0,
    Black,
    MotionBlur,
}

/// <summary>
/// AudioCsv.txt columns.
/// </summary>
public enum EAudioAttribute
{
    ID = 0,
    Name,
}

/// <summary>
/// MapCsv.txt columns.
/// </summary>
public enum EMapAttribute
{
    ID = 0,
    Name,
    IconPrefab,
    ScenePerfab,
    LockConditon,
    FloorPrefab,
    DefaultBuildID,
    LockBuildID,
    CostRate,
    UpCostRate,
    TaskStartID,
    Describe,
}

/// <summary>
/// BuidingCsv.txt columns.
/// </summary>
public enum EBuidingAttribute
{
    ID = 0,
    Name,
    IconPrefab,
    LockPrefab,
    BuildPrefab,
    DefaultObjectID,
    OjectID,
    NeedBuildID,
    Money,
    Actiontype,
    ActionQueen,
    MaxMember,
    BuildingType,
    DesDescribe,
}

/// <summary>
/// ObjCsv.txt columns.
/// </summary>
public enum EObjAttribute
{
    ID = 0,
    Name,
    Level,
    Cost,
    Prefab,
    Icon,
    WorkingAddition,
    Time,
    StartAction,
    EndAction,
    RelatedRoleId,
    ActionStart,
    ActionOver,
    TriggerEvent,
    ObjectType,
    bTimeUi,
    Shadow,
    Describe,
}

/// <summary>
/// DailyScheduleCsv.txt columns.
/// </summary>
public enum EDailyScheduleAttribute
{
    ID = 0,
    Name,
    BuildingType,
    OpenTime,
    OperationTime,
    OjectType,
}

/// <summary>
/// EventCsv.txt columns.
/// </summary>
public enum EEventAttri
{
    ID = 0,
    Type,
    EventTilte,
    NpcIcon,
    EventText,
    AdButtonText,
    RewardType,
    RewardParam,
    PopUIIcon,
}

/// <summary>
/// Guide.txt columns; the table has no ID column, a step is its row.
/// </summary>
public enum EGuideAttri
{
    UIEnum = 0,
    UIPath,
    Transparent,
    ShowDirection,
    Shape,
    ShapeScale,
    ScaleTime,
    MoveType,
    MoveTime,
}

/// <summary>
/// TipsCsv.txt columns.
/// </summary>
public enum ETipsAttri
{
    ID = 0,
    TipsText,
}

/// <summary>
/// RoleCsv.txt columns.
/// </summary>
public enum ERoleAttri
{
    ID = 0,
    Prefab,
    Speed,
    RunSpeed,
}

/// <summary>
/// TaskCsv.txt columns.
/// </summary>
public enum ETaskAttri
{
    ID = 0,
    Name,
    Type,
    BuildType,
    ObjectID,
    ObjectParam,
    TargetNum,
    Money,
    Diamond,
    Description,
    Briefing,
}
