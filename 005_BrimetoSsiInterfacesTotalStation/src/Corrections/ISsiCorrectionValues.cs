/*
 * Declares a contract for reading an instrument error of a caller-chosen IInstrumentError type,
 * directly or through a Begin/End asynchronous pair.
 */
using System;

namespace Brimeto.Ssi.Interfaces.TotalStation.Corrections
{
    public interface ISsiCorrectionValues : ISsiInterface
    {
        TInstrumentError GetError<TInstrumentError>() where TInstrumentError : IInstrumentError;

        IAsyncResult BeginGetError<TInstrumentError>(AsyncCallback callback, object state) where TInstrumentError : IInstrumentError;

        IAsyncResult BeginGetError<TInstrumentError>(AsyncCallback callback) where TInstrumentError : IInstrumentError;

        /// <summary>
        /// Takes the IAsyncResult returned by either BeginGetError overload to finish that call and
        /// yield its error.
        /// </summary>
        TInstrumentError EndGetError<TInstrumentError>(IAsyncResult asyncResult) where TInstrumentError : IInstrumentError;
    }
}
