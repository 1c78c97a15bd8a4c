/*
 * Widens letter spacing on a UI Text by moving mesh vertices. The text is split on '\n' into
 * lines, and Line objects give each line its slice of a flattened stream with six vertices per
 * character. Every line but the last counts one extra character. Within a line, the k-th character
 * (from 0) shifts right by k * _textSpacing. The shifted positions are written back to the
 * four-vertex quad mesh.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
    public float _textSpacing = 10;
    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text _text = GetComponent<Text>();
        if (_text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }

        List<UIVertex> verts = new List<UIVertex>();
        vh.GetUIVertexStream(verts);

        //换行分隔符
        string[] strs = _text.text.Split('\n');
        //按照换行做行号
        Line[] lines = new Line[strs.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            if (i == 0)
            {
                //第一行多1个
                lines[i] = new Line(0, strs[i].Length + 1);
            }
            else if (i > 0 && i < lines.Length - 1)
            {
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length + 1);
            }
            else
            {
                //最后一行少一个
                lines[i] = new Line(lines[i - 1].EndVertexIndex + 1, strs[i].Length);
            }
        }

        UIVertex vt;
        for (int i = 0; i < lines.Length; i++)
        {
            // Starting at +6 leaves each line's first character where it is.
            for (int j = lines[i].StartVertexIndex + 6; j <= lines[i].EndVertexIndex; j++)
            {
                if (j >= 0 && j < verts.Count)
                {
                    vt = verts[j];
                    //这里调节文字间距,以6个vertex为1组，_textSpacing调控间距
                    vt.position += new Vector3(_textSpacing * ((j - lines[i].StartVertexIndex) / 6), 0, 0);

                    verts[j] = vt;
                    // 每个字符在顶点流中占6个顶点，在网格中占4个顶点，通过MOD换算索引
                    if (j % 6 <= 2) 
                    {
                        vh.SetUIVertex(vt, (j / 6) * 4 + j % 6);
                    }
                    if (j % 6 == 4)
                    {
                        vh.SetUIVertex(vt, (j / 6) * 4 + j % 6 - 1);
                    }
                }
            }
        }
    }
}
