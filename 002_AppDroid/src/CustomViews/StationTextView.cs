/*
 * Displays a station in station format, in the unit named by a styled attribute, and converts it
 * back. DistanceText takes meters as an invariant-culture string, converts them to the display
 * unit and formats them. The result is kept with '.' in distanceText, while Text gets the locale
 * separator. Reading DistanceText parses distanceText back to meters, so the value returned
 * carries the display rounding; Station wraps the same round trip as a double.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using App.Services.Utils;
using System;
using System.Globalization;
using Android.Views;
using Brimeto.Ems.Units;
using App.Droid.Utils;
using Android.OS;
using Java.Text;
using App.Droid.Methods;

namespace App.Droid.CustomViews
{
    public class StationTextView : TextView
    {
        #region Variables Declaration
        private Context context;
        private DistanceType unit;
        protected char decimalSeparator;

        private string distanceText;
        #endregion

        #region Constructors        
        protected StationTextView(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer)
        {
        }

        public StationTextView(Context context) : this(context, null)
        {
        }

        public StationTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public StationTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            var typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit);
            DecimalFormat format = (DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale);
            decimalSeparator = format.DecimalFormatSymbols.DecimalSeparator;

            if (!Enum.TryParse<DistanceType>(typedArray.GetString(0), true, out unit))
            {
                unit = UnitDecimal.Unit.Length;
            }
            // Until a value is set the text shows the unit's empty format, and distanceText stays
            // null, so reading DistanceText now ends in its catch.
            if (unit == DistanceType.Meter)
            {
                Text = context.GetString(UnitSymbol.mFormat);
            }
            else if (unit == DistanceType.Feet)
            {
                Text = context.GetString(UnitSymbol.ftFormat);
            }
            else if (unit == DistanceType.FeetUS)
            {
                Text = context.GetString(UnitSymbol.ftUSFormat);
            }
        }
        #endregion
        #region Methods
        /// <summary>
        /// Same layout as the editing view: 1234.5 with three decimals gives 1+234.500.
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
        /// <summary>
        /// Inverse of DoubleToStationFormat: -1+234.500 gives minus -1 and parts 1 and 234.500, so
        /// the result is -(1*1000 + 234.5) = -1234.5. Text without a '+' has only one part, and
        /// reading the second part throws.
        /// </summary>
        private double StationFormatToDouble(string station)
        {
            int minus = 1;
            if (station.StartsWith("-"))
            {
                station = station.Substring(1);
                minus = -1;
            }

            var splitAry = station.Split('+');
            return minus * (ValueParseMethods.DoubleParse(splitAry[0]) * 1000 + ValueParseMethods.DoubleParse(splitAry[1]));
        }
        /// <summary>
        /// Keeps the text before the first occurrence of the unit string; if the unit is absent,
        /// IndexOf gives -1 and Substring throws, which the DistanceText getter turns into NaN.
        /// </summary>
        private string StationWithoutUnit(string text, string unit)
        {
            return text.Substring(0, text.IndexOf(unit));
        }
        #endregion
        #region Properties
        public string DistanceText
        {
            get
            {
                try
                {
                    // Parses distanceText rather than Text, so the '.' kept there reads back
                    // correctly whatever the locale separator is.
                    if (unit == DistanceType.Meter)
                    {
                        return StationFormatToDouble(StationWithoutUnit(distanceText, context.Resources.GetString(Resource.String.meter_str)))
                            .ToString(CultureInfo.InvariantCulture);
                    }
                    else if (unit == DistanceType.Feet)
                    {
                        // Displayed feet are converted back to meters. In every unit the result
                        // carries the display rounding: in meters with three decimals, setting
                        // 12.34567 shows 0+012.346 and reads back 12.346.
                        return UnitMethods.FeetToMeter(StationFormatToDouble(StationWithoutUnit(distanceText, context.Resources.GetString(Resource.String.feet_str)))).ToString(CultureInfo.InvariantCulture);
                    }
                    else if (unit == DistanceType.FeetUS)
                    {
                        return UnitMethods.FeetUSToMeter(StationFormatToDouble(StationWithoutUnit(distanceText, context.Resources.GetString(Resource.String.feet_us_str)))).ToString(CultureInfo.InvariantCulture);
                    }
                    // Any other unit returns the stored text unchanged.
                    return distanceText;
                }
                catch (Exception ex)
                {
                    // No value has been set, or the text is the empty format string: NaN, as Station
                    // reads it.
                    ex.ToString();
                    return double.NaN.ToString(CultureInfo.InvariantCulture);
                }
            }
            set
            {
                try
                {
                    if (unit == DistanceType.Meter)
                    {
                        // Blank or NaN input shows the empty meter format and returns early, so
                        // Text gets it without the separator swap.
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.mFormat);
                            this.Text = distanceText;
                            return;
                        }
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.meter_str),
                        this.DoubleToStationFormat(ValueParseMethods.DoubleParse(value)), false);
                    }
                    else if (unit == DistanceType.Feet)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftFormat);
                            this.Text = distanceText;
                            return;
                        }
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.feet_str),
                        this.DoubleToStationFormat(UnitMethods.MeterToFeet(ValueParseMethods.DoubleParse(value))), false);
                    }
                    else if (unit == DistanceType.FeetUS)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftUSFormat);
                            this.Text = distanceText;
                            return;
                        }
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.feet_us_str),
                        this.DoubleToStationFormat(UnitMethods.MeterToFeetUS(ValueParseMethods.DoubleParse(value))), false);
                    }
                    else
                    {
                        // For any other unit the value is shown as given.
                        distanceText = value;
                    }

                    // Only the displayed copy gets the locale separator; distanceText keeps '.'
                    // for parsing.
                    Text = distanceText.Replace('.', decimalSeparator);
                }
                catch (Exception ex)
                {
                    // A failure, such as input that does not parse, falls back to the unit's empty
                    // format; for other units the raw value is shown.
                    if (unit == DistanceType.Meter)
                    {
                        distanceText = context.GetString(UnitSymbol.mFormat);
                    }
                    else if (unit == DistanceType.Feet)
                    {
                        distanceText = context.GetString(UnitSymbol.ftFormat);
                    }
                    else if (unit == DistanceType.FeetUS)
                    {
                        distanceText = context.GetString(UnitSymbol.ftUSFormat);
                    }
                    else
                    {
                        distanceText = value;
                    }
                    try
                    {
                        Text = distanceText;
                    }
                    catch (Exception e)
                    {
                        e.ToString();
                    }

                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// The station in meters, shown through DistanceText; NaN shows the empty format.
        /// </summary>
        public double Station
        {
            // DistanceText already returns meters, so no conversion is needed here.
            get { return ValueParseMethods.DoubleParse(DistanceText); }
            set { DistanceText = value.ToString(CultureInfo.InvariantCulture); }
        }
        #endregion
    }
}
