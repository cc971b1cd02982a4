/*
 * Shows a distance read-only with a Meter, Foot or USFoot suffix, taking and returning the value
 * in meters through DistanceText. The unit is fixed by the Unit styled attribute at construction,
 * where the text is set to that unit's template. The DistanceText setter converts meters to the
 * display unit, rounds and formats the value, stores it in distanceText and shows it with the
 * locale decimal separator. OnTextChanged rewrites any text whose value has more decimals than the
 * distance decimal count.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services;
using App.Services.Utils;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class DistanceTextView : DecimalTextView
    {
        /// <summary>
        /// Display unit; it is set only in the constructor, and the class offers no way to change
        /// it later.
        /// </summary>
        private DistanceType unit;
        /// <summary>
        /// Displayed value with '.' as separator and the unit text attached; the getter converts it
        /// back to meters.
        /// </summary>
        private string distanceText;

        #region Constructors

        /// <summary>
        /// Used when wrapping an existing Java object; no attributes are read, so unit keeps its
        /// default value and no template is shown.
        /// </summary>
        protected DistanceTextView(IntPtr javaRef, JniHandleOwnership transfer)
            : base(javaRef, transfer)
        {
        }

        public DistanceTextView(Context context) : this(context, null)
        {
        }

        public DistanceTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        public DistanceTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            // Falls back to UnitDecimal.Unit.Length when the attribute does not parse, ignoring
            // case, as a DistanceType name.
            if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(0),
                true, out unit))
                unit = UnitDecimal.Unit.Length;

            // A unit other than the three leaves the text unset.
            if (unit == DistanceType.Meter)
            {
                Text =context.GetString(UnitSymbol.mFormat);
            }
            else if (unit == DistanceType.Foot)
            {
                Text = context.GetString(UnitSymbol.ftFormat);
            }
            else if (unit == DistanceType.USFoot)
            {
                Text = context.GetString(UnitSymbol.ftUSFormat);
            }
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Every text change, whether from code or from resources, is checked for excess decimals;
        /// blank text is left alone.
        /// </summary>
        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                if (string.IsNullOrWhiteSpace(text.ToString())) return;

                var tempDouble = 0d;

                // For a unit other than the three, tempDouble stays 0.
                if (unit == DistanceType.Meter)
                    tempDouble =BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.mFormat), text.ToString(), false);
                else if (unit == DistanceType.Foot)
                    tempDouble = BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftFormat), text.ToString(), false);
                else if (unit == DistanceType.USFoot)
                    tempDouble = BaseUnitMethods.UnitValueWithUnitToUnitValue(Resources.GetString(UnitSymbol.ftUSFormat), text.ToString(), false);

                string ttext = BaseUnitMethods.FormatString(tempDouble, UnitDecimal.DecimalCount.Distance);

                // When the value formatted to the distance decimal count parses back to a
                // different number, the text is replaced with the formatted value and unit; that
                // assignment runs OnTextChanged again for the new text.
                if (!ValueParseMethods.DoubleParse(ttext).Equals(tempDouble))
                {
                    if (unit == DistanceType.Meter)
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), ttext.Replace('.', decimalSeparator), false);
                    else if (unit == DistanceType.Foot)
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat), ttext.Replace('.', decimalSeparator), false);
                    else if (unit == DistanceType.USFoot)
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat), ttext.Replace('.', decimalSeparator), false);
                }
            }
            catch (Exception ex)
            {
                // Exceptions during parsing are discarded, and the text stays as it was set.
                ex.ToString();
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Takes and returns meters as invariant-culture strings; for Foot and USFoot, the getter
        /// converts the stored display value back with FeetToMeter or FeetUSToMeter.
        /// </summary>
        public string DistanceText
        {
            get
            {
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
                    if (unit == DistanceType.Meter)
                    {
                        // A null, blank or NaN value shows the bare unit template.
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.mFormat);
                            Text = distanceText;
                            return;
                        }

                        // The value is rounded with Math.Round to the distance decimal count
                        // before formatting, and then the unit is attached; if the count were 2,
                        // 1.23456 would become 1.23.
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.mFormat), 
                            BaseUnitMethods.FormatString(Math.Round(ValueParseMethods.DoubleParse(value), UnitDecimal.DecimalCount.Distance), UnitDecimal.DecimalCount.Distance), false);
                    }
                    else if (unit == DistanceType.Foot)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftFormat);
                            Text = distanceText;
                            return;
                        }

                        // Feet values are converted from meters with MeterToFeet before rounding.
                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftFormat),
                            BaseUnitMethods.FormatString(Math.Round(UnitMethods.MeterToFeet(ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Distance), UnitDecimal.DecimalCount.Distance), false);
                    }
                    else if (unit == DistanceType.USFoot)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            distanceText = context.GetString(UnitSymbol.ftUSFormat);
                            Text = distanceText;
                            return;
                        }

                        distanceText = BaseUnitMethods.UnitValueToUnitValueWithUnit(Resources.GetString(UnitSymbol.ftUSFormat), 
                            BaseUnitMethods.FormatString(Math.Round(UnitMethods.MeterToFeetUS(ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Distance), UnitDecimal.DecimalCount.Distance), false);
                    }
                    else
                    {
                        // Any other unit stores the value as given.
                        distanceText = value;
                    }

                    // distanceText keeps '.', which is what the getter parses; only the shown text
                    // uses the locale separator.
                    Text = distanceText.Replace('.', decimalSeparator);
                }
                catch (Exception ex)
                {
                    // Any failure resets distanceText to the unit template, and the Text
                    // assignment is wrapped again so that a second failure is discarded too.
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
                    catch (Exception assignEx)
                    {
                        assignEx.ToString();
                    }

                    ex.ToString();
                }
            }
        }

        #endregion

    }
}
