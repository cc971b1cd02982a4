// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Connection: the PIN,
// PUK, serial port and radio parameters the XNP sensor base (021) creates with its defaults.
// Written from the callers in this repository.
using Brimeto.Ssi.Connection;

namespace Brimeto.Ssi.DriverCommon.Connection
{
    public class ConnectionParameterPin : IConnectionParameterPin
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.Pin; }
        }

        public string Pin { get; set; }
    }

    public class ConnectionParameterPuk : IConnectionParameterPuk
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.Puk; }
        }

        public string Puk { get; set; }
    }

    public class ConnectionParameterSerialSettings : IConnectionParameterSerialSettings
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.SerialSettings; }
        }

        public int Port { get; set; }
    }

    /// <summary>Radio channel and network id, with the ranges the instrument allows.</summary>
    public class ConnectionParameterRadioCommonSettings : IConnectionParameterRadioCommonSettings
    {
        public ConnectionParameterType Type
        {
            get { return ConnectionParameterType.RadioCommonSettings; }
        }

        public int Channel { get; set; }

        public int NetworkId { get; set; }

        public int ChannelMinimum { get; set; }

        public int ChannelMaximum { get; set; }

        public int NetworkIdMinimum { get; set; }

        public int NetworkIdMaximum { get; set; }
    }
}
