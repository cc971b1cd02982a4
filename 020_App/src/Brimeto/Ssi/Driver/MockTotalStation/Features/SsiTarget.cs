namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    /// <summary>
    /// The mock's target feature: it is offered while the sensor is connected, and has no
    /// operations of its own.
    /// </summary>
    public class SsiTarget : ISsiInterface
    {
        private static readonly InterfaceType<SsiTarget> Type = new InterfaceType<SsiTarget>("MockTarget");

        public SsiTarget(MockSensor sensor)
        {
        }

        public InterfaceType InterfaceType
        {
            get { return Type; }
        }
    }
}
