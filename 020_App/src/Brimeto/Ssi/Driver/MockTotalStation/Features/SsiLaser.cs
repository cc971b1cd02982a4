namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    /// <summary>
    /// The mock's laser feature: it is offered while the sensor is connected, and has no
    /// operations of its own.
    /// </summary>
    public class SsiLaser : ISsiInterface
    {
        private static readonly InterfaceType<SsiLaser> Type = new InterfaceType<SsiLaser>("MockLaser");

        public SsiLaser(MockSensor sensor)
        {
        }

        public InterfaceType InterfaceType
        {
            get { return Type; }
        }
    }
}
