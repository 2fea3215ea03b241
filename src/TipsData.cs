/*
 * One tip row: an ID and its text, which may hold string.Format placeholders.
 */
using XLua;


[Hotfix]
public class TipsData
{
    public uint TipsID;
    public string TipsText;
}
