/*
 * Base class for screens shown on the shared always-on canvas. Each instance registers itself with
 * CGameUIManager when it is constructed. ShowUI builds the screen lazily through the virtual
 * InitUI, which subclasses implement with InstantiateUI to load a prefab from the UI asset bundle.
 * The canvas and the game event controller are static, so every screen shares them. LookOverTask
 * converts a player task into a building click event or a build confirmation event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[XLua.Hotfix]
public class CBaseUI
{
    /// <summary>
    /// Subclasses set this to mark whether the screen accepts input; GameUIAnimationState exposes
    /// it read-only.
    /// </summary>
    protected bool UIAnimationState = false;
    //ȫ
    static protected Canvas UICanvas = null;
    //ϲ
    protected Camera UICamera = null;
    //ڵ
    protected Transform RootUIParentPoint = null;
    //UI
    protected GameObject RootMainUI = null;
    //¼ 
    static protected GameEventController CurGameEventController = null;
    public bool GameUIAnimationState
    {
        get
        {
            return UIAnimationState;
        }
    }
    //¼ 캯 
    protected CBaseUI(GameUIEnum UIEnum)
    {
        // Registering in the constructor means every subclass instance is added to the manager
        // under the enum it passes, before any prefab exists.
        RootMainUI = null;
        //ϲ
        if(UICamera == null)
        {
            UICamera = GameMain.UICamera.GetComponent<Camera>();
        }
        //ɹUI
        CGameUIManager.GetInstance().AddGameUIOjbect(UIEnum, this);
    }
    //ʼUI
    protected virtual void InitUI()
    {
        
    }
    //ʾĺ
    public virtual void ShowUI(bool activeState = true)
    {
        //û вʼ
        if(RootMainUI == null)
        {
            //ʼUI
            InitUI();
        }
        // Checked again because InitUI may not create a root; the base InitUI is empty, so a
        // subclass that does not override it stays hidden.
        if (RootMainUI)
        {
            //صǰûʾ
            RootMainUI.SetActive(activeState);
        }
    }
    //ˢ׶Ŀæ
    public virtual void Update(float timedelta)
    {
      
    }
    //ʵUI
    protected GameObject InstantiateUI(string UIName, string RootPointName = "UI")
    {
        //ʵʧ
        if (UICanvas == null)
        {
            //ȡȫUI
            UICanvas = GameObject.Find("Canvas_AlwaysUI").GetComponent<Canvas>();
        }
        //ȡUIĸڵ
        RootUIParentPoint = UICanvas.transform.Find(RootPointName);
        //ȡԴ
        AssetBundle UIAsset = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        //ʵʼ
        RootMainUI = GameMain.instantiate(UIAsset.LoadAsset<UnityEngine.Object>(UIName)) as GameObject;
        //óɸڵ
        RootMainUI.transform.SetParent(RootUIParentPoint, false);
        return RootMainUI;
    }
    //ȡʾ״̬
    public bool IsActiveState()
    {
        // Unity's object truth test makes this false both when the root was never created and when
        // it has been destroyed.
        return RootMainUI && RootMainUI.activeSelf;
    }
    //ȡUI
    public RectTransform GetUIComponentRectTransform(string Path)
    {
        //Ϊ
        if(RootMainUI == null)
        {
            return null;
        }
        //ȡָ·UI
        Transform CurTransform = RootMainUI.transform.Find(Path);
        // Find takes a slash-separated path relative to the root; a missing child yields null
        // instead of an exception.
        if(CurTransform == null)
        {
            return null;
        }
        return CurTransform.GetComponent<RectTransform>();
    }
    //鿴ǷĽ
    protected bool LookOverTask(CTaskData CurTaskData, UnityEngine.Events.UnityAction CurTaskAction = null)
    {
        //Ϊ
        if (CurTaskData == null)
        {
            // A null task, or one the player does not hold, leads to no action and returns false.
            return false;
        }
        //绯ID
        List<CBuildingData> CurBuildingDataList = null;
        CPlayerController CurPlayerController = CPlayerController.GetInstance();
        CGameMapManager GameMapManager = CGameMapManager.GetInstance();
        //鿴ǷҰ
        if (!CurPlayerController.GameTaskDataDictionary.ContainsKey((ushort)CurTaskData.ID))
        {
            return false;
        }
        //ȡĽ
        CGameDataMgr.Instance.BuildingDataMgr.GetBuildingData(CurTaskData.BuildType, out CurBuildingDataList);
        // The building list holds every building of the task's BuildType, and each case acts on
        // the first match only.
        switch (CurTaskData.Type)
        {
            // For upgrade tasks, the target is the first building already placed on the map whose
            // own check accepts this task.
            case TaskType_Enum.ObjectUpgrade:
                {
                    //ȡһ
                    CBuildingData FindBuildingData = CurBuildingDataList.Find((CBuildingData Value)=> 
                    {
                        // GetBuilding fails for buildings not on the map, and the && stops
                        // CheckGameTaskState from running on a null building.
                        CBuildingBase CurBuildingBase = null;
                        //ڽУ¥ΪûиýȲУ
                        return GameMapManager.GetBuilding(Value.ID, out CurBuildingBase) && CurBuildingBase.CheckGameTaskState(CurTaskData);
                    });
                    //Ϊ
                    if(FindBuildingData != null)
                    {
                        CurGameEventController.OnBuildingClickEvent(FindBuildingData.ID, CurTaskData.ID, CurTaskAction);
                        return true;
                    }
                }
                break;
            // For unlock tasks, the target is the first building of that type not yet on the map.
            case TaskType_Enum.UnlockBuildings:
                {
                    //ȡһ
                    CBuildingData FindBuildingData = CurBuildingDataList.Find((CBuildingData Value) =>
                    {
                        CBuildingBase CurBuildingBase = null;
                        //ȡһûм¥
                        return !GameMapManager.GetBuilding(Value.ID, out CurBuildingBase);
                    });
                    if(FindBuildingData != null)
                    {
                        //ȡ¥
                        Vector3 BuildingPosition = Vector3.zero;
                        // The camera moves and the confirmation opens only if the map can give an
                        // unlock position for that building.
                        if(GameMapManager.GetUnlockBuildingPostion(FindBuildingData.ID, out BuildingPosition))
                        {
                            //ñ¥λ
                            CurPlayerController.RefreshCameraPostion(BuildingPosition);
                            CurGameEventController.OnBuildConfirmClickEvent(FindBuildingData.ID, CurTaskAction);
                            return true;
                        }
                    }
                }
                break;
        }
        // Reached for other task types and whenever no matching building was found.
        return false;
    }
    //رմUI
    public virtual void CloseUI()
    {
       
    }
    //UI
    public virtual void DestoryUI()
    {
        // The root reference is left in place; after Unity destroys the object it tests false, so
        // ShowUI would rebuild it.
        if (RootMainUI)
        {
            GameObject.Destroy(RootMainUI);
        }
    }
}
