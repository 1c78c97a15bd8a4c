/// <summary>
/// TipUI1 的提示类型
/// </summary>
public static class TipType
{
    public const int LuckyTip = 0;
}
