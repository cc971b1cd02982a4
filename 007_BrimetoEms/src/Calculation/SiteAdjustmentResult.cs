using System;
using System.Collections.Generic;
using MathNet.Numerics.LinearAlgebra;  


namespace Brimeto.Ems.Calculation
{
    /// <summary>
    /// Holds one site calibration: the horizontal and vertical parameters, the control point pairs
    /// they came from, and one residual record per input pair in the same order.
    /// </summary>
    public class SiteAdjustmentResult
    {
        /// <summary>
        /// constructor
        /// </summary>
        public SiteAdjustmentResult()
        {
            // The list starts empty, and ResidualsReset starts true, so the first SetResiduals
            // call rebuilds it from InputCollection.
            this.Residuals = new List<Residuals>();
            this.ResidualsReset = true;
        }
        /// <summary>
        /// save the input control points collection
        /// </summary>
        public List<CalibrationPointPair> InputCollection{ get; set; }

        /// <summary>
        /// residual collection
        /// </summary>
        public List<Residuals> Residuals { get; set; }
        /// <summary>
        /// While true, the next SetResiduals call rebuilds the residual list first; ResetResiduals
        /// clears it.
        /// </summary>
        public bool ResidualsReset;
        /// <summary>
        /// calculate the rms for the pair in collection.
        /// </summary>
        public double RMS
        {
            get
            {
                if (Residuals != null)
                {
                    // With fewer than three input pairs there is no RMS; InputCollection must be
                    // set before this getter is read.
                    if (this.InputCollection.Count < 3)
                    {
                        return double.NaN;
                    }

                    double dSum = 0.0;
                    int nInUse = 0;
                    for (int i = 0; i < Residuals.Count; i++)
                    {
                        if (!Residuals[i].IsInUse)
                        {
                            continue;
                        }
                        dSum += Math.Pow((double)Residuals[i].Residual, 2);
                        nInUse++;
                    }
                    // Records not in use hold 1.0E+308 and are left out of the sum and the count.
                    // With no records in use this divides zero by zero and gives NaN.
                    dSum /= (double)nInUse;

                    return Math.Sqrt(dSum);
                }
                return double.NaN;
            }
        }

        /// <summary>
        /// horitontal origin north.
        /// </summary>
        public double HorOriginNorth { get; set; }
        /// <summary>
        /// horizontal origin east.
        /// </summary>
        public double HorOriginEast { get; set; }
        /// <summary>
        /// horizontal translation north.
        /// </summary>
        public double TransNorth { get; set; }
        /// <summary>
        /// horizontal translatiion east.
        /// </summary>
        public double TransEast { get; set; }
        /// <summary>
        /// rotation
        /// </summary>
        public double Rotation { get; set; }
        /// <summary>
        /// scale.
        /// </summary>
        public double Scale { get; set; }
        /// <summary>
        /// vertical origin north;
        /// </summary>
        public double VertOriginNorth { get; set; }
        /// <summary>
        /// vertical origin east;
        /// </summary>
        public double VertOriginEast { get; set; }
        /// <summary>
        /// slope north;
        /// </summary>
        public double SlopeNorth { get; set; }
        /// <summary>
        /// slope east;
        /// </summary>
        public double SlopeEast { get; set; }
        /// <summary>
        /// constant adjustment;
        /// </summary>
        public double ConstantAdjustment { get; set; }
        /// <summary>
        /// if the calibration process is valid?
        /// </summary>
        public bool Converged { get; set; }
        /// <summary>
        /// set the residuals
        /// </summary>
        /// <param name="eRange">the range</param>
        /// <param name="Residuals">the value of Residuals matrix</param>
        /// <param name="bResetResiduals">whether to reset the residual</param>
        /// <param name="dMaxResidual">the max residual in meters</param>
        /// <returns>true if succeed</returns>
        public bool SetResiduals(ControlRange eRange, Matrix<double> Residuals, bool bResetResiduals, double dMaxResidual)
        {
            // Returns false only when there are no input pairs; a null matrix counts as success
            // and leaves the records as they are.
            if (InputCollection != null)
            {
                if (Residuals == null)
                {
                    return true;
                }
                if (bResetResiduals || this.ResidualsReset)
                {
                    this.ResetResiduals();
                }
                // i walks the matrix rows and j walks the records. A row is used only by an in-use
                // record whose range matches eRange or is HorizontalAndVerticalInclined, so matrix
                // rows must be in the same order as those records.
                for (int i = 0, j = 0; j < this.Residuals.Count && i < Residuals.RowCount; j++)
                {
                    if (this.Residuals[j].IsInUse)
                    {
                        // Records of HorizontalAndVerticalInclined range take a row in every pass,
                        // so horizontal and vertical passes fill their X/Y and Z errors
                        // separately.
                        if ((this.Residuals[j].ControlRange == eRange)
                            || (this.Residuals[j].ControlRange == ControlRange.HorizontalAndVerticalInclined))
                        {
                            var item = this.Residuals[j];

                            // take the errors of the solved range from the residual matrix row
                            switch (eRange)
                            {
                                case ControlRange.HorizontalAndVerticalInclined:
                                    item.XError = Residuals.At(i, 0);
                                    item.YError = Residuals.At(i, 1);
                                    item.ZError = Residuals.At(i, 2);
                                    break;
                                case ControlRange.HorizontalOnly:
                                    item.XError = Residuals.At(i, 0);
                                    item.YError = Residuals.At(i, 1);
                                    break;
                                // The vertical error is always read from column 2, so the matrix
                                // has at least three columns even for a vertical-only pass.
                                case ControlRange.VerticalConstOnly:
                                    item.ZError = Residuals.At(i, 2);
                                    break;
                            }

                            // combine the errors according to the range of the control
                            switch (item.ControlRange)
                            {
                                case ControlRange.HorizontalAndVerticalInclined:
                                    // For example, errors of 0.03, 0.04 and 0.12 give a 3D
                                    // residual of 0.13 and a 2D residual of 0.05.
                                    item.Residual = Math.Sqrt(item.XError * item.XError + item.YError * item.YError + item.ZError * item.ZError);
                                    item.Forced3DResidual = item.Residual;
                                    item.Forced2DResidual = Math.Sqrt(item.XError * item.XError + item.YError * item.YError);
                                    break;
                                case ControlRange.HorizontalOnly:
                                    item.Residual = Math.Sqrt(item.XError * item.XError + item.YError * item.YError);
                                    item.Forced2DResidual = item.Residual;
                                    break;
                                case ControlRange.VerticalConstOnly:
                                    item.Residual = Math.Abs(item.ZError);
                                    break;
                            }

                            // One record over the limit clears Converged. Nothing here sets it
                            // back to true, so the caller sets it before the passes.
                            if (this.Residuals[j].Residual > dMaxResidual)
                            {
                                this.Converged = false;
                            }

                            i++;
                        }
                    }
                }
                return true;
            }
            return false;
        }
        /// <summary>
        /// reset the residuals
        /// if NotInUse, Residual and Error should set to max value(1E+308)
        /// if InUse and ControlRange = HorizontalOnly, Z Error should be set as max value(1E+308)
        /// if InUse and ControlRange = VerticalConstOnly, XError and YError should be set as max value(1E+308)
        /// </summary>
        public void ResetResiduals()
        {
            // Without input pairs the list and the reset flag are both left unchanged.
            if (this.InputCollection != null)
            {
                this.Residuals.Clear();

                // An error that was never solved holds this sentinel, so it can be told apart from
                // a real zero error.
                double posMaxValue = 1.0E+308;

                foreach (CalibrationPointPair point in this.InputCollection)
                {
                    Residuals r = new Residuals();
                    r.IsInUse = point.IsInUse;
                    r.ControlRange = point.ControlRange;
                    if (r.IsInUse == false)
                    {
                        r.Forced3DResidual = r.Forced2DResidual = r.Residual = r.ZError = r.YError = r.XError = posMaxValue;
                    }
                    else
                    {
                        // HorizontalAndVerticalInclined records keep 0 in every error until
                        // SetResiduals fills them.
                        switch (r.ControlRange)
                        {
                            case ControlRange.HorizontalOnly:
                                r.ZError = posMaxValue;
                                break;
                            case ControlRange.VerticalConstOnly:
                                r.YError = r.XError = posMaxValue;
                                break;
                        }
                    }
                    this.Residuals.Add(r);
                }

                this.ResidualsReset = false;
            }
        }
    }
}
