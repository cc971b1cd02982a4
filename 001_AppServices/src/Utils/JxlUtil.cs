/*
 * Holds a per-point north, east and elevation offset. Also adds flag helpers to FeatureSourceType
 * and SolutionType that test, set and clear combined bits, and gives FeatureSourceType a fixed
 * name for each listed member.
 */
using System;
namespace App.Services.Utils
{
    public class SinglePointOffset
    {
        public double northOffset;
        public double eastOffset;
        public double elevationOffset;
        public bool IsDefaultValue()
        {
            // Exact comparison: any nonzero or NaN component makes the offset non-default.
            return northOffset.Equals(0) && eastOffset.Equals(0) && elevationOffset.Equals(0);
        }
    }
    /// <summary>
    /// 点数据来源扩展为可以相加，相当于按位运算
    /// </summary>
    public static class FeatureSourceTypeExt
    {

        public static bool Contains(this FeatureSourceType flags, FeatureSourceType flag)
        {
            // True only when every bit of flag is also set in flags.
            return (flags & flag) == flag;
        }
        public static FeatureSourceType Add(this FeatureSourceType flags, FeatureSourceType flag)
        {
            return flags | flag;
        }
        public static FeatureSourceType Remove(this FeatureSourceType flags, FeatureSourceType flag)
        {
            // Clears flag's bits through a short mask. For example, removing Imported from
            // Measured | Imported leaves Measured.
            return (FeatureSourceType)((short)flags & ~(short)flag);
        }
        /// <summary>
        /// The member's own name, which data set names hold and the database keeps. ToString may
        /// give any of the app's aliases of the same value, and not the same one in every build.
        /// </summary>
        public static string Name(this FeatureSourceType type)
        {
            switch (type)
            {
                case FeatureSourceType.None: return nameof(FeatureSourceType.None);
                case FeatureSourceType.Measured: return nameof(FeatureSourceType.Measured);
                case FeatureSourceType.Stakeouted: return nameof(FeatureSourceType.Stakeouted);
                case FeatureSourceType.KeyIn: return nameof(FeatureSourceType.KeyIn);
                case FeatureSourceType.Calculated: return nameof(FeatureSourceType.Calculated);
                case FeatureSourceType.Imported: return nameof(FeatureSourceType.Imported);
                case FeatureSourceType.DXF: return nameof(FeatureSourceType.DXF);
                case FeatureSourceType.All: return nameof(FeatureSourceType.All);
                // Combinations and unlisted values fall back to ToString.
                default: return type.ToString();
            }
        }
    }
    /// <summary>
    /// 解算类型扩展可以组合，为了扩展EMS原对象
    /// </summary>
    public static class SolutionTypeExt
    {
        public static bool Contains(this SolutionType flags, SolutionType flag)
        {
            return (flags & flag) == flag;
        }
        public static SolutionType Add(this SolutionType flags, SolutionType flag)
        {
            return flags | flag;
        }
        public static SolutionType Remove(this SolutionType flags, SolutionType flag)
        {
            return (SolutionType)((int)flags & ~(int)flag);
        }
    }
}
