/*
 * An empty class whose only constructor takes no arguments and does nothing.
 */
namespace Brimeto.Ssi.DriverProxy.TotalStation.Wrapper
{
    public class BrimetoSsiTotalStation
    {
        public BrimetoSsiTotalStation()
        {
        }
    }
}
