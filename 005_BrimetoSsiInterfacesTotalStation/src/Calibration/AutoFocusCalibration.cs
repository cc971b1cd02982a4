using Brimeto.Ssi.Interfaces.Calibration;

namespace Brimeto.Ssi.Interfaces.TotalStation.Calibration
{
    /// <summary>
    /// Abstract base for the auto-focus procedure; a subclass fills the seven steps through the
    /// protected setters. Each step stays null until the subclass sets it.
    /// </summary>
    public abstract class AutoFocusCalibration : CalibrationContainer
    {
        #region Calibration container types

        /// <summary>
        /// Ties this container to its kind, so a lookup by CalibrationTypeTotalStation.AutoFocus
        /// yields an AutoFocusCalibration.
        /// </summary>
        public override CalibrationType Type { get { return CalibrationTypeTotalStation.AutoFocus; } }

        #endregion

        #region Steps

        /// <summary>
        /// The step number in each field name gives the order the steps run in; renumbering or
        /// reordering changes the procedure the user sees.
        /// </summary>
        private ICalibrationStepManual _step1AdjustFocus;
        private ICalibrationStepAutomatic _step2MeasureOnFace1;
        /// <summary>
        /// Stands between the two measurements so that the second one is taken on the other face.
        /// </summary>
        private ICalibrationStepAutomatic _step3ChangeFace;
        /// <summary>
        /// Focus is adjusted again after the face change, because the second measurement is taken
        /// from a different telescope position.
        /// </summary>
        private ICalibrationStepManual _step4AdjustFocus;
        private ICalibrationStepAutomatic _step5MeasureOnFace2;
        /// <summary>
        /// The result step comes after both face measurements, since it is computed from both.
        /// </summary>
        private ICalibrationStepResult _step6Result;
        /// <summary>
        /// Applying is a separate last step, so nothing is written to the instrument before the
        /// user has seen the result.
        /// </summary>
        private ICalibrationStepAutomatic _step7ApplyResults;

        /// <summary>
        /// First step of the calibration: The user adjusts the focus of the total station.
        /// That is all what has to be done, but this can be better displayed in the current state here,
        /// because that is most closely to the calibration progress.
        /// </summary>
        public ICalibrationStepManual Step1AdjustFocus
        {
            get { return _step1AdjustFocus; }
            protected set { _step1AdjustFocus = value; }
        }

        /// <summary>
        /// The first position measurement ('Face1').
        /// Measuring both faces allows to give an 'All OK' sign for the calibration.
        /// </summary>
        public ICalibrationStepAutomatic Step2MeasureOnFace1
        {
            get { return _step2MeasureOnFace1; }
            protected set { _step2MeasureOnFace1 = value; }
        }

        /// <summary>
        /// Change to 'Face2' position.
        /// Measuring both faces allows to give an 'All OK' sign for the calibration.
        /// </summary>
        public ICalibrationStepAutomatic Step3ChangeFace
        {
            get { return _step3ChangeFace; }
            protected set { _step3ChangeFace = value; }
        }

        /// <summary>
        /// Second step of the calibration: Instrument asks the user to adjust focus of the TPS for Face2 Calibration.
        /// </summary>
        public ICalibrationStepManual Step4AdjustFocus
        {
            get { return _step4AdjustFocus; }
            protected set { _step4AdjustFocus = value; }
        }

        /// <summary>
        /// Second position measurement ('Face2').
        /// Measuring both faces allows to give an 'All OK' sign for the calibration.
        /// </summary>
        public ICalibrationStepAutomatic Step5MeasureOnFace2
        {
            get { return _step5MeasureOnFace2; }
            protected set { _step5MeasureOnFace2 = value; }
        }

        /// <summary>
        /// From images of face1 and face2 the calibration results will be shown (offset/mean/scale).
        /// </summary>
        public ICalibrationStepResult Step6Result
        {
            get { return _step6Result; }
            protected set { _step6Result = value; }
        }

        /// <summary>
        /// The user can accept the results (offset/mean/scale) or he or she can reject it.
        /// </summary>
        public ICalibrationStepAutomatic Step7ApplyResults
        {
            get { return _step7ApplyResults; }
            protected set { _step7ApplyResults = value; }
        }

        #endregion
    }
}
