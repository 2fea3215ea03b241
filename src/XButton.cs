/*
 * A Button whose look is forced every frame from four flags set by SetNormal, SetHighlighted,
 * SetPressed and SetDisabled, instead of following the pointer. Disabling also turns off raycast
 * blocking on a CanvasGroup, so the button gets no clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// button按钮简化版
/// </summary>
public class XButton : Button
{

    bool highlighted = false;
    bool pressed = false;
    bool disabled = false;
    bool normal = true;

    /// <summary>
    /// Cleared by SetDisabled and restored by SetHighlighted, or by SetNormal only while the group
    /// still blocks raycasts. So SetNormal right after SetDisabled leaves clickable false, Update
    /// applies no state, and the disabled look stays.
    /// </summary>
    bool clickable = true;
    CanvasGroup group;

    protected override void Awake()
    {
        base.Awake();
        // An existing CanvasGroup is not stored here; the setters fetch it later when group is
        // null.
        if (!gameObject.GetComponent<CanvasGroup>()) {
            group = gameObject.AddComponent<CanvasGroup>();
        }
    }

    private void Update()
    {
        if (normal && clickable) {
            // Applied instantly each frame, overriding any transition the base class started.
            DoStateTransition(SelectionState.Normal, true);
        } else if (highlighted) {
            DoStateTransition(SelectionState.Highlighted, true);
        } else if (pressed) {
            DoStateTransition(SelectionState.Pressed, true);
        } else if (disabled) {
            DoStateTransition(SelectionState.Disabled, true);
        }
    }

    /// <summary>
    /// 设置正常状态
    /// </summary>
    public void SetNormal()
    {
        normal = true;
        highlighted = false;
        pressed = false;
        disabled = false;
        if (group == null) {
            group = GetComponent<CanvasGroup>();
            if (group == null) {
                group =gameObject.AddComponent<CanvasGroup>();
            }
        }
        if (group.blocksRaycasts) {
            clickable = true;
        }
    }

    /// <summary>
    /// 高亮
    /// </summary>
    public void SetHighlighted()
    {
        normal = false;
        highlighted = true;
        pressed = false;
        disabled = false;
        if (group == null) {
            group = GetComponent<CanvasGroup>();
            if (group == null) {
                group = gameObject.AddComponent<CanvasGroup>();
            }
        }
        group.blocksRaycasts = true;
        clickable = true;
    }

    public void SetPressed()
    {
        normal = false;
        highlighted = false;
        pressed = true;
        disabled = false;
    }

    public void SetDisabled()
    {
        normal = false;
        highlighted = false;
        pressed = false;
        disabled = true;
        if (group == null) {
            group = GetComponent<CanvasGroup>();
            if (group == null) {
                group = gameObject.AddComponent<CanvasGroup>();
            }
        }
        group.blocksRaycasts = false;
        clickable = false;
    }

    /// <summary>
    /// Empty overrides keep the base Selectable from switching to its pressed state on pointer down
    /// and up.
    /// </summary>
    public override void OnPointerDown(PointerEventData eventData)
    {
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
    }
}
