/*
 * Carries one SphericalAngles value, set once in the constructor, to handlers of an idle-angles
 * event.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation
{
    public class IdleAnglesEventArgs : System.EventArgs
    {
        public IdleAnglesEventArgs(Brimeto.Ssi.SphericalAngles angles)
        {
            this.Angles = angles;
        }
        public Brimeto.Ssi.SphericalAngles Angles { get; private set;
        }
    }
}
