/*
 * Keeps one shared instance holding two spawn-point lists and a map from building ID to target
 * transform. RegisterSpawnPontTransformList refills the lists from the scene, so it must run before
 * GetRandSpawnPointTransform, which otherwise returns null. Building targets are registered,
 * replaced or removed by ID, and RegisterPlayerBuildingPathNavMeshAgent sends an agent to the
 * registered target. Unknown IDs and null agents are ignored.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using XLua;



[Hotfix(HotfixFlag.Stateless)]
public class CBuildingPathManager
{
    #region Member variables

    //生成点位 点位需要手动添加
    private List<Transform> SpawnPointTransformList = new List<Transform>();
    //在里面的生成点
    private List<Transform> SpawnPointInsideMapTransformList = new List<Transform>();

    //Buildingpath根据全局ID 随时引用刷新
    private Dictionary<int,Transform> BuildingPathDictionary = new Dictionary<int, Transform>();

    #endregion

    #region Registered Singleton

    /// <summary>
    /// Created once when the class is first used; the private constructor means no other instance
    /// can exist.
    /// </summary>
    private static readonly CBuildingPathManager BuildingPathManager = new CBuildingPathManager();
    private CBuildingPathManager()
    {

    }

    public static CBuildingPathManager GetInstrance()
    {
        return BuildingPathManager;
    }

    public Transform GetRandSpawnPointTransform(bool InsideState = false)
    {
        // The flag picks the inside list; false, the default, picks the outside list.
        var pathSize = InsideState ? SpawnPointInsideMapTransformList.Count  : SpawnPointTransformList.Count;
        if (pathSize == 0)
        {
            return null;
        }
        // The upper bound is exclusive, so with 3 points the index is 0, 1 or 2.
        int randIndex = UnityEngine.Random.Range(0,pathSize);
        if(!InsideState)
            return SpawnPointTransformList[randIndex];
        else
        {
            return SpawnPointInsideMapTransformList[randIndex];
        }
    }

    //把生成点位引用放在列表里
    public void RegisterSpawnPontTransformList()
    {
        // Throws if no active object named BuildingRoot exists in the scene.
        var building_root = GameObject.Find("BuildingRoot").transform;
        // Only direct children are added; each call first drops the points of the map before.
        SpawnPointTransformList.Clear();
        SpawnPointInsideMapTransformList.Clear();
        foreach (Transform tr in building_root.Find("BornPoint"))
        {
            SpawnPointTransformList.Add(tr);
        }

        foreach (Transform tr in building_root.Find("BornPointInside"))
        {
            SpawnPointInsideMapTransformList.Add(tr);
        }
    }

    //世界坐标注册玩家寻路
    public void RegisterPlayerBuildingPathNavMeshAgent(int BuildingID,UnityEngine.AI.NavMeshAgent PlayerAgent)
    {
        if (PlayerAgent == null )
        {
            return;
        }

        if (BuildingPathDictionary.ContainsKey(BuildingID) == false)
        {
            return;
        }

        // The target's position is read once here, so later moves of the target are not followed.
        PlayerAgent.SetDestination(BuildingPathDictionary[BuildingID].position);
    }

    //注册开门点位
    //地图初始化一般调用这个
    public void RegisterBuildingPath(int BuildingID, Transform BuildingTargetTransform)
    {
        // A new ID is added; an existing ID gets its target replaced.
        if (BuildingPathDictionary.ContainsKey(BuildingID) == false)
        {
            BuildingPathDictionary.Add(BuildingID, BuildingTargetTransform);
        }
        else
        {
            BuildingPathDictionary[BuildingID] = BuildingTargetTransform;
        }

    }
    //删除寻路点位数据
    public void RemoveBuildingPath(int BuildingID)
    {
        if (BuildingPathDictionary.ContainsKey(BuildingID))
        {
            BuildingPathDictionary.Remove(BuildingID);
        }
    }
    //删除所有寻路点位
    public void RemoveAllBuildingPath()
    {
        BuildingPathDictionary.Clear();
    }


    #endregion
}
