/*
 * Serializable device ID that CreateAccount sends to the server as JSON.
 */
namespace Gravity.ColorRoad
{
    [System.Serializable]
    public class AccountArgs
    {
        public string deviceID;
    }
}
