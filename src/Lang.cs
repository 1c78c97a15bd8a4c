/// <summary>
/// 多语言文字：英文版取 EN，中文版取 CN
/// </summary>
public static class Lang
{
    public static string S(string key)
    {
        return GameStrings.Get(key, SetLanguage.Instance.Language ? "EN" : "CN");
    }
}
