/*
 * Drives the camera focus stepper through the sensor's instrument and checks positions against a
 * range read once when the object is built. SetFocus and FocusToDistance share CurrentFocusState
 * as a busy flag. Each rejects a call while the state is FocusingOngoing, sets that state for the
 * instrument call, and resets it to Idle in finally, even when the call fails. Errors from
 * instrument calls are passed to the sensor's LogAndThrowException. No capture parameter types are
 * offered, so CreateCaptureParameter rejects every type.
 */
namespace CameraDriver
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Brimeto.Ssi;
	using Brimeto.Ssi.DriverCommon;
	using Brimeto.Ssi.DriverCommon.Interfaces.Vision.Focus;
	using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
	using Brimeto.Ssi.Interfaces.Vision.Focus;

	internal class CameraFocus : CameraFeatureFocusBase
    {
        private readonly CameraSensor sensor;
		private readonly SensorCamera camera;
		/// <summary>
		/// Reads the stepper limits from the instrument once. Later range checks use these cached
		/// values, so the instrument must be reachable when this object is constructed.
		/// </summary>
		public CameraFocus(CameraSensor sensor, SensorCamera camera)
        {
			this.camera = camera;
			this.sensor = sensor;

            var minPos = 0;
            var maxPos = 0;

			this.sensor.Instrument.GetFocusRange(out minPos, out maxPos);
			this.MinimalStepperPosition = minPos;
            this.MaximalStepperPosition = maxPos;
        }

        public override void SetFocus(int stepperPosition)
        {
			this.sensor.CheckConnected();
			// The busy check runs before the state is set, so a rejected call leaves the running
			// operation's FocusingOngoing state untouched.
			if (CurrentFocusState == FocusState.FocusingOngoing)
			{
				throw new SensorBusyException("Camera is already focusing");
            }

			CurrentFocusState = FocusState.FocusingOngoing;

            try
            {
				// The range checks sit inside the try, so an out-of-range position also goes
				// through LogAndThrowException and the state returns to Idle. For example, with
				// limits 0 to 1000, a value of 1200 fails here, while 0 and 1000 are both
				// accepted.
				if (stepperPosition > MaximalStepperPosition)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0}) must not be bigger than maximum ({1}).", stepperPosition, MaximalStepperPosition));
                           
                }

                if (stepperPosition < MinimalStepperPosition)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Value ({0}) must not be smaller than minimum ({1}).", stepperPosition, MinimalStepperPosition));
				}

				this.sensor.Instrument.SetFocus(stepperPosition);

			}
			catch (Exception exception)
			{
				this.sensor.LogAndThrowException(ILogger.GetMethodName("SetFocus"), exception, "", "");

				// never reached
			}
			finally
			{
				CurrentFocusState = FocusState.Idle;
			}
		}

		public override int GetFocus()
		{
			this.sensor.CheckConnected();
			int position = 0;

			this.sensor.Instrument.GetFocus(out position);
			return position;
		}

		protected override void ChangeFocusMode(FocusMode mode)
		{
			// Manual selects InteriorManual; any other mode selects Interior_Auto.
			this.sensor.Instrument.SelectCameraParams(
				(FocusCommand)(mode == FocusMode.Manual
												   ? FocusCommand.InteriorManual
												   : FocusCommand.Interior_Auto),
				this.camera.CameraInfo);
		}

        public override void FocusToDistance(double distance)
        {
			this.sensor.CheckConnected();
			if (CurrentFocusState == FocusState.FocusingOngoing)
			{
				throw new SensorBusyException("Camera is already focusing");
			}

			// Unlike in SetFocus, this check is outside the try. A negative distance throws
			// directly, without logging and before the state changes. Zero is accepted.
			if (distance < 0)
			{
				throw new ArgumentOutOfRangeException("value", string.Format("Value ({0}) must not be smaller than 0.", distance));
			}

			CurrentFocusState = FocusState.FocusingOngoing;
			try
			{
				this.sensor.Instrument.FocusToObject(distance, this.camera.CameraInfo);
			}
			catch (Exception exception)
			{
				this.sensor.LogAndThrowException(ILogger.GetMethodName("FocusToDistance"), exception, "", "");

				// not reachable
			}
			finally
			{
				CurrentFocusState = FocusState.Idle;
			}
		}

		public override double GetCurrentFocusDistance()
		{
			this.sensor.CheckConnected();

			try
			{
				// The value returned as the current focus distance is the instrument's focal
				// length limit.
				double focalLenghtLimit = 0.0;
				this.sensor.Instrument.GetFocalLengthLimit(out focalLenghtLimit);
				return focalLenghtLimit;
			}
			catch (Exception exception)
			{
				this.sensor.LogAndThrowException(ILogger.GetMethodName("GetCurrentFocusDistance"), exception, "", "");
			}

			// Reached only if LogAndThrowException returns without throwing.
			return double.NaN;
		}

		public override IEnumerable<CaptureParameterType> ListSupportedCaptureParameterTypes()
        {
            return Enumerable.Empty<CaptureParameterType>();
        }  

        public override bool IsSupported(CaptureParameterType captureParameterType)
        {
            return ListSupportedCaptureParameterTypes().Contains(captureParameterType);
        }
 
        public override ICaptureParameter CreateCaptureParameter(CaptureParameterType type)
        {
            if (!IsSupported(type))
            {
                throw new ArgumentException("Unsupported capture parameter type.", "type");
            }

            return null;
        }

		/// <summary>
		/// Sets the state directly, without the connection and busy checks that SetFocus and
		/// FocusToDistance perform.
		/// </summary>
		public void SetFocusState(FocusState focusState)
		{
			CurrentFocusState = focusState;
		}
	}
}
