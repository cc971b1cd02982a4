/*
 * Holds a scan speed made of a frequency and a vertical speed, each with its own inclusive range
 * fixed by protected constructors. The field initializers supply the defaults kept by the
 * parameterless constructor: frequency from 0 to 100 starting at 1, and vertical speed from 0 to
 * 100 starting at 0.1. Each setter rejects values outside its range, reading the bounds through
 * virtual getters. Equality requires both values to match those of another speed resolution.
 */
using System;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model speed scan resolution
    /// </summary>
    public class ResolutionSpeed : IResolutionSpeed
    {
        /// <summary>
        /// minimal frequency storage
        /// </summary>
        readonly double _frequencyMin;

        /// <summary>
        /// maximal frequency storage
        /// </summary>
        readonly double _frequencyMax = 100;

        /// <summary>
        /// frequency storage
        /// </summary>
        private double _frequency = 1;

        /// <summary>
        /// vertical speed storage
        /// </summary>
        private double _vspeed = 0.1;

        /// <summary>
        /// minimal vertical speed storage
        /// </summary>
        readonly double _vspeedMin = 0;

        /// <summary>
        /// maximal vertical speed storage
        /// </summary>
        readonly double _vspeedMax = 100;

        /// <inheritdoc/>
        protected ResolutionSpeed(double frequencyMin, double frequencyMax, double vspeedMin, double vspeedMax)
        {
            // Only the bounds are replaced here; the starting values 1 and 0.1 remain. For
            // example, frequencyMin 5 leaves Frequency at 1 until it is set, and the getter
            // returns that out-of-range value.
            this._frequencyMin = frequencyMin;
            this._frequencyMax = frequencyMax;
            this._vspeedMin = vspeedMin;
            this._vspeedMax = vspeedMax;
        }

        /// <inheritdoc/>
        protected ResolutionSpeed()
        {
        }

        /// <inheritdoc/>
        virtual public ResolutionType ResolutionType
        {
            // This property is virtual so that ResolutionPresetSpeed can report
            // PresetSpeedResolution.
            get { return ResolutionType.SpeedResolution; }
        }

        /// <inheritdoc/>
        virtual public double Frequency {
            get { return _frequency; }
            set
            {
                // The bounds are read through the virtual FrequencyMin and FrequencyMax, so a
                // subclass that overrides them changes the accepted range. Both ends are
                // inclusive.
                if (value < FrequencyMin)
                    throw new ArgumentOutOfRangeException("value", "Lower than minimal value.");
                if (value > FrequencyMax)
                    throw new ArgumentOutOfRangeException("value", "Greater than maximal value.");
                _frequency = value;
            }
        }

        /// <inheritdoc/>
        virtual public double FrequencyMin
        {
            get { return _frequencyMin; }
        }

        /// <inheritdoc/>
        virtual public double FrequencyMax
        {
            get { return _frequencyMax; }
        }

        /// <inheritdoc/>
        virtual public double VerticalSpeed
        {
            get { return _vspeed; }
            set
            {
                // The same inclusive check as Frequency, against VerticalSpeedMin and
                // VerticalSpeedMax. Each value is checked separately, so setting one never
                // validates the other.
                if (value < VerticalSpeedMin)
                    throw new ArgumentOutOfRangeException("value", "Lower than minimal value.");
                if (value > VerticalSpeedMax)
                    throw new ArgumentOutOfRangeException("value", "Greater than maximal value.");
                _vspeed = value;
            }
        }

        /// <inheritdoc/>
        virtual public double VerticalSpeedMin
        {
            get { return _vspeedMin; }
        }

        /// <inheritdoc/>
        virtual public double VerticalSpeedMax
        {
            get { return _vspeedMax; }
        }

        /// <inheritdoc/>
        public bool Equals(IScanResolution other)
        {
            if (other is null)
                return false;
            if (!(other is IResolutionSpeed))
                return false;
            // The frequency is compared first, and the vertical speed only when the frequencies
            // match. The double.Epsilon tolerance means each value must be identical.
            if (Math.Abs(Frequency - (other as IResolutionSpeed).Frequency) < double.Epsilon)
                return Math.Abs(VerticalSpeed - (other as IResolutionSpeed).VerticalSpeed) < double.Epsilon;
            // A different frequency decides the result without reading the vertical speed.
            return false;
        }

    }
}
