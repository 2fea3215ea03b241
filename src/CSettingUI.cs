/*
 * Runs the settings pop-up. Music and sound toggles start from the current AudioManager volumes
 * and switch them between 0 and 1. The panel slides in on ShowUI. A click on the background,
 * allowed only after the slide ends, slides it back to its starting height and asks the UI manager
 * to destroy it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CSettingUI : CBaseUI
{
    float SettingViewY;
    Transform SettingTransform;

    public CSettingUI() : base(GameUIEnum.SettingUI)
    {
    }

    protected override void InitUI()
    {
        base.InitUI();
        InstantiateUI("SettingPop", "UI");
        SettingTransform = RootMainUI.transform.Find("Image_BG");
        // The panel's starting height, kept so CloseUI can slide back to it.
        SettingViewY = SettingTransform.localPosition.y;

        Toggle MusicToggle = SettingTransform.Find("musicbg/Toggle_Music").GetComponent<Toggle>();
        // Any nonzero volume shows as on. Toggling writes back only full volume or silence.
        MusicToggle.isOn = !(AudioManager.Instance.MusicVolume == 0);
        MusicToggle.onValueChanged.AddListener((bool IsOnState) =>
        {
            AudioManager.Instance.PlaySound(1000);
            AudioManager.Instance.MusicVolume = IsOnState ? 1 : 0;
            XPointEvent.ExcuteCallBackState = true;
        });

        Toggle SoundToggle = SettingTransform.Find("Soundbg/Toggle_sound").GetComponent<Toggle>();
        SoundToggle.isOn = !(AudioManager.Instance.SoundVolume == 0);
        SoundToggle.onValueChanged.AddListener((bool IsOnState) =>
        {
            AudioManager.Instance.PlaySound(1000);
            AudioManager.Instance.SoundVolume = IsOnState ? 1 : 0;
            XPointEvent.ExcuteCallBackState = true;
        });
    }

    public override void ShowUI(bool activeState = true)
    {
        base.ShowUI(activeState);
        if (activeState)
        {
            UIAnimationState = false;
            // UIAnimationState stays false while the panel slides to local y 0.
            SettingTransform.DOLocalMoveY(0, 0.5f).SetEase(Ease.InOutBack).OnComplete(() =>
            {
                // The background close listener is attached only after the slide finishes, so
                // clicks during the slide cannot close the panel.
                XPointEvent.AutoAddListener(RootMainUI.transform.Find("BG").gameObject, OnCloseEvent);
                UIAnimationState = true;
            });
        }
    }

    public override void CloseUI()
    {
        // Closing goes through CGameUIManager once the 0.3-second slide ends, rather than through
        // the base CloseUI.
        SettingTransform.DOLocalMoveY(SettingViewY, 0.3f).OnComplete(() =>
        {
            CGameUIManager.GetInstance().DestoryGameUIOjbect(GameUIEnum.SettingUI);
        });
    }

    void OnCloseEvent(GameEventTriggerType eventtype, object message, PointerEventData eventData)
    {
        if (eventtype != GameEventTriggerType.PointerClick)
        {
            return;
        }
        AudioManager.Instance.PlaySound(1000);
        CloseUI();
    }
}
