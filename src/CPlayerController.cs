/*
 * Keeps one shared player controller that owns the local player data and records the state of each
 * task the player holds. It calls a listener once those states are refreshed. It also tweens the
 * main camera toward a target point and keeps the top player UI in step while the camera moves.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using XLua;
using static GameConstant;


[Hotfix]
public class CPlayerController
{
    public CLocalPlayerData PlayerData { get { return LocalPlayerData; } }

    /// <summary>
    /// Created on the first GetInstance call and then reused.
    /// </summary>
    private static CPlayerController PlayerController = null;
    private CLocalPlayerData LocalPlayerData = null;
    private Dictionary<ushort, int> CurTaskDataDictionary = new Dictionary<ushort, int>();
    private UnityAction CurTaskAction = null;

    public CPlayerController()
    {
        LocalPlayerData = new CLocalPlayerData();
    }

    public Dictionary<ushort,int> GameTaskDataDictionary{ get { return CurTaskDataDictionary; } }
    public UnityAction TaskAction { get { return CurTaskAction; } set { CurTaskAction = value; } }

    public static CPlayerController GetInstance()
    {
        if (PlayerController == null)
        {
            PlayerController = new CPlayerController();
        }

        return PlayerController;
    }
    public void CheckTaskState()
    {
        // Rebuilt on each call: IDs absent from the task table drop out, and a repeated ID in
        // TaskIdList makes Add throw.
        CurTaskDataDictionary.Clear();

        int nTaskState = 0;
        CTaskData curTaskData = null;
        CTaskDataMgr taskDataMgr = CGameDataMgr.Instance.TaskDataMgr;

        foreach (var m_taskId in PlayerData.TaskIdList)
        {
            if (taskDataMgr.GetTaskData(m_taskId, out curTaskData))
            {
                CGameMapManager.GetInstance().CheckGameTaskState(curTaskData, out nTaskState);
                CurTaskDataDictionary.Add(m_taskId, nTaskState);
            }
        }

        // 执行任务回调函数
        if (CurTaskAction != null)
        {
            CurTaskAction();
        }
    }
    public void RefreshCameraPostion(Vector3 TargetPostion)
    {
        float y = GameMain.MainCamera.position.y;
        // Steps back from the target along the camera's view direction by a distance computed from
        // the current height and the camera's pitch, adds the shared offset, then restores the
        // height so only X and Z change.
        TargetPostion = y / Mathf.Sin(GameMain.MainCamera.eulerAngles.x * Mathf.Deg2Rad) * (-GameMain.MainCamera.forward) + TargetPostion + GameConstant.GetInstance.CameraOffset;
        TargetPostion.y = y;
        CPlayerTopUI PlayerTopUI = CGameUIManager.GetInstance().GetGameUIObject(GameUIEnum.PlayerTopUI) as CPlayerTopUI;
        // A 0.3 second tween; OnUpdate repositions the top UI on every tween frame so it follows
        // the camera.
        GameMain.MainCamera.DOMove(TargetPostion, 0.3f).OnUpdate(() => {PlayerTopUI.RefreshPlayerTopUIPostion(null); });
    }

    public void DestoryPlayerData()
    {

    }
    public void Update()
    {
        
    }
}
