/*
 * Adds no members to TaskInfo, giving leveling tasks a type of their own.
 */
using Newtonsoft.Json;

namespace Brimeto.Ssi.Driver.CSharpDrivers.XSeries.Data
{
    internal class LevelingTaskInfo : TaskInfo
    {
    }
}
