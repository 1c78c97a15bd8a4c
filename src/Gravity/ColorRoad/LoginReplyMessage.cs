namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game server's answer to a login, handed on with its result.
    /// </summary>
    public class LoginReplyMessage
    {
    }
}
