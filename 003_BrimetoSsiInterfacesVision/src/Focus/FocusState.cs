/*
 * Names a focus process's state and the focus modes.
 */
namespace Brimeto.Ssi.Interfaces.Vision.Focus
{
    public enum FocusState
    {
        Idle,
        FocusingOngoing,
        OutOfFocus
    }

    public enum FocusMode
    {
        Manual
    }
}
