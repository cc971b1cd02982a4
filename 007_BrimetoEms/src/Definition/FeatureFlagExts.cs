/*
 * Extension methods for combining and testing FeatureFlag bit masks without writing bitwise
 * operators at each call site.
 */
using System;
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Definition
{
  [Code(Developers.Peter)]
  public static class FeatureFlagExts
  {
    public static bool Contains(this FeatureFlag flags, FeatureFlag flag)
    {
      // An empty flag (0) is always contained.
      return (flags & flag) == flag;
    }

    public static bool Within(this FeatureFlag flag, FeatureFlag flags)
    {
      return (flags & flag) == flag;
    }

    public static bool Intersects(this FeatureFlag flags1, FeatureFlag flags2)
    {
      return (flags1 & flags2) != 0;
    }

    public static FeatureFlag Add(this FeatureFlag flags, FeatureFlag flag)
    {
      return flags | flag;
    }

    public static FeatureFlag Remove(this FeatureFlag flags, FeatureFlag flag)
    {
      // Clears only the given bits through Int16 arithmetic; for example, 0b0110 with 0b0010
      // removed gives 0b0100.
      return (FeatureFlag)((Int16)flags & (~(Int16)flag));
    }
  }
}
