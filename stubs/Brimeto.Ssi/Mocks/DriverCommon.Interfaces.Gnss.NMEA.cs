// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.NMEA: the
// NMEA output feature base. Written from the callers in this repository.
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.NMEAOutput;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.NMEA
{
    public abstract class SsiNmeaOutputBetaBase : ISsiNmeaOutputBeta
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.NmeaOutputBeta; }
        }

        public abstract IEnumerable<NmeaDevicePort> ListSupportedNmeaDevicePort();

        public abstract INmeaOutputSettings CreateNmeaOutputSettings(NmeaDevicePort nmeaDevicePort);

        public abstract void ConfigureNmeaOutput(INmeaOutputSettings outputSettings);
    }
}
