/*
 * Places UI over a point: a world point is projected to the screen through one camera, then into
 * the canvas's own local space through the camera that renders the canvas.
 */
using UnityEngine;
using XLua;

[Hotfix]
public class GameFunction
{
    /// <summary>
    /// 世界坐标转换为画布本地坐标: WorldCamera sees the point, CanvasCamera renders the canvas.
    /// </summary>
    public static Vector3 WorldToLocalPointInRectangle(Vector3 WorldPoint, Camera WorldCamera, Canvas CurCanvas, Camera CanvasCamera)
    {
        Vector2 LocalPoint = Vector2.zero;
        Vector3 ScreenPoint = WorldCamera.WorldToScreenPoint(WorldPoint);
        RectTransformUtility.ScreenPointToLocalPointInRectangle(CurCanvas.GetComponent<RectTransform>(), ScreenPoint, CanvasCamera, out LocalPoint);
        return LocalPoint;
    }

    /// <summary>
    /// 物体位置转换为画布本地坐标
    /// </summary>
    public static Vector3 WorldToLocalPointInRectangle(Transform WorldTransform, Camera WorldCamera, Canvas CurCanvas, Camera CanvasCamera)
    {
        return WorldToLocalPointInRectangle(WorldTransform.position, WorldCamera, CurCanvas, CanvasCamera);
    }
}
