/*
 * A dormitory building that, on each scheduled tick, checks the schedule entry's type and opening
 * hours and then asks for a firefighter spawn. The spawn is requested with a flag that depends on
 * the 8–18 window and on whether the building was just created. It records resident firefighter
 * IDs, which drive CheckBuildingConform and GetBuildingPlayer, and reads its income and
 * upgrade-cost rates from the player's dormitory properties.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CBedroom : CBuildingBase {
    int FiremanSpawnStartTime = 8;                      // 消防员出生的开始时间
    int FiremanSpawnEndTime = 18;                       // 消防员出生的结束时间
    HashSet<uint> CurPlayerFiremanSet = new HashSet<uint>();        // 当前居住在此的消防员玩家ID

    public override bool ExecuteBuildingScheduledEvent(int CurTimeHour, int CurTimeMinute, CDailyScheduleData DailyScheduleData, bool FirstCreatState) {
        if (!CheckBuildingType(DailyScheduleData)) {
            return false;
        }

        // OpenTime packs both hours: 822 gives opening hour 8 and closing hour 22. The opening
        // hour is inclusive and the closing hour is exclusive.
        int OpenTime = DailyScheduleData.OpenTime / 100;
        int CloseTime = DailyScheduleData.OpenTime % 100;
        if (CurTimeHour < OpenTime || CurTimeHour >= CloseTime)
            return false;

        // Inside the 8–18 window the flag is the inverse of FirstCreatState; outside it the flag
        // is always false. The else branch covers exactly the remaining hours.
        if (CurTimeHour >= FiremanSpawnStartTime && CurTimeHour < FiremanSpawnEndTime) {
            SpawnPlayerCallback(!FirstCreatState, RoleType_Enum.FiremanType);
        }
        else if (CurTimeHour < FiremanSpawnStartTime || CurTimeHour >= FiremanSpawnEndTime) {
            SpawnPlayerCallback(false, RoleType_Enum.FiremanType);
        }
        return true;
    }

    public override float GetBuildingIncomePercentage() {
        return CPlayerController.GetInstance().PlayerData.PlayerPropetyDictionary[PropertyType_Enum.DormitoryIncomeType];
    }

    public override float GetBuildingUpgradeCostPercentage() {
        return CPlayerController.GetInstance().PlayerData.PlayerPropetyDictionary[PropertyType_Enum.DormitoryUpgradeType];
    }

    /// <summary>
    /// A character matches only when the schedule type fits and its ID is a resident here.
    /// </summary>
    public override bool CheckBuildingConform(uint PlayerID, CDailyScheduleData DailyScheduleData) {
        return CheckBuildingType(DailyScheduleData) && CurPlayerFiremanSet.Contains(PlayerID);
    }

    /// <summary>
    /// FurnitureID is ignored, and the set keeps a repeated ID only once.
    /// </summary>
    protected override void AddBuildingPlayerData(uint PlayerID, int FurnitureID) {
        CurPlayerFiremanSet.Add(PlayerID);
    }

    /// <summary>
    /// ID is ignored; the caller gets a copy of all resident IDs, so changing the list leaves the
    /// set unchanged.
    /// </summary>
    public override void GetBuildingPlayer(int ID, out List<uint> PlayerIDList) {
        PlayerIDList = new List<uint>(CurPlayerFiremanSet);
    }

    public override void DestoryBuilding()
    {
        base.DestoryBuilding();

    }
}
