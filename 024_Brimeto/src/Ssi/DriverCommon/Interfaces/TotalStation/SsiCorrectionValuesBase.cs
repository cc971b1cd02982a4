using System;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Corrections;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    ///<summary>
    ///<para>
    /// This class is a Plugin for the .NET SSI driver solution.
    ///</para>
    ///<para>
    /// It is designed to interface with all instruments that implement the ISsiCorrectionValues . Client code is isolated from
    /// instrumentation specifics by way of this interface.
    ///</para>
    ///</summary>
    public abstract class SsiCorrectionValuesBase : ISsiCorrectionValues
    {
        #region SsiCorrectionValues interface

        /// <summary>
        /// The plugin developer does not have to override the BeginGetError function unless they are
        /// writing a totalstation on a platform that does not support async calls. In all other cases the 
        /// async calls will be handled by the framework. see:<see cref="ISsiCorrectionValues.BeginGetError"/> 
        /// </summary>
        public virtual IAsyncResult BeginGetError<TInstrumentError>(AsyncCallback callback, object state) where TInstrumentError : IInstrumentError
        {
            // Wraps the synchronous GetError in AsyncHelper, so every derived class gets begin/end
            // support just by implementing GetError. The callback and state are handed through
            // untouched and come back on the IAsyncResult.
            return AsyncHelper.BeginMethod(GetError<TInstrumentError>, callback, state);
        }

        /// <summary>
        /// The plugin developer does not have to override the BeginGetError function unless they are
        /// writing a totalstation on a platform that does not support async calls. In all other cases the 
        /// async calls will be handled by the framework. see:<see cref="ISsiCorrectionValues.BeginGetError"/> 
        /// </summary>
        public virtual IAsyncResult BeginGetError<TInstrumentError>(AsyncCallback callback) where TInstrumentError : IInstrumentError
        {
            // Forwards to the two-argument overload with a null state. A derived class that
            // overrides only the two-argument overload still affects this one.
            return BeginGetError<TInstrumentError>(callback, null);
        }

        /// <summary>
        /// The plugin developer does not have to override the BeginGetError function unless they are
        /// writing a totalstation on a platform that does not support async calls. In all other cases the 
        /// async calls will be handled by the framework. see:<see cref="ISsiCorrectionValues.BeginGetError"/> 
        /// </summary>
        public virtual TInstrumentError EndGetError<TInstrumentError>(IAsyncResult asyncResult) where TInstrumentError : IInstrumentError
        {
            // The type argument must match the one given to BeginGetError for the same
            // asyncResult, because the result is read back as TInstrumentError. Pass only an
            // IAsyncResult that came from BeginGetError.
            return AsyncHelper.EndMethod<TInstrumentError>(asyncResult);
        }
        #endregion

        #region SsiCorrectionValues sync functions
        /// <summary>
        /// Derived class must override this
        /// GetError returns the last error about an operation that failed
        /// <returns>IError - Basic error information</returns>
        /// </summary>
        public abstract TInstrumentError GetError<TInstrumentError>() where TInstrumentError: IInstrumentError;
        #endregion



        #region ISsiInterface interface

        /// <summary>
        /// Returns the Interface Type of the interface that we are operating with (ISsiNN) 
        /// see <see cref="ISsiInterface"/>
        /// </summary>
        public InterfaceType InterfaceType { get { return InterfaceTypeTotalStation.CorrectionValues; } }
        #endregion
    }
}
