/*
 * Shows a station as a thousands part, a plus sign and the remainder, in the length unit chosen by
 * a styled attribute, while the value itself is held in meters. The view is not focusable: a tap
 * opens a popup with a RangeEditText prefilled in the display unit. Confirming parses the entry,
 * converts it to meters, checks it against Min and Max, stores it and raises OnFinishAction. Add
 * and Sub step the value by Inteval, and every change passes through the Station setter, which
 * clamps the value and refreshes the text.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.Text;
using Android.Util;
using Android.Widget;
using App.Services.Utils;
using System;
using System.Globalization;
using System.Linq;
using App.Services.Interface;
using App.Services.Poco;
using App.Droid.Methods;
using App.Droid.Utils;
using Java.Text;
using Brimeto.Ems.Units;
using Android.Views;
using Android.OS;

namespace App.Droid.CustomViews
{
    public class StationEditText : EditText
    {
        #region Variables Declaration
        private Context context;
        private DistanceType unit;
        /// <summary>
        /// The locale's decimal separator, swapped in for the '.' that invariant formatting
        /// produces.
        /// </summary>
        protected char decimalSeparator;

        private double inteval;
        #endregion
        #region Constructors        
        protected StationEditText(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public StationEditText(Context context) : this(context, null)
        {
        }

        public StationEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public StationEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            var typedArrayRange = context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);
            var typedArrayUnit = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit);

            DecimalFormat format = (DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale);
            decimalSeparator = format.DecimalFormatSymbols.DecimalSeparator;

            // The unit name is matched case-insensitively; a missing or unknown name falls back to
            // the application's length unit.
            if (!Enum.TryParse<DistanceType>(typedArrayUnit.GetString(0), true, out unit))
            {
                unit = UnitDecimal.Unit.Length;
            }


            Initialize(typedArrayRange, typedArrayUnit);

            // This goes through the clamping setter, so with a Min above 0, for example 100, the
            // initial station is 100 rather than 0; it also writes the first text.
            Station = 0;

            this.Click += StationEditText_Click;
            // With focus off, typing does not go into this view directly; input comes through the
            // click popup.
            this.Focusable = false;
        }
        #endregion
        #region Methods
        private void Initialize(TypedArray typedArrayRange, TypedArray typedArrayUnit)
        {
            try
            {
                // The defaults of -1e11 and 1e11 stand whenever the Range attribute gives no
                // parsable bound, and each bound is read on its own.
                Min = -1e11;
                Max = 1e11;
                if (ValueParseMethods.DoubleTryParse(typedArrayRange.GetString(0), out double min))
                {
                    Min = min;
                }
                if (ValueParseMethods.DoubleTryParse(typedArrayRange.GetString(1), out double max))
                {
                    Max = max;
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }
        #endregion
        #region Properties
        public double Min { get; set; }
        public double Max { get; set; }
        /// <summary>
        /// Step for Add and Sub. NaN and negative values are ignored, so the step stays
        /// non-negative; it starts at 0, which makes Add and Sub change nothing until it is set.
        /// </summary>
        public double Inteval
        {
            get { return inteval; }
            set
            {
                if (!double.IsNaN(value))
                {
                    if (value >= 0)
                    {
                        inteval = value;
                    }
                }
            }
        }
        public double Station
        {
            get
            {
                Log.Debug("StationEditText", $"Get station: {station}");
                return station;
            }
            set
            {
                if (double.IsNaN(value))
                {
                    return;
                }
                // Clamps to Min..Max: with Min 0 and Max 5000, setting 6000 stores 5000 and
                // setting -20 stores 0. NaN is ignored and keeps the old value and text.
                station = Math.Max(Min, value);
                station = Math.Min(Max, station);
                UpdateStationText();
                Log.Debug("StationEditText", $"Set station: {value}");
            }
        }
        #endregion
        #region Events
        private double station;
        /// <summary>
        /// Raised only after a confirmed popup entry that parses and is in range; Add, Sub and
        /// direct sets of Station do not raise it.
        /// </summary>
        public event Action<double> OnFinishAction;
        public void Add()
        {
            Station = Station + Inteval;
        }
        public void Sub()
        {
            Station = Station - Inteval;
        }

        private void StationEditText_Click(object sender, EventArgs e)
        {
            var inflater =
             (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            var view = inflater.Inflate(Resource.Layout.range_edittext, null, false);
            RangeEditText editText = (RangeEditText)view;
            // Prefilled with the plain number in the display unit and invariant format, not in
            // station format.
            editText.RangeText = (GetValueInUnit(this.Station, unit)).ToString(CultureInfo.InvariantCulture);
            BasePopupMethods.AlertCustomView(this.context,
                       Resource.String.input_str,
                       view,
                       () =>
                       {
                           BaseMiscMethods.HideKeyboard(context, editText.WindowToken);

                           // The entry is converted to meters, and the range check uses the value
                           // in meters, so Min and Max are compared against the converted
                           // number.
                           if (ValueParseMethods.DoubleTryParse(editText.RangeText, out double val) && !double.IsNaN(val))
                           {
                               var newStation = GetValueInMeter(val, unit);
                               if (BaseValidateMethods.IsInRange(this.context, newStation, Min, Max))
                               {
                                   Station = newStation;
                                   OnFinishAction?.Invoke(Station);
                               }
                           }
                           // The popup view is disposed after confirming whatever the outcome, and
                           // also in the other callback below.
                           BaseDisposeMethods.DisposeView(editText);
                           return true;
                       },
                       null, 0, (sc, ec) =>
                       {
                           BaseDisposeMethods.DisposeView(editText);
                       });
        }

        /// <summary>
        /// The sign is removed first so that Floor works on the magnitude. Example with
        /// DecimalCount.Distance 3: 1234.5 gives number 1, res 234.5 and format {0:000.000}, so the
        /// result is 1+234.500; -1234.5 gives -1+234.500.
        /// </summary>
        private string DoubleToStationFormat(double num)
        {
            string header = "";
            if (num < 0)
            {
                num = Math.Abs(num);
                header = "-";
            }

            var number = (long)Math.Floor(num / 1000);
            var res = num - number * 1000;

            var format = "0:000.";
            for (int i = 0; i < UnitDecimal.DecimalCount.Distance; i++)
            {
                format += "0";
            }
            format = "{" + format + "}";
            return header + number + "+" + String.Format(CultureInfo.InvariantCulture, format, res);
        }

        private string GetUnitString(DistanceType type)
        {
            var unit = Resource.String.meter_str;
            if (type == DistanceType.Feet)
                unit = Resource.String.feet_str;
            else if (type == DistanceType.FeetUS)
                unit = Resource.String.feet_us_str;

            return this.Resources.GetString(unit);
        }

        /// <summary>
        /// Meters in, display unit out; Meter and any other type pass through unchanged.
        /// </summary>
        private double GetValueInUnit(double meter, DistanceType type)
        {
            double value = meter;
            if (type == DistanceType.Feet)
            {
                value = UnitMethods.MeterToFeet(meter);
            }
            else if (type == DistanceType.FeetUS)
            {
                value = UnitMethods.MeterToFeetUS(meter);
            }
            return value;
        }

        /// <summary>
        /// Inverse of GetValueInUnit: display unit in, meters out, with Meter and other types
        /// unchanged.
        /// </summary>
        private double GetValueInMeter(double value, DistanceType type)
        {
            double meter = value;
            if (type == DistanceType.Feet)
            {
                meter = UnitMethods.FeetToMeter(value);
            }
            else if (type == DistanceType.FeetUS)
            {
                meter = UnitMethods.FeetUSToMeter(value);
            }
            return meter;
        }

        private void UpdateStationText()
        {
            string unit = this.GetUnitString(this.unit);
            var value = this.GetValueInUnit(this.station, this.unit);
            // The station is converted to the display unit before formatting, so the thousands
            // split is counted in that unit.
            var text = BaseUnitMethods.UnitValueToUnitValueWithUnit(unit, this.DoubleToStationFormat(value), false);
            this.Text = text.Replace('.', decimalSeparator);
        }
        #endregion
    }
}
