/*
 * Places world-anchored icons on the UI canvas above characters: countdown bars that fill as time
 * runs out, money pop-ups that rise and vanish, and speech bubbles over a randomly chosen fireman.
 * Countdown bars and talk bubbles are stored in one dictionary from icon root transform to owning
 * player, so RefreshPlayerTopUIPostion moves both kinds together. Countdown state lives in a
 * parallel list that Update ticks every frame. Update destroys a bar and drops its dictionary
 * entry once the bar's time reaches zero. A circulating timer registered in InitUI spawns a talk
 * bubble at each interval, and a delayed call removes it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CPlayerTopUI : CBaseUI
{
    /// <summary>
    /// Countdown state for one bar. CurTime counts down from MaxTime, and CurIconImage is the fill
    /// image inside the bar's prefab.
    /// </summary>
    class CPlayerIconInfo
    {
        public float CurTime;
        public float MaxTime;
        public Image CurIconImage;

        public CPlayerIconInfo(float Time,Image IconImage)
        {
            MaxTime = CurTime = Time;
            CurIconImage = IconImage;
        }

        public float GetTimeScale()
        {
            // Fraction of time already spent, used as the bar's fill. For example, MaxTime 4 and
            // CurTime 1 give (4 - 1) / 4 = 0.75.
            return (MaxTime - CurTime) / MaxTime;
        }

        public void RefreshTime(float Time)
        {
            CurTime -= Time;
            // Clamping to exactly zero lets the equality test in Update's RemoveAll find finished
            // bars.
            if (CurTime < 0.0f)
            {
                CurTime = 0.0f;
            }
        }
    }

    ParticleSystem CurMoneyParticleSystem = null;
    /// <summary>
    /// Keys are the root transforms of countdown bars and talk bubbles. Values are the characters
    /// those icons follow.
    /// </summary>
    Dictionary<Transform, CPlayerBase> PlayerIconDictionary = new Dictionary<Transform, CPlayerBase>();
    List<CPlayerIconInfo> PlayerIconTimeList = new List<CPlayerIconInfo>();
    public CPlayerTopUI() : base(GameUIEnum.PlayerTopUI)
    {

    }

    protected override void InitUI()
    {
        base.InitUI();
        InstantiateUI("PlayerTopUI", "UI");

        //初始化计时器
        CTimerCirculateCall TalkTimer = new CTimerCirculateCall(GameConstant.GetInstance.TalkTimeInterval, TalkTimeCallBack);
        CTimerManager.Instance.RegisterTimer(TalkTimer);
        // One shared money particle effect is created once and kept stopped until AddMoneyIconUI
        // moves it and plays it.
        GameObject EffectObject = GameMain.instantiate(AssetBundleManager.GetAssetBundle(GameDefine.BuildingAssetBundle).LoadAsset<Object>("EffectGetMoneysmall")) as GameObject;
        EffectObject.transform.SetParent(RootMainUI.transform, false);
        CurMoneyParticleSystem = EffectObject.GetComponent<ParticleSystem>();
        CurMoneyParticleSystem.Stop();
    }

    public void AddPlayerTimeIconUI(float Time,CPlayerBase Player)
    {
        GameObject IconObject = GameMain.instantiate(AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle).LoadAsset<Object>("TimeIndicator")) as GameObject;
        IconObject.transform.SetParent(RootMainUI.transform, false);
        Image TimeImage = IconObject.transform.Find("TimeIndicator_fill").GetComponent<Image>();
        // The fill image is a direct child of the bar root, so Update can later reach the
        // dictionary key through its parent.
        PlayerIconTimeList.Add(new CPlayerIconInfo(Time, TimeImage));
        PlayerIconDictionary.Add(IconObject.transform, Player);
        RefreshPlayerTopUIPostion(Player);
    }

    /// <summary>
    /// 移除该角色头顶的信息图
    /// </summary>
    /// <param name="Player"></param>
    public void RemovePlayerTimeIconUI(CPlayerBase Player)
    {
        foreach (var PlayerIcon in PlayerIconDictionary)
        {
            if (PlayerIcon.Value == Player)
            {
                // The bar is only hidden. Its list and dictionary entries stay, so it keeps
                // counting down and is destroyed by Update when it hits zero.
                PlayerIcon.Key.gameObject.SetActive(false);
            }
        }
    }

    public void AddMoneyIconUI(long Money, Vector3 Postion)
    {
        AssetBundle ab = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        GameObject MoneyIconObject = GameMain.instantiate(ab.LoadAsset<Object>("Attribute_money")) as GameObject;
        MoneyIconObject.transform.SetParent(RootMainUI.transform, false);
        var IconItem = MoneyIconObject.transform.Find("MoneyIcon");
        (IconItem.Find("Text").GetComponent<Text>()).text = string.Format("+ {0}", GameCommon.MoneyConvertUnitToText(Money));
        // The pop-up is placed once at the given world position and does not follow any character.
        RefreshPlayerUIPostion(Postion, MoneyIconObject.transform);
        // Only the inner MoneyIcon child slides to local y 100 over one second, then the whole
        // pop-up root is destroyed.
        IconItem.DOLocalMoveY(100, 1.0f).OnComplete(()=> 
        {
            Object.Destroy(MoneyIconObject);
        });
        // Calls that overlap reuse the one effect, so each call moves it and restarts it at the
        // newest position.
        CurMoneyParticleSystem.transform.position = Postion;
        CurMoneyParticleSystem.Play();
    }

    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);
    }

    /// <summary>
    /// 刷新UI位置，单个刷新时要指定角色类
    /// </summary>
    /// <param name="Player"></param>
    public void RefreshPlayerTopUIPostion(CPlayerBase Player = null)
    {
        foreach (var PlayerIcon in PlayerIconDictionary)
        {
            //如过player为空则刷新全部UI位置 或者 是指定的角色则刷新UI位置
            if (Player == null || PlayerIcon.Value == Player)
            {
                // Each icon is re-projected from its character's current world position, so
                // callers must call this as characters move.
                RefreshPlayerUIPostion(PlayerIcon.Value.GetPlayerPostion(),PlayerIcon.Key);
            }
        }
    }

    /// <summary>
    /// 刷新某个UI根节点的位置
    /// </summary>
    /// <param name="Postion"></param>
    /// <param name="IconTransform"></param>
    void RefreshPlayerUIPostion(Vector3 Postion,Transform IconTransform)
    {
        IconTransform.localPosition =  GameFunction.WorldToLocalPointInRectangle(Postion, Camera.main, UICanvas, UICamera);
        // Scales icons with how much world height the canvas shows. For example, a canvas 1920
        // high with orthographicSize 9.6 gives 1920 / (9.6 * 2 * 100) = 1.
        IconTransform.localScale = Vector3.one * (UICanvas.GetComponent<RectTransform>().rect.height / (Camera.main.orthographicSize * 2 * 100f));
    }

    public override void Update(float timedelta)
    {
        base.Update(timedelta);
        //刷新角色头顶上的时间信息条
        foreach (var Player in PlayerIconTimeList)
        {
            //刷新时间
            Player.RefreshTime(timedelta);
            // Ticking and filling happen for every bar before removal, so a finished bar still
            // shows fill 1 on its last frame.
            Player.CurIconImage.fillAmount = Player.GetTimeScale();
        }
        //移除时间到0的信息条
        PlayerIconTimeList.RemoveAll((CPlayerIconInfo Value) =>
        {
            if (Value.CurTime == 0.0f)
            {
                // The parent of the fill image is the root transform that was used as the
                // dictionary key in AddPlayerTimeIconUI.
                Transform removeTransform = Value.CurIconImage.transform.parent;
                PlayerIconDictionary.Remove(removeTransform);
                Object.Destroy(removeTransform.gameObject);
                return true;
            }

            return false;
        });
    }

    public void TalkTimeCallBack(params object[] args)
    {
        AssetBundle ab = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        List<CPlayerBase> PlayerList = null;
        // When there is no fireman list, no bubble is spawned for this interval.
        if (!CPlayerManager.GetInstance().GetPlayer(RoleType_Enum.FiremanType, out PlayerList))
        {
            return;
        }
        TipsData RandomTips = null;
        CPlayerBase SelectPlayer = PlayerList[Random.Range(0, PlayerList.Count)];
        CTipsDataMgr TipsDataMgr = CGameDataMgr.Instance.TipsDataMgr;
        List<Transform> TalkTransformList = new List<Transform>();
        GameObject TalkObject = GameMain.instantiate(ab.LoadAsset<Object>("Talk_head")) as GameObject;
        TalkObject.transform.SetParent(RootMainUI.transform, false);
        //随机取一条话
        RandomTips = TipsDataMgr.GetTipsData((uint)Random.Range(GameConstant.GetInstance.TalkMinID, GameConstant.GetInstance.TalkMaxID + 1));
            (TalkObject.transform.Find("Text").GetComponent<Text>()).text = (RandomTips == null ? "我要变得强大!" : RandomTips.TipsText);
            // The tip ID comes from the integer Random.Range, which excludes its upper bound, so
            // TalkMaxID + 1 keeps TalkMaxID possible. A missing tip falls back to a fixed line.
            // The dictionary entry lets position refreshes keep the bubble over the chosen
            // fireman.
            PlayerIconDictionary.Add(TalkObject.transform, SelectPlayer);
            TalkTransformList.Add(TalkObject.transform);
        RefreshPlayerTopUIPostion(SelectPlayer);
        //隔几秒将其删掉
        GameMain.WaitForCall(GameConstant.GetInstance.TalkShowTime, () =>
        {
            // After TalkShowTime, each bubble is destroyed and its dictionary entry removed, so
            // later refreshes no longer touch it.
            foreach(var RemoveObject in TalkTransformList)
            {
            Object.Destroy(RemoveObject.gameObject);
            PlayerIconDictionary.Remove(RemoveObject);
            }
        });
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }
}
