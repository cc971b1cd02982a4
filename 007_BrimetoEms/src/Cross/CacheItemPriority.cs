/*
 * Two cache item priorities. Normal is 0, so an unset priority counts as Normal.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public enum CacheItemPriority
    {
        Normal = 0,
        High = 1
    }
}
