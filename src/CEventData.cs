/*
 * One random-event row: type, text and icon names, and a reward type with its numeric parameter.
 */
using XLua;


[Hotfix]
public class CEventData
{
    public EventType_Enum Type;
    public uint ID;
    public string EventTilte;
    public string NpcIcon;
    public string EventText;
    public string AdButtonText;
    public EventReward_Type RewardType;
    public float RewardParam;
    public string PopUIIcon;
}
