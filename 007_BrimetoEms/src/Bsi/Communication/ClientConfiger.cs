using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Bsi.Communication
{
    /// <summary>
    /// How an NTRIP client talks to its caster.
    /// </summary>
    [Code(Developers.Joshua)]
    public enum ClientMode
    {
        Http
    }

    /// <summary>
    /// Caster address, login and mount point of an NTRIP client.
    /// </summary>
    [Code(Developers.Joshua)]
    public class ClientConfiger
    {
        public ClientConfiger(string caster, int port, string user, string password, string mountPoint, ClientMode mode)
        {
            Caster = caster;
            Port = port;
            User = user;
            Password = password;
            MountPoint = mountPoint;
            Mode = mode;
        }

        public string Caster { get; private set; }
        public int Port { get; private set; }
        public string User { get; private set; }
        public string Password { get; private set; }
        public string MountPoint { get; private set; }
        public ClientMode Mode { get; private set; }
    }
}
