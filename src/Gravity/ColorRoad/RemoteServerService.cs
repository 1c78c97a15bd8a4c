using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game server's requests as this client sends them, one line each over the connection. Their
    /// replies arrive as ClientNetworkService's events.
    /// </summary>
    public class RemoteServerService
    {
        public void GetServerVersion()
        {
            NetworkCore.Instance.Send("GetServerVersion");
        }

        public void SetPlatformInfo(PlatformInfo platformInfo)
        {
            NetworkCore.Instance.Send("SetPlatformInfo " + JsonUtility.ToJson(platformInfo));
        }

        public void CreateAccount(AccountArgs args)
        {
            NetworkCore.Instance.Send("CreateAccount " + JsonUtility.ToJson(args));
        }
    }
}
