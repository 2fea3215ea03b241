/*
 * Base scene element whose default ProcessTick does nothing and returns true.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CBaseObject
{
    public CBaseObject()
    {

    }

    public virtual bool ProcessTick(float timedelta)
    {
        return true;
    }
}
