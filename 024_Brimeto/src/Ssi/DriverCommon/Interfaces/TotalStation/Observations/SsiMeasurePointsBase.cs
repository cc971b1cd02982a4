/*
 * Serves as the base for total-station point measurement: subclasses list the parameter types they
 * support, create parameters, and implement Measure and CancelMeasure, while this class tracks the
 * measurement state and raises an event when it is set. IsSupported checks a type against the
 * subclass's list, and the Begin/End methods wrap Measure and CancelMeasure for asynchronous
 * callers through AsyncHelper. Incoming data is passed to Data subscribers only while the state is
 * not Idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation.Observations;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Observations
{
  /// <summary>
  /// Base class for SsiMeasurePoints.
  /// </summary>
  public abstract class SsiMeasurePointsBase : ISsiMeasurePoints
  {
    MeasurementState measurementState = MeasurementState.Idle;

    #region ISsiMeasurePoints Members

    public abstract IEnumerable<MeasurementParameterType> ListSupportedMeasurementParameterTypes();

    public abstract IMeasurementParameter CreateMeasurementParameter(MeasurementParameterType measurementParameterType);
    
    public virtual event EventHandler<MeasureDataEventArgs> Data;

    public virtual event EventHandler<MeasurementStateChangedEventArgs> MeasurementStateChanged;

    public MeasurementState MeasurementState
    {
      get { return measurementState; }
      protected set
      {
        // The field is updated before the event fires, so handlers reading MeasurementState see
        // the new value; the event fires on every assignment, even when the state is unchanged.
        measurementState = value;
        OnMeasurementStateChanged(this, new MeasurementStateChangedEventArgs(value));
      }
    }

    public abstract void Measure(IEnumerable<IMeasurementParameter> parameters);

    public abstract void CancelMeasure();

    #endregion
        
    private void OnData(object sender, ObservationContainer observationsContainer)
    {
      // Observations arriving while the state is Idle are dropped without raising Data.
      if (MeasurementState == MeasurementState.Idle)
      {
        return;
      }

      // Copying the delegate to a local keeps a handler that unsubscribes after the null check
      // from causing a call through null.
      EventHandler<MeasureDataEventArgs> eh = Data;
      if (eh == null)
      {
        return;
      }

      eh(sender, new MeasureDataEventArgs(observationsContainer));
    }

    private void OnMeasurementStateChanged(object sender, MeasurementStateChangedEventArgs e)
    {
      EventHandler<MeasurementStateChangedEventArgs> eh = MeasurementStateChanged;
      if (eh == null)
      {
        return;
      }

      eh(sender, e);
    }
    
    #region Asynchronous Operations

    public virtual IAsyncResult BeginMeasure(IEnumerable<IMeasurementParameter> parameters, AsyncCallback callback, object state)
    {
      // The returned IAsyncResult is what EndMeasure expects to be given back.
      return AsyncHelper.BeginMethod<IEnumerable<IMeasurementParameter>>(Measure, parameters, callback, state);
    }

    public virtual IAsyncResult BeginMeasure(IEnumerable<IMeasurementParameter> parameters, AsyncCallback callback)
    {
      return BeginMeasure(parameters, callback, null);
    }

    public virtual void EndMeasure(IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod(asyncResult);
    }


    public virtual IAsyncResult BeginCancelMeasure(AsyncCallback callback, object state)
    {
      return AsyncHelper.BeginMethod(CancelMeasure, callback, state);
    }

    public virtual IAsyncResult BeginCancelMeasure(AsyncCallback callback)
    {
      return BeginCancelMeasure(callback, null);
    }

    public virtual void EndCancelMeasure(IAsyncResult asyncResult)
    {
      AsyncHelper.EndMethod(asyncResult);
    }

    #endregion

    public virtual bool IsSupported(MeasurementParameterType measurementParameterType)
    {
      // Answers from the subclass's own list, so the two cannot disagree.
      return ListSupportedMeasurementParameterTypes().Contains(measurementParameterType);
    }

    #region ISsiInterface Members

    public Ssi.InterfaceType InterfaceType
    {
      get { return Brimeto.Ssi.Interfaces.TotalStation.InterfaceTypeTotalStation.MeasurePoints; }
    }

    #endregion
  }
}
