/*
 * Keeps one screen object for each screen enum value and creates screens lazily when they are
 * first requested. GetGameUIObject checks that the enum value is in range, asks CreateGameUIObject
 * to build a missing screen, then reads the screen back from the dictionary. Screens are expected
 * to register themselves through AddGameUIOjbect. Once a screen is in the dictionary, it is ticked
 * by Update and hidden by CloseAllActiveGameUI until DestoryGameUIOjbect removes it.
 */
using System.Collections.Generic;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CGameUIManager {
    static CGameUIManager GameUIManager;

    Dictionary<GameUIEnum, CBaseUI> GameUIObjectDictionary = new Dictionary<GameUIEnum, CBaseUI>();

    /// <summary>
    /// The constructor is private, so GetInstance is the only way to get the shared manager.
    /// </summary>
    CGameUIManager() {

    }

    public static CGameUIManager GetInstance() {
        if (GameUIManager == null) {
            GameUIManager = new CGameUIManager();
        }

        return GameUIManager;
    }

    /// <summary>
    /// The new screen is not stored here; GetGameUIObject reads it back from the dictionary
    /// afterwards, so that lookup throws KeyNotFoundException unless the screen's construction
    /// called AddGameUIOjbect. Enum values with no case create nothing.
    /// </summary>
    void CreateGameUIObject(GameUIEnum UIEnum) {
        switch (UIEnum) {
            // 主ui界面 HUD
            case GameUIEnum.MainUI:
                new CMainUI();
                break;
            // 建造房屋 弹提示 UI 
            case GameUIEnum.BuildingUI:
                new CBuildingUI();
                break;
            // 建筑物界面 
            case GameUIEnum.BuildConfirmUI:
                new CBuildConfirm();
                break;

            // 离线收益 UI 
            case GameUIEnum.OffLineRevenueUI:
                new COfflineRevenue();
                break;
            // 任务界面
            case GameUIEnum.TaskUI:
                new CTaskUI();
                break;

            // 双倍收益UI
            case GameUIEnum.DoubleIncomeUI:
                new CDoubleIncomeUI();
                break;

            // 设置界面
            case GameUIEnum.SettingUI:
                new CSettingUI();
                break;

            // NPC 头部UI
            case GameUIEnum.PlayerTopUI:
                new CPlayerTopUI();
                break;

            case GameUIEnum.EventUI:
                new CEventUI();
                break;

            // 引导层
            case GameUIEnum.GuideUI:
                new CGuideUI();
                break;
        }
    }

    /// <summary>
    /// A second registration for the same enum is logged and ignored, so the first object is kept.
    /// </summary>
    public void AddGameUIOjbect(GameUIEnum UIEnum, CBaseUI UIObject) {
        if (IsGameUIObject(UIEnum)) {
            DebugLog.LogError("游戏界面对象重复添加!" + UIEnum);
            return;
        }

        GameUIObjectDictionary.Add(UIEnum, UIObject);
    }

    /// <summary>
    /// Destroys the screen before removing it; returns false when nothing was registered under that
    /// enum.
    /// </summary>
    public bool DestoryGameUIOjbect(GameUIEnum UIEnum) {
        if (IsGameUIObject(UIEnum)) {
            GameUIObjectDictionary[UIEnum].DestoryUI();
        }

        return GameUIObjectDictionary.Remove(UIEnum);
    }

    public CBaseUI GetGameUIObject(GameUIEnum UIEnum) {
        // Enum values of 10 or more are rejected: for example, (int)UIEnum == 10 logs an error and
        // returns null before any creation is tried.
        if ((int)UIEnum >= 10)
        {
            DebugLog.LogError("界面枚举类型无效");
            return null;
        }
            
        if(!IsGameUIObject(UIEnum)) {
            CreateGameUIObject(UIEnum);
        }

        return GameUIObjectDictionary[UIEnum];
    }

    /// <summary>
    /// Hides active screens but leaves them registered, so a later GetGameUIObject returns the same
    /// object.
    /// </summary>
    public void CloseAllActiveGameUI() {
        foreach (var item in GameUIObjectDictionary) {
            if (item.Value.IsActiveState()) {
                item.Value.ShowUI(false);
            }
        }
    }

    /// <summary>
    /// Every registered screen is ticked, whether it is shown or hidden.
    /// </summary>
    public void Update(float timedelta) {
        foreach (var item in GameUIObjectDictionary) {
            item.Value.Update(timedelta);
        }
    }

    public bool IsGameUIObject(GameUIEnum GameUIEnum) {
        return GameUIObjectDictionary.ContainsKey(GameUIEnum);
    }
}
