/*
 * Outcome of account creation, raised through ReplyCreateAccountEvent; its only value is Success.
 */
namespace Gravity.ColorRoad
{
    public enum AccountResult
    {
        Success
    }
}
