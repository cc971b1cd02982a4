// Stand-in for the instrument maker's SDK, namespace Brimeto.Ssi.DriverCommon.Interfaces.Servo: the
// servo feature base and the turn-to-angle parameter. Written from the callers in this repository.
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Servo;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Servo
{
    public abstract class SsiServoBase : ISsiServo
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceType.Servo; }
        }

        public TurnToState TurnToState { get; protected set; }

        public abstract IEnumerable<TurnToParameterType> ListSupportedTurnToParameterTypes();

        public abstract IEnumerable<TurnToFeatureType> ListSupportedTurnToFeatureTypes(TurnToParameterType turnToParameterType);

        public abstract ITurnToParameter CreateTurnToParameter(TurnToParameterType turnToParameterType);

        public abstract ITurnToFeature CreateTurnToFeature(TurnToFeatureType turnToFeatureType);

        public abstract void TurnTo(TurnToSettings turnToSettings);

        public abstract void TurnTo(ITurnToParameter parameter);

        public abstract void CancelTurnTo();

        public IAsyncResult BeginTurnTo(TurnToSettings settings, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod<TurnToSettings>(TurnTo, settings, callback, state);
        }

        public IAsyncResult BeginTurnTo(ITurnToParameter parameter, AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod<ITurnToParameter>(TurnTo, parameter, callback, state);
        }

        public void EndTurnTo(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public IAsyncResult BeginCancelTurnTo(AsyncCallback callback, object state)
        {
            return AsyncHelper.BeginMethod(CancelTurnTo, callback, state);
        }

        public void EndCancelTurnTo(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }
    }

    /// <summary>Turns to the given angles, within the instrument's vertical and horizontal range.</summary>
    public class TurnToParameterAngle : ITurnToParameterAngle
    {
        public TurnToParameterAngle(double minimumVerticalAngle, double maximumVerticalAngle, double minimumHorizontalAngle, double maximumHorizontalAngle)
        {
            MinimumVerticalAngle = minimumVerticalAngle;
            MaximumVerticalAngle = maximumVerticalAngle;
            MinimumHorizontalAngle = minimumHorizontalAngle;
            MaximumHorizontalAngle = maximumHorizontalAngle;
        }

        public TurnToParameterType Type
        {
            get { return TurnToParameterType.Angle; }
        }

        public SphericalAngles Angles { get; set; }

        public double MinimumVerticalAngle { get; private set; }

        public double MaximumVerticalAngle { get; private set; }

        public double MinimumHorizontalAngle { get; private set; }

        public double MaximumHorizontalAngle { get; private set; }
    }

    /// <summary>A vertical angle to turn to, kept within the instrument's vertical range.</summary>
    public class TurnToParameterVerticalAngle : ITurnToParameterVerticalAngle
    {
        private double verticalAngle;

        public TurnToParameterVerticalAngle(double minimumVerticalAngle, double maximumVerticalAngle, double minimumHorizontalAngle, double maximumHorizontalAngle)
        {
            MinimumVerticalAngle = minimumVerticalAngle;
            MaximumVerticalAngle = maximumVerticalAngle;
            MinimumHorizontalAngle = minimumHorizontalAngle;
            MaximumHorizontalAngle = maximumHorizontalAngle;
            verticalAngle = minimumVerticalAngle;
        }

        public TurnToParameterType Type
        {
            get { return TurnToParameterType.TurnToVerticalAngle; }
        }

        public virtual double VerticalAngle
        {
            get { return verticalAngle; }
            set
            {
                if (value < MinimumVerticalAngle || value > MaximumVerticalAngle)
                    throw new ArgumentOutOfRangeException(nameof(value), "The vertical angle is outside the instrument's range.");
                verticalAngle = value;
            }
        }

        public double MinimumVerticalAngle { get; private set; }

        public double MaximumVerticalAngle { get; private set; }

        public double MinimumHorizontalAngle { get; private set; }

        public double MaximumHorizontalAngle { get; private set; }
    }
}
