/*
 * Adds named presets to the angular resolution. Setting a preset calls a supplied callback for a
 * minimum/maximum angle pair, and that pair overwrites the inherited bounds and the current value
 * directly. The constructor stores the supported list and the callback before it assigns the first
 * preset, because the PresetType setter invokes the callback. The sub-level list holds the single
 * value 1 and is not linked to SubLevel. Equality requires the same resolution type and the same
 * preset before the angles are compared by the base.
 */
using System;
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.Interfaces.Scanner;

namespace Brimeto.Ssi.DriverCommon.Interfaces.Scanner
{
    /// <summary>
    /// Generic class to model angular scan speed with preset
    /// </summary>
    public class ResolutionPresetAngular : ResolutionAngular, IResolutionPreset
    {
        /// <summary>
        /// preset list
        /// </summary>
        IEnumerable<PresetType> _suppportedPresets;

        /// <summary>
        /// sublevel list
        /// </summary>
        IEnumerable<int> _supportedSubLevels = new int[1] { 1 };

        /// <summary>
        /// current preset
        /// </summary>
        PresetType _presetType;

        /// <summary>
        /// current sub level
        /// </summary>
        int _subLevel = 1;

        /// <summary>
        /// callback for presetine
        /// </summary>
        Func<PresetType, SphericalAngles[]> _getPresetAngular;

        /// <inheritdoc/>
        public ResolutionPresetAngular(
            PresetType presetType,
            IEnumerable<PresetType> suppportedPresets,
            Func<PresetType, SphericalAngles[]> getPresetAngular)
        {
            _suppportedPresets = suppportedPresets;
            _getPresetAngular = getPresetAngular;
            // This runs the PresetType setter, so the callback must already be stored. A null
            // callback throws NullReferenceException here.
            PresetType = presetType;
        }

        /// <inheritdoc/>
        public override ResolutionType ResolutionType
        {
            get { return ResolutionType.PresetAngularResolution; }
        }

        /// <inheritdoc/>
        public IEnumerable<PresetType> ListSupportedPresetTypes
        { get { return _suppportedPresets; } }

        /// <inheritdoc/>
        public PresetType PresetType {
            get { return _presetType; }
            set
            {
                var tuple = _getPresetAngular(value);
                // Element 0 is taken as the minimum and element 1 as the maximum. A one-element
                // array updates the minimum and then throws IndexOutOfRangeException, and the
                // preset stays unchanged.
                _resolutionMin = tuple[0];
                _resolutionMax = tuple[1];
                // The fields are written directly, so the IntervalInRadian range check is not
                // applied. The current value starts at the preset's maximum.
                _resolution = tuple[1];
                // The preset is recorded last, so it changes only after the callback results have
                // been stored.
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
            // Any int is accepted; the value is not checked against ListSupportedSubLevel.
            set { _subLevel = value; }
        }

        /// <inheritdoc/>
        new public bool Equals(IScanResolution other)
        {
            // The other object must report PresetAngularResolution and the same preset. Because
            // this method hides ResolutionAngular.Equals rather than overriding it, a call made
            // through a ResolutionAngular reference runs the base version, which skips these
            // checks.
            if ((other is null) || (other.ResolutionType != ResolutionType) || 
                (!(other is IResolutionPreset)) || ((other as IResolutionPreset).PresetType != PresetType))
                return false;
            return base.Equals(other);
        }

    }
}
