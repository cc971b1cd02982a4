// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Positioning:
// the positioning feature base and its motion-state parameter. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces;
using Brimeto.Ssi.Interfaces.Gnss;
using Brimeto.Ssi.Interfaces.Gnss.Positioning;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Gnss.Positioning
{
    /// <summary>Positioning feature base: drivers start and stop the position stream of their sensor.</summary>
    public abstract class SsiPositioningBase : ISsiPositioning
    {
        public event EventHandler<PositioningObservationEventArgs> NewPositioningObservations;

        protected SsiPositioningBase(ISensor sensor)
        {
            Sensor = sensor;
        }

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeGnss.Positioning; }
        }

        protected ISensor Sensor { get; private set; }

        public StreamingState CurrentStreamingState { get; protected set; }

        public bool IsSupported(PositioningParameterType positioningParameterType)
        {
            return ListSupportedPositioningParameterTypes().Contains(positioningParameterType);
        }

        public abstract IEnumerable<PositioningParameterType> ListSupportedPositioningParameterTypes();

        public abstract IPositioningParameter CreatePositioningParameter(PositioningParameterType positioningParameterType);

        public abstract void StartPositioning(PositioningSettings settings);

        public abstract void StopPositioning();

        public IAsyncResult BeginStopPositioning(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(StopPositioning, callback, state);
        }

        public void EndStopPositioning(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        protected void OnNewPositioningObservations(object sender, PositioningObservationEventArgs e)
        {
            NewPositioningObservations?.Invoke(sender, e);
        }
    }

    /// <summary>Chooses one of the motion states the receiver offers; the first is preset.</summary>
    public class PositioningParameterMotionState : IPositioningParameterMotionState
    {
        public PositioningParameterMotionState(IEnumerable<MotionState> supportedMotionStates)
        {
            SupportedMotionStates = supportedMotionStates.ToList();
            MotionState = SupportedMotionStates.First();
        }

        public PositioningParameterType Type
        {
            get { return PositioningParameterType.kPPT_MotionState; }
        }

        public IEnumerable<MotionState> SupportedMotionStates { get; private set; }

        public MotionState MotionState { get; set; }
    }
}
