/*
 * Serves as a base screen for optical station corrections: temperature, pressure, the ppm value
 * derived from them, refraction and earth curvature. The layout, the station, and the carrier
 * wavelength and refractive index used for ppm come from virtual hooks that do nothing or return
 * null or 0.0 here, so a derived activity supplies them. ConfigCorrections copies a station's
 * stored corrections into the views. The text-change handlers recompute ppm whenever temperature
 * or pressure changes, and IsCorrectionParameterCompleted checks the inputs before they are used.
 */
using System;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using App.Droid.CustomViews;
using App.Droid.Utils;
using Brimeto.Ems.Cross;
using Brimeto.Ssi.Interfaces.TotalStation.Portable;
using Android.Text;
using App.Services.Utils;
using Brimeto.Ems.Units;
using App.Droid.Methods;
using System.Globalization;

namespace App.Droid.Activities
{
    [Activity(Label = "OpticalCorrectionActivity", Icon = "@drawable/ic_action_atom",
    ScreenOrientation = ScreenOrientation.Portrait,
    ConfigurationChanges = ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class OpticalCorrectionActivity : AtomBaseActivity
    {
        protected TableLayout correctionTable;
        protected TemperatureEditText temperature;
        protected PressureEditText pressure;
        protected TextView ppm;
        protected RangeEditText refractionValue;
        protected CheckBox refractionCheck;
        protected CheckBox curvatureCheck;

        /// <summary>
        /// Holds the last ppm result. The view shows it truncated to an integer.
        /// </summary>
        protected double ppmValue;

        #region Override
        protected override void SetContentView()
        {
        }

        #endregion

        #region implement of AtomBaseActivity

        protected override void DestroyEvents()
        {
            if (temperature != null)
            {
                temperature.AfterTextChanged -= Temperature_AfterTextChanged;
            }

            if (pressure != null)
            {
                pressure.AfterTextChanged -= Pressure_AfterTextChanged;
            }

            if (refractionCheck != null)
            {
                refractionCheck.CheckedChange -= RefractionCheck_CheckedChange;
            }
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            correctionTable = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.optical_correction_table);
            temperature = BaseViewMethods.FindViewById<TemperatureEditText>(viewList, this, Resource.Id.optical_correction_edittext_temperature);
            pressure = BaseViewMethods.FindViewById<PressureEditText>(viewList, this, Resource.Id.optical_correction_edittext_pressure);
            ppm = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.optical_correction_textview_ppm);
            refractionValue = BaseViewMethods.FindViewById<RangeEditText>(viewList, this, Resource.Id.optical_correction_edittext_refraction);
            refractionCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.optical_correction_checkbox_refraction);
            curvatureCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, this, Resource.Id.optical_correction_checkbox_curvature);
        }

        protected override void InitFields()
        {
        }

        protected override void InitConfig()
        {
        }

        protected void ConfigCorrections()
        {
            // GetStationSetup returns null in this class, so a derived class must override it
            // before calling this method, or the IsDefault access throws a NullReferenceException.
            if (GetStationSetup().IsDefault)
            {
                refractionCheck.Checked = true;
                refractionValue.RangeText = "0.142";
                curvatureCheck.Checked = false;
                return;
            }

            // temperature
            temperature.TemperatureText = GetStationSetup().StationCorrections.Temperature.ToString(CultureInfo.InvariantCulture);

            // pressure
            pressure.PressureText = GetStationSetup().StationCorrections.Pressure.ToString(CultureInfo.InvariantCulture);

            // ppm
            ppmValue = PlateauService.opticalAlgorithService.CalcPpm(UnitMethods.PascalToMillibar(GetStationSetup().StationCorrections.Pressure), GetStationSetup().StationCorrections.Temperature,
                GetCarrierWaveLength(), GetReflectiveIndex());
            // The cast truncates toward zero, so 12.9 is shown as "12" and -3.7 as "-3".
            ppm.Text = ((int)ppmValue).ToString(CultureInfo.InvariantCulture);

            // refraction
            refractionCheck.Checked = GetStationSetup().StationCorrections.UseRefraction;
            if (refractionCheck.Checked)
            {
                refractionValue.RangeText = GetStationSetup().StationCorrections.Refraction.ToString(CultureInfo.InvariantCulture);
                refractionValue.Enabled = true;
            }
            else
            {
                refractionValue.Enabled = false;
            }

            // curvature
            curvatureCheck.Checked = GetStationSetup().StationCorrections.UseCurvature;
        }

        /// <summary>
        /// These three hooks return null or 0.0 in this class, so ppm and station data are
        /// meaningful only when a derived class overrides them.
        /// </summary>
        protected virtual OpticalStation GetStationSetup()
        {
            return null;
        }

        protected virtual double GetCarrierWaveLength()
        {
            return 0.0;
        }

        protected virtual double GetReflectiveIndex()
        {
            return 0.0;
        }

        protected override void InitViews()
        {
            temperature.AfterTextChanged += Temperature_AfterTextChanged;
            pressure.AfterTextChanged += Pressure_AfterTextChanged;

            refractionCheck.CheckedChange += RefractionCheck_CheckedChange;
        }

        void Pressure_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            CalcPpm();
        }

        void Temperature_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
        {
            CalcPpm();
        }

        void CalcPpm()
        {
            // If either field is empty, blank or NaN, ppmValue and the shown ppm keep their last
            // values.
            if (temperature.TemperatureText.IsNullWhiteSpaceOrNaN() || pressure.PressureText.IsNullWhiteSpaceOrNaN())
            {
                return;
            }

            // The pressure text is read as pascals, matching ConfigCorrections, and is converted
            // to millibars.
            ppmValue = PlateauService.opticalAlgorithService.CalcPpm(UnitMethods.PascalToMillibar(pressure.PressureText.DoubleParse()),
                temperature.TemperatureText.DoubleParse(),
                GetCarrierWaveLength(), GetReflectiveIndex());
            ppm.Text = ((int)ppmValue).ToString(CultureInfo.InvariantCulture);
        }

        void RefractionCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            try
            {
                refractionValue.Enabled = e.IsChecked;
                if (e.IsChecked)
                {
                    // Checking the box always resets the value to 0.142, which discards whatever
                    // was entered before the box was unchecked.
                    refractionValue.RangeText = "0.142";
                }
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }
        #endregion

        #region Method
        protected bool IsCorrectionParameterCompleted()
        {
            // The refraction value is required only while its checkbox is checked. If any required
            // field is missing, an alert is shown and the method returns false.
            if (temperature.TemperatureText.IsNullWhiteSpaceOrNaN()
                || pressure.PressureText.IsNullWhiteSpaceOrNaN()
                || (refractionCheck.Checked && refractionValue.RangeText.IsNullWhiteSpaceOrNaN()))
            {
                this.AlertOK(Resource.String.message_inputallcorrection);
                return false;
            }

            return true;
        }
        #endregion
    }
}
