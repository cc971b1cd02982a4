/*
 * Provides a numeric edit field whose text is a distance followed by a unit suffix for Meter, Foot
 * or USFoot, while callers exchange the value in meters through DistanceText. Every text change
 * goes through OnTextChanged. It checks the unit format and the Min/Max range and, when a check
 * fails, reverts to beforeText, which the BeforeTextChanged handler captures. Accepted text then
 * reaches DistanceInRangeHandler, which shortens extra decimals and stores the value in
 * distanceText. OnSelectionChanged keeps the caret in front of the unit suffix, whose length
 * UpdateUnit records, and the assignFromMem flag lets a value set from code pass through the
 * text-change path without being stored a second time.
 */
using System;
using System.Globalization;
using System.Linq;
using Android.Content;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Utils;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class DistanceEditText : DecimalEditText
    {
        /// <summary>
        /// Set by the DistanceText setter so that the OnTextChanged run caused by its own Text
        /// assignment is recognized; cleared either by OnTextChanged or by DistanceInRangeHandler,
        /// which then leaves distanceText as the setter wrote it.
        /// </summary>
        private bool assignFromMem;
        /// <summary>
        /// Display unit; it comes from the Unit styled attribute in the constructor and changes
        /// afterwards only through the Unit property.
        /// </summary>
        private DistanceType unit;
        /// <summary>
        /// Length of the current unit's format string; it is used to keep the caret out of the
        /// trailing unit text.
        /// </summary>
        private int unitLength;
        /// <summary>
        /// Last accepted value in the display unit, with '.' as decimal separator and the unit text
        /// attached; the DistanceText getter converts it to meters.
        /// </summary>
        private string distanceText;

        #region Constructors

        /// <summary>
        /// Constructor for wrapping an existing Java object; it reads no attributes, does not call
        /// UpdateUnit and does not subscribe BeforeTextChanged, so unit and unitLength keep their
        /// default values.
        /// </summary>
        protected DistanceEditText(IntPtr javaRef, JniHandleOwnership transfer)
            : base(javaRef, transfer)
        {
        }

        public DistanceEditText(Context context) : this(context, null)
        {
        }

        public DistanceEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DistanceEditText(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // An attribute string that does not parse, ignoring case, as a DistanceType name falls
            // back to UnitDecimal.Unit.Length.
            if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(0), 
                true, out unit))
                unit = UnitDecimal.Unit.Length;

            // Sets the initial template text and unitLength; the BeforeTextChanged handler is
            // attached only afterwards, so it does not run for this first assignment.
            UpdateUnit(context);

            BeforeTextChanged += DistanceEditText_BeforeTextChanged;
        }

        #endregion

        #region Properties

        public DistanceType Unit
        {
            get
            {
                return unit;
            }
            set
            {
                // The value is read in meters before the unit changes and written back afterwards,
                // so the same distance is shown converted to the new unit: a Meter field holding 2
                // is read as "2", the Foot template is set, and "2" is assigned again and passed
                // through MeterToFeet.
                var tempDistanceText = DistanceText;
                unit = value;
                UpdateUnit(context);
                DistanceText = tempDistanceText;
            }
        }

        /// <summary>
        /// Replaces the whole text with the unit's format string and records that string's length;
        /// any unit other than the three leaves both Text and unitLength unchanged.
        /// </summary>
        private void UpdateUnit(Context context)
        {
            if (unit == DistanceType.Meter)
            {
                Text = context.GetString(UnitSymbol.mFormat);
                unitLength = context.Resources.GetString(UnitSymbol.mFormat).Length;
            }
            else if (unit == DistanceType.Foot)
            {
                Text = context.GetString(UnitSymbol.ftFormat);
                unitLength = context.Resources.GetString(UnitSymbol.ftFormat).Length;
            }
            else if (unit == DistanceType.USFoot)
            {
                Text = context.GetString(UnitSymbol.ftUSFormat);
                unitLength = context.Resources.GetString(UnitSymbol.ftUSFormat).Length;
            }
        }

        /// <summary>
        /// Captures the text before each edit so that OnTextChanged and DistanceInRangeHandler can
        /// restore it when the new text is rejected.
        /// </summary>
        private void DistanceEditText_BeforeTextChanged(object sender, TextChangedEventArgs e)
        {
            beforeText = e.Text.ToString();
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                //"-" operator
                if (text.Length() > 0 && text.CharAt(0) == '.')
                {
                    // Every '.' in the text becomes '-', so typing the decimal key first produces
                    // a minus sign.
                    var temp = new Java.Lang.String(text.ToString().Replace('.', '-'));
                    text = temp;
                    // beforeText takes the converted text so that a later revert keeps the minus
                    // sign; assigning Text then runs OnTextChanged again for the new string before
                    // this call continues.
                    beforeText = text.ToString();
                    Text = text.ToString();
                    base.OnTextChanged(text, start, lengthBefore, lengthAfter);
                    // The caret goes right after the minus sign.
                    SetSelection(1);

                    //Continue because hack "1:unit"
                    if (text.Length() == 2) return;
                }

                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Parsing works on a copy in which the locale decimal separator is replaced by
                // '.', while the field itself keeps the locale separator.
                string ttext = text.ToString().Replace(decimalSeparator, '.');

                if (unit == DistanceType.Meter)
                {
                    //Set defalt value
                    if (string.IsNullOrWhiteSpace(ttext))
                    {
                        // A cleared field is checked as the bare meter template, so emptying the
                        // text is not rejected as a format error.
                        if(context != null)
                            ttext = context.Resources.GetString(UnitSymbol.mFormat);
                        else
                            return;
                    }
                    var ordinaryInput = false;

                    // Text that does not fit the meter format is undone: beforeText is restored
                    // and the caret goes back to where the edit started.
                    if (!BaseUnitMethods.IsUnitFormat(context.Resources.GetString(UnitSymbol.mFormat), ttext, out ordinaryInput, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    // When IsUnitFormat reports ordinaryInput, the text stays as typed, and
                    // neither the range check nor DistanceInRangeHandler runs.
                    if (ordinaryInput)
                        return;

                    // Min and Max are used directly here, while the Foot and USFoot branches pass
                    // them through MeterToFeet or MeterToFeetUS, so the bounds are held in meters.
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.mFormat), ttext, false), Min, Max, "", isMinClosed, isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == DistanceType.Foot)
                {
                    // The Foot branch follows the same steps as the meter branch, using the feet
                    // format and bounds converted to feet; an empty field is checked as the feet
                    // template.
                    if (string.IsNullOrWhiteSpace(ttext))
                        ttext = context.Resources.GetString(UnitSymbol.ftFormat);

                    var ordinaryInput = false;

                    if (!BaseUnitMethods.IsUnitFormat(context.Resources.GetString(UnitSymbol.ftFormat), ttext, out ordinaryInput, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (ordinaryInput)
                        return;

                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftFormat), ttext, false), UnitMethods.MeterToFeet(Min), UnitMethods.MeterToFeet(Max), "", isMinClosed, isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == DistanceType.USFoot)
                {
                    // The USFoot branch repeats the same steps with its own format and with bounds
                    // converted by MeterToFeetUS.
                    if (string.IsNullOrWhiteSpace(ttext))
                        ttext = context.Resources.GetString(UnitSymbol.ftUSFormat);

                    var ordinaryInput = false;

                    if (!BaseUnitMethods.IsUnitFormat(context.Resources.GetString(UnitSymbol.ftUSFormat), ttext, out ordinaryInput, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (ordinaryInput)
                        return;

                    if (!BaseValidateMethods.IsInRange(context,BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftUSFormat), ttext, false), UnitMethods.MeterToFeetUS(Min), UnitMethods.MeterToFeetUS(Max), "", isMinClosed, isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }

                // Only text that differs from the stored distanceText goes to
                // DistanceInRangeHandler; when the text equals the stored value, only the
                // assignFromMem flag is cleared.
                if (distanceText != ttext)
                {
                    DistanceInRangeHandler(ttext);
                }
                else
                {
                    if (assignFromMem)
                        assignFromMem = false;
                }

            }
            catch (Exception ex)
            {
                // Any exception during validation is discarded, and the text stays as it is.
                ex.ToString();
            }
        }

        /// <summary>
        /// Keeps the caret out of the unit suffix. With a 7-character text and unitLength 3, a
        /// selection ending at 5 is moved to 4, while one ending at 4 or earlier is passed to the
        /// base class unchanged.
        /// </summary>
        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            try
            {
                if (selEnd > (base.Text.Length - unitLength) && base.Text.Length > 0)
                {
                    SetSelection(base.Text.Length - unitLength);
                }
                else
                {
                    base.OnSelectionChanged(selStart, selEnd);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Exposes the value in meters as an invariant-culture number string, while the field shows
        /// it in the display unit.
        /// </summary>
        public string DistanceText
        {
            get
            {
                // The getter parses distanceText with the current unit's format and converts Foot
                // or USFoot values back to meters; for any other unit, distanceText is returned
                // unchanged.
                if (unit == DistanceType.Meter)
                {
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.mFormat), distanceText, false).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == DistanceType.Foot)
                {
                    return UnitMethods.FeetToMeter(BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftFormat), distanceText, false)).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == DistanceType.USFoot)
                {
                    return UnitMethods.FeetUSToMeter(BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftUSFormat), distanceText, false)).ToString(CultureInfo.InvariantCulture);
                }

                return distanceText;
            }
            set
            {
                try
                {
                    // Marks the coming Text assignment as coming from code; see OnTextChanged and
                    // DistanceInRangeHandler.
                    assignFromMem = true;
                    var ttext = string.Empty;

                    if (unit == DistanceType.Meter)
                    {
                        // A null, blank or NaN value resets the field to the bare unit template
                        // and stores that template as distanceText.
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.mFormat);
                            Text = distanceText;
                            return;
                        }

                        // The shown text is the value formatted with the distance decimal count,
                        // with the unit attached afterwards.
                        ttext = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Distance);
                        ttext = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), ValueParseMethods.DoubleParse(ttext), false);
                    }
                    else if (unit == DistanceType.Foot)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftFormat);
                            Text = distanceText;
                            return;
                        }

                        // The meter value is converted to feet before formatting.
                        ttext = BaseUnitMethods.FormatString(UnitMethods.MeterToFeet(ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Distance);
                        ttext = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat), ValueParseMethods.DoubleParse(ttext), false);
                    }
                    else if (unit == DistanceType.USFoot)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftUSFormat);
                            Text = distanceText;
                            return;
                        }

                        ttext = BaseUnitMethods.FormatString(UnitMethods.MeterToFeetUS(ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Distance);
                        ttext = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat), ValueParseMethods.DoubleParse(ttext), false);
                    }
                    else
                    {
                        ttext = value;
                    }

                    // distanceText is built from the unformatted value, while Text comes from the
                    // formatted ttext. When the two differ and the text passes the checks, the
                    // OnTextChanged run that follows sends it to DistanceInRangeHandler, which
                    // clears assignFromMem and keeps this distanceText.
                    if (unit == DistanceType.Meter)
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), ValueParseMethods.DoubleParse(value), false);
                    else if (unit == DistanceType.Foot)
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat), UnitMethods.MeterToFeet(ValueParseMethods.DoubleParse(value)), false);
                    else if (unit == DistanceType.USFoot)
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat), UnitMethods.MeterToFeetUS(ValueParseMethods.DoubleParse(value)), false);
                    else
                        distanceText = value;

                    // The display uses the locale decimal separator, while distanceText keeps '.'.
                    Text = ttext.Replace('.', decimalSeparator);
                }
                catch (Exception ex)
                {
                    // If conversion throws, the field falls back to the unit template; the Text
                    // assignment has its own try, so a second failure is discarded too.
                    if (unit == DistanceType.Meter)
                        distanceText = context.GetString(UnitSymbol.mFormat);
                    else if (unit == DistanceType.Foot)
                        distanceText = context.GetString(UnitSymbol.ftFormat);
                    else if (unit == DistanceType.USFoot)
                        distanceText = context.GetString(UnitSymbol.ftUSFormat);
                    else
                        distanceText = value;

                    try
                    {
                        Text = distanceText;
                    }
                    catch(Exception assignEx)
                    {
                        assignEx.ToString();
                    }

                    ex.ToString();
                }
            }
        }

        #endregion

        #region Range

        /// <summary>
        /// Turns accepted text into the stored value. It parses the text with the distance decimal
        /// count, reverts to beforeText when an error is reported, and shortens text that has more
        /// decimals than allowed. Subclasses can override it.
        /// </summary>
        protected virtual void DistanceInRangeHandler(string text)
        {
            var result = 0d;
            var hasError = false;

            if (unit == DistanceType.Meter)
                result = BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.mFormat), text, UnitDecimal.DecimalCount.Distance, out hasError, false);
            else if (unit == DistanceType.Foot)
                result = BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftFormat), text, UnitDecimal.DecimalCount.Distance, out hasError, false);
            else if (unit == DistanceType.USFoot)
                result = BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftUSFormat), text, UnitDecimal.DecimalCount.Distance, out hasError, false);

            //Out from min/max Range
            if (hasError)
            {
                Text = beforeText;
                // The caret is put just before the unit suffix.
                SetSelection(Text.Length - unitLength);
                return;
            }

            // If the value cut to the allowed decimal count parses back to a different number, the
            // input had too many decimals. The text is then rewritten with the shortened value,
            // which runs OnTextChanged again for the new text.
            var ttext = BaseUnitMethods.FormatStringCut(result, UnitDecimal.DecimalCount.Distance);

            if (!ValueParseMethods.DoubleParse(ttext).Equals(result))
            {
                if(unit == DistanceType.Meter)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), ttext.Replace('.', decimalSeparator), false);
                else if (unit == DistanceType.Foot)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat), ttext.Replace('.', decimalSeparator), false);
                else if (unit == DistanceType.USFoot)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat), ttext.Replace('.', decimalSeparator), false);

                SetSelection(Text.Length - unitLength);
                return;
            }

            // A change caused by the DistanceText setter ends here, so distanceText keeps the
            // value the setter wrote.
            if (assignFromMem)
            {
                assignFromMem = false;
                return;
            }

            // Typed input is stored with '.' as separator and the unit attached; for a unit other
            // than the three, nothing is stored.
            if(unit == DistanceType.Meter)
                distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), ttext, false);
            else if (unit == DistanceType.Foot)
                distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat), ttext, false);
            else if (unit == DistanceType.USFoot)
                distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat),  ttext, false);
        }

        #endregion
    }
}
