/*
 * Pairs a player id and role type with the CRoleData found by role id in CGameDataMgr; CPlayerBase
 * reads the prefab and speeds from it.
 */
using UnityEngine;
using XLua;

/// <summary>
/// Ҷ
/// </summary>
[Hotfix]
public class CPlayerData
{
    /// <summary>
    /// Ψһ
    /// </summary>
    private uint nPlayerID;
    public uint PlayerID
    {
        set
        {
            nPlayerID = value;
        }

        get
        {
            return nPlayerID;
        }

    }
    
    /// <summary>
    /// ɫ
    /// </summary>
    private CRoleData CurRoleData;
    public CRoleData RoleData{
        get{
            return CurRoleData;
        }
    }

    /// <summary>
    /// ˵
    /// </summary>
    private RoleType_Enum nPlayerType;
    public RoleType_Enum PlayerType
    {
        set{
            nPlayerType = value;
        }
        get{
            return nPlayerType;
        }
    }

    /// <summary>
    /// The role lookup fills CurRoleData through an out parameter once; RoleData has no setter, so
    /// the role cannot be swapped later.
    /// </summary>
    public CPlayerData(uint ID,int RoleID,RoleType_Enum RoleType){

        nPlayerID = ID;
        nPlayerType = RoleType;
        CGameDataMgr.Instance.RoleDataMgr.GetRoleData(RoleID,out CurRoleData);

    }
}
