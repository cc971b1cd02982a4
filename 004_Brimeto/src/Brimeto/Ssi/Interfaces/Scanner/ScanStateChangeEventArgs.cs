using System;

namespace Brimeto.Ssi.Interfaces.Scanner
{
    /// <summary>
    /// Event argument used for <see cref="ISsiScanner.ScanStateChanged"/>.
    /// </summary>
    public class ScanStateChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Creates an instance of this class with the new scanner <paramref name="state"/>.
        /// </summary>
        /// <param name="state">Current scanner state</param>
        public ScanStateChangeEventArgs(ScanState state)
        {
            // The state is fixed at construction, so one instance always reports the single state
            // it was raised for.
            State = state;
        }

        /// <summary>
        /// Current scanner state.
        /// </summary>
        public ScanState State { get; private set; }
    }
}
