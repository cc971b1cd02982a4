namespace Brimeto.Ems.Cross.Types
{
    using System;

    /// <summary>
    /// Data of an elapsed-timer event: when the timer fired.
    /// </summary>
    [Code(Developers.Peter)]
    internal class ElapsedEventArgs : EventArgs
    {
        public ElapsedEventArgs(DateTime signalTime)
        {
            SignalTime = signalTime;
        }

        public DateTime SignalTime { get; private set; }
    }
}
