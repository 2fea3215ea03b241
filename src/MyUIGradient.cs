/*
 * Recolours every vertex of a UI graphic by its position along one axis. ModifyMesh finds the
 * lowest and highest coordinate among the vertices and maps each vertex to a 0–1 fraction of that
 * span, minus Offset. It then blends from EndColor at the low edge to StartColor at the high edge.
 * The setters change the colours used at the next mesh rebuild.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/Gradient")]
public class MyUIGradient : BaseMeshEffect {

    [SerializeField]
    private Color32 StartColor = Color.white;
    [SerializeField]
    private Color32 EndColor = Color.black;
    [SerializeField]
    public Type GradientType ;
    [SerializeField]
    [Range(-1.5f,1.5f)]
    public float Offset;

    public override void ModifyMesh(VertexHelper helper) {

        // There is nothing to colour on an empty mesh, and vertexList[0] below would fail on it.
        if (!IsActive() || helper.currentVertCount == 0) {
            return;
        }

        List<UIVertex> vertexList = new List<UIVertex>();
        helper.GetUIVertexStream(vertexList);

        int vertexCount = vertexList.Count;

        switch (GradientType) {
            case Type.Vertical:
                {
                    float bottomY = vertexList[0].position.y;
                    float topY = vertexList[0].position.y;
                    float tempY = 0;
                    // Index 0 seeds both bounds, so the scan stops at 1; the else is enough
                    // because a value above the seeded top cannot also be below the bottom.
                    for (int i = vertexCount - 1; i >= 1; --i) {
                        tempY = vertexList[i].position.y;
                        if (tempY > topY) {
                            topY = tempY;
                        } else if (tempY < bottomY) {
                            bottomY = tempY;
                        }
                    }
                    // Reciprocal of the height, so the loop multiplies instead of dividing.
                    float UIElementHeight = 1 / (topY - bottomY);
                    UIVertex vertex = new UIVertex();
                    for (int i = 0; i < helper.currentVertCount; ++i) {
                        helper.PopulateUIVertex(ref vertex, i);
                        // Example: with bottom 0 and top 100, a vertex at y 25 with Offset 0 gets
                        // t 0.25, a quarter of the way from EndColor to StartColor. Offset 0.5
                        // gives t -0.25, which Color32.Lerp clamps to 0, plain EndColor.
                        vertex.color = Color32.Lerp(EndColor,StartColor,(vertex.position.y - bottomY) * UIElementHeight - Offset);
                        helper.SetUIVertex(vertex, i);
                    }
                    break;
                }
            case Type.Horizontal:
                {
                    float leftX = vertexList[0].position.x;
                    float rightX = vertexList[0].position.x;
                    float tempX = 0;
                    for (int i = vertexCount - 1; i >= 1; --i) {
                        tempX = vertexList[i].position.x;
                        if (tempX > rightX) {
                            rightX = tempX;
                        } else if (tempX < leftX) {
                            leftX = tempX;
                        }
                    }
                    float UIElementWidth = 1 / (rightX - leftX);
                    UIVertex vertex = new UIVertex();

                    for (int i = 0; i < helper.currentVertCount; ++i) {
                        helper.PopulateUIVertex(ref vertex, i);
                        vertex.color = Color32.Lerp(EndColor, StartColor, (vertex.position.x - leftX) * UIElementWidth- Offset);
                        helper.SetUIVertex(vertex, i);
                    }
                    break;
                }
        }
    }

    public Color32 GradientStartColor { set { StartColor = value; } }
    public Color32 GradientEndColor { set { EndColor = value; } }

    public enum Type {
        Vertical,
        Horizontal,
    }
}
