/*
 * Shows a read-only angle in the unit chosen by a layout attribute. The AngleText setter takes
 * degrees and stores the text for that unit, and the getter converts it back to degrees.
 * OnTextChanged trims degree, gon and bare-number text to the allowed number of decimals by
 * rewriting Text, which triggers one more pass that finds nothing to trim. Degrees-minutes-seconds
 * text is left as assigned.
 */
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;
using Java.Text;
using System;
using System.Globalization;
using Brimeto.Ems.Units;

namespace App.Droid.CustomViews
{
    public class AngleTextView : Android.Widget.TextView
    {
        private Context context;
        private Brimeto.Ems.Units.AngleType unit;
        protected char decimalSeparator;
        /// <summary>
        /// Text in the current unit's layout with '.' as decimal point; the getter converts it back
        /// to degrees.
        /// </summary>
        private string angleText;

        protected AngleTextView(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        public AngleTextView(Context context)
            : this(context, null)
        {
        }

        public AngleTextView(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public AngleTextView(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            this.context = context;

            TypedArray typedArrayRange = context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);
            TypedArray typedArrayUnit = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit);
            // Taken from the device locale and applied only to the shown text in the setter.
            decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;

            Initialize(typedArrayRange, typedArrayUnit);
        }

        private void Initialize(TypedArray typedArrayRange, TypedArray typedArrayUnit)
        {
            try
            {
                // The unit name is matched case-insensitively, with the app-wide default on
                // failure. The constructor also obtains the range attributes, but nothing here
                // reads them.
                if (!Enum.TryParse(typedArrayUnit.GetString(Resource.Styleable.Unit_unit_type), true, out unit))
                {
                    unit = UnitDecimal.Unit.Angle; //預設角度
                }
                if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                {
                    // Unlike the editable view, the template keeps its '.' and is not localized.
                    this.Text = UnitSymbol.dmsFormat;
                }
                else if (unit == Brimeto.Ems.Units.AngleType.DEGREES) //角度
                {
                    this.Text = UnitSymbol.dFormat;
                }
                else if (unit == Brimeto.Ems.Units.AngleType.GONS) //梯度
                {
                    this.Text = UnitSymbol.gFormat;
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Degrees-minutes-seconds text is shown exactly as assigned, with no decimal
                // trimming.
                if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                {
                    return;
                }
                else
                {
                    // Empty text, as after clearing, is left alone.
                    if (string.IsNullOrWhiteSpace(text.ToString()))
                    {
                        return;
                    }

                    if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                    {
                        // The value is read without its unit symbol and formatted to the allowed
                        // decimals. Text is replaced only when this changes the number, so the
                        // replacement's own pass ends without another write.
                        double inputValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.degree, text.ToString(), false);

                        string strFormat = BaseUnitMethods.FormatString(inputValue, UnitDecimal.DecimalCount.Angle);
                        if (!ValueParseMethods.DoubleParse(strFormat).Equals(inputValue))
                        {
                            this.Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.degree, strFormat, false);
                        }
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                    {
                        double inputValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.gon, text.ToString(), false);

                        string strFormat = BaseUnitMethods.FormatString(inputValue, UnitDecimal.DecimalCount.Angle);
                        if (!ValueParseMethods.DoubleParse(strFormat).Equals(inputValue))
                        {
                            this.Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.gon, strFormat, false);
                        }
                    }
                    else
                    {
                        // Bare numbers have no symbol to strip and are written back without one.
                        double inputValue = ValueParseMethods.DoubleParse(text.ToString());

                        string strFormat = BaseUnitMethods.FormatString(inputValue, UnitDecimal.DecimalCount.Angle);
                        if (!ValueParseMethods.DoubleParse(strFormat).Equals(inputValue))
                        {
                            this.Text = strFormat;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Each unit is converted back to a degree string in invariant culture; for the bare-number
        /// unit the stored value is read as radians.
        /// </summary>
        public string AngleText
        {
            get
            {
                if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                {
                    return BaseUnitMethods.DmsToDegree(angleText).ToString(CultureInfo.InvariantCulture); //180.0
                }
                else if (unit == Brimeto.Ems.Units.AngleType.DEGREES) //角度
                {
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.degree, angleText, false).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == Brimeto.Ems.Units.AngleType.GONS) //梯度
                {
                    return UnitMethods.GonToDegree(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.gon, angleText, false)).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    return UnitMethods.RadianToDegree(ValueParseMethods.DoubleParse(angleText)).ToString(CultureInfo.InvariantCulture);
                }
            }
            set
            {
                try
                {
                    // value is a degree string. Empty, blank or NaN input shows the unit's zero
                    // template; otherwise the value is converted to the unit and kept in
                    // angleText.
                    if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.dmsFormat;
                            this.Text = angleText;
                            return;
                        }
                        angleText = BaseUnitMethods.DegreeToDms(ValueParseMethods.DoubleParse(value));
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.dFormat;
                            this.Text = angleText;
                            return;
                        }
                        // Degrees and gons are limited to the allowed decimals before the symbol
                        // is added; degrees-minutes-seconds and radians are stored as converted.
                        angleText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.degree, BaseUnitMethods.FormatString(ValueParseMethods.DoubleParse(value), UnitDecimal.DecimalCount.Angle), false);
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.gFormat;
                            this.Text = angleText;
                            return;
                        }
                        angleText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.gon, BaseUnitMethods.FormatString(UnitMethods.DegreeToGon(ValueParseMethods.DoubleParse(value)), UnitDecimal.DecimalCount.Angle), false);
                    }
                    else
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = string.Empty;
                            this.Text = angleText;
                            return;
                        }
                        angleText = UnitMethods.DegreeToRadian(ValueParseMethods.DoubleParse(value)).ToString(CultureInfo.InvariantCulture);
                    }
                    // Only the shown copy gets the locale's decimal separator.
                    this.Text = angleText.Replace('.', decimalSeparator);
                }
                catch (Exception e)
                {
                    // On any failure the stored and shown text fall back to the unit's zero
                    // template, or to empty for the bare-number unit.
                    if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                    {
                        angleText = UnitSymbol.dmsFormat;
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                    {
                        angleText = UnitSymbol.dFormat;
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                    {
                        angleText = UnitSymbol.gFormat;
                    }
                    else
                    {
                        angleText = string.Empty;
                    }

                    try
                    {
                        this.Text = angleText;
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                    }

                    e.ToString();
                }
            }
        }
    }
}
