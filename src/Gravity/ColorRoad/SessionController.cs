namespace Gravity.ColorRoad
{
    /// <summary>
    /// The session on the game server: Login asks the server to log this device in.
    /// </summary>
    public class SessionController
    {
        public void Login()
        {
            NetworkCore.Instance.Send("Login");
        }
    }
}
