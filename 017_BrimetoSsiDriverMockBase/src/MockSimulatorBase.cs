using System;
using System.Threading;
using Brimeto.Ssi.Interfaces.Joystick;
using Brimeto.Ssi.Interfaces.Tilt;

namespace Brimeto.Ssi.Driver.MockBase
{
    /// <summary>
    /// Base class for mocking an instrument. As for now
    /// this can be used for a robotic total station as well as for a mechanical one.
    /// </summary>
    public abstract class MockSimulatorBase : IDisposable
    {
        private readonly double _idleDistance;
        private readonly double _horizontalErrorAdjustment;
        private readonly double _verticalErrorAdjustment;
        private double _horizontalAngleAdjustment;
        private SphericalAngles _idleAngles;
        private double _horizontalRate;
        private double _verticalRate;
        private bool _isBusy;
        private readonly Random _random = new Random();
        private readonly ManualResetEvent _workDone = new ManualResetEvent(false);
        private readonly ManualResetEvent _readyToStart = new ManualResetEvent(false);
        private bool _disposed;
        private int _instrumentTimerInterval = 500;
        private bool _suspendTimer;

        /// <summary>
        /// Base constructor of the mock simulator class.
        /// </summary>
        protected MockSimulatorBase()
        {
            //a total station normally points in (exactly) y-direction...
            _idleAngles = new SphericalAngles((0d + (Rnd.NextDouble() - 0.5) * 5) / 180 * Math.PI, //E-W direction +- 2.5deg
                                              (90d + (Rnd.NextDouble() - 0.5) * 5) / 180 * Math.PI); //elevation +- 2.5deg
            //but if somebody hits it or the instrument is moved for any other reason it can point in another direction...
            _idleDistance = 10.0 + (Rnd.NextDouble() - 0.5) * 5;
            // Fixed for the life of the instance, within ±0.15 deg, so every tilt reading carries
            // the same bias plus small noise.
            _horizontalErrorAdjustment = (Rnd.NextDouble() - 0.5) * 0.3 / 180 * Math.PI; //define a random horizontal adjustment error
            _verticalErrorAdjustment = (Rnd.NextDouble() - 0.5) * 0.3 / 180 * Math.PI; //define a random vertical adjustment error

            //start a timer that produces the tilt as output
            var timerThread = new Thread(InstrumentTimer);
            // The thread runs until Dispose sets _disposed. Constructing an instance always starts
            // a thread, so each instance must be disposed.
            timerThread.Start();
        }

        private void InstrumentTimer()
        {
            while (!_disposed)
            {
                // The interval is read on every pass, so SetInstrumentTimer takes effect after the
                // current sleep ends.
                WaitTimeOut(_instrumentTimerInterval);
                // While suspended, the loop keeps sleeping and still notices disposal, but it
                // raises nothing.
                if (!_suspendTimer)
                {
                    OnInstrumentTimerTicks();
                }
            }
            // This signal lets Dispose return only after the loop has stopped raising ticks.
            _readyToStart.Set();
        }

        /// <summary>Raised on every tick of the simulated instrument timer.</summary>
        public event EventHandler InstrumentTimerTicks;

        /// <summary>Raised when the simulated tilt has been updated.</summary>
        public event EventHandler<TiltChangedEventArgs> TiltChanged;

        /// <summary>Blocks the current thread for the given number of milliseconds.</summary>
        public static void WaitTimeOut(int milliseconds)
        {
            Thread.Sleep(milliseconds);
        }

        /// <summary>Returns true does the instruments do a simulation</summary>
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (!value)
                    _workDone.Set();

                _isBusy = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the current idle angles.
        /// </summary>
        public SphericalAngles IdleAngles
        {
            get { return _idleAngles; }
            protected set { _idleAngles = value; }
        }
        
        /// <summary>
        /// Gets the randomizer.
        /// </summary>
        /// <value>The randomizer.</value>
        protected Random Rnd => _random;

        /// <summary>Block until the activity is done.</summary>
        public void WaitOnNoLongerBusy()
        {
            if (!_isBusy)
                return;

            // The event is reset and then awaited, so only a Set that happens after this call
            // releases the wait. The wait throws after 20 s.
            _workDone.Reset();
            if (!_workDone.WaitOne(20000, false))
                throw new InvalidOperationException("Mock simulator base is still blocked waiting to be released.");
        }

        /// <summary>Suspend timer from issuing timer ticks</summary>
        protected void SuspendInstrumentTimer()
        {
            _suspendTimer = true;
        }
        /// <summary>Continue issuing timer ticks on timer events</summary>
        protected void ResumeInstrumentTimer()
        {
            _suspendTimer = false;
        }

        /// <summary>
        /// The turning <see cref="SphericalAngles"/> of the simulator to the specified <see cref="SphericalAngles"/> value which is a requested value.
        /// </summary>
        /// <param name="targetedAngles">Angle values to which the turning is required to perform.</param>
        public void TurnTo(SphericalAngles targetedAngles)
        {
            // Sets _workDone before clearing the flag, so a waiter in WaitOnNoLongerBusy or
            // Dispose is released as the turn ends.
            IsBusy = true;
            // Each pass moves one fifth of the remaining difference, so the gap shrinks
            // geometrically. A 1.0 rad gap becomes 0.8, then 0.64, and so on until it is within
            // 0.1 rad, about eight 200 ms steps.
            while (Math.Abs(_idleAngles.HorizontalAngle - targetedAngles.HorizontalAngle) > 0.1
                   || Math.Abs(_idleAngles.VerticalAngle - targetedAngles.VerticalAngle) > 0.1)
            {
                double deltaH = 0;
                if (Math.Abs(_idleAngles.HorizontalAngle - targetedAngles.HorizontalAngle) > 0.1)
                {
                    deltaH = Math.Abs(_idleAngles.HorizontalAngle - targetedAngles.HorizontalAngle) / 5;
                }
                double deltaV = 0;
                if (Math.Abs(_idleAngles.VerticalAngle - targetedAngles.VerticalAngle) > 0.1)
                {
                    deltaV = Math.Abs(_idleAngles.VerticalAngle - targetedAngles.VerticalAngle) / 5;
                }
                // Each step starts from a noisy copy of the current angles, so the path wobbles
                // slightly like real hardware.
                SphericalAngles tempAngle = GetRandomizedIdleAngles();
                double delta = _idleAngles.HorizontalAngle - targetedAngles.HorizontalAngle;
                if (Math.Abs(delta) > 0.1)
                {
                    _idleAngles = SphericalAngles.Add(tempAngle, -deltaH * Math.Sign(delta), 0);
                }
                double deltaVert = _idleAngles.VerticalAngle - targetedAngles.VerticalAngle;
                if (Math.Abs(deltaVert) > 0.1)
                {
                    _idleAngles = SphericalAngles.Add(tempAngle, 0, -deltaV * Math.Sign(deltaVert));
                }
                WaitTimeOut(200);
            }
            // Once both gaps are within 0.1 rad, the angles snap exactly to the request, so
            // callers read back the target they asked for.
            _idleAngles = targetedAngles;
            IsBusy = false;
        }

        /// <summary>Returns true when the instrument is in face 1 position</summary>
        public bool IsInstrumentOnFace1()
        {
            // The whole number of half turns in the vertical angle decides the face. For example,
            // 1.57 rad gives 0 (face 1) and 4.0 rad gives 1 (face 2). The cast truncates towards
            // zero, so -1.0 rad also gives 0.
            return (int)(_idleAngles.VerticalAngle / Math.PI) % 2 == 0;
        }

        /// <summary> Set timer ticking period. </summary>
        public void SetInstrumentTimer(int ms)
        {
            _instrumentTimerInterval = ms;
        }

        /// <summary>Starts turning; the speeds are added to the idle angles on every timer tick.</summary>
        public virtual void StartJoystick(double horizontalSpeed, double verticalSpeed)
        {
            _horizontalRate = horizontalSpeed;
            _verticalRate = verticalSpeed;
        }

        /// <summary>Starts turning in a preset direction at the given speed in hundredths.</summary>
        public virtual void StartJoystick(DirectionPreset turn, int speed)
        {
            double rate = speed / 100.0;
            _horizontalRate = turn == DirectionPreset.Right || turn == DirectionPreset.UpRight || turn == DirectionPreset.DownRight ? rate
                : turn == DirectionPreset.Left || turn == DirectionPreset.UpLeft || turn == DirectionPreset.DownLeft ? -rate : 0;
            // The vertical angle is a zenith angle, so turning up decreases it.
            _verticalRate = turn == DirectionPreset.Down || turn == DirectionPreset.DownLeft || turn == DirectionPreset.DownRight ? rate
                : turn == DirectionPreset.Up || turn == DirectionPreset.UpLeft || turn == DirectionPreset.UpRight ? -rate : 0;
        }

        /// <summary>Stops a joystick turn.</summary>
        public void StopJoystick()
        {
            _horizontalRate = 0;
            _verticalRate = 0;
        }

        /// <summary> Sets the horizontal angle correction. </summary>
        public void SetHorizontalAngleAdjustment(Double value)
        {
            _horizontalAngleAdjustment = value;
        }

        /// <summary> Get the horizontal angle correction. </summary>
        public double GetHorizontalAngleAdjustment()
        {
            return _horizontalAngleAdjustment;
        }

        /// <summary>Gets the value for the instrument tilt</summary>
        public LevelTilt GetTilt()
        {
            double angleOffset, dX, dY;
            TiltState state;
            SphericalAngles tempAngle = GetRandomizedIdleAngles();

            angleOffset = tempAngle.HorizontalAngle;
            dY = getVerticalAngleError();
            dX = getAngleError();

            //now rotate to horizontal angle direction...
            double dEast = dX * Math.Cos(angleOffset) + dY * Math.Sin(angleOffset);
            double dNorth = dX * Math.Sin(angleOffset) + dY * Math.Cos(angleOffset);

            // π/1200 rad equals 0.15 deg. Either tilt component beyond it reports OutOfRange.
            if (Math.Abs(dEast) <= Math.PI / 1200 && Math.Abs(dNorth) <= Math.PI / 1200) //+-0.15 deg
                state = TiltState.Success;
            else //it's not in specs...
                state = TiltState.OutOfRange;

            return new LevelTilt(state, dNorth, dEast);
        }

        /// <summary>
        /// Method to be overwrote by derived class in order to disposing
        /// </summary>
        public virtual void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Get the horizontal angle error
        /// </summary>
        /// <returns></returns>
        double getAngleError()
        {
            // The bias plus up to ±5e-5 deg of noise on each call.
            return _horizontalErrorAdjustment + (Rnd.NextDouble() - 0.5) * 0.0001 / 180 * Math.PI;
        }

        /// <summary>
        /// Get the vertical angle error
        /// </summary>
        /// <returns></returns>
        double getVerticalAngleError()
        {
            return _verticalErrorAdjustment + (Rnd.NextDouble() - 0.5) * 0.0001 / 180 * Math.PI;
        }

        /// <summary>
        /// Gets randomized idle angle.
        /// </summary>
        /// <returns>The randomized idle angle.</returns>
        protected SphericalAngles GetRandomizedIdleAngles()
        {
            return new SphericalAngles(_idleAngles.HorizontalAngle + (Rnd.NextDouble() - 0.5) * 0.0001 / 180 * Math.PI, //horizontal noise +- 5e-5 deg
                                        _idleAngles.VerticalAngle + (Rnd.NextDouble() - 0.5) * 0.0001 / 180 * Math.PI);  //vertical noise +- 5e-5 deg
        }

        /// <summary>
        /// Gets randomized distance.
        /// </summary>
        /// <returns>The randomized distance.</returns>
        protected double GetRandomizedDistance()
        {
            // The idle distance lies between 7.5 and 12.5, and each reading adds up to ±0.0005.
            return _idleDistance + (Rnd.NextDouble() - 0.5) * 0.001;
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="disposing">
        /// <c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.
        /// </param>
        private void Dispose(bool disposing)
        {
            if (disposing)
            {
                //wait until no device related action is running on the simulator
                if (_isBusy && (!_workDone.WaitOne(20000, false)))
                {
                    throw new InvalidOperationException("MockSimulatorBase is still blocked waiting to be released.");
                }

                // The reset comes before _disposed is set, so the wait below can only end on the
                // Set made after the timer loop exits. Dispose therefore blocks for up to one
                // interval plus one tick. Called from a tick handler on the timer thread, it would
                // wait on itself.
                if (_disposed)
                    return;
                _readyToStart.Reset();
                _disposed = true;
                _readyToStart.WaitOne();
            }
        }

        /// <summary>Raised when the TPS simulates another state to simulate a timer tick
        /// inside the instrument.
        /// </summary>
        protected virtual void OnInstrumentTimerTicks()
        {
            var evt = InstrumentTimerTicks;
            if (evt != null)
                evt(this, EventArgs.Empty);

            //send a general turn vector of the instrument
            IdleAngles = SphericalAngles.Add(GetRandomizedIdleAngles(), _horizontalRate, _verticalRate);

            // The tilt is computed only when someone subscribes, so no random numbers are drawn
            // otherwise.
            if (TiltChanged != null)
                TiltChanged(this, new TiltChangedEventArgs(GetTilt()));
        }
    }
}
