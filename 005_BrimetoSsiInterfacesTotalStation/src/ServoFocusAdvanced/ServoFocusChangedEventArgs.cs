/*
 * Carries the new servo focus distance, set once in the constructor, to handlers of a focus
 * change.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.ServoFocusAdvanced
{
    public class ServoFocusChangedEventArgs : System.EventArgs
    {
        public ServoFocusChangedEventArgs(double focusDistance)
        {
            this.FocusDistance = focusDistance;
        }
        public double FocusDistance {
            get;
            private set;
        }
    }
}
