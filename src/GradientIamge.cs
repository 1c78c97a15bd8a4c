/*
 * Recolours a UI Graphic's mesh as a gradient toward `color`. With isMid on, each four-vertex quad
 * is split into two halves by new vertices at the midpoints of its v2–v3 and v1–v4 edges. Those
 * midpoints take `color`, and the GPU blends from the original corner colours toward them. With
 * isMid off, the bounding box of the triangle stream is measured. Each vertex's colour is then
 * blended from the first vertex's colour to `color` by its relative position along mDirection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GradientIamge : BaseMeshEffect
{
    
    [SerializeField]
    private Color color = Color.white;

    [SerializeField] 
    private bool isMid = true;
    
    /// <summary>
    /// Only read in the non-isMid branch; the midpoint mode ignores it.
    /// </summary>
    private enum Direction                                  // 渐变方式 水平或垂直
    {
        Vertical,
        Horizontal
    }
    
    [SerializeField]
    private Direction mDirection;
    
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive())
        {
            return;
        }
        if (vh.currentVertCount == 0)
        {
            return;
        }
        if (isMid)
        {
            List<UIVertex> vertices = new List<UIVertex>();
            // Steps four vertices at a time, so currentVertCount must be a multiple of four, as in
            // quad-based meshes. Otherwise PopulateUIVertex reads past the end.
            for(int a=0;a<vh.currentVertCount;a+=4)
            {
                UIVertex v1 = new UIVertex();
                UIVertex v2 = new UIVertex();
                UIVertex v3 = new UIVertex();
                UIVertex v4 = new UIVertex();
                vh.PopulateUIVertex(ref v1,a);
                vh.PopulateUIVertex(ref v2,a+1);
                vh.PopulateUIVertex(ref v3,a+2);
                vh.PopulateUIVertex(ref v4,a+3);
                UIVertex v5 = new UIVertex();

                // UVs are averaged like positions so the texture stays mapped across the split;
                // normal and tangent are copied from v1.
                v5.position = (v2.position+v3.position)/2;
                v5.uv0 = (v2.uv0+v3.uv0)/2;
                v5.color = color;
                v5.normal = v1.normal;
                v5.tangent = v1.tangent;
                
                UIVertex v6 = new UIVertex();
                v6.position = (v1.position+v4.position)/2;
                v6.uv0 = (v1.uv0+v4.uv0)/2;
                v6.color = color;                
                v6.normal = v1.normal;
                v6.tangent = v1.tangent;

                // Local order per quad is v1=0, v2=1, v5=2, v3=3, v4=4, v6=5, which the index loop
                // below relies on.
                vertices.Add(v1);
                vertices.Add(v2);
                vertices.Add(v5);
                vertices.Add(v3);
                vertices.Add(v4);
                vertices.Add(v6);
            }
            List<int> indices = new List<int>();
            // Each group of six becomes four triangles: (0,1,2) v1 v2 v5 and (0,2,5) v1 v5 v6 form
            // one half, and (2,3,4) v5 v3 v4 and (2,4,5) v5 v4 v6 form the other.
            for(int j=0;j<vertices.Count;j+=6){
                indices.Add(j);
                indices.Add(j+1);
                indices.Add(j+2);
                indices.Add(j);
                indices.Add(j+2);
                indices.Add(j+5);
                indices.Add(j+2);
                indices.Add(j+3);
                indices.Add(j+4);
                indices.Add(j+2);
                indices.Add(j+4);
                indices.Add(j+5);
            }
            // Clearing first makes the new indexed stream replace the original geometry instead of
            // adding to it.
            vh.Clear();
            vh.AddUIVertexStream(vertices, indices);
        }
        else
        {
            
            List<UIVertex> vList = new List<UIVertex>();

            vh.GetUIVertexStream(vList);                        // 获取顶点流
            if (vList == null || vList.Count == 0)
            {
                return;
            }

            // The gradient starts from the first vertex's colour, typically the Graphic's tint.
            Color col = vList[0].color;
            // topX and topY end up holding the smallest x and y, and botX and botY the largest.
            float topX = vList[0].position.x;                    // 拿到 最左
            float botX = vList[0].position.x;                    // 拿到 最右
            float topY = vList[0].position.y;                    // 拿到 最上r
            float botY = vList[0].position.y;                    // 拿到 最下

            // 获取当前Image 的四个角坐标
            for (int i = 1; i < vList.Count; i++)
            {
                float positionY = vList[i].position.y;          // 得到顶点世界坐标的纵坐标
                if (positionY > botY)
                {
                    botY = positionY;
                }
                else if (positionY < topY)
                {
                    topY = positionY;
                }
                float positionX = vList[i].position.x;           // 得到顶点世界坐标的横坐标
                if (positionX > botX)
                {
                    botX = positionX;
                }
                else if (positionX < topX)
                {
                    topX = positionX;
                }
            }

            for (int i = 0; i < vList.Count; i++)                     // 循环每一个顶点
            {
                UIVertex vTemp = vList[i];
                float delta = 0f;
                if (mDirection == Direction.Vertical)                   // 方向为垂直方向
                {
                    // Example, vertical: topY −50, botY 50 and vertex y 0 give delta 0.5, a
                    // halfway blend; y −50 gives 0 and keeps col. Color.Lerp clamps delta to 0..1.
                    delta = (vTemp.position.y - topY) / (botY - topY);    // delta 为顶点位置分比
                }
                else                                                    // 方向为水平方向
                {
                    delta = (vTemp.position.x - topX) / (botX - topX);    // delta 为顶点位置分比
                }

                vTemp.color = Color.Lerp(col, color, delta);             // 重新设置Image颜色
                vList[i] = vTemp;                                        // 向list中返回顶点信息
            }

            vh.Clear();
            // Rebuilds from the triangle list, three vertices per triangle, which is the format
            // GetUIVertexStream returned.
            vh.AddUIVertexTriangleStream(vList);
            }
        }
    
}
