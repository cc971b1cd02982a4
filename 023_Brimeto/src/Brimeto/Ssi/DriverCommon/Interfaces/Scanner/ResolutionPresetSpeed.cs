/*
 * Adds named presets to the speed resolution. Setting a preset calls a supplied callback for a
 * frequency and vertical-speed pair, and assigns both values through the inherited range-checked
 * setters. The constructor implicitly uses ResolutionSpeed's parameterless constructor, so preset
 * values must fit the default ranges of 0 to 100 for each quantity. The sub-level list holds only
 * 0 and is not linked to SubLevel. Equality requires the same type and preset before the base
 * compares the speeds.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model spatial scan speed with preset
    /// </summary>
    public class ResolutionPresetSpeed : ResolutionSpeed, IResolutionPreset
    {
        /// <summary>
        /// preset list
        /// </summary>
        IEnumerable<PresetType> _suppportedPresets;

        /// <summary>
        /// sublevel list
        /// </summary>
        IEnumerable<int> _supportedSubLevels = new int[1] { 0 };

        /// <summary>
        /// current preset
        /// </summary>
        PresetType _presetType;

        /// <summary>
        /// current sub level
        /// </summary>
        int _subLevel = 0;

        /// <summary>
        /// callback for presetine
        /// </summary>
        Func<PresetType, Tuple<double, double>> _getPresetSpeed;

        /// <inheritdoc/>
        public ResolutionPresetSpeed(
            PresetType presetType,
            IEnumerable<PresetType> supportedPresets,
            Func<PresetType, Tuple<double, double>> getPresetSpeed)
        {
            _suppportedPresets = supportedPresets;
            _getPresetSpeed = getPresetSpeed;
            // The bounds come from the base defaults. A callback returning (120, 5) makes the
            // Frequency setter throw ArgumentOutOfRangeException, and construction fails.
            PresetType = presetType;
        }

        /// <inheritdoc/>
        public override ResolutionType ResolutionType
        {
            get { return ResolutionType.PresetSpeedResolution; }
        }

        /// <inheritdoc/>
        public IEnumerable<PresetType> ListSupportedPresetTypes
        { get { return _suppportedPresets; } }

        /// <inheritdoc/>
        public PresetType PresetType
        {
            get { return _presetType; }
            set
            {
                var tuple = _getPresetSpeed(value);
                // Item1 is the frequency and Item2 the vertical speed. If the vertical speed is
                // rejected, the frequency has already changed while the previous preset is still
                // recorded.
                Frequency = tuple.Item1;
                VerticalSpeed = tuple.Item2;
                _presetType = value;
            }
        }

        /// <inheritdoc/>
        public IEnumerable<int> ListSupportedSubLevel
        { get { return _supportedSubLevels; } }

        /// <inheritdoc/>
        public int SubLevel
        {
            get { return _subLevel; }
            // Any int is accepted, not only the listed 0.
            set { _subLevel = value; }
        }

        /// <inheritdoc/>
        new public bool Equals(IScanResolution other)
        {
            // Both objects must report PresetSpeedResolution and the same preset. Because this
            // method hides the base Equals, a call through a ResolutionSpeed reference skips these
            // checks.
            if ((other is null) || (other.ResolutionType != ResolutionType) ||
                (!(other is IResolutionPreset)) || ((other as IResolutionPreset).PresetType != PresetType))
                return false;
            return base.Equals(other);
        }
    }
}
