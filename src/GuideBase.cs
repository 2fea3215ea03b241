/*
 * Base of the tutorial spotlights, which sit on the guide mask's Image. Guide measures the target
 * in the canvas's local space, keeps its four corners (bottom-left, top-left, top-right,
 * bottom-right) and its centre, and gives the centre to the mask material as _Center; the
 * subclasses size the hole. A 3D target is the target rectangle's size centred where the
 * collider shows on screen. An extra scale is shrunk back over scaleTime: Update moves scaleTimer
 * from 0 to 1. While RaycastEnable is true the mask takes every click; while it is false, clicks
 * inside the hole pass through to what lies under it.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 引导基类
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class GuideBase : MonoBehaviour, ICanvasRaycastFilter
{
    /// <summary>
    /// 遮罩材质, the mask Image's material when Guide runs
    /// </summary>
    protected Material material;
    /// <summary>
    /// 目标在画布本地坐标中的四个角
    /// </summary>
    protected Vector3[] targetCorners = new Vector3[4];
    /// <summary>
    /// 缩放时间
    /// </summary>
    protected float scaleTime;
    /// <summary>
    /// 是否正在缩放
    /// </summary>
    protected bool isScaling;
    /// <summary>
    /// 缩放进度, from 0 to 1
    /// </summary>
    protected float scaleTimer;

    private Vector3 center;
    private bool bRaycastEnable = true;
    private Canvas CurCanvas;

    /// <summary>
    /// 引导框中心, in the canvas's local space
    /// </summary>
    public Vector3 Center
    {
        get
        {
            return center;
        }
    }

    /// <summary>
    /// 遮罩是否拦截所有点击
    /// </summary>
    public bool RaycastEnable
    {
        get
        {
            return bRaycastEnable;
        }
        set
        {
            bRaycastEnable = value;
        }
    }

    /// <summary>
    /// 引导方法
    /// </summary>
    /// <param name="_canvas">canvas元素，不可为空</param>
    /// <param name="_target">目标元素，不可为空</param>
    /// <param name="_translateType">移动类型，默认DIRECT：直接移动</param>
    /// <param name="_moveTime">移动时间</param>
    /// <param name="_scale">附加缩放值</param>
    /// <param name="_scaleTime">附加缩放时间</param>
    /// <param name="worldBoxConllider">3D目标的碰撞盒</param>
    public virtual void Guide(
        Canvas _canvas,
        RectTransform _target,
        TranslateType _translateType = TranslateType.Direct,
        float _moveTime = 1,
        float _scale = 0,
        float _scaleTime = 0, BoxCollider worldBoxConllider = null)
    {
        CurCanvas = _canvas;
        material = GetComponent<Image>().material;
        isScaling = false;
        Camera CanvasCamera = GameMain.UICamera.GetComponent<Camera>();

        if (worldBoxConllider != null)
        {
            // A 120 x 80 target over a collider seen at local (10, 20) gives corners from
            // (-50, -20) to (70, 60).
            Vector3 ColliderPoint = GameFunction.WorldToLocalPointInRectangle(worldBoxConllider.bounds.center, GameMain.MainCamera.GetComponent<Camera>(), _canvas, CanvasCamera);
            float HalfWidth = _target.rect.width * 0.5f;
            float HalfHeight = _target.rect.height * 0.5f;
            targetCorners[0] = ColliderPoint + new Vector3(-HalfWidth, -HalfHeight, 0);
            targetCorners[1] = ColliderPoint + new Vector3(-HalfWidth, HalfHeight, 0);
            targetCorners[2] = ColliderPoint + new Vector3(HalfWidth, HalfHeight, 0);
            targetCorners[3] = ColliderPoint + new Vector3(HalfWidth, -HalfHeight, 0);
        }
        else
        {
            Vector3[] WorldCorners = new Vector3[4];
            _target.GetWorldCorners(WorldCorners);
            for (int Index = 0; Index < WorldCorners.Length; Index++)
            {
                targetCorners[Index] = GameFunction.WorldToLocalPointInRectangle(WorldCorners[Index], CanvasCamera, _canvas, CanvasCamera);
            }
        }

        // Direct, the only move type, puts the centre on the target at once.
        center = (targetCorners[0] + targetCorners[2]) * 0.5f;
        material.SetVector("_Center", new Vector4(center.x, center.y, 0, 0));
    }

    protected virtual void Update()
    {
        if (!isScaling)
        {
            return;
        }

        // The frame that reaches 1 still counts as scaling, so a subclass applies the final size
        // before scaling stops on the next frame.
        if (scaleTimer >= 1)
        {
            isScaling = false;
            return;
        }
        scaleTimer = Mathf.Clamp01(scaleTimer + Time.deltaTime / scaleTime);
    }

    /// <summary>
    /// 点击是否被遮罩拦截: always while RaycastEnable is true, otherwise only outside the hole.
    /// </summary>
    public bool IsRaycastLocationValid(Vector2 ScreenPoint, Camera EventCamera)
    {
        if (bRaycastEnable || CurCanvas == null)
        {
            return true;
        }

        Vector2 LocalPoint = Vector2.zero;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(CurCanvas.GetComponent<RectTransform>(), ScreenPoint, EventCamera, out LocalPoint);
        bool InsideState = LocalPoint.x >= targetCorners[0].x && LocalPoint.x <= targetCorners[3].x
                        && LocalPoint.y >= targetCorners[0].y && LocalPoint.y <= targetCorners[1].y;
        return !InsideState;
    }
}
