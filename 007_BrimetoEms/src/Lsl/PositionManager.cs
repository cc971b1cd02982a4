/*
 * Shared, exported position manager that owns one GNSS position provider at a time and fans its
 * readings out. Each reading passes through the filters in sort order, then updates SolutionType,
 * is handed to every pending measure task and then every navigation task, and is finally raised as
 * PositionChanged. GetPositionAsync and FindPositionAsync only register a task and return its
 * Task; results come later from this reading stream, a measure timer or cancellation. Measure
 * tasks, filters and navigation tasks each have their own lock, so registering one kind does not
 * wait on the others.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Composition;
using Brimeto.Ems.Base;
using Brimeto.Ems.Base.Interfaces;
using Brimeto.Ems.Bsi.Platform;
using Brimeto.Ems.Bsi.Sensors;
using Brimeto.Ems.Bsi.Util;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Cross.Handler;
using Brimeto.Ems.Cross.Types;
using Brimeto.Ems.Definition;
using Brimeto.Ems.DomainModel;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Lsl.Internal;

namespace Brimeto.Ems.Lsl
{
    [Shared]
    [Export(typeof(IPositionManager))]
    [Code(Developers.Peter)]
    internal partial class PositionManager : ManagerBase, IPositionManager
    {
        private readonly IGnssPositionProviderFactory gppFactory;

        private IGnssPositionProvider positionSource;

        private ReportFrequency reportFrequency;

        /// <summary>
        /// Pending measure tasks; completed ones are pruned only when the next reading arrives.
        /// </summary>
        private readonly HashSet<MeasureTask> mTasks;

        /// <summary>
        /// Scratch list reused under _syncMT so completed tasks are removed after the set is
        /// walked, not while it is being walked.
        /// </summary>
        private readonly List<MeasureTask> mTaskDoneBuffer;

        private readonly HashSet<NaviTask> nTasks;

        private readonly List<NaviTask> nTaskDoneBuffer;

        /// <summary>
        /// Order comes from the filters' own comparison, and filters that compare equal count as
        /// duplicates.
        /// </summary>
        private readonly SortedSet<PositionFilter> filters;

        private readonly Object _syncMT = new Object();
        private readonly Object _syncFT = new Object();
        private readonly Object _syncNT = new Object();

        [ImportingConstructor]
        public PositionManager(IGnssPositionProviderFactory ppFactory)
        {
            gppFactory = ppFactory;
            Requires.NotNull(gppFactory, "ppFactory");

            // Empty until the first non-null reading arrives.
            SolutionType = String.Empty;

            reportFrequency = ReportFrequency.OneHz;

            mTasks = new HashSet<MeasureTask>();
            mTaskDoneBuffer = new List<MeasureTask>();

            nTasks = new HashSet<NaviTask>();
            nTaskDoneBuffer = new List<NaviTask>();

            filters = new SortedSet<PositionFilter>();
        }

        void positionSource_ValueChanged(IGnssPositionReading value)
        {
            // synthesized value base on filters, also replace the value using general filter
            lock (_syncFT)
            {
                foreach (var f in filters)
                {
                    // A matching filter replaces the reading, and later filters see the replaced
                    // value, so sort order decides which filter acts first.
                    if (f.Predicate(value))
                    {
                        value = f.Process(value);
                    }
                }
            }

            // A null reading, from the provider or produced by a filter, updates nothing and is
            // not forwarded.
            if (value != null) SolutionType = value.SolutionType;

            // measure tasks
            if (value != null)
            {
                lock (_syncMT)
                {
                    mTasks.ForEach(x =>
                    {
                        x.AddNewPosition(value);
                        if (x.IsCompleted) mTaskDoneBuffer.Add(x);
                    });
                    mTaskDoneBuffer.ForEach(x => mTasks.Remove(x));
                    mTaskDoneBuffer.Clear();
                }

                lock (_syncNT)
                {
                    nTasks.ForEach(x =>
                    {
                        x.AddNewPosition(value);
                        if (x.IsCompleted) nTaskDoneBuffer.Add(x);
                    });
                    nTaskDoneBuffer.ForEach(x => nTasks.Remove(x));
                    nTaskDoneBuffer.Clear();
                }

                // Subscribers are raised in the same call, after all tasks have seen the reading.
                PositionChanged?.Invoke(this, new EventArgs<IGnssPositionReading>(value));
            }
        }

        private void RemoveMeasureTask(MeasureTask task)
        {
            lock (_syncMT)
            {
                mTasks.Remove(task);
            }
        }

        private void AddMeasureTask(MeasureTask task)
        {
            lock (_syncMT)
            {
                mTasks.Add(task);
            }
        }

        private void RemoveNaviTask(NaviTask task)
        {
            lock (_syncNT)
            {
                nTasks.Remove(task);
            }
        }

        private void AddNaviTask(NaviTask task)
        {
            lock (_syncNT)
            {
                nTasks.Add(task);
            }
        }
    }

    partial class PositionManager:IPositionManager
    {
        public PositionProviderType Source
        {
            get
            {
                return positionSource == null ? PositionProviderType.None : positionSource.Provider;
            }
        }

        public string SolutionType { get; private set; }

        public ReportFrequency ReportFrequency
        {
            set
            {
                reportFrequency = value;
                // The interval in milliseconds is 1000 divided by the enum's integer value, e.g.
                // 200 for a value of 5; with no provider only the stored value changes, and it is
                // applied on the next switch.
                if (positionSource != null) positionSource.ReportInterval = 1000 / (int)reportFrequency;
            }
            get { return reportFrequency; }
        }

        public bool SwitchTo(PositionProviderType source)
        {
            // Switching to the current source is a no-op that returns true.
            if (source != Source)
            {
                if (positionSource != null)
                {
                    positionSource.Stop();
                    positionSource.OnPositionChanged -= positionSource_ValueChanged;
                    positionSource = null;
                }

                // None leaves the manager with no provider after stopping the old one.
                if (source == PositionProviderType.None) return true;

                positionSource = gppFactory.GetOrCreate(source, String.Empty);

                // On failure the old provider is already stopped and detached, so Source reports
                // None afterwards.
                if (positionSource == null)
                {
                    Log.Logger(this).Error("Position Source failed to change to {0}", source);
                    return false;
                }

                // Reapplies the stored frequency to the new provider before it is subscribed and
                // started.
                ReportFrequency = reportFrequency;

                positionSource.OnPositionChanged += positionSource_ValueChanged;
                positionSource.Start();

                return true;
            }

            return true;
        }

        public IGnssPositionReading GetLatestPosition()
        {
            return (positionSource == null) ? null : positionSource.LatestValue;
        }

        public Task<IGnssPositionReading> GetPositionAsync(MeasureCriteria criteria)
        {
            return GetPositionAsync(criteria, CancellationToken.None);
        }

        public Task<IGnssPositionReading> GetPositionAsync(MeasureCriteria criteria, CancellationToken ct)
        {
            Requires.NotNull(criteria, "criteria"); 
            // The token registration in MeasureTask means a cancelled request completes as
            // cancelled, though the task stays in the set until the next reading prunes it.
            var task = new MeasureTask(criteria, ct);
            AddMeasureTask(task);
            return task.MTask;
        }


        public Task<double[]> FindPositionAsync(double[] destination, CancellationToken ct, IProgress<INaviProgressInfo> progress)
        {
            // Without a reach predicate the returned task does not complete on its own.
            return FindPositionAsync(destination, ct, (Func<INaviProgressInfo, bool>)(null), progress);
        }

        public Task<double[]> FindPositionAsync(double[] destination, Func<INaviProgressInfo, bool> reachPredicate, IProgress<INaviProgressInfo> progress = null)
        {
            return FindPositionAsync(destination, CancellationToken.None, reachPredicate, progress);
        }

        public Task<double[]> FindPositionAsync(double[] destination, CancellationToken ct, Func<INaviProgressInfo, bool> reachPredicate, IProgress<INaviProgressInfo> progress = null)
        {
            Requires.NotNull(destination, "destination");
            var task = new NaviTask(destination, ct, reachPredicate, progress);
            AddNaviTask(task);
            return task.NTask;
        }

        public event EventHandler<EventArgs<IGnssPositionReading>> PositionChanged;

        public bool AddFilter(PositionFilter filter)
        {
            bool result = false;
            if (filter != null)
            {
                // Manager is set even when the add is rejected as a duplicate.
                filter.Manager = this;
                lock (_syncFT)
                {
                    result = filters.Add(filter);
                }
            }
            // False for a null filter or one that compares equal to a registered filter.
            return result;
        }

        public void RemoveFilter(PositionFilter filter)
        {
            if (filter != null)
            {
                lock (_syncFT)
                {
                    filters.Remove(filter);
                }
                // Manager is cleared even if the filter was not registered.
                filter.Manager = null;
            }
        }
    }

    partial class PositionManager
    {
        protected override void ReleaseManagedResources()
        {
            // Detaching first means readings raised after this point no longer reach the tasks
            // disposed below.
            if (positionSource != null) positionSource.OnPositionChanged -= positionSource_ValueChanged;

            // Disposing each pending measure task cancels it and logs an error for it.
            mTasks.ForEach(x => x.Dispose());
            mTasks.Clear();

            mTaskDoneBuffer.Clear();

            base.ReleaseManagedResources();
        }
    }
}
