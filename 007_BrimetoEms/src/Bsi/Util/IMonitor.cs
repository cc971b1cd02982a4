namespace Brimeto.Ems.Bsi.Util
{
    using Cross;
    using Cross.Types;

    /// <summary>
    /// Base interface of monitors.
    /// </summary>
    [Cross.Code(Developers.Peter)]
    public interface IMonitor
    {
        /// <summary>
        /// Raised when this monitor becomes active or not.
        /// </summary>
        event System.EventHandler<EventArgs<bool>> OnActiveChanged;

        /// <summary>
        /// Raises when exception happens.
        /// </summary>
        event System.EventHandler<EventArgs<System.Exception>> OnException;

        /// <summary>
        /// Gets if we are started.
        /// </summary>
        bool Active { get; }

        /// <summary>
        /// Called to start.
        /// </summary>
        bool Start();

        /// <summary>
        /// Called to stop.
        /// </summary>
        void Stop();
    }
}
