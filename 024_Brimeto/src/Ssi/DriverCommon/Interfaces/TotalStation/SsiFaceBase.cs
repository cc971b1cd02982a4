namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Brimeto.Ssi.Interfaces.TotalStation;

    /// <summary>
    /// Base class for use by driver layers to implement face functionality
    /// </summary>
    /// <seealso cref="Brimeto.Ssi.Interfaces.TotalStation.ISsiFace" />
    public abstract class SsiFaceBase : ISsiFace
    {
        #region ISsiFace Implementation

        /// <summary>
        /// Enumerates through the supported instrument faces.
        /// </summary>
        /// <returns>
        /// <see cref="IEnumerable{InstrumentFace}" /> all supported instrument faces
        /// </returns>
        public abstract IEnumerable<InstrumentFace> ListSupportedInstrumentFaces();

        /// <summary>
        /// Gets the instrument face.
        /// </summary>
        /// <returns>
        /// Returns the face for which the TotalStation telescope is currently pointing
        /// </returns>
        public abstract InstrumentFace GetFace();

        /// <summary>
        /// Changes the face of the TotalStation by turning the telescope through 180 degrees
        /// </summary>
        public abstract void ChangeFace();

        /// <summary>
        /// Starts the asynchronous operation of Change Face.
        /// </summary>
        /// <param name="callback">The callback function to execute when the Instrument completes the specified asynchronous operation.</param>
        /// <param name="state">A user-provided object that distinguishes this particular asynchronous initialize request from other
        /// asynchronous initialize requests.</param>
        /// <returns>
        /// An <see cref="T:IAsyncResult" />
        /// object that represents the asynchronous initialize operation.
        /// </returns>
        public virtual IAsyncResult BeginChangeFace(AsyncCallback callback, object state)
        {
            // The synchronous ChangeFace runs through AsyncHelper; callers finish with
            // EndChangeFace on the returned IAsyncResult.
            return AsyncHelper.BeginMethod(this.ChangeFace, callback, state);
        }

        /// <summary>
        /// Starts the asynchronous operation of changing face
        /// </summary>
        /// <param name="callback">
        /// The <see cref="AsyncCallback" /> to call after the process completes.
        /// </param>
        /// <returns>
        /// An <see cref="IAsyncResult" /> object that represents the asynchronous change face operation.
        /// </returns>
        public virtual IAsyncResult BeginChangeFace(AsyncCallback callback)
        {
            // The single-argument overloads all forward with a null state, so overriding the
            // two-argument form also changes these.
            return this.BeginChangeFace(callback, null);
        }

        /// <summary>
        /// Ends the asynchronous operation of changing face
        /// </summary>
        /// <param name="asyncResult">The <see cref="IAsyncResult" /> produced by a prior call to BeginChangeFace</param>
        public virtual void EndChangeFace(IAsyncResult asyncResult)
        {
            // Reaching the end of an operation goes through AsyncHelper.EndMethod, which takes the
            // IAsyncResult returned by the matching Begin call.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// Checks whether the provided face is supported by the instrument
        /// </summary>
        /// <param name="face"><see cref="InstrumentFace" /> to check if its supported on the instrument or not</param>
        /// <returns>
        /// <c>true</c> if provided face is supported on the instrument; otherwise, <c>false</c>
        /// </returns>
        public virtual bool IsSupported(InstrumentFace face)
        {
            // Each call enumerates ListSupportedInstrumentFaces afresh, so an expensive or
            // changing list costs or changes here too.
            return this.ListSupportedInstrumentFaces().Contains(face);
        }

        /// <summary>
        /// Starts the asynchronous retrieval of face state.
        /// </summary>
        /// <param name="callback">The callback function to execute when the instrument completes the specified asynchronous operation.</param>
        /// <param name="state">A user-provided object that distinguishes this particular asynchronous initialize request from other
        /// asynchronous initialize requests.</param>
        /// <returns>
        /// An <see cref="T:IAsyncResult" />
        /// object that represents the asynchronous initialize operation.
        /// </returns>
        public virtual IAsyncResult BeginGetFace(AsyncCallback callback, object state)
        {
            // The type argument InstrumentFace must match the one given to EndMethod in
            // EndGetFace.
            return AsyncHelper.BeginMethod<InstrumentFace>(this.GetFace, callback, state);
        }

        /// <summary>
        /// Starts the asynchronous retrieval of the face
        /// </summary>
        /// <param name="callback">
        /// The <see cref="AsyncCallback" /> to call after the retrieval process is complete.
        /// </param>
        /// <returns>
        /// An <see cref="IAsyncResult" /> object that represents the asynchronous retrieve face operation.
        /// </returns>
        public virtual IAsyncResult BeginGetFace(AsyncCallback callback)
        {
            return this.BeginGetFace(callback, null);
        }

        /// <summary>
        /// Ends the asynchronous retrieval of current face
        /// </summary>
        /// <param name="asyncResult">The <see cref="IAsyncResult" /> produced by a prior call to BeginGetFace</param>
        /// <returns>
        /// current instrument face
        /// </returns>
        public virtual InstrumentFace EndGetFace(IAsyncResult asyncResult)
        {
            // The IAsyncResult must come from BeginGetFace on this instance so the stored result
            // has the matching type.
            return AsyncHelper.EndMethod<InstrumentFace>(asyncResult);
        }

        #endregion

        #region ISsiInterface Implementation

        /// <summary>
        /// Gets the type of the interface.
        /// </summary>
        /// <value>The type of the interface.</value>
        public Brimeto.Ssi.InterfaceType InterfaceType => InterfaceTypeTotalStation.Face;

        #endregion
    }
}
