/*
 * Declares the target model. ITarget reports its TargetType, and ISsiTargets lists the supported
 * types, creates a target object for a type, reads and sets the current target, and raises
 * TargetChanged. Getting and setting are offered as blocking calls and as Begin/End pairs, with
 * EndGetTarget returning the target.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
    /// <summary>
    /// The target the instrument aims at: a prism, a reflector or none (direct reflex).
    /// </summary>
    public interface ITarget
    {
        TargetType TargetType { get; }
    }

    public interface ISsiTargets : ISsiInterface
    {
        event EventHandler<TargetChangedEventArgs> TargetChanged;

        IEnumerable<TargetType> ListSupportedTargetTypes();

        ITarget CreateTarget(TargetType targetType);

        ITarget GetTarget();
        IAsyncResult BeginGetTarget(AsyncCallback callback, object state);
        ITarget EndGetTarget(IAsyncResult asyncResult);

        void SetTarget(ITarget target);
        IAsyncResult BeginSetTarget(ITarget target, AsyncCallback callback, object state);
        void EndSetTarget(IAsyncResult asyncResult);
    }

    /// <summary>
    /// The values follow declaration order from zero, so inserting a member shifts every later
    /// value for code that stores or casts them as integers.
    /// </summary>
    public enum TargetType
    {
        DirectReflex,
        Prism,
        PrismAdvanced,
        Brimeto360,
        Brimeto360Passive,
        BrimetoActiveTrack360,
        BrimetoMultiTrack,
        BrimetoMultiTrackMachineControl,
        BrimetoMultiTrackPassive,
        Cateye360Degree,
        CateyeSticker,
        DirectReflexAdvanced,
        GreenHighPowerLaser,
        LaserPointerAdvanced,
        PrismFinelock,
        PrismFinelockLongRange,
        PrismId,
        PrismLongRange,
        ReflectiveFoilSticker,
        AdvancedPrisms,
        DirectReflection,
        DirectReflexHighPowerLaser,
        DirectReflexTarget,
        Prism360Degree,
        PrismWithSize,
        Reflector,
        HighPowerLaser,
        Prism360,
        PrismSize,
        MiniReflector,
        ReflectorLess
    }
}
