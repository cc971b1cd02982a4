/*
 * Declares the ServoFocusState enumeration, which has no named values.
 */
namespace Brimeto.Ssi.Interfaces.TotalStation.ServoFocusAdvanced
{
    public enum ServoFocusState
    {
    }
}
