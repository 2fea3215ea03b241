using UnityEngine;

/// <summary>
/// 班级-combin
/// (用一个班级模拟所有的建筑)
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CClassroom : CBuildingBase
{     
           
    public CClassroom()
    {
        
    }
	
    /// <summary>
    /// 销毁班级
    /// </summary>
    public override void DestoryBuilding()
    {
        base.DestoryBuilding();
    }
}
