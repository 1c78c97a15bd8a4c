using System;
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The connection to the game server. Connect starts one to NetworkCore's address and answers false
    /// when the network is disabled or no server is set; otherwise Connected follows, or ConnectionTimeout
    /// when the connection is not made within connectTimeout seconds (a refused or unreachable server
    /// included).
    /// </summary>
    public class ConnectionController
    {
        public static readonly ConnectionController Instance = new ConnectionController();

        public float connectTimeout = 5f;

        public bool DisableNetwork;

        public event Action ConnectionTimeout;
        public event Action Connected;

        public SessionController SessionController { get; } = new SessionController();

        private IEnumerator connecting;

        public bool Connect()
        {
            if (DisableNetwork)
            {
                return false;
            }
            Task connection = NetworkCore.Instance.Connect();
            if (connection == null)
            {
                return false;
            }
            connecting = WaitForConnection(connection);
            TimeService.Instance.StartTask(connecting);
            return true;
        }

        public void Disconnect()
        {
            if (connecting != null)
            {
                TimeService.Instance.StopTask(connecting);
                connecting = null;
            }
            NetworkCore.Instance.Close();
        }

        private IEnumerator WaitForConnection(Task connection)
        {
            float deadline = Time.realtimeSinceStartup + connectTimeout;
            while (connection.Status != TaskStatus.RanToCompletion)
            {
                if (Time.realtimeSinceStartup >= deadline)
                {
                    connecting = null;
                    NetworkCore.Instance.Close();
                    if (ConnectionTimeout != null)
                        ConnectionTimeout();
                    yield break;
                }
                yield return null;
            }
            connecting = null;
            if (Connected != null)
                Connected();
        }
    }
}
