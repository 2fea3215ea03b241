// MyUIGradient: each vertex coloured by its place along the axis, less the offset.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GradientTests
{
    // A graphic with the given vertices, three to a triangle.
    public class Shape : MaskableGraphic
    {
        /// <summary>
        /// Starts empty, so a Shape draws nothing until Points is set.
        /// </summary>
        public Vector3[] Points = new Vector3[0];
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            foreach (Vector3 p in Points)
                vh.AddVert(p, Color.white, Vector2.zero);
            // Triangles are added only for whole triples; leftover vertices get none.
            for (int i = 0; i + 2 < Points.Length; i += 3)
                vh.AddTriangle(i, i + 1, i + 2);
        }
    }

    [Theory]
    [InlineData(MyUIGradient.Type.Vertical)]
    [InlineData(MyUIGradient.Type.Horizontal)]
    public void VertexColours_FollowTheAxis(MyUIGradient.Type axis)
    {
        Transform canvas = UiNodes.Canvas();
        GameObject go = UiNodes.Node("Shape", canvas, 0, 0, 100, 100, typeof(Shape));
        var shape = go.GetComponent<Shape>();
        // x spans 10..90, y spans -20..180.
        shape.Points = new[] { new Vector3(30, 30), new Vector3(10, 180), new Vector3(10, -20), new Vector3(90, -20), new Vector3(90, 180), new Vector3(50, 130) };
        var gradient = go.AddComponent<MyUIGradient>();
        Color32 start = new Color32(250, 10, 0, 255), end = new Color32(0, 110, 200, 55);
        gradient.GradientStartColor = start;
        gradient.GradientEndColor = end;
        gradient.GradientType = axis;
        gradient.Offset = 0.25f;
        EngineHost.Step();

        // t is each vertex's place along the axis over the shape's span. Vertically (y+20)/200: y
        // 30 gives 0.25 and y 130 gives 0.75. Horizontally (x−10)/80: x 50 gives 0.5.
        float[] along = axis == MyUIGradient.Type.Vertical
            ? new[] { 0.25f, 1f, 0f, 0f, 1f, 0.75f }
            : new[] { 0.25f, 0f, 0f, 1f, 1f, 0.5f };
        // With offset 0.25 the expected colour is Lerp(end, start, t−0.25); Color32.Lerp clamps,
        // so vertices at t ≤ 0.25 get end, and t = 1 lands three quarters of the way to start.
        Assert.Equal(along.Select(t => Color32.Lerp(end, start, t - 0.25f)), shape.MeshVertices.Select(v => v.color));

        // An empty mesh is left alone.
        shape.Points = new Vector3[0];
        // Marking the vertices dirty makes the next step rebuild the mesh, and the gradient runs
        // on an empty one.
        shape.SetVerticesDirty();
        EngineHost.Step();
        Assert.Empty(shape.MeshVertices);
        Assert.Empty(GameRun.Errors);
    }
}
