namespace Gravity.ColorRoad
{
    /// <summary>
    /// The client's way to its server. This build has no game server to play online with, so the server
    /// is the local one of offline play.
    /// </summary>
    public class ClientService
    {
        public static readonly ClientService Instance = new ClientService();

        public IServerService ServerService
        {
            get { return LocalServerService.Instance; }
        }
    }
}
