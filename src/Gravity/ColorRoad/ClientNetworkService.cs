using System;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The online side of the client: the requests to the game server (ServerService) and the events its
    /// replies raise. The game server is not part of this build, so no reply comes here and GameLogin's
    /// timeout sends the game offline.
    /// </summary>
    public class ClientNetworkService
    {
        public static readonly ClientNetworkService Instance = new ClientNetworkService();

        public event Action<LoginResult, LoginReplyMessage> ReplyLoginEvent;
        public event Action<AccountResult> ReplyCreateAccountEvent;
        public event Action<int> ReplyGetServerVersionEvent;

        public RemoteServerService ServerService { get; } = new RemoteServerService();
    }
}
