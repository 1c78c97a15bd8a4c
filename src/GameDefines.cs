/// <summary>
/// 打包开关
/// </summary>
public static class GameDefines
{
    //从后台获取游戏配置
    public static bool getConfigFromServer = true;
    //开启红包
    public static bool isRedPackageEnable = true;
    //版号版本
    public static bool isBanhao = false;
}
