/*
 * One role row: the character prefab and its walking and running speeds.
 */
using XLua;


[Hotfix]
public class CRoleData
{
    public int ID;
    public string Prefab;
    public float Speed;
    public float RunSpeed;
}
