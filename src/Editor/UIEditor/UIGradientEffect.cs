/*
 * Tints a UI graphic's mesh with a two-color gradient by multiplying each vertex color. Every four
 * consecutive vertices are treated as one quad, and a vertex's color is chosen by its position
 * within that quad. colA (taken from ColorB) and colB (from ColorA) mark opposite ends, and the
 * corner directions give the other two vertices their midpoint.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public class UIGradientEffect : BaseMeshEffect
{
	public enum UIGradientDirection
	{
		Vertical,
		Horizontal,
		TopLeftCorner,
		TopRightCorner,
		BottomRightCorner,
		BottomLeftCorner
	}

	public UIGradientDirection Direction;
	public Color ColorA = Color.white;
	public Color ColorB = new Color(1f, 1f, 1f, 0f);

	public override void ModifyMesh (VertexHelper vertexHelper)
	{
		if (!IsActive()){
			return;
        }

		int vertexCount = vertexHelper.currentVertCount;
		
		// Cannot get normals/color through Canvas's vertex helper when generating mesh via Button.
		// Therefore, another vertex (list) helper must be used instead.
		List<UIVertex> vertexList = new List<UIVertex>();
		vertexHelper.GetUIVertexStream(vertexList);
			
		UIVertex vertex = new UIVertex();
		Color colA = this.ColorB;
        Color colB = this.ColorA;

        for (int i = 0; i < vertexCount; i++)
		{
			// Each vertex is read, multiplied and written back at the same index, so only colors
			// change and the mesh layout stays as it was.
			vertexHelper.PopulateUIVertex(ref vertex, i);
			switch (this.Direction)
			{
				case UIGradientDirection.Horizontal:
					// Example: i = 5 gives 5 % 4 = 1, so (i - 1) % 4 == 0 and the vertex gets
					// colA; i = 6 and 7 get colB.
					vertex.color *= (i % 4 == 0 || (i - 1) % 4 == 0) ? colA : colB;
					break;
				case UIGradientDirection.Vertical:
					vertex.color *= (i % 4 == 0 || ((i - 3) % 4 == 0)) ? colA : colB;
					break;
				case UIGradientDirection.TopRightCorner:
					vertex.color *= (i % 4 == 0) ? colA : ((i - 2) % 4 == 0) ? colB : Color.Lerp(colB, colA, 0.5f);
					break;
				case UIGradientDirection.BottomRightCorner:
					vertex.color *= ((i - 1) % 4 == 0) ? colA : ((i - 3) % 4 == 0) ? colB : Color.Lerp(colB, colA, 0.5f);
					break;
				case UIGradientDirection.BottomLeftCorner:
					vertex.color *= (i % 4 == 0) ? colB : ((i - 2) % 4 == 0) ? colA : Color.Lerp(colA, colB, 0.5f);
					break;
				case UIGradientDirection.TopLeftCorner:
					vertex.color *= ((i - 1) % 4 == 0) ? colB : ((i - 3) % 4 == 0) ? colA : Color.Lerp(colA, colB, 0.5f);
					break;
			}
            vertexHelper.SetUIVertex(vertex, i);
		}
    }
}
