/*
 * Empty marker attribute; its constructor takes no arguments and sets nothing.
 */
using UnityEngine;

public class IgnoreInspectorAttribute : PropertyAttribute
{
    public IgnoreInspectorAttribute()
    {
    }
}
