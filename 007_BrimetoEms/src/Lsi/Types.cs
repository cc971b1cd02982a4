/*
 * Small shared types for this layer: an import or export outcome with correct and error counts, an
 * obsolete frequency and distance pair, a manager base that assigns a Uid on construction, and the
 * settings for a measurement. Only MeasureCriteria checks its input; the others accept any values.
 */
namespace Brimeto.Ems.Lsi
{
    using System;
    using Cross;
    using Definition;


    [Code(Developers.Joshua)]
    public class ImportExportResult
    {
        public ReturnCode OpResult { get; set; }
        public int CorrectCount { get; set; }
        public int ErrorCount { get; set; }
    }

    [Code(Developers.Peter, "2015-04-14, This is marked as obsolete because the distance is not used, we can use filter to to this kind of functions.")]
    // ReSharper disable once InconsistentNaming
    [System.Obsolete]
    public class ReportCriteria
    {
        public int Frequency { get; private set; }
        public double Distance { get; private set; }

        public ReportCriteria(int frequency = 1, double distance = 0)
        {
            Frequency = frequency;
            Distance = distance;
        }
    }

    [Code(Developers.Peter)]
    internal class ManagerBase : DisposableObject, IManager
    {
        /// <summary>
        /// Each manager gets a new Uid from Uuid.NewUuid, which subclasses may overwrite through
        /// the protected setter.
        /// </summary>
        public ManagerBase()
        {
            Uid = Uuid.NewUuid();
        }

        #region Implementation of ITrackable
        public object Tag
        { get; set; }
        #endregion
        public string Uid { get; protected set; }
    }

    [Code(Developers.Peter)]
    public class MeasureCriteria
    {
        public int Epochs { get; private set; }

        public int Seconds { get; private set; }

        public double MinValidRatio { get; private set; }

        public MeasureCalcMethods CalcMethod { get; private set; }

        public Func<IGnssPositionReading, bool> Selector { get; private set; }

        /// <summary>
        /// Rejects zero or negative epochs, a null selector, a ratio outside the inclusive range 0
        /// to 1, and negative seconds. A minValidRatio of exactly 0 or 1 is allowed, and maxSeconds
        /// may be 0, which is also its default.
        /// </summary>
        public MeasureCriteria(int observeEpochs, Func<IGnssPositionReading,bool> positionSelector ,double minValidRatio=0.6, int maxSeconds = 0, MeasureCalcMethods calcMethod = MeasureCalcMethods.Average)
        {
            Requires.Argument(observeEpochs>0,"observeEpochs", "observeEpochs should at least be 1");
            Requires.NotNull(positionSelector, "positionSelector");
            Requires.Argument(minValidRatio>=0 && minValidRatio <=1,"minValidRatio", "minValidRatio should in the range of [0,1]");
            Requires.Argument(maxSeconds>=0,"maxSeconds", "maxSeconds should not be negative");
            Epochs = observeEpochs;
            Seconds = maxSeconds;
            MinValidRatio = minValidRatio;
            Selector = positionSelector;
            CalcMethod = calcMethod;
        }
    }
}
