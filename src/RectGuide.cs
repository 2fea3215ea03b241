/*
 * Sets the half width and half height of a rectangular tutorial spotlight through the material's
 * _SliderX and _SliderY values, so the hole matches the target rectangle. An optional grow amount
 * opens a larger hole, which the per-frame Update shrinks back toward the target's size.
 */
using UnityEngine;
/// <summary>
/// 矩形引导类
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class RectGuide : GuideBase
{
    private float width;
    private float height;
    private float scaleWidth;
    private float scaleHeight;

    /// <summary>
    /// 引导方法
    /// </summary>
    /// <param name="_canvas">canvas元素，不可为空</param>
    /// <param name="_target">目标元素，不可为空</param>
    /// <param name="_translateType">移动类型，默认DIRECT：直接移动</param>
    /// <param name="_moveTime">移动时间</param>
    /// <param name="_scale">附加缩放值，例如：1.2则放大后的宽高为原始宽高的2.2倍，大于等于1时生效</param>
    /// <param name="_scaleTime">附加缩放时间若_scale生效则设置缩放时间</param>
    public override void Guide(
        Canvas _canvas,
        RectTransform _target,
        TranslateType _translateType = TranslateType.Direct,
        float _moveTime = 1,
        float _scale = 0,
        float _scaleTime = 0, BoxCollider worldBoxConllider = null)
    {
        base.Guide(_canvas, _target, _translateType, _moveTime, _scale, _scaleTime, worldBoxConllider);
        // A target 60 wide and 80 high gives a half width of 30 and a half height of 40.
        width = (targetCorners[3].x - targetCorners[0].x) * 0.5f;
        height = (targetCorners[1].y - targetCorners[0].y) * 0.5f;

        //判断是否是3D对象计算大小
        if (worldBoxConllider != null)
        {
            width = _target.rect.width * 0.5f;
            height = _target.rect.height * 0.5f;
        }

        //如果scale大于等于1 执行缩放
        if (_scale >= 1 && _scaleTime > 0)
        {
            scaleWidth = width * (1 + _scale);
            scaleHeight = height * (1 + _scale);
            scaleTime = _scaleTime;
            isScaling = true;
            scaleTimer = 0;
        }
        else
        {
            scaleWidth = width;
            scaleHeight = height;
        }
        material.SetFloat("_SliderX", scaleWidth);
        material.SetFloat("_SliderY", scaleHeight);
    }

    protected override void Update()
    {
        base.Update();
        if (isScaling)
        {
            // Goes from the grown size when scaleTimer is 0 to the target's size when it is 1.
            material.SetFloat("_SliderX", Mathf.Lerp(scaleWidth, width, scaleTimer));
            material.SetFloat("_SliderY", Mathf.Lerp(scaleHeight, height, scaleTimer));
        }
    }
}
