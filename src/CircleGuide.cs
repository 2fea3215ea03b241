/*
 * Sets the radius of a circular tutorial spotlight through the material's _Slider value. The
 * radius is the half-diagonal of the target rectangle, so the circle reaches its corners. An
 * optional grow amount opens a larger radius, which the per-frame Update shrinks back toward the
 * base radius.
 */
using UnityEngine;
/// <summary>
/// 圆形引导类，可以引导矩形元素和圆形元素
/// </summary>
[XLua.Hotfix(XLua.HotfixFlag.Stateless)]
public class CircleGuide : GuideBase
{
    private float r;
    private float scaleR;

    /// <summary>
    /// 引导方法
    /// </summary>
    /// <param name="_canvas">canvas元素，不可为空</param>
    /// <param name="_target">目标元素，不可为空</param>
    /// <param name="_translateType">移动类型，默认DIRECT：直接移动</param>
    /// <param name="_moveTime">移动时间默认1（s），当TranslateType为CONSTSPEED时无效</param>
    /// <param name="_scale">附加缩放值，例如：1.2则放大后的半径为原始半径的2.2倍，大于等于1时生效，范围：[1, ∞）</param>
    /// <param name="_scaleTime">附加缩放时间若_scale生效则设置缩放时间</param>
    public override void Guide(
        Canvas _canvas,
        RectTransform _target,
        TranslateType _translateType = TranslateType.Direct,
        float _moveTime = 1,
        float _scale = 0,
        float _scaleTime = 0,BoxCollider worldBoxConllider = null)
    {
        base.Guide(_canvas, _target, _translateType, _moveTime, _scale, _scaleTime,worldBoxConllider);
        //根据v1和v2之间的距离计算初始半径
        var w0 = (targetCorners[3].x - targetCorners[0].x) * 0.5f;
        var h0 = (targetCorners[1].y - targetCorners[0].y) * 0.5f;

        //判断是否是3D对象计算大小
        if(worldBoxConllider != null)
        {
            w0 = _target.rect.width * 0.5f;
            h0 = _target.rect.height * 0.5f;
        }

        // A target 60 wide and 80 high gives w0 = 30, h0 = 40, and r = 50.
        r = Mathf.Sqrt(w0 * w0 + h0 * h0);

        //如果scale大于等于1 执行缩放
        if (_scale >= 1 && _scaleTime > 0)
        {
            scaleR = r * (1 + _scale);
            scaleTime = _scaleTime;
            isScaling = true;
            scaleTimer = 0;
        }
        else
        {
            scaleR = r;
        }
        material.SetFloat("_Slider", scaleR);
    }

    protected override void Update()
    {
        base.Update();
        if (isScaling)
        {
            // scaleTimer is the Lerp factor, clamped to [0, 1]. The radius therefore goes from
            // scaleR when it is 0 to r when it is 1.
            material.SetFloat("_Slider", Mathf.Lerp(scaleR, r, scaleTimer));
        }
    }
}
