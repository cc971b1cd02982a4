/*
 * Follows one navigation request: each reading with computed east, north and elevation is stepped
 * through a NaviCalculator built for the destination, the step result is reported to the optional
 * progress sink, and the task completes with the calculator's current position once the reach
 * predicate accepts a step. Without a predicate it never completes by itself, only through token
 * cancellation or Dispose.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Internal;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Lsl.Internal
{
    [Code(Developers.Peter)]
    class NaviTask : IDisposable
    {
        internal int id;
        static int _id;
        static int Id
        {
            get
            {
                return _id++;
            }
        }

        private INaviCalculator outer;
        private IProgress<INaviProgressInfo> progresser;
        private TaskCompletionSource<double[]> tcs;
        private Func<INaviProgressInfo, bool> predicate;

        public Task<double[]> NTask { get { return tcs.Task; } }

        public NaviTask(double[] destination, CancellationToken ct, Func<INaviProgressInfo, bool> reachPredicate, IProgress<INaviProgressInfo> progress)
        {
            tcs = new TaskCompletionSource<double[]>();
            outer = new NaviCalculator(destination);
            progresser = progress;
            predicate = reachPredicate;

            if (ct.CanBeCanceled)
            {
                ct.Register(() =>
                {
                    tcs.TrySetCanceled();
                });
            }

            id = Id;
        }

        public bool IsCompleted { get { return NTask.IsCompleted; } }

        public void AddNewPosition(IGnssPositionReading position)
        {
            // Readings without calculated east, north and elevation are skipped, and a finished
            // task ignores further readings.
            if (!IsCompleted && position.IsNEECalculated)
            {
                var result = outer.Step(position.East, position.North, position.Elevation);

                if (progresser != null) progresser.Report(result);

                // The predicate sees the same step result that was just reported, so progress is
                // reported before completion.
                if (predicate != null && predicate(result))
                    tcs.TrySetResult(outer.CurrPosition);
            }
        }

        public void Dispose()
        {
            if (!tcs.Task.IsCompleted)
            {
                Log.Logger(this).Error("Trying to cancel an unhandled navi task[{0}]", id);

                tcs.TrySetCanceled();
            }
        }
    }
}
