namespace JceNetworkStack
{
    /// <summary>
    /// One server endpoint that ServerSwitchManager can pick.
    /// </summary>
    public class ServerInfo
    {
        public const int MAC_STATE_UNKONW = 0;

        public string host;
        public string port;
        public int macState;

        public ServerInfo(string host, string port, int macState)
        {
            this.host = host;
            this.port = port;
            this.macState = macState;
        }
    }
}
