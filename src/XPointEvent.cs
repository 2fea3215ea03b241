/*
 * Forwards pointer events on its object to one registered callback, together with a fixed message.
 * It also adds a long press: a pointer held more than half a second fires Press once and
 * suppresses the click that follows. AutoAddListener gets or adds the component and sets the
 * callback. A click also resets every XButton under the same parent to normal and highlights this
 * object's own XButton.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 给物体添加一些点击事件
/// </summary>
public class XPointEvent : MonoBehaviour,
    IPointerEnterHandler,
    IPointerExitHandler,
    IPointerDownHandler,
    IPointerUpHandler,
    IPointerClickHandler,
    IDropHandler,
    IScrollHandler,
    ISelectHandler,
    IDeselectHandler,
    IMoveHandler,
    ISubmitHandler,
    ICancelHandler
{

    private object message;

    public delegate void CallBack(GameEventTriggerType eventtype, object message, PointerEventData eventData);

    /// <summary>
    /// Holds a single callback; AddListener replaces it rather than adding another.
    /// </summary>
    CallBack funCallBack = null;
    XButton myButton;

    private static XPointEvent AutoGetPointEvent(GameObject obj)
    {

        XPointEvent point = obj.GetComponent<XPointEvent>();
        if (point == null) {
            point = obj.AddComponent<XPointEvent>();
        }
        return point;
    }

    public static void AutoAddListener(GameObject obj, CallBack callback, object param = null)
    {
        AutoGetPointEvent(obj).AddListener(callback, param);
    }

    /// <summary>
    /// This class only sets it, to true, after a click reaches the callback.
    /// </summary>
    public static bool ExcuteCallBackState = false;
    private void SetSelect()
    {
        if (myButton != null) {
            // Needs a parent. With three tab buttons under one parent, clicking one sets all three
            // to normal and then highlights the clicked one.
            XButton[] allButton = transform.parent.GetComponentsInChildren<XButton>();
            for (int i = 0, imax = allButton.Length; i < imax; ++i) {
                allButton[i].SetNormal();
            }
            if (myButton != null) {
                myButton.SetHighlighted();
            }
        }
    }

    /// <summary>
    /// 添加事件监听回调
    /// </summary>
    /// <param name="callback">回调继续</param>
    /// <param name="param">传入参数</param>
    public void AddListener(CallBack callback, object param)
    {
        funCallBack = callback;
        message = param;

        // The XButton is looked up only here, so without AddListener SetSelect does nothing.
        if (myButton == null) {
            myButton = GetComponent<XButton>();
        }
    }

    private void ExcuteCallBack(GameEventTriggerType type, PointerEventData eventData)
    {
        if (funCallBack != null) {
            funCallBack(type, message, eventData);
        }
    }

    public virtual void OnPointerEnter(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.PointerEnter, eventData);
    }

    public virtual void OnPointerExit(PointerEventData eventData)
    {
        // Leaving the object cancels a pending long press.
        isPointerDown__ = false;
        ExcuteCallBack(GameEventTriggerType.PointerExit, eventData);
    }

    public virtual void OnDrag(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.Drag, eventData);
    }

    public virtual void OnDrop(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.Drop, eventData);
    }

    public virtual void OnPointerDown(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.PointerDown, eventData);
        // Kept so that OnPress, fired from Update, can pass the pointer data from the press.
        cachePointDownEventData__ = eventData;
        isPointerDown__ = true;
        longPressTriggered = false;
        // Time.time is scaled time, so with Time.timeScale at 0 a long press never fires.
        timePressStarted = Time.time;
    }

    public virtual void OnPointerUp(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.PointerUp, eventData);
        isPointerDown__ = false;
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        SetSelect();

        // Selection runs even after a long press; only the click callback is skipped.
        if (!longPressTriggered)
        {
            ExcuteCallBack(GameEventTriggerType.PointerClick, eventData);
            ExcuteCallBackState = true;
        }
    }

    public virtual void OnSelect(BaseEventData eventData)
    {
    }

    public virtual void OnDeselect(BaseEventData eventData)
    {
    }

    public virtual void OnScroll(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.Scroll, eventData);
    }

    public virtual void OnMove(AxisEventData eventData)
    {
    }

    public virtual void OnInitializePotentialDrag(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.InitializePotentialDrag, eventData);
    }

    public virtual void OnBeginDrag(PointerEventData eventData)
    {
        ExcuteCallBack(GameEventTriggerType.BeginDrag, eventData);
    }

    public virtual void OnSubmit(BaseEventData eventData)
    {
    }

    public virtual void OnCancel(BaseEventData eventData)
    {
    }

    public virtual void OnPress()
    {
        // Null only if OnPress is called before any pointer down on this object.
        if (cachePointDownEventData__ == null)
        {
            Debug.LogError("cacheEventIsNULL!");
            return;
        }
        ExcuteCallBack(GameEventTriggerType.Press, cachePointDownEventData__);
    }

    PointerEventData cachePointDownEventData__;
    bool isPointerDown__ = false;
    bool longPressTriggered = false;
    float timePressStarted = 0;
    private void Update()
    {
        if ( isPointerDown__ && !longPressTriggered)
        {
            // Example: a press at 10.0s and a frame at 10.6s give 0.6, which is over 0.5, so Press
            // fires once and longPressTriggered is set, and the click on release is not reported.
            if (Time.time - timePressStarted > 0.5f)
            {
                longPressTriggered = true;
                OnPress();
            }
        }
    }
}
