using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Gravity.ColorRoad
{
    /// <summary>
    /// The game's end of the network: the game server's address (Init(host, port); Init() sets none, for
    /// offline play) and the socket to it, one request a line.
    /// </summary>
    public class NetworkCore
    {
        public static readonly NetworkCore Instance = new NetworkCore();

        private string host;
        private int port;
        private TcpClient client;

        public void Init()
        {
            Close();
            host = null;
        }

        public void Init(string host, int port)
        {
            Close();
            this.host = host;
            this.port = port;
        }

        /// <summary>
        /// Starts connecting to the server; null when no server is set.
        /// </summary>
        internal Task Connect()
        {
            if (string.IsNullOrEmpty(host))
            {
                return null;
            }
            client = new TcpClient();
            return client.ConnectAsync(host, port);
        }

        internal void Send(string request)
        {
            if (client == null || !client.Connected)
            {
                return;
            }
            byte[] line = Encoding.UTF8.GetBytes(request + "\n");
            client.GetStream().Write(line, 0, line.Length);
        }

        internal void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
        }
    }
}
