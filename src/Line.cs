/*
 * Maps one text line to its slice of a UI vertex stream at six vertices per character, so
 * TextSpacing can find each line's first and last vertex.
 */
using UnityEngine;
using UnityEngine.UI;


public class Line
{
    int _startVertexIndex, _endVertexIndex, _vertexCount;

    public int StartVertexIndex
    {
        get
        {
            return _startVertexIndex;
        }
    }
    public int EndVertexIndex
    {
        get
        {
            return _endVertexIndex;
        }
    }
    public int VertexCount
    {
        get
        {
            return _vertexCount;
        }
    }

    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        // The end index is inclusive: length 3 from start 6 gives 18 vertices, indices 6 through
        // 23.
        _endVertexIndex = length * 6 - 1 + startVertexIndex;
        _vertexCount = length * 6;
    }
}
