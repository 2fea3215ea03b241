/*
 * One task row. ObjectUpgrade tasks count furniture of ObjectID at level ObjectParam or more in
 * buildings of BuildType; UnlockBuildings tasks count built buildings of BuildType. TargetNum is
 * the count that completes the task, and Money, or Diamond when Money is 0, is its reward. Task
 * IDs run in sequence: the player's next task is the highest one so far plus 1.
 */
using XLua;


[Hotfix]
public class CTaskData
{
    public int ID;
    public TaskType_Enum Type;
    public int BuildType;
    public int ObjectID;
    public int ObjectParam;
    public int TargetNum;
    public int Money;
    public int Diamond;
    public string Name;
    public string Description;
    /// <summary>
    /// Format string for the main UI's shortcut: {0} is the progress and {1} the target.
    /// </summary>
    public string Briefing;
}
