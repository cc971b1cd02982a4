/*
 * An exception that wraps a message and an inner exception and also keeps the object that raised
 * it, read-only, as Sender.
 */
using System;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;

namespace Brimeto.Ems.Bsi.Communication
{
    #region exception

    [Code(Developers.Peter)]
    class DeviceConnectionException : Exception
    {
        public DeviceConnectionException(object sender, string message, Exception innerException)
            : base(message, innerException)
        {
            Sender = sender;
        }

        public object Sender { get; private set; }
    }

    #endregion
}
