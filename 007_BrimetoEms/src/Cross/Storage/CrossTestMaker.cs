namespace Brimeto.Ems.Cross.Storage
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Where the on-device tests write their results and on which scheduler they run.
    /// </summary>
    [Code(Developers.Joshua)]
    public sealed class CrossTestMaker
    {
        public static readonly CrossTestMaker Instance = new CrossTestMaker();

        private CrossTestMaker()
        {
            ResultWriter = s => { };
            TaskScheduler = TaskScheduler.Default;
        }

        public Action<string> ResultWriter { get; set; }
        public TaskScheduler TaskScheduler { get; set; }
    }
}
