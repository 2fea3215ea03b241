/*
 * The game's start object. Its statics give every system the main camera, the UI camera and the
 * prompt layer, and its helpers instantiate prefabs and run coroutines on the one GameMain
 * instance, so plain classes can start a coroutine or delay a call.
 */
using System.Collections;
using UnityEngine;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GameMain : MonoBehaviour
{
    /// <summary>
    /// 唯一的游戏入口对象
    /// </summary>
    public static GameMain Instance = null;
    /// <summary>
    /// 主摄像机
    /// </summary>
    public static Transform MainCamera = null;
    /// <summary>
    /// UI摄像机
    /// </summary>
    public static Transform UICamera = null;
    /// <summary>
    /// 提示层节点(加载条、飘字)
    /// </summary>
    public static Transform PromptUIPointTransform = null;

    /// <summary>
    /// 地图可移动范围: x is the world x range and y the world z range the camera may pan over.
    /// </summary>
    public Rect MapSizeRect;

    /// <summary>
    /// 启动: the boot scene's GameMain holds the cameras, the always-on canvas and the event
    /// system, and keeps them across scene switches.
    /// </summary>
    void Awake()
    {
        Instance = this;
        MainCamera = transform.Find("MainCamera");
        UICamera = transform.Find("UICamera");
        PromptUIPointTransform = transform.Find("Canvas_AlwaysUI/PromptUI");
        DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 加载配置表, 初始化SDK, 登录, 进入玩家地图
    /// </summary>
    void Start()
    {
        CGameDataMgr.Instance.LoadAllCsv();
        COhayooSDK.Inst.SDKInit();
        CGameController GameController = CGameController.GetInstance();
        GameController.Login();
        COhayooSDK.Inst.InitLGLogManager(GameController.GetPlayerID());
        COhayooSDK.Inst.LoginEventLogReport();
        GameController.SwitchGameMap();
    }

    /// <summary>
    /// 游戏心跳
    /// </summary>
    void Update()
    {
        CTimerManager.Instance.Update(Time.deltaTime);
        CGameTimeManger.GameTimeManger.Update();
        CGameSceneManger.GetInstance().Update(Time.deltaTime);
        CGameUIManager.GetInstance().Update(Time.deltaTime);
        CPlayerManager.GetInstance().Update();
        CPlayerController.GetInstance().Update();
    }

    void OnApplicationPause(bool PauseState)
    {
        if (PauseState)
        {
            CGameController.GetInstance().SaveGame();
        }
    }

    void OnApplicationQuit()
    {
        CGameController.GetInstance().SaveGame();
    }

    /// <summary>
    /// 实例化对象
    /// </summary>
    public static Object instantiate(Object Original)
    {
        return Instantiate(Original);
    }

    /// <summary>
    /// 启动协程, on the GameMain instance.
    /// </summary>
    public static Coroutine SC(IEnumerator Routine)
    {
        return Instance.StartCoroutine(Routine);
    }

    /// <summary>
    /// 停止协程 started by SC.
    /// </summary>
    public static void ST(IEnumerator Routine)
    {
        Instance.StopCoroutine(Routine);
    }

    /// <summary>
    /// 延时调用: calls the action once, Seconds of game time from now.
    /// </summary>
    public static void WaitForCall(float Seconds, System.Action CallAction)
    {
        SC(WaitForCallEnumerator(Seconds, CallAction));
    }

    private static IEnumerator WaitForCallEnumerator(float Seconds, System.Action CallAction)
    {
        yield return new WaitForSeconds(Seconds);
        CallAction();
    }
}
