/// <summary>
/// 旋转方式
/// </summary>
public enum RoataionType
{
    JustRotation,
    RotateAndStop,
    InverseAndStop,
    SineRoation,
    randdomSpeed
}
