/*
 * Declares marker interfaces that spatial types implement to state what they support. Most have no
 * members. The rest add a single member each: a flag for IsEmpty, a test against T for
 * IIntersectable and IContainable, and an array of T for IHasQuadNodes.
 */
using Brimeto.Ems.Cross;

namespace Brimeto.Ems.Base.Interfaces
{
    // Capability markers of the spatial types (EnvelopeLL, coordinates and geometries).
    [Code(Developers.Peter)] public interface Is3D { }
    [Code(Developers.Peter)] public interface IsMeasured { }
    [Code(Developers.Peter)] public interface IsEmpty { bool IsEmpty { get; } }
    [Code(Developers.Peter)] public interface IHasArea { }
    [Code(Developers.Peter)] public interface IHasLength { }
    [Code(Developers.Peter)] public interface ICurve { }
    [Code(Developers.Peter)] public interface ISurface { }
    [Code(Developers.Peter)] public interface IMultiCurve { }
    [Code(Developers.Peter)] public interface IMultiSurface { }
    /// <summary>
    /// Because these are generic, a type can implement the test once for each kind of operand it
    /// accepts.
    /// </summary>
    [Code(Developers.Peter)] public interface IIntersectable<T> { bool Intersects(T other); }
    [Code(Developers.Peter)] public interface IContainable<T> { bool Contains(T other); }
    [Code(Developers.Peter)] public interface IExpandable<T> { }
    [Code(Developers.Peter)] public interface IHasQuadNodes<T> { T[] QuadNodes { get; } }
    [Code(Developers.Peter)] public interface INaviProgressInfo { }
}
