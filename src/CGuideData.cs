/*
 * One tutorial step: target UI, highlight shape and scale, and movement timing; ShowDirection
 * starts at -1.
 */
using XLua;


[Hotfix]
public class CGuideData
{
    public bool Transparent;
    public int UIEnum;
    public string UIPath = string.Empty;
    public int ShowDirection = -1;
    public int Shape;
    public float ShapeScale;
    public float ScaleTime;
    public int MoveType;
    public float MoveTime;
}
