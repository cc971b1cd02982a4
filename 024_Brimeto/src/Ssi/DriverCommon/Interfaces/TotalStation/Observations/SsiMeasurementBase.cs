using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;
using Brimeto.Ssi.DriverCommon.Generic;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
    /// <summary>
    /// Abstract base class that provides common functionality, e.g. async methods, for classes that implement
    /// the ISsiMeasurement interface.
    /// </summary>
    [CLSCompliant(false)]
    public abstract class SsiMeasurementBase : ISsiMeasurement
    {
        /// <summary>
        /// MeasurementState.
        /// </summary>
        MeasurementState meastate = MeasurementState.STOPPED;

        /// <summary>
        /// Gets or sets the MeasurementState.
        /// </summary>
        public MeasurementState MeasurementState
        {
            get
            {
                return meastate;
            }
            protected set
            {
                meastate = value;
                // The field is written before the event is raised, so a handler reading
                // MeasurementState sees the new value. The event fires on every set, even when the
                // value is unchanged.
                OnMeasurementStateChanged(this, new MeasurementStateChangedEventArgs(value));
            }
        }

        /// <summary>
        /// OnMeasurementStateChanged
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">Measurement Change Event Args</param>
        private void OnMeasurementStateChanged(object sender, MeasurementStateChangedEventArgs e)
        {
            // Copy the delegate first so a handler unsubscribing on another thread between the
            // null check and the call cannot cause a null reference.
            EventHandler<MeasurementStateChangedEventArgs> localEvent = MeasurementStateChanged;
            if (localEvent != null)
            {
                // Handlers run synchronously on the thread that set the state, which may be the
                // thread running an asynchronous Measure.
                localEvent(sender, e);
            }
        }

        /// <summary>
        /// ListSupportedMeasurementTypes
        /// </summary>

        public abstract IEnumerable<MeasurementType> ListSupportedMeasurementTypes();
        public abstract IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes(MeasurementType measurementType);
        public abstract IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType);
        public abstract IObservationContainer Measure(MeasurementSettings measurementSettings);
        public abstract void CancelMeasure();

        /// <summary>
        /// MeasurementStateChanged
        /// </summary>

        public virtual event EventHandler<MeasurementStateChangedEventArgs> MeasurementStateChanged;

        /// <summary>
        /// BeginMeasure
        /// </summary>
        /// <param name="measurementSettings">Measurement Settings</param>
        /// <param name="callback">Callback func</param>
        /// <param name="state">Object state</param>
        public virtual IAsyncResult BeginMeasure(MeasurementSettings measurementSettings, AsyncCallback callback, object state)
        {
            // Measure runs through AsyncHelper; its result or exception is collected by EndMeasure
            // with the returned IAsyncResult.
            return AsyncHelper.BeginMethod(Measure, measurementSettings, callback, state);
        }

        /// <summary>
        /// BeginMeasure
        /// </summary>
        /// <param name="measurementSettings">Measurement Settings</param>
        /// <param name="callback">Callback func</param>
        public virtual IAsyncResult BeginMeasure(MeasurementSettings measurementSettings, AsyncCallback callback)
        {
            // Convenience overload that passes no user state.
            return BeginMeasure(measurementSettings, callback, null);
        }

        /// <summary>
        /// EndMeasure
        /// </summary>
        /// <param name="asyncResult">Async Result</param>
        public virtual IObservationContainer EndMeasure(IAsyncResult asyncResult)
        {
            // Pass only an IAsyncResult returned by BeginMeasure, since the result is read back as
            // an IObservationContainer.
            return AsyncHelper.EndMethod<IObservationContainer>(asyncResult);
        }

        /// <summary>
        /// BeginCancelMeasure
        /// </summary>
        /// <param name="callback">Callback func</param>
        /// <param name="state">Object State</param>
        public virtual IAsyncResult BeginCancelMeasure(AsyncCallback callback, object state)
        {
            // CancelMeasure goes through the same helper, so a cancel can be started while a
            // BeginMeasure call is still running.
            return AsyncHelper.BeginMethod(CancelMeasure, callback, state);
        }
        /// <summary>
        /// BeginCancelMeasure
        /// </summary>
        /// <param name="callback">Callback func</param>
        public virtual IAsyncResult BeginCancelMeasure(AsyncCallback callback)
        {
            return BeginCancelMeasure(callback, null);
        }

        /// <summary>
        /// EndCancelMeasure
        /// </summary>
        /// <param name="asyncResult">Async Result</param>
        public virtual void EndCancelMeasure(IAsyncResult asyncResult)
        {
            // Call this to complete the cancel and observe any exception CancelMeasure threw.
            AsyncHelper.EndMethod(asyncResult);
        }

        /// <summary>
        /// IsSupported
        /// </summary>
        /// <param name="measurementType">Measurement Type</param>
        public virtual bool IsSupported(MeasurementType measurementType)
        {
            // Builds the supported list afresh on each call, and the lookup is linear, so keep
            // ListSupportedMeasurementTypes cheap.
            return ListSupportedMeasurementTypes().Contains(measurementType);
        }

        /// <summary>
        /// IsSupported
        /// </summary>
        /// <param name="measurementType">Measurement Type</param>
        /// <param name="measurementParameterType">Measurement Parameter Type</param>
        public virtual bool IsSupported(MeasurementType measurementType, MeasurementParameterType measurementParameterType)
        {
            // Asks only for the parameter types of the given measurement type; it does not check
            // that the measurement type itself is supported.
            return ListSupportedMeasurementParameterTypes(measurementType).Contains(measurementParameterType);
        }

        /// <summary>
        /// InterfaceType
        /// </summary>
        public InterfaceType InterfaceType
        {
            // Fixed for every subclass, so it is not virtual.
            get { return InterfaceTypeTotalStation.Measurement; }
        }
    }
}
