namespace Brimeto.Ssi.Driver.MockTotalStation.Features
{
    /// <summary>
    /// The mock's touchscreen feature: it is offered while the sensor is connected, and has no
    /// operations of its own.
    /// </summary>
    public class SsiTouchscreen : ISsiInterface
    {
        private static readonly InterfaceType<SsiTouchscreen> Type = new InterfaceType<SsiTouchscreen>("MockTouchscreen");

        public SsiTouchscreen(MockSensor sensor)
        {
        }

        public InterfaceType InterfaceType
        {
            get { return Type; }
        }
    }
}
