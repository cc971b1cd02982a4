/*
 * Edit field that holds a temperature with its unit, in Celsius or Fahrenheit as chosen by the
 * tempUnit attribute, while callers read and write Celsius through TemperatureText. OnTextChanged
 * checks each edit against the unit format and the inherited Min and Max, and rolls a rejected
 * edit back to the text captured in BeforeTextChanged. Accepted changes go to
 * TemperatureInRangeHandler, which cuts extra decimals and stores the value. OnSelectionChanged
 * keeps the caret out of the trailing unit part.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class TemperatureEditText : DecimalEditText
    {
        /// <summary>
        /// Set by the TemperatureText setter and cleared by the next text-change pass, so text
        /// written from code isn't copied back into temperatureText.
        /// </summary>
        bool assignFromMem = false;

        TemperatureType unit;
        /// <summary>
        /// Length of the unit format string. The last unitLength characters of Text are kept out of
        /// the caret's reach.
        /// </summary>
        int unitLength;
        /// <summary>
        /// Stored value with its unit, in the field's own unit.
        /// </summary>
        string temperatureText;

        protected TemperatureEditText(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }
        public TemperatureEditText(Context context) : this(context, null) { }
        public TemperatureEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0) { }

        public TemperatureEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // tempUnit is parsed case-insensitively. A missing or unknown value falls back to
            // UnitDecimal.Unit.Temperature.
            if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(Resource.Styleable.Unit_tempUnit), true, out unit))
                unit = UnitDecimal.Unit.Temperature;

            if (unit == TemperatureType.Celsius)
            {
                // Starts from the bare format string, which is also what a blank field is treated
                // as.
                Text = UnitSymbol.celsiusFormat;
                unitLength = UnitSymbol.celsiusFormat.Length;
            }
            else if (unit == TemperatureType.Fahrenheit)
            {
                Text = UnitSymbol.fahrenheitFormat;
                unitLength = UnitSymbol.fahrenheitFormat.Length;
            }

            // Captures the text before every change so OnTextChanged can roll back a rejected
            // edit.
            BeforeTextChanged += TemperatureEditText_BeforeTextChanged;
        }

        void TemperatureEditText_BeforeTextChanged(object sender, TextChangedEventArgs e) =>
            beforeText = e.Text.ToString();

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Parsing and comparisons below use '.' as the decimal point, whatever separator
                // the field shows.
                string newValue = text.ToString().Replace(decimalSeparator, '.');

                if (unit == TemperatureType.Celsius)
                {
                    // The else belongs to the inner if. A blank Celsius field becomes the bare
                    // format when context is set, and is left as it is when context is null.
                    if (string.IsNullOrWhiteSpace(newValue))
                        if (context != null)
                            newValue = UnitSymbol.celsiusFormat;
                        else
                            return;
                    bool emptyValue = false;

                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.celsiusFormat, newValue, out emptyValue, false))
                    {
                        // Writing Text re-enters OnTextChanged with the restored text. The caret
                        // goes back to where the rejected edit began.
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                    // When IsUnitFormat reports an empty value, the change stays, nothing is
                    // stored, and the code-assignment flag is cleared.
                    if (emptyValue)
                    {
                        assignFromMem = false;
                        return;
                    }
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.celsiusFormat, newValue, false), Min, Max,
                                                       string.Empty, isMinClosed, isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == TemperatureType.Fahrenheit)
                {
                    if (string.IsNullOrWhiteSpace(newValue))
                        newValue = UnitSymbol.fahrenheitFormat;

                    bool emptyValue = false;

                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.fahrenheitFormat, newValue, out emptyValue, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                    if (emptyValue)
                    {
                        assignFromMem = false;
                        return;
                    }
                    // Min and Max are in Celsius, so a Fahrenheit field converts both before the
                    // range check.
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.fahrenheitFormat, newValue, false),
                                                       UnitMethods.CelsiusToFahrenheit(Min), UnitMethods.CelsiusToFahrenheit(Max),
                                                       string.Empty, isMinClosed, isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }

                // Only text that differs from the stored value is processed. An echo of the stored
                // value just clears the code-assignment flag.
                if (temperatureText != newValue)
                    TemperatureInRangeHandler(newValue);
                else if (assignFromMem)
                    assignFromMem = false;
            }
            catch (Exception ex)
            {
                // Exceptions raised while handling the change are caught here and don't reach the
                // caller.
                ex.ToString();
            }
        }

        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            try
            {
                // If the selection end falls inside the unit part, the caret is moved before it
                // and the base handler is skipped. For example, with Text length 8, unitLength 3
                // and selEnd 7, the caret moves to 5.
                if (selEnd > Text.Length - unitLength && Text.Length > 0)
                {
                    SetSelection(Text.Length - unitLength);
                    return;
                }

                base.OnSelectionChanged(selStart, selEnd);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        public string TemperatureText
        {
            get
            {
                // Returns Celsius as invariant text. A Fahrenheit value is parsed and converted
                // back, and any other unit returns the stored text unchanged.
                if (unit == TemperatureType.Celsius)
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.celsiusFormat, temperatureText, false).ToString(CultureInfo.InvariantCulture);
                else if (unit == TemperatureType.Fahrenheit)
                    return UnitMethods.FahrenheitToCelsius(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.fahrenheitFormat, temperatureText, false)).ToString(CultureInfo.InvariantCulture);
                else
                    return temperatureText;
            }
            set
            {
                try
                {
                    // Set first, so the text-change pass triggered below leaves temperatureText as
                    // assigned here.
                    assignFromMem = true;

                    string valueText = string.Empty;

                    if (unit == TemperatureType.Celsius)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            temperatureText = UnitSymbol.celsiusFormat;
                            Text = temperatureText;
                            return;
                        }
                        valueText = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Temperature);
                        valueText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, Services.Utils.ValueParseMethods.DoubleParse(valueText), false);
                    }
                    else if (unit == TemperatureType.Fahrenheit)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            temperatureText = UnitSymbol.fahrenheitFormat;
                            Text = temperatureText;
                            return;
                        }
                        // Input is Celsius. For Fahrenheit it is converted before being rounded to
                        // the temperature decimal count and given its unit.
                        valueText = BaseUnitMethods.FormatString(UnitMethods.CelsiusToFahrenheit(Services.Utils.ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Temperature);
                        valueText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, Services.Utils.ValueParseMethods.DoubleParse(valueText), false);
                    }
                    else
                        valueText = value;

                    // temperatureText gets the unrounded value while Text shows the rounded one.
                    // assignFromMem keeps the following text-change pass from replacing the first
                    // with the second.
                    if (unit == TemperatureType.Celsius)
                        temperatureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, Services.Utils.ValueParseMethods.DoubleParse(value), false);
                    else if (unit == TemperatureType.Fahrenheit)
                        temperatureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, UnitMethods.CelsiusToFahrenheit(Services.Utils.ValueParseMethods.DoubleParse(value)), false);
                    else
                        temperatureText = value;

                    Text = valueText.Replace('.', decimalSeparator);
                }
                catch (Exception ex)
                {
                    // On failure, both the stored and shown text fall back to the bare format, or
                    // to the raw value for another unit. An error while showing it is caught as
                    // well.
                    if (unit == TemperatureType.Celsius)
                        temperatureText = UnitSymbol.celsiusFormat;
                    else if (unit == TemperatureType.Fahrenheit)
                        temperatureText = UnitSymbol.fahrenheitFormat;
                    else
                        temperatureText = value;

                    try { Text = temperatureText; }
                    catch (Exception inEx) { inEx.ToString(); }

                    ex.ToString();
                }
            }
        }

        /// <summary>
        /// Protected virtual, so a subclass can change what happens when an in-range value is
        /// accepted.
        /// </summary>
        protected virtual void TemperatureInRangeHandler(string text)
        {
            double value = 0;
            bool emptyValue = false;

            // Parses using the temperature decimal count. For any other unit, value stays 0 and
            // emptyValue stays false.
            if (unit == TemperatureType.Celsius)
                value = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.celsiusFormat, text, UnitDecimal.DecimalCount.Temperature, out emptyValue, false);
            else if (unit == TemperatureType.Fahrenheit)
                value = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.fahrenheitFormat, text, UnitDecimal.DecimalCount.Temperature, out emptyValue, false);

            // An empty value is rejected: the previous text is restored and the caret is placed
            // just before the unit part.
            if (emptyValue)
            {
                Text = beforeText;
                SetSelection(Text.Length - unitLength);
                return;
            }
            // If cutting to the temperature decimal count changes the number, extra decimals were
            // typed. Text is rewritten with the cut value, and that rewrite re-enters
            // OnTextChanged, which stores the value on that pass.
            string valStr = BaseUnitMethods.FormatStringCut(value, UnitDecimal.DecimalCount.Temperature);
            if (!Services.Utils.ValueParseMethods.DoubleParse(valStr).Equals(value))
            {
                if (unit == TemperatureType.Celsius)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, valStr.Replace('.', decimalSeparator), false);
                else if (unit == TemperatureType.Fahrenheit)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, valStr.Replace('.', decimalSeparator), false);
                SetSelection(Text.Length - unitLength);
                return;
            }

            // Text written by the TemperatureText setter stops here, so temperatureText keeps the
            // setter's unrounded value.
            if (assignFromMem)
            {
                assignFromMem = false;
                return;
            }

            if (unit == TemperatureType.Celsius)
                temperatureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.celsiusFormat, valStr, false);
            else if (unit == TemperatureType.Fahrenheit)
                temperatureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.fahrenheitFormat, valStr, false);
        }
    }
}
