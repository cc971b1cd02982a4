/*
 * Keeps an editable Android text box holding an angle in one of several unit layouts and makes
 * every keystroke either a valid, in-range value or a rollback. The unit and the Min/Max bounds
 * are read from layout attributes when the view is built. Each change goes through OnTextChanged,
 * which checks the format and the range and then either restores the text captured by the
 * BeforeTextChanged handler or stores a normalized copy in angleText. For the
 * degrees-minutes-seconds layout, getValue and DmsFormatCheck treat typing as overwriting
 * fixed-width digit fields, and OnSelectionChanged keeps the caret in front of the trailing unit
 * symbol. AngleText converts between degrees and the stored text.
 */
using Android.Content;
using Android.Content.Res;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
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
    public class AngleEditText : Android.Widget.EditText
    {
        /// <summary>
        /// Text as it was just before the latest edit, recorded by AngleEditText_BeforeTextChanged;
        /// rejected input is rolled back to it.
        /// </summary>
        protected string beforeText;
        private Context context;
        /// <summary>
        /// Set by the AngleText setter before it assigns Text, so the OnTextChanged pass this
        /// causes can tell a programmatic assignment from typing. A handler that finds the value
        /// already settled clears it.
        /// </summary>
        private bool assignFromMem;
        private Brimeto.Ems.Units.AngleType unit;
        protected char decimalSeparator;
        /// <summary>
        /// Length of the unit symbol at the end of the text. OnSelectionChanged keeps the caret
        /// before it. It stays 0 for a unit with no symbol branch in Initialize, so such text has
        /// no caret limit.
        /// </summary>
        private int unitLength;
        /// <summary>
        /// Last accepted value in the current unit's layout, always with '.' as decimal point.
        /// OnTextChanged compares each new input against it, and the AngleText getter reads it.
        /// </summary>
        private string angleText;
        /// <summary>
        /// Bounds in degrees: OnTextChanged converts them to gons or radians before comparing in
        /// those units.
        /// </summary>
        public double Min;
        public double Max;
        /// <summary>
        /// Passed to BaseValidateMethods.IsInRange for each bound. They start true and may be
        /// replaced by the layout's range attributes.
        /// </summary>
        protected bool isMaxClosed = true;
        protected bool isMinClosed = true;

        protected AngleEditText(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        public AngleEditText(Context context)
            : this(context, null)
        {
        }

        public AngleEditText(Context context, IAttributeSet attrs)
            : this(context, attrs, 0)
        {
        }

        public AngleEditText(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {
            this.context = context;

            TypedArray typedArrayRange = context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);
            TypedArray typedArrayUnit = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit);
            // The locale's decimal separator is what the user sees and types; the code swaps it
            // with '.' whenever text moves between the screen and parsing.
            decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;

            Initialize(typedArrayRange, typedArrayUnit);
        }

        protected override void Dispose(bool disposing)
        {
            if (this != null)
            {
                // Detaches the handler added in Initialize before the native view is released.
                BeforeTextChanged -= AngleEditText_BeforeTextChanged;
            }
            base.Dispose(disposing);
        }

        private void Initialize(TypedArray typedArrayRange, TypedArray typedArrayUnit)
        {
            try
            {
                // The unit attribute is matched case-insensitively against the enum names; a
                // missing or unknown value falls back to the app-wide default.
                if (!Enum.TryParse(typedArrayUnit.GetString(Resource.Styleable.Unit_unit_type), true, out unit))
                {
                    unit = UnitDecimal.Unit.Angle; //預設角度
                }
                if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                {
                    // Shows the empty template for the unit and records the length of its closing
                    // symbol for caret clamping.
                    this.Text = UnitSymbol.dmsFormat.Replace('.', decimalSeparator);
                    unitLength = UnitSymbol.second.Length;
                }
                else if (unit == Brimeto.Ems.Units.AngleType.DEGREES) //角度
                {
                    this.Text = UnitSymbol.dFormat;
                    unitLength = UnitSymbol.degree.Length;
                }
                else if (unit == Brimeto.Ems.Units.AngleType.GONS) //梯度
                {
                    this.Text = UnitSymbol.gFormat;
                    unitLength = UnitSymbol.gon.Length;
                }

                // Limits typing to digits, minus, the local decimal separator and the three angle
                // symbols.
                KeyListener = DigitsKeyListener.GetInstance("0123456789-" + decimalSeparator + UnitSymbol.degree + UnitSymbol.minute + UnitSymbol.second);

                // Min, Max and the two closed flags are filled from the layout's range attributes.
                BaseViewMethods.GetMinMaxAndClosed(typedArrayRange, out Min, out Max, out isMinClosed, out isMaxClosed);

                // Subscribed only after the template text is set, so the initial assignment is not
                // recorded as beforeText.
                BeforeTextChanged += AngleEditText_BeforeTextChanged;
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        private void AngleEditText_BeforeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Runs before every change, so beforeText always holds the last text that reached the
            // screen.
            beforeText = e.Text.ToString();
        }

        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Parsing and the stored angleText use '.', so the local separator is normalized
                // first.
                string inputStr = text.ToString().Replace(decimalSeparator, '.');
                if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                {
                    // Clearing the box brings back the zero template instead of leaving it empty.
                    if (string.IsNullOrWhiteSpace(inputStr))
                    {
                        this.Text = UnitSymbol.dmsFormat.Replace('.', decimalSeparator);
                        SetSelection(start);
                    }
                    else
                    {
                        if (IsDMSFormat(inputStr))
                        {
                            // Assigning Text below re-enters OnTextChanged with the normalized
                            // string. That string now equals angleText, so the second pass stops
                            // here instead of looping.
                            if (angleText != inputStr)
                            {
                                int selectionIndex = 0;
                                // Repairs the field widths after a typed or deleted digit and
                                // reports where the caret belongs in the repaired text.
                                angleText = getValue(inputStr, out selectionIndex);

                                // Range is checked in degrees. A value out of range restores the
                                // previous text with the caret where the edit happened.
                                if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.DmsToDegree(angleText), Min, Max, "", isMinClosed, isMaxClosed))
                                {
                                    this.Text = beforeText;
                                    SetSelection(start);
                                }
                                else
                                {
                                    this.Text = angleText.Replace('.', decimalSeparator);

                                    // getValue can return -1 when the caret was at 0 and a branch
                                    // stepped it back; SetSelection needs a non-negative index.
                                    if (selectionIndex < 0)
                                    {
                                        selectionIndex = 0;
                                    }
                                    SetSelection(selectionIndex);
                                }
                            }
                            else if (assignFromMem)
                            {
                                assignFromMem = false;
                            }
                        }
                        else
                        {
                            this.Text = beforeText;
                            SetSelection(start);
                        }
                    }
                }
                //輸入[°]單位
                else if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                {
                    if (string.IsNullOrWhiteSpace(inputStr))
                    {
                        // Empty text is checked as the zero template, but Text itself is left
                        // empty.
                        inputStr = UnitSymbol.dFormat;
                    }

                    bool isOverMax = false;
                    // isOverMax reports a value too large for the format. That case changes
                    // nothing here; DegreeOrGonInRangeHandler checks it again with the decimal
                    // limit.
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.degree, inputStr, out isOverMax))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                    }
                    else if (isOverMax)
                    {
                    }
                    else
                    {
                        if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.degree, inputStr, false), Min, Max, "", isMinClosed, isMaxClosed))
                        {
                            this.Text = beforeText;
                            SetSelection(start);
                        }
                        else
                        {
                            // Same re-entry guard as the degrees-minutes-seconds branch: the
                            // handler's own Text assignment arrives here equal to angleText.
                            if (angleText != inputStr)
                            {
                                DegreeOrGonInRangeHandler(UnitSymbol.degree, inputStr);
                            }
                            else if (assignFromMem)
                            {
                                assignFromMem = false;
                            }
                        }
                    }
                }
                //輸入[g]單位
                else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                {
                    if (string.IsNullOrWhiteSpace(inputStr))
                    {
                        inputStr = UnitSymbol.gFormat;
                    }

                    bool isOverMax = false;
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.gon, inputStr, out isOverMax))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                    }
                    else if (isOverMax)
                    {
                    }
                    else
                    {
                        // Input is in gons but Min and Max are in degrees, so the bounds are
                        // converted instead of the value.
                        if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.gon, inputStr, false), UnitMethods.DegreeToGon(Min), UnitMethods.DegreeToGon(Max), "", isMinClosed, isMaxClosed))
                        {
                            this.Text = beforeText;
                            SetSelection(start);
                        }
                        else
                        {
                            if (angleText != inputStr)
                            {
                                DegreeOrGonInRangeHandler(UnitSymbol.gon, inputStr);
                            }
                            else if (assignFromMem)
                            {
                                assignFromMem = false;
                            }
                        }
                    }
                }
                else
                {
                    if (string.IsNullOrWhiteSpace(inputStr))
                    {
                        // An empty box is allowed and clears the stored value, so the getter then
                        // returns an empty string.
                        EmptyHandler();
                    }
                    else
                    {
                        double percentDouble;
                        percentDouble = ValueParseMethods.DoubleParse(inputStr);

                        if (!BaseValidateMethods.IsInRange(context, percentDouble, UnitMethods.DegreeToRadian(Min), UnitMethods.DegreeToRadian(Max), "", isMinClosed, isMaxClosed))
                        {
                            this.Text = beforeText;
                            SetSelection(start);
                        }
                        else
                        {
                            //判斷小數點幾位
                            InRangeHandler(percentDouble, inputStr);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            try
            {
                // Keeps the caret or selection end from going past the start of the unit symbol.
                // For example, with text "000°00'00.000000"" the caret is held in front of the
                // closing second symbol. The SetSelection call comes back through here with selEnd
                // at that limit and goes to the base.
                if (selEnd > this.Text.Length - unitLength && this.Text.Length > 0)
                {
                    SetSelection(this.Text.Length - unitLength);
                }
                else
                {
                    base.OnSelectionChanged(selStart, selEnd);
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Overridable reaction to an empty box in the bare-number unit.
        /// </summary>
        protected virtual void EmptyHandler()
        {
            angleText = string.Empty;
        }

        protected virtual void InRangeHandler(double inputValue, string text)
        {
            try
            {
                // A fraction ending in 0 that is longer than the allowed decimal count is refused
                // outright rather than cut. For example, with a count of 4, "1.23450" is rolled
                // back.
                if (text.Contains(".") && text.EndsWith("0") && text.Length - 1 - text.IndexOf('.') > UnitDecimal.DecimalCount.Angle)
                {
                    this.Text = beforeText;
                    SetSelection(this.Text.Length - unitLength);
                }
                else
                {
                    // Cuts the value to the allowed number of decimals. If nothing was lost the
                    // text is already final. Otherwise Text is rewritten with the shorter string,
                    // which triggers OnTextChanged again and then takes the equal branch.
                    string strFormat = BaseUnitMethods.FormatStringCut(inputValue, UnitDecimal.DecimalCount.Angle);

                    if (ValueParseMethods.DoubleParse(strFormat).Equals(inputValue))
                    {
                        // After a setter assignment the setter has already filled angleText, so
                        // only the flag is cleared.
                        if (assignFromMem)
                        {
                            assignFromMem = false;
                        }
                        else
                        {
                            //Get value
                            angleText = strFormat;
                        }
                    }
                    else
                    {
                        //Set value
                        this.Text = strFormat.Replace('.', decimalSeparator);
                        SetSelection(this.Text.Length - unitLength);
                    }
                }
            }
            catch (Exception e)
            {
                e.ToString();
            }
        }

        /// <summary>
        /// Degree or gon counterpart of InRangeHandler. The value is read without its unit symbol,
        /// limited to the allowed decimals, and written back with the symbol.
        /// </summary>
        protected virtual void DegreeOrGonInRangeHandler(string unitSymbolType, string text)
        {
            bool isOverMax = false;
            // isOverMax is reported by the parser for the digits and decimal count; an over-limit
            // input is rolled back.
            double inputValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(unitSymbolType, text, UnitDecimal.DecimalCount.Angle, out isOverMax, false);
            //超過上限
            if (isOverMax)
            {
                this.Text = beforeText;
                SetSelection(this.Text.Length - unitLength);
            }
            else
            {
                string strFormat = BaseUnitMethods.FormatStringCut(inputValue, UnitDecimal.DecimalCount.Angle);

                // Same settled-or-rewrite rule as InRangeHandler; a rewrite re-enters
                // OnTextChanged, which then finds nothing to cut.
                if (ValueParseMethods.DoubleParse(strFormat).Equals(inputValue))
                {
                    if (assignFromMem)
                    {
                        assignFromMem = false;
                    }
                    else
                    {
                        //Get value
                        angleText = BaseUnitMethods.UnitValueToUnitValueWithUnit(unitSymbolType, strFormat, false);
                    }
                }
                else
                {
                    //Set value
                    this.Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(unitSymbolType, strFormat.Replace('.', decimalSeparator), false);
                    SetSelection(this.Text.Length - unitLength);
                }
            }
        }

        public string AngleText
        {
            get
            {
                // Every unit is returned as a degree value in invariant culture, matching what the
                // setter takes.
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
                    double radian;
                    // For the bare-number unit an unparsable or empty stored value yields an empty
                    // string instead of an exception.
                    if (ValueParseMethods.DoubleTryParse(angleText, out radian))
                    {
                        return UnitMethods.RadianToDegree(radian).ToString(CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        return string.Empty;
                    }
                }
            }
            set
            {
                try
                {
                    // Raised before any Text assignment so the OnTextChanged pass it causes keeps
                    // the angleText set here.
                    assignFromMem = true;

                    string showText = string.Empty;

                    if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.dmsFormat.Replace('.', decimalSeparator);
                            this.Text = angleText;
                            return;
                        }
                        //先四捨五入到小數點第8位，再轉換dms格式
                        showText = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Angle);
                        // The display string is built from the value rounded to the allowed
                        // decimals, so the user sees the rounded angle.
                        showText = BaseUnitMethods.DegreeToDms(ValueParseMethods.DoubleParse(showText));
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.dFormat;
                            this.Text = angleText;
                            return;
                        }
                        showText = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Angle);
                        showText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.degree, ValueParseMethods.DoubleParse(showText));
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = UnitSymbol.gFormat;
                            this.Text = angleText;
                            return;
                        }
                        showText = BaseUnitMethods.FormatString(value, UnitDecimal.DecimalCount.Angle);
                        showText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.gon, UnitMethods.DegreeToGon(ValueParseMethods.DoubleParse(showText)));
                    }
                    else
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            angleText = string.Empty;
                            this.Text = angleText;
                            return;
                        }
                        //換單位
                        showText = UnitMethods.DegreeToRadian(ValueParseMethods.DoubleParse(value)).ToString(CultureInfo.InvariantCulture);
                    }
                    //換單位格式
                    if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                    {
                        // angleText is built from the unrounded input, so it can differ from the
                        // displayed text. In that case the guard in OnTextChanged lets the
                        // handlers normalize it again.
                        angleText = BaseUnitMethods.DegreeToDms(ValueParseMethods.DoubleParse(value));
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.DEGREES)
                    {
                        angleText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.degree, ValueParseMethods.DoubleParse(value));
                    }
                    else if (unit == Brimeto.Ems.Units.AngleType.GONS)
                    {
                        angleText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.gon, UnitMethods.DegreeToGon(ValueParseMethods.DoubleParse(value)));
                    }
                    else
                    {
                        angleText = UnitMethods.DegreeToRadian(ValueParseMethods.DoubleParse(value)).ToString(CultureInfo.InvariantCulture);
                    }

                    // Only the shown text gets the local separator; angleText keeps '.'.
                    this.Text = showText.Replace('.', decimalSeparator);
                }
                catch (Exception e)
                {
                    // On any failure, such as an unparsable value, both angleText and the box fall
                    // back to the unit's zero template.
                    if (unit == Brimeto.Ems.Units.AngleType.MINUTES)
                    {
                        angleText = UnitSymbol.dmsFormat.Replace('.', decimalSeparator);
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

        private bool IsDMSFormat(string text)
        {
            // The canonical layout from DmsFormatCheck has 3 degree digits, 2 minute digits, 2
            // second digits and 6 decimals. Each range here allows one digit more or less, so text
            // with a single typed or deleted digit still matches and getValue can repair it. Only
            // the end of the string is anchored.
            return System.Text.RegularExpressions.Regex.IsMatch(text, "-*\\d{2,4}" + UnitSymbol.degree + "\\d{1,3}" + UnitSymbol.minute + "\\d{1,3}\\.\\d{5,7}" + UnitSymbol.second + "$");
        }

        private string getValue(string text, out int selection)
        {
            string value = text;
            // The default caret goes one place past the current caret; the branches that add or
            // remove a character step it back by one.
            selection = this.SelectionStart + 1;

            int degree = text.IndexOf(UnitSymbol.degree);
            int minute = text.IndexOf(UnitSymbol.minute);
            int second = text.IndexOf(UnitSymbol.second);
            int dotPoint = text.IndexOf('.');

            // Caret inside the degree field. The expected position of the degree symbol is 3, or 4
            // after a leading minus. A symbol to the left means a digit was deleted, so a 0 is
            // inserted. A symbol to the right means a digit was typed, so the character after the
            // caret is dropped, which makes typing overwrite. For example, typing 5 at index 1 of
            // "012°" gives "0512°" and then "052°", with the caret at 2.
            if (this.SelectionStart < degree)
            {
                int formatIndex = 0;
                if (text.StartsWith("-"))
                {
                    formatIndex = 4;
                }
                else
                {
                    formatIndex = 3;
                }

                if (degree < formatIndex)
                {
                    //補0
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (degree > formatIndex)
                {
                    //移除0
                    value = text.Remove(this.SelectionStart, 1);
                    selection = selection - 1;
                }
                else
                {
                    if (text.StartsWith("-"))
                    {
                        selection = selection - 1;
                    }
                }
            }
            else if (this.SelectionStart == degree)
            {
                int formatIndex = 0;
                if (text.StartsWith("-"))
                {
                    formatIndex = 4;
                }
                else
                {
                    formatIndex = 3;
                }

                if (degree < formatIndex)
                {
                    //補0
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (degree > formatIndex)
                {
                    value = text.Insert(degree + 1, text[degree - 1].ToString(CultureInfo.InvariantCulture)).Remove(degree + 2, 1).Remove(degree - 1, 1);
                }
            }
            else if (this.SelectionStart > degree && this.SelectionStart < minute)
            {
                // Minute field: a one-digit field, where the symbols are at most two apart, gets a
                // 0 at the caret; otherwise the character after the caret is dropped.
                if (minute - degree <= 2)
                {
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (minute - degree > 2)
                {
                    value = text.Remove(this.SelectionStart, 1);
                    selection = selection - 1;
                }
            }
            else if (this.SelectionStart == minute)
            {
                if (minute - degree <= 2)
                {
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (minute - degree > 2)
                {
                    value = text.Insert(minute + 1, text[minute - 1].ToString(CultureInfo.InvariantCulture)).Remove(minute + 2, 1).Remove(minute - 1, 1);
                }
            }
            else if (this.SelectionStart > minute && this.SelectionStart < dotPoint)
            {
                // Whole-second field, bounded by the minute symbol and the decimal point; a
                // one-digit field gets a 0 at the caret.
                if (dotPoint - minute <= 2)
                {
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (minute - degree > 2)
                {
                    value = text.Remove(this.SelectionStart, 1);
                    selection = selection - 1;
                }
            }
            else if (this.SelectionStart == dotPoint)
            {
                if (dotPoint - minute <= 2)
                {
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (dotPoint - minute > 2)
                {
                    // At the decimal point, a digit typed onto the end of the whole seconds moves
                    // across the point and replaces the first decimal digit.
                    value = text.Insert(dotPoint + 1, text[dotPoint - 1].ToString(CultureInfo.InvariantCulture)).Remove(dotPoint + 2, 1).Remove(dotPoint - 1, 1);
                }
            }
            else if (this.SelectionStart > dotPoint && this.SelectionStart < second)
            {
                // Fraction field: 6 digits puts the second symbol 7 places after the point, so a
                // gap of 6 or less means a digit was deleted and a 0 is inserted.
                if (second - dotPoint <= 6)
                {
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (second - dotPoint > 6)
                {
                    value = text.Remove(this.SelectionStart, 1);
                    selection = selection - 1;
                }
            }
            else if (this.SelectionStart == second)
            {
                // At the closing symbol, an extra digit typed after the sixth decimal is itself
                // removed, so typing past the end has no effect.
                if (second - dotPoint <= 6)
                {
                    //補0
                    value = text.Insert(this.SelectionStart, "0");
                    selection = selection - 1;
                }
                else if (second - dotPoint > 6)
                {
                    //刪0
                    value = text.Remove((second - 1), 1);
                    selection = selection - 1;
                }
            }

            // Carries overflowing seconds and minutes and rebuilds the fixed-width layout.
            return DmsFormatCheck(value);
        }

        private string DmsFormatCheck(string value)
        {
            //小數點4位 (秒數小數點8位) 換算的需求
            //e.g. 179.9940 => 179.59.64 => 179.59.640

            int degree = Convert.ToInt32(value.Substring(0, value.IndexOf(UnitSymbol.degree)), CultureInfo.InvariantCulture);
            // The fields are read from the positions of the three symbols. The text must already
            // use '.', because parsing is in invariant culture.
            int minute = Convert.ToInt32(value.Substring(value.IndexOf(UnitSymbol.degree) + 1, value.IndexOf(UnitSymbol.minute) - value.IndexOf(UnitSymbol.degree) - 1), CultureInfo.InvariantCulture);
            decimal second = Convert.ToDecimal(value.Substring(value.IndexOf(UnitSymbol.minute) + 1, value.IndexOf(UnitSymbol.second) - value.IndexOf(UnitSymbol.minute) - 1), CultureInfo.InvariantCulture);

            // A value of 60 or more carries into the next field. For example, 045°59'60.000000"
            // becomes 046°00'00.000000". A negative angle carries by decrementing the degrees.
            if (second.CompareTo(60) >= 0)
            {
                second -= 60;
                minute++;
                if (minute.CompareTo(60) >= 0)
                {
                    minute -= 60;
                    if (value.StartsWith("-"))
                    {
                        degree--;
                    }
                    else
                    {
                        degree++;
                    }
                }
            }
            else if (minute.CompareTo(60) >= 0)
            {
                minute -= 60;
                if (value.StartsWith("-"))
                {
                    degree--;
                }
                else
                {
                    degree++;
                }
            }

            // D3 pads to three digits, and a negative value keeps its minus sign, so -45 becomes
            // "-045".
            string re_Degree = degree.ToString("D3", CultureInfo.InvariantCulture);
            string re_Minute = minute.ToString("D2", CultureInfo.InvariantCulture);
            // Seconds are rounded to 9 decimals, away from zero, and formatted with 9 places.
            // Dropping the last three characters leaves 6 decimals, so 4.5 becomes "04.500000".
            string re_Second = string.Format(CultureInfo.InvariantCulture, "{0:00.000000000}", Math.Round(second * 1000000000, MidpointRounding.AwayFromZero) / 1000000000);
            //小數第四位，第五、六位為0 ，第七位數立刻進位，所以直接刪掉後面三個
            re_Second = re_Second.Substring(0, re_Second.Length - 3);

            // A negative angle under one degree parses to 0 degrees and would lose its sign, so
            // the minus is put back.
            if (value.StartsWith("-") && degree.CompareTo(0) == 0)
            {
                return "-" + re_Degree + UnitSymbol.degree + re_Minute + UnitSymbol.minute + re_Second + UnitSymbol.second;
            }
            else
            {
                return re_Degree + UnitSymbol.degree + re_Minute + UnitSymbol.minute + re_Second + UnitSymbol.second;
            }
        }

        /// <summary>
        /// Public access to the closed flags used by the range checks in OnTextChanged.
        /// </summary>
        public bool IsMaxClosed
        {
            get { return isMaxClosed; }
            set { isMaxClosed = value; }
        }

        public bool IsMinClosed
        {
            get { return isMinClosed; }
            set { isMinClosed = value; }
        }
    }
}
