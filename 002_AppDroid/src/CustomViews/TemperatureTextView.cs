/*
 * Display view for a temperature with its unit, in Celsius or Fahrenheit as chosen by the tempUnit
 * attribute, while callers pass and read Celsius through DistanceText. The setter converts the
 * value, rounds it to the temperature decimal count, stores it in distanceText and shows it.
 * OnTextChanged rewrites any shown text whose number changes when formatted to that decimal count.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class TemperatureTextView : DecimalTextView
    {
        TemperatureType unit;
        /// <summary>
        /// Stored text with its unit, already rounded, in the view's own unit. DistanceText reads
        /// it back as Celsius.
        /// </summary>
        string distanceText;

        protected TemperatureTextView(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }
        public TemperatureTextView(Context context) : this(context, null) { }
        public TemperatureTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public TemperatureTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Same fallback as the edit field: a missing or unknown tempUnit gives
            // UnitDecimal.Unit.Temperature.
            if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(Resource.Styleable.Unit_tempUnit), true, out unit))
                unit = UnitDecimal.Unit.Temperature;

            if (unit == TemperatureType.Celsius)
                Text = UnitSymbol.celsiusFormat;
            else if (unit == TemperatureType.Fahrenheit)
                Text = UnitSymbol.fahrenheitFormat;
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Blank text is left alone.
                if (string.IsNullOrWhiteSpace(text.ToString()))
                    return;

                double value = 0;

                if (unit == TemperatureType.Celsius)
                    value = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.celsiusFormat, text.ToString(), false);
                else if (unit == TemperatureType.Fahrenheit)
                    value = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.fahrenheitFormat, text.ToString(), false);

                // When formatting to the temperature decimal count changes the parsed number, Text
                // is rewritten with the formatted value and the view's decimal separator.
                string valStr = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Temperature);
                if (!Services.Utils.ValueParseMethods.DoubleParse(valStr).Equals(value))
                {
                    if (unit == TemperatureType.Celsius)
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, valStr.Replace('.', decimalSeparator), false);
                    else if (unit == TemperatureType.Fahrenheit)
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, valStr.Replace('.', decimalSeparator), false);
                }
            }
            catch (Exception ex) { ex.ToString(); }
        }

        public string DistanceText
        {
            get
            {
                // Returns Celsius as invariant text. A Fahrenheit value is converted back, and any
                // other unit returns the stored text unchanged.
                if (unit == TemperatureType.Celsius)
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.celsiusFormat, distanceText, false).ToString(CultureInfo.InvariantCulture);
                else if (unit == TemperatureType.Fahrenheit)
                    return UnitMethods.FahrenheitToCelsius(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.fahrenheitFormat, distanceText, false)).ToString(CultureInfo.InvariantCulture);
                else
                    return distanceText;
            }
            set
            {
                try
                {
                    if (unit == TemperatureType.Celsius)
                    {
                        // Null, blank or NaN input shows just the bare format string.
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = UnitSymbol.celsiusFormat;
                            Text = distanceText;
                            return;
                        }
                        // Celsius input is rounded to the temperature decimal count, then given
                        // its unit.
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, BaseUnitMethods.FormatString(Services.Utils.ValueParseMethods.DoubleParse(value), UnitDecimal.DecimalCount.Temperature), false);
                    }
                    else if (unit == TemperatureType.Fahrenheit)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = UnitSymbol.fahrenheitFormat;
                            Text = distanceText;
                            return;
                        }
                        // For Fahrenheit, the Celsius input is converted before rounding, so the
                        // shown digits are rounded in Fahrenheit.
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, BaseUnitMethods.FormatString(UnitMethods.CelsiusToFahrenheit(Services.Utils.ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Temperature), false);
                    }
                    else
                        distanceText = value;

                    // The shown text uses the view's decimal separator in place of '.'.
                    Text = distanceText.Replace('.', decimalSeparator);
                }
                catch (Exception ex)
                {
                    // On any failure the view falls back to the bare format, or to the raw value
                    // for another unit, and a second failure while showing it is caught too.
                    if (unit == TemperatureType.Celsius)
                        distanceText = UnitSymbol.celsiusFormat;
                    else if (unit == TemperatureType.Fahrenheit)
                        distanceText = UnitSymbol.fahrenheitFormat;
                    else
                        distanceText = value;

                    try { Text = distanceText; }
                    catch (Exception inEx) { inEx.ToString(); }

                    ex.ToString();
                }
            }
        }
    }
}
