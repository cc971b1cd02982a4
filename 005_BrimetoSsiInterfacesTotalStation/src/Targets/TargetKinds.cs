/*
 * Declares the enums that describe how a target is locked, identified and lit, and the interface
 * family of concrete target kinds built on ITarget. The reflectorless kinds derive from
 * IDirectReflexTarget and so share UseLaserPointer. The prism kinds derive from IPrismTarget.
 * Cateye, foil sticker, laser pointer and the Brimeto kinds derive from ITarget directly.
 */
using System.Collections.Generic;

namespace Brimeto.Ssi.Interfaces.TotalStation.Targets
{
    /// <summary>How the instrument locks on and follows a target.</summary>
    public enum WorkingMode
    {
        Prism,
        Prism_Autolock,
        AtrOnly,
        AtrAdvancedPlus,
        Tracking,
        Single,
        Dual,
        Multi
    }

    public enum TargetState
    {
        Normal,
        Prism,
        Searching,
        Locked,
        Unlocked
    }

    public enum Prism360DegreeTargetLockMode
    {
        Active,
        ShortRangeOptimization
    }

    public enum Brimeto360CheckIdMode
    {
        Always,
        Search,
        SearchAndMeasure
    }

    public enum BrimetoMultiTrackCheckIdMode
    {
        Active,
        SemiActive
    }

    public enum GreenHighPowerLaserMode
    {
        Off,
        AlwaysOff,
        AlwaysOn,
        Laser,
        Low,
        High,
        CW,
        Range
    }

    public enum GreenHighPowerLaserState
    {
        Ok,
        Overheat,
        OverheatShutdown,
        Service
    }

    /// <summary>A reflectorless target whose laser pointer can be switched on.</summary>
    public interface IDirectReflexTarget : ITarget
    {
        bool UseLaserPointer { get; set; }
    }
    /// <summary>
    /// Both inherit UseLaserPointer, so a check for IDirectReflexTarget covers them as well as the
    /// base kind.
    /// </summary>
    public interface IDirectReflexAdvancedTarget : IDirectReflexTarget { }
    public interface IDirectReflexHighPowerLaserTarget : IDirectReflexTarget { }
    public interface IGreenHighPowerLaserTarget : ITarget
    {
        GreenHighPowerLaserMode LaserMode { get; set; }
    }
    public interface ILaserPointerAdvancedTarget : ITarget { }
    /// <summary>
    /// Every prism kind below extends this interface, so a test for IPrismTarget matches all of
    /// them, while the cateye, foil sticker and Brimeto kinds do not match it.
    /// </summary>
    public interface IPrismTarget : ITarget { }
    /// <summary>A prism whose working mode is chosen and whose search state is reported.</summary>
    public interface IPrismAdvancedTarget : IPrismTarget
    {
        /// <summary>
        /// Both properties are read-only here, so through this interface the working mode and the
        /// state can only be read.
        /// </summary>
        WorkingMode WorkingMode { get; }

        TargetState State { get; }
    }
    public interface IPrismIdTarget : IPrismTarget { }
    public interface IPrismLongRangeTarget : IPrismTarget { }
    public interface IPrismFinelockTarget : IPrismTarget { }
    public interface IPrismFinelockLongRangeTarget : IPrismTarget { }
    public interface IPrismWithSizeTarget : IPrismTarget { }
    public interface IPrism360DegreeTarget : IPrismTarget { }
    public interface ICateye360DegreeTarget : ITarget { }
    public interface ICateyeStickerTarget : ITarget { }
    public interface IReflectiveFoilStickerTarget : ITarget { }
    public interface IBrimeto360Target : ITarget { }
    public interface IBrimeto360PassiveTarget : ITarget { }
    public interface IBrimetoActiveTrack360Target : ITarget { }
    public interface IBrimetoMultiTrackTarget : ITarget { }
    public interface IBrimetoMultiTrackPassiveTarget : ITarget { }
    public interface IBrimetoMultiTrackMachineControlTarget : ITarget { }
}
