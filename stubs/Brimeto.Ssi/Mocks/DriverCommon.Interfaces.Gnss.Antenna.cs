// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Antenna:
// the antenna feature base and the internal and external antennas. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Antenna;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Antenna
{
    public abstract class SsiAntennaBase : ISsiAntenna
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.Antenna; }
        }

        public bool IsSupported(AntennaType type)
        {
            return ListSupportedAntennaTypes().Contains(type);
        }

        public abstract IEnumerable<AntennaType> ListSupportedAntennaTypes();

        IReadOnlyList<AntennaType> ISsiAntenna.ListSupportedAntennaTypes()
        {
            return ListSupportedAntennaTypes().ToList();
        }

        public abstract IAntenna GetAntenna(AntennaType type);

        public abstract void SetAntenna(IAntenna antenna);

        public IAsyncResult BeginSetAntenna(IAntenna antenna, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(SetAntenna, antenna, callback, state);
        }

        public void EndSetAntenna(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }

    /// <summary>The antenna built into the receiver: its type id and serial are fixed.</summary>
    public class AntennaInternal : IAntennaInternal
    {
        public AntennaInternal(int id, string serialNumber, AntennaHeightConfiguration heightConfiguration, IEnumerable<MeasurementMethod> supportedMeasurementMethods)
        {
            ID = id;
            SerialNumber = serialNumber;
            HeightConfiguration = heightConfiguration;
            SupportedMeasurementMethods = supportedMeasurementMethods.ToList();
        }

        public AntennaType Type
        {
            get { return AntennaType.Internal; }
        }

        public int ID { get; private set; }

        public string SerialNumber { get; private set; }

        public AntennaHeightConfiguration HeightConfiguration { get; set; }

        public IEnumerable<MeasurementMethod> SupportedMeasurementMethods { get; private set; }
    }

    /// <summary>An antenna attached to the receiver: the user sets its type id and serial.</summary>
    public class AntennaExternal : IAntennaExternal
    {
        public AntennaExternal(int id, string serialNumber, AntennaHeightConfiguration heightConfiguration, IEnumerable<MeasurementMethod> supportedMeasurementMethods)
        {
            ID = id;
            SerialNumber = serialNumber;
            HeightConfiguration = heightConfiguration;
            SupportedMeasurementMethods = supportedMeasurementMethods.ToList();
        }

        public AntennaType Type
        {
            get { return AntennaType.External; }
        }

        public int ID { get; set; }

        public string SerialNumber { get; set; }

        public AntennaHeightConfiguration HeightConfiguration { get; set; }

        public IEnumerable<MeasurementMethod> SupportedMeasurementMethods { get; private set; }
    }
}
