using System;
using Android.Content;

namespace Brimeto.Ssi.Components.Controller
{
    /// <summary>
    /// Asks the TMM app for its local correction-source settings and stores the file it sends back.
    /// </summary>
    public interface ITMMDataHandler
    {
        /// <summary>Stores the file carried by the TMM app's reply.</summary>
        void Save(Intent intent);

        /// <summary>Sends the request; the callback gets the error, or null, once the reply is saved.</summary>
        void BeginLocalSettingsRequest(Action<Exception> localSettingsRequestCompleted);
    }

    /// <summary>
    /// The activity that hands a request on to the TMM app; its result comes back to
    /// <see cref="ITMMDataHandler.Save"/>.
    /// </summary>
    public interface ITMMCommunicator
    {
        void SendLocalSettingsRequest(ITMMDataRequest request);
    }

    /// <summary>A request intent for the TMM app.</summary>
    public interface ITMMDataRequest
    {
    }
}
