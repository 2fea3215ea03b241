/*
 * Runs the task panel. RefreshTaskUI fills the prefab's existing rows, in order, from the player's
 * task progress dictionary and the task table. Each row shows its target, its reward, its
 * progress, and either a Go button or a Reward button. Both buttons carry the row's CTaskData as
 * the event message. Claiming a reward grants coins or diamonds, fires the effect callbacks set
 * through InitTaskData, advances the task through the player data and controller, and redraws the
 * panel. Showing and closing use the same slide pattern as the settings pop-up, and closing
 * destroys the panel through CGameUIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DG.Tweening;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CTaskUI : CBaseUI
{
    float TaskViewStartY = 0;
    Transform TaskViewTransform;
    Transform TaskViewContentTransform;
    /// <summary>
    /// Called after a reward is claimed so the main UI can refresh. It is also passed to
    /// LookOverTask.
    /// </summary>
    UnityAction CurTaskAction;

    public UnityAction<int,int> PlayMoneyAction;
    public UnityAction<int, int> PlayDiamondAction;

    public CTaskUI() : base(GameUIEnum.TaskUI)
    {

    }

    /// <summary>
    /// Stores the callbacks used by the reward and Go handlers. Until this runs they are null, and
    /// the handlers skip them.
    /// </summary>
    public void InitTaskData(UnityAction TaskAction,UnityAction<int, int> MoneyEffect, UnityAction<int, int> DiamondEffect)
    {
        CurTaskAction = TaskAction;
        PlayMoneyAction = MoneyEffect;
        PlayDiamondAction = DiamondEffect;
    }

    protected override void InitUI()
    {
        InstantiateUI("TaskPop", "PromptUI");
        TaskViewTransform = RootMainUI.transform.Find("View");
        TaskViewContentTransform = TaskViewTransform.Find("TaskView/Viewport/Content");
        TaskViewStartY = TaskViewTransform.localPosition.y;
    }

    void RefreshTaskUI()
    {
        int TaskIndex = 0;
        CTaskData TaskAdvanceData = null;
        Transform TaskItemTransform = null;
        int ChildCounts = TaskViewContentTransform.childCount;
        CPlayerController MainPlayController = CPlayerController.GetInstance();
        CTaskDataMgr TaskDataMgr = CGameDataMgr.Instance.TaskDataMgr;
        AssetBundle UIAssetBundle = AssetBundleManager.GetAssetBundle(GameDefine.UIAssetBundle);
        foreach (var Task in MainPlayController.GameTaskDataDictionary)
        {
            // Only as many tasks as the prefab has rows are shown. Extra tasks are dropped.
            if (TaskIndex >= ChildCounts)
            {
                break;
            }
            // Tasks missing from the task table are skipped without using up a row, so rows stay
            // packed.
            if (TaskDataMgr.GetTaskData(Task.Key, out TaskAdvanceData))
            {
                TaskItemTransform = TaskViewContentTransform.GetChild(TaskIndex);
                //完成任务要求
                TaskItemTransform.Find("Text_Target").GetComponent<Text>().text = TaskAdvanceData.Description;
                //奖励方式
                int RewardNum = TaskAdvanceData.Money > 0 ? TaskAdvanceData.Money : TaskAdvanceData.Diamond;
                TaskItemTransform.Find("Image_Reward").GetComponent<Image>().sprite = UIAssetBundle.LoadAsset<Sprite>(TaskAdvanceData.Money > 0 ? "Money_2" : "Diamond");
                TaskItemTransform.Find("Image_Reward/Text_Num").GetComponent<Text>().text = CGameDataMgr.Instance.TipsDataMgr.GetTipsText(2002, GameCommon.MoneyConvertUnitToText(RewardNum));
                //完成进度
                TaskItemTransform.Find("Image_FinishRateBG/Text_FinsihNum").GetComponent<Text>().text =
                     string.Format("{0}/{1}", Task.Value > TaskAdvanceData.TargetNum ? TaskAdvanceData.TargetNum : Task.Value, TaskAdvanceData.TargetNum);
                // The displayed count is capped at the target, but this rate is not. For example,
                // progress 7 of 5 shows "5/5" with rate 1.4. A target of 0 divides by 1, so any
                // progress of 1 or more counts as complete.
                float FinishRate = Task.Value / ((TaskAdvanceData.TargetNum == 0 ? 1 : TaskAdvanceData.TargetNum) * 1.0f);
                TaskItemTransform.Find("Image_FinishRateBG/Image_FinishRate").GetComponent<Image>().fillAmount = FinishRate;
                Transform StartTaskItem = TaskItemTransform.Find("Button_Go");
                Component RewardTaskItem = TaskItemTransform.Find("Button_Reward");

                //根据是否清算刷新按钮状态
                StartTaskItem.gameObject.SetActive(FinishRate < 1);
                RewardTaskItem.gameObject.SetActive(FinishRate >= 1);
                // The row's CTaskData is attached as the message that the handlers cast back from
                // message.
                XPointEvent.AutoAddListener(StartTaskItem.gameObject, OnLookOverTaskEvent, TaskAdvanceData);
                XPointEvent.AutoAddListener(RewardTaskItem.gameObject, OnTaskRewardEvent, TaskAdvanceData);
                TaskIndex++;
            }
        }
        //刷新是否显示完成所有任务显示
        TaskViewTransform.Find("Prompt").gameObject.SetActive(TaskIndex == 0);
        TaskViewTransform.Find("TaskView").gameObject.SetActive(TaskIndex != 0);
        // Rows beyond the last filled one are hidden.
        if (TaskIndex > 0)
        {
            for(; TaskIndex < ChildCounts; TaskIndex++)
            {
                TaskViewContentTransform.GetChild(TaskIndex).gameObject.SetActive(false);
            }
        }
        
    }

    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);
        if (activeState)
        {
            // Rows are filled before the slide starts, so the panel appears with current data.
            RefreshTaskUI();
            UIAnimationState = false;
            // Moving the panel to the last sibling draws it above the other UI under the same
            // parent.
            RootMainUI.transform.SetAsLastSibling();
            TaskViewTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(()=> 
            {
                UIAnimationState = true;
                // The close listener is added only after the slide finishes.
                XPointEvent.AutoAddListener(RootMainUI.transform.Find("TaskBG").gameObject, OnCloseEvent);
            });
        }
    }

    public override void CloseUI()
    {
        TaskViewTransform.DOLocalMoveY(TaskViewStartY, 0.3f).OnComplete(()=> 
        {
            CGameUIManager.GetInstance().DestoryGameUIOjbect(GameUIEnum.TaskUI);
        });
    }

    public override void DestoryUI()
    {
        base.DestoryUI();
    }

    /// <summary>
    /// 关闭任务面板
    /// </summary>
    /// <param name="eventtype"></param>
    /// <param name="message"></param>
    /// <param name="eventData"></param>
    void OnCloseEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        CloseUI();
    }

    void OnLookOverTaskEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }
        CTaskData TaskData = (CTaskData)message;
        if (TaskData == null)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        // The panel closes only when LookOverTask reports true.
        if (LookOverTask(TaskData, CurTaskAction))
        {
            OnCloseEvent(eventtype, null, eventData);
        }
    }

    void OnTaskRewardEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }
        CTaskData TaskData = (CTaskData)message;
        if (TaskData == null)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        CPlayerController MainPlayController = CPlayerController.GetInstance();
        // The task ID must still be in the progress dictionary. Otherwise nothing is granted.
        if (!MainPlayController.GameTaskDataDictionary.ContainsKey((ushort)TaskData.ID))
        {
            return;
        }

        CLocalPlayerData LocalPlayer = MainPlayController.PlayerData;
        // This matches the row display: a positive Money pays coins, and otherwise Diamond is
        // paid.
        if (TaskData.Money > 0)
        {
            LocalPlayer.ChangePlayerCoin(TaskData.Money);
            if (PlayMoneyAction != null)
            {
                PlayMoneyAction(10, 20);
            }
        }
        else
        {
            LocalPlayer.ChangePlayerDiamond((uint)TaskData.Diamond);
            if (PlayDiamondAction != null)
            {
                PlayDiamondAction(10, 20);
            }
        }
        // The claim is reported, the player data is given the claimed ID, and the controller
        // rechecks task state. Only after that is the panel redrawn, so it reflects the updated
        // tasks.
        COhayooSDK.Inst.TaskEventLogReport((ushort)TaskData.ID);
        LocalPlayer.GetNewTaskID((ushort)TaskData.ID);
        MainPlayController.CheckTaskState();
        RefreshTaskUI();
        //通知主UI刷新数据
        if (CurTaskAction != null)
        {
            CurTaskAction();
        }
    }
}
