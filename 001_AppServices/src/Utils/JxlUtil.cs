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
            // Equals uses exact comparison, so a tiny residual counts as a non-default offset.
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
            return (flags & flag) == flag;
        }
        public static FeatureSourceType Add(this FeatureSourceType flags, FeatureSourceType flag)
        {
            return flags | flag;
        }
        public static FeatureSourceType Remove(this FeatureSourceType flags, FeatureSourceType flag)
        {
            // The short cast means flags beyond 16 bits are dropped.
            return (FeatureSourceType)((short)flags & ~(short)flag);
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
