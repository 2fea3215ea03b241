/*
 * Loads scenes in the background with activation held back, shows a loading bar, and lets the
 * scene switch only after the bar fills. A SwitchScene overload starts one of the LoadGameScene
 * coroutines. Each coroutine loads the scene asset bundle, starts the async load with
 * allowSceneActivation false and shows the loading UI. Update, driven from outside each frame,
 * advances the bar and finally allows activation, which lets the coroutine finish and run its
 * callback. ActivationGameScene then removes the loading UI.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using XLua;
using UnityEngine.UI;

/// <summary>
/// Pairs an asset bundle name with the byte ID of the game it belongs to.
/// </summary>
public struct DownloadEndGameAssetbundleInfo
{
    public string bundlename;
    public byte BelongGameId;
    public DownloadEndGameAssetbundleInfo(byte gameid, string name)
    {
        bundlename = name;
        BelongGameId = gameid;
    }
}

[Hotfix]
public class CGameSceneManger
{

    private CGameSceneManger()
    {
        bAsyncLoadingScene = false;
        fAsyncLoadProgress = 0f;
        LoadingProgressUI = null;
    }
    public static CGameSceneManger GameSceneManger;
    /// <summary>
    /// Created on first call rather than when the class loads.
    /// </summary>
    public static CGameSceneManger GetInstance()
    {
        if (GameSceneManger == null)
        {
            GameSceneManger = new CGameSceneManger();
        }
        return GameSceneManger;
    }

    /// <summary>
    /// 异步加载场景进度条界面对象
    /// </summary>
    GameObject LoadingProgressUI;
    /// <summary>
    /// 异步加载场景索引
    /// </summary>
    private AsyncOperation AsyncLoadSceneOperation;

    /// <summary>
    /// 是否是异步加载场景
    /// </summary>
    private bool bAsyncLoadingScene = false;

    /// <summary>
    /// 异步加载进度条
    /// </summary>
    float fAsyncLoadProgress = 0;

    /// <summary>
    /// 激活游戏场景
    /// </summary>
    public void ActivationGameScene()
    {
        // Acts only once loading has finished, activation has been allowed and the loading UI is
        // still shown.
        if (bAsyncLoadingScene || AsyncLoadSceneOperation == null || LoadingProgressUI == null)
        {
            return;
        }
        if (!AsyncLoadSceneOperation.allowSceneActivation || !LoadingProgressUI.activeSelf)
        {
            return;
        }
        LoadingProgressUI.SetActive(false);
        // After DestroyImmediate, Unity's null check treats the field as null, so the next
        // ShowLoadingProgressUI builds a new loading UI.
        GameObject.DestroyImmediate(this.LoadingProgressUI);
    }

    public void Update(float timedelta)
    {
        if (bAsyncLoadingScene)
        {
            UpdateAsyncLoadProgress();
        }
    }

    IEnumerator LoadGameScene(string scenename, GameState_Enum eGameState)
    {
        AssetBundleManager.LoadAssetBundleFromLocal(GameDefine.AssetBundleSavePath, GameDefine.SceneAssetBundle);
        bAsyncLoadingScene = true;
        AsyncLoadSceneOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenename);
        // With activation held, the operation cannot complete, so the yield below waits until
        // UpdateAsyncLoadProgress allows activation.
        AsyncLoadSceneOperation.allowSceneActivation = false;
        ShowLoadingProgressUI();
        yield return AsyncLoadSceneOperation;
        // Runs only after the new scene has been activated.
        CGameController.GetInstance().LoadSceneFinishCallBack(eGameState);
    }

    IEnumerator LoadGameScene(int sceneindex, GameState_Enum eGameState)
    {
        AssetBundleManager.LoadAssetBundleFromLocal(GameDefine.AssetBundleSavePath, GameDefine.SceneAssetBundle);
        bAsyncLoadingScene = true;
        AsyncLoadSceneOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(sceneindex);
        AsyncLoadSceneOperation.allowSceneActivation = false;
        ShowLoadingProgressUI();
        yield return AsyncLoadSceneOperation;
        CGameController.GetInstance().LoadSceneFinishCallBack(eGameState);
    }
    /// <summary>
    /// 加载 game场景
    /// </summary>
    /// <param name="mapID"></param>
    /// <returns></returns>
    IEnumerator LoadGameScene(string scenename, int mapID, Action<GameState_Enum,int> finishAction)
    {
        AssetBundleManager.LoadAssetBundleFromLocal(GameDefine.AssetBundleSavePath, GameDefine.SceneAssetBundle);
        bAsyncLoadingScene = true;
        AsyncLoadSceneOperation = UnityEngine.SceneManagement.SceneManager.LoadSceneAsync(scenename);
        AsyncLoadSceneOperation.allowSceneActivation = false;
        ShowLoadingProgressUI();
        yield return AsyncLoadSceneOperation;
        // Passes the map ID along with the game state so the caller knows which map to set up.
        finishAction(GameState_Enum.GameState_Game,mapID);
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="scenename"></param>
    /// <param name="eGameState"></param>
    public void SwitchScene(string scenename, GameState_Enum eGameState)
    {
        GameMain.SC(LoadGameScene(scenename, eGameState));
    }

    /// <summary>
    /// 切换场景
    /// </summary>
    /// <param name="sceneindex"></param>
    /// <param name="eGameState"></param>
    public void SwitchScene(int sceneindex, GameState_Enum eGameState)
    {
        GameMain.SC(LoadGameScene(sceneindex, eGameState));
    }
    /// <summary>
    /// switch to game
    /// </summary>
    /// <param name="mapID"></param>
    /// <param name="finishAction"></param>
    public void SwitchScene(int mapID, Action<GameState_Enum,int> finishAction)
    {
        CMapData CurOutMapData = null;
        // An unknown map logs an error and starts no load, so finishAction is never called.
        if (!CGameDataMgr.Instance.MapDataMgr.GetMapData(mapID, out CurOutMapData))
        {
            DebugLog.LogError(string.Format("加载场景 ID={0}失败!!!", mapID));
        }
        if (CurOutMapData != null)
        {
            GameMain.SC(LoadGameScene(CurOutMapData.ScenePerfab, mapID, finishAction));
        }

    }

    /// <summary>
    /// 显示加载进度条
    /// </summary>
    private void ShowLoadingProgressUI()
    {
        // The loading UI is created once and reused on later switches until ActivationGameScene
        // destroys it.
        if (LoadingProgressUI == null)
        {
            UnityEngine.Object LoadingPerfab = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle).LoadAsset<UnityEngine.Object>("Loading");
            LoadingProgressUI = GameMain.instantiate(LoadingPerfab) as GameObject;
            LoadingProgressUI.transform.SetParent(GameMain.PromptUIPointTransform, false);
        }
        LoadingProgressUI.SetActive(true);
        // Each load's bar starts empty, whatever the last load left.
        fAsyncLoadProgress = 0f;
    }

    /// <summary>
    /// 更新进度条
    /// </summary>
    void UpdateAsyncLoadProgress()
    {
        if (!bAsyncLoadingScene)
        {
            return;
        }
        // Unity's progress stops at 0.9 while activation is held. From there the bar grows by 0.05
        // per Update from its last stored value; e.g. a last stored 0.8 goes to roughly 0.85,
        // 0.90, 0.95, 1.00 and 1.05 before it passes 1.
        if (AsyncLoadSceneOperation.progress < 0.9f)
        {
            fAsyncLoadProgress = AsyncLoadSceneOperation.progress;
        }
        else
        {
            fAsyncLoadProgress += 0.05f;
        }
        if (LoadingProgressUI != null)
        {
            Image BGImage = LoadingProgressUI.transform.Find("ImageBG/Img_ProcessBar").GetComponent<UnityEngine.UI.Image>();
            BGImage.fillAmount = fAsyncLoadProgress;
        }

        // Passing 1 ends the progress phase and releases activation; fillAmount itself clamps
        // values above 1.
        if (fAsyncLoadProgress > 1f)
        {
            bAsyncLoadingScene = false;
            AsyncLoadSceneOperation.allowSceneActivation = true;
        }
    }
}
