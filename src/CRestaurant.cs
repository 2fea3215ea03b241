/*
 * Restaurant building that reads its income and upgrade-cost percentages from the local player's
 * property dictionary, using the restaurant income and upgrade entries. Destroying it only defers
 * to the base building.
 */
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CRestaurant : CBuildingBase
{
    public CRestaurant()
    {
    }
    // 获取建筑收入百分比
    public override float GetBuildingIncomePercentage()
    {
        return CPlayerController.GetInstance().PlayerData.PlayerPropetyDictionary[PropertyType_Enum.RestaurantIncomeType];
    }
    // 获取建筑更新成本百分比
    public override float GetBuildingUpgradeCostPercentage()
    {
        return CPlayerController.GetInstance().PlayerData.PlayerPropetyDictionary[PropertyType_Enum.RestaurantUpgradeType];
    }
    // 摧毁建筑
    public override void DestoryBuilding()
    {
        base.DestoryBuilding();
    }
}
