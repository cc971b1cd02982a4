namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    /// <summary>
    /// The mock's scanner feature: it is offered while the sensor is connected, and has no
    /// operations of its own.
    /// </summary>
    public class SsiScanner : ISsiInterface
    {
        private static readonly InterfaceType<SsiScanner> Type = new InterfaceType<SsiScanner>("MockScanner");

        public SsiScanner(MockSensor sensor)
        {
        }

        public InterfaceType InterfaceType
        {
            get { return Type; }
        }
    }
}
