/*
 * Gathers GNSS readings for one measurement request and turns them into a single result through a
 * TaskCompletionSource. Readings arrive through AddNewPosition, and the result is computed when
 * the epoch count is reached or a set time limit runs out, whichever comes first; TrySet calls
 * make any later attempt a no-op. Token cancellation or Dispose cancels the task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Threading;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using System.Collections.Concurrent;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;

namespace Brimeto.Ems.Lsl.Internal
{
    [Code(Developers.Peter)]
    class MeasureTask : IDisposable
    {
        internal int id;
        static int _id;
        static int Id
        {
            get
            {
                // Post-increment, so the first task gets 0.
                return _id++;
            }
        }

        private TaskCompletionSource<IGnssPositionReading> tcs;

        public Task<IGnssPositionReading> MTask { get { return tcs.Task; } }

        private MeasureCriteria criteria;
        private List<IGnssPositionReading> positions;

        public MeasureTask(MeasureCriteria criteria, CancellationToken ct)
        {
            this.criteria = criteria;

            tcs = new TaskCompletionSource<IGnssPositionReading>();

            if (ct.CanBeCanceled)
            {
                ct.Register(()=>
                {
                    tcs.TrySetCanceled();
                });
            }

            // Seconds above zero starts a timer that runs ProcessResult after Seconds+1 seconds,
            // e.g. 6000 ms for 5, on a pool thread that can run alongside AddNewPosition.
            positions = new List<IGnssPositionReading>(criteria.Epochs);

            // if criteria.Seconds <= 0, wait for enough epochs
            if (criteria.Seconds > 0) Task.Delay((criteria.Seconds + 1) * 1000).ContinueWith(x => ProcessResult());

            id = Id;

        }

        public bool IsCompleted { get { return MTask.IsCompleted; } }

        public void AddNewPosition(IGnssPositionReading position)
        {
            lock (positions)
            {
                // Null readings and any beyond Epochs are dropped; with Epochs of zero nothing is
                // kept and only the timer or cancellation can finish the task.
                if (position != null && positions.Count < criteria.Epochs)
                {
                    positions.Add(position);

                    // ProcessResult runs while this lock is held; its own lock on the same list
                    // re-enters on this thread.
                    if (positions.Count >= criteria.Epochs) ProcessResult();
                }
            }
        }

        private void ProcessResult()
        {
            if (!IsCompleted)
            {
                IGnssPositionReading[] snapshot;
                lock (positions) snapshot = positions.ToArray();
                int validcnt = snapshot.Length;

                var verified = snapshot.Where(criteria.Selector);
                // Example: 10 readings of which 7 pass the Selector give 0.7, so a MinValidRatio
                // of 0.8 completes the task with null.
                if (validcnt == 0 || verified.Count() / (double)validcnt < criteria.MinValidRatio)
                {
                    // name the task result null, not an error
                    tcs.TrySetResult(null);
                }
                else
                {
                    IGnssPositionReading result;

                    switch (criteria.CalcMethod)
                    {
                        case MeasureCalcMethods.Average:
                            result = verified.Average();
                            break;
                        default:
                            result = null;
                            break;
                    }

                    tcs.TrySetResult(result);
                }
            }
        }

        public void Dispose()
        {
            if (!tcs.Task.IsCompleted)
            {
                Log.Logger(this).Error("Trying to cancel an unhandled measure task[{0}]", id);

                tcs.TrySetCanceled();
            }
        }
    }
}
