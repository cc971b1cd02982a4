// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Connection: the
// connection parameters the drivers create and fill in. Written from the callers in this repository.
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.DriverCommon.Connection
{
    public class ConnectionParameterIPSettings : IConnectionParameterIPSettings
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.IPSettings; }
        }

        public string Host { get; set; }

        public int Port { get; set; }
    }

    public class ConnectionParameterWifiSettings : IConnectionParameterWifiSettings
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.WifiSettings; }
        }

        public string Host { get; set; }

        public int Port { get; set; }
    }
}
