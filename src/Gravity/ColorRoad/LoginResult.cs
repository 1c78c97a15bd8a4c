/*
 * Outcome of a login, raised with LoginReplyMessage through ReplyLoginEvent.
 */
namespace Gravity.ColorRoad
{
    public enum LoginResult
    {
        Success,
        InvalidLoginToken
    }
}
