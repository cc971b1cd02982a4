/*
 * A log sink with a level, a per-entry Trace call and Flush.
 */
namespace Brimeto.Ems.Cross
{
    [Code(Developers.Peter)]
    public interface ILogTracer
    {
        LogLevel Level { get; }
        void Trace(LogLevel level, string tag, string message);
        void Flush();
    }
}
