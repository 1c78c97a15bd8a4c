/*
 * Marker attribute with no stored data; its constructor takes no arguments.
 */
using UnityEngine;

/// <summary>
/// 为属性添加武器属性名称
/// </summary>
public class WeaponAttributeNameAttribute : PropertyAttribute
{
    public WeaponAttributeNameAttribute()
    {

    }
}
