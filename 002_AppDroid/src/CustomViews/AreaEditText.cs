/*
 * Turns an EditText into an area input that always shows a value followed by a unit taken from
 * string resources: square meters, square feet, square yards, mu or hectares, chosen by the
 * "utype" layout attribute. The AreaText property is the code-facing side and works in square
 * meters: the setter converts into the display unit and writes Text, and the getter converts the
 * stored areaText back. OnTextChanged vets each edit for format and Min/Max range and reverts to
 * beforeText on failure; AreaInRangeHandler then enforces the decimal count and refreshes
 * areaText. The assignFromMem flag links a programmatic set to the text-change callbacks it
 * triggers, so a rounded display does not overwrite the unrounded stored value.
 */
using System;
using Android.Content;
using Android.Content.Res;
using Android.Text.Method;
using Android.Util;
using App.Droid.Utils;
using Brimeto.Ems.Units;
using App.Services.Utils;
using App.Droid.Methods;
using System.Globalization;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// Класс AreaEditText
    /// Отвечает за корректный ввод площади
    /// </summary>
    public class AreaEditText : DecimalEditText
    {
        #region Свойства

        /// <summary>
        /// Флаг, показывающий что поле взяло значение из памяти
        /// </summary>
        private bool assignFromMem;

        /// <summary>
        /// Тип отображаемых данных 
        /// </summary>
        private AreaType unit;
        
        /// <summary>
        /// Переменная хранит длину строки (кол-во символов), содержащей наименование единиц
        /// </summary>
        private int unitLength;

        /// <summary>
        /// Переменная отвечающая за значение в переданном типе данных для единицы
        /// </summary>
        private string areaText;

        /// <summary>
        /// AreaText
        /// </summary>
        public string AreaText
        {
            // Returns areaText converted from the display unit to square meters, formatted with
            // the invariant culture so '.' is always the separator, whatever the device locale.
            get
            {
                // Each branch first strips the unit from areaText with the matching unit resource,
                // then converts the number. Square meters need no conversion, so they are only
                // parsed and reformatted.
                if (unit == AreaType.SquareMeters)
                {
                    return this.Resources.GetString(Resource.String.area_meter).UnitValueWithUnitToUnitValue(areaText).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.SquareFeet)
                {
                    return UnitMethods.SquareFeetToSquareMeter(this.Resources.GetString(Resource.String.area_feet).UnitValueWithUnitToUnitValue(areaText)).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.SquareYards)
                {
                    return UnitMethods.SquareYardToSquareMeter(this.Resources.GetString(Resource.String.area_yards).UnitValueWithUnitToUnitValue(areaText)).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.Mu)
                {
                    return UnitMethods.MuToSquareMeter(this.Resources.GetString(Resource.String.area_mu).UnitValueWithUnitToUnitValue(areaText)).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.Hectare)
                {
                    return UnitMethods.HectareToSquareMeter(this.Resources.GetString(Resource.String.area_hectare).UnitValueWithUnitToUnitValue(areaText)).ToString(CultureInfo.InvariantCulture);
                }

                // Reached only when unit is none of the five handled types; areaText is then
                // returned unconverted.
                return areaText;
            }
            // Expects a square-meter value as a string. It shows the value rounded in the display
            // unit, but stores it unrounded in areaText, so a later get returns full precision.
            set
            {
                try
                {
                    // Set before Text is written, because writing Text runs OnTextChanged and
                    // AreaInRangeHandler synchronously; they read this flag to know the change
                    // came from here and not from typing.
                    assignFromMem = true;

                    string res = string.Empty;

                    if (unit == AreaType.SquareMeters)
                    {
                        // An empty, whitespace or NaN input shows only the unit's format string
                        // and stores that same string in areaText. It returns before any parsing.
                        if (value.IsNullWhiteSpaceOrNaN())
                        {
                            areaText = context.GetString(UnitSymbol.smFormat);
                            this.Text = areaText;
                            return;
                        }

                        // The displayed value is rounded to UnitDecimal.DecimalCount.Area places,
                        // then parsed back and wrapped with the unit text.
                        res = value.FormatString(UnitDecimal.DecimalCount.Area);
                        res = this.Resources.GetString(Resource.String.area_meter).UnitValueToUnitValueWithUnit(res.DoubleParse());
                    }
                    else if (unit == AreaType.SquareFeet)
                    {
                        if (value.IsNullWhiteSpaceOrNaN())
                        {
                            areaText = context.GetString(UnitSymbol.sfFormat);
                            this.Text = areaText;
                            return;
                        }

                        // Square meters are converted to square feet before rounding, so the
                        // rounding applies to the number the user actually sees.
                        res = UnitMethods.SquareMeterToSquareFeet(value.DoubleParse()).FormatString(UnitDecimal.DecimalCount.Area);
                        res = this.Resources.GetString(Resource.String.area_feet).UnitValueToUnitValueWithUnit(res.DoubleParse());
                    }
                    else if (unit == AreaType.SquareYards)
                    {
                        if (value.IsNullWhiteSpaceOrNaN())
                        {
                            areaText = context.GetString(UnitSymbol.syFormat);
                            this.Text = areaText;
                            return;
                        }

                        res = UnitMethods.SquareMeterToSquareYard(value.DoubleParse()).FormatString(UnitDecimal.DecimalCount.Area);
                        res = this.Resources.GetString(Resource.String.area_yards).UnitValueToUnitValueWithUnit(res.DoubleParse());
                    }
                    else if (unit == AreaType.Mu)
                    {
                        if (value.IsNullWhiteSpaceOrNaN())
                        {
                            areaText = context.GetString(UnitSymbol.muFormat);
                            this.Text = areaText;
                            return;
                        }

                        res = UnitMethods.SquareMeterToMu(value.DoubleParse()).FormatString(UnitDecimal.DecimalCount.Area);
                        res = this.Resources.GetString(Resource.String.area_mu).UnitValueToUnitValueWithUnit(res.DoubleParse());
                    }
                    else if (unit == AreaType.Hectare)
                    {
                        if (value.IsNullWhiteSpaceOrNaN())
                        {
                            areaText = context.GetString(UnitSymbol.hecFormat);
                            this.Text = areaText;
                            return;
                        }

                        res = UnitMethods.SquareMeterToHectare(value.DoubleParse()).FormatString(UnitDecimal.DecimalCount.Area);
                        res = this.Resources.GetString(Resource.String.area_hectare).UnitValueToUnitValueWithUnit(res.DoubleParse());
                    }
                    else
                    {
                        // For an unhandled unit the input string is displayed as given.
                        res = value;
                    }

                    // Second pass over the units: areaText gets the converted but unrounded value.
                    // It differs from the rounded res on purpose, which is why assignFromMem is
                    // needed downstream.
                    if (unit == AreaType.SquareMeters)
                    {
                        areaText = this.Resources.GetString(Resource.String.area_meter).UnitValueToUnitValueWithUnit(value.DoubleParse());
                    }
                    else if (unit == AreaType.SquareFeet)
                    {
                        areaText = this.Resources.GetString(Resource.String.area_feet).UnitValueToUnitValueWithUnit(UnitMethods.SquareMeterToSquareFeet(value.DoubleParse()));
                    }
                    else if (unit == AreaType.SquareYards)
                    {
                        areaText = this.Resources.GetString(Resource.String.area_yards).UnitValueToUnitValueWithUnit(UnitMethods.SquareMeterToSquareYard(value.DoubleParse()));
                    }
                    else if (unit == AreaType.Mu)
                    {
                        areaText = this.Resources.GetString(Resource.String.area_mu).UnitValueToUnitValueWithUnit(UnitMethods.SquareMeterToMu(value.DoubleParse()));
                    }
                    else if (unit == AreaType.Hectare)
                    {
                        areaText = this.Resources.GetString(Resource.String.area_hectare).UnitValueToUnitValueWithUnit(UnitMethods.SquareMeterToHectare(value.DoubleParse()));
                    }
                    else
                    {
                        areaText = value;
                    }

                    // res carries '.' as the separator, and the display uses decimalSeparator.
                    // Assigning Text here starts the OnTextChanged / AreaInRangeHandler chain
                    // while assignFromMem is still true.
                    this.Text = res.Replace('.', decimalSeparator);
                }
                catch (Exception eSetAreaText)
                {
                    // Any failure in parsing or converting leaves the field holding only the
                    // unit's format string, the same state as for empty input.
                    if (unit == AreaType.SquareMeters)
                    {
                        areaText = context.GetString(UnitSymbol.smFormat);
                    }
                    else if (unit == AreaType.SquareFeet)
                    {
                        areaText = context.GetString(UnitSymbol.sfFormat);
                    }
                    else if (unit == AreaType.SquareYards)
                    {
                        areaText = context.GetString(UnitSymbol.syFormat);
                    }
                    else if (unit == AreaType.Mu)
                    {
                        areaText = context.GetString(UnitSymbol.muFormat);
                    }
                    else if (unit == AreaType.Hectare)
                    {
                        areaText = context.GetString(UnitSymbol.hecFormat);
                    }
                    else
                    {
                        areaText = value;
                    }

                    // Writing Text re-enters OnTextChanged, so it gets its own guard; an exception
                    // from it is discarded here.
                    try
                    {
                        this.Text = areaText;
                    }
                    catch (Exception eSetAreaTextCatch)
                    {
                        eSetAreaTextCatch.ToString();
                    }

                    // The original exception is not rethrown, so callers of the setter never see a
                    // failure.
                    eSetAreaText.ToString();
                }
            }
        }

        #endregion

        #region Конструктор

        /// <summary>
        /// AreaEditText
        /// </summary>
        /// <param name="javaRef"></param>
        /// <param name="transfer"></param>
        protected AreaEditText(IntPtr javaRef, global::Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer)
        { }

        /// <summary>
        /// AreaEditText
        /// </summary>
        /// <param name="context"></param>
        public AreaEditText(Context context) : this(context, null)
        {
            
        }

        /// <summary>
        /// AreaEditText
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        public AreaEditText(Context context, global::Android.Util.IAttributeSet attrs) : this(context, attrs, 0)
        { }

        /// <summary>
        /// AreaEditText
        /// </summary>
        /// <param name="context"></param>
        /// <param name="attrs"></param>
        /// <param name="defStyle"></param>
        public AreaEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // Reads the "utype" attribute from the Unit styleable set. An absent attribute gives a
            // null string, and TryParse then fails.
            TypedArray style = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit);
            var unitText = style.GetString(Resource.Styleable.Unit_utype);

            // Parsing ignores case, so "hectare" and "Hectare" both match. Any failure falls back
            // to the area unit configured in UnitDecimal.Unit.Area.
            if (!Enum.TryParse(unitText, true, out unit))
            {
                unit = UnitDecimal.Unit.Area;
            }

            // The field starts out showing the unit's format string. unitLength records that
            // string's length, and the caret logic treats the last unitLength characters as
            // off-limits. If unit matches none of the branches, unitLength stays 0.
            if (unit == AreaType.SquareMeters)
            {
                this.Text = context.GetString(UnitSymbol.smFormat);
                unitLength = context.Resources.GetString(UnitSymbol.smFormat).Length;
            }
            else if (unit == AreaType.SquareFeet)
            {
                this.Text = context.GetString(UnitSymbol.sfFormat);
                unitLength = context.Resources.GetString(UnitSymbol.sfFormat).Length;
            }
            else if (unit == AreaType.SquareYards)
            {
                this.Text = context.GetString(UnitSymbol.syFormat);
                unitLength = context.Resources.GetString(UnitSymbol.syFormat).Length;
            }
            else if (unit == AreaType.Mu)
            {
                this.Text = context.GetString(UnitSymbol.muFormat);
                unitLength = context.Resources.GetString(UnitSymbol.muFormat).Length;
            }
            else if (unit == AreaType.Hectare)
            {
                this.Text = context.GetString(UnitSymbol.hecFormat);
                unitLength = context.Resources.GetString(UnitSymbol.hecFormat).Length;
            }

            // Soft and hardware key input is limited to digits and the locale's decimal separator,
            // so the unit text can only come from code.
            KeyListener = DigitsKeyListener.GetInstance("0123456789" + decimalSeparator);
            // Captures the text before each edit, so OnTextChanged and AreaInRangeHandler have a
            // value to restore when an edit is rejected.
            this.BeforeTextChanged += AreaEditText_BeforeTextChanged; ;
        }

        #endregion

        #region Методы

        /// <summary>
        /// Событие до изменения текста
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AreaEditText_BeforeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // beforeText is read by the revert paths in OnTextChanged and AreaInRangeHandler; it
            // always holds the text as it was just before the latest change.
            beforeText = e.Text.ToString();
        }

        /// <summary>
        /// OnTextChanged
        /// </summary>
        /// <param name="text"></param>
        /// <param name="start"></param>
        /// <param name="lengthBefore"></param>
        /// <param name="lengthAfter"></param>
        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            // Runs on every change, including those made by code, such as the AreaText setter,
            // reverts and truncation rewrites. Each such write re-enters this method.
            try
            {
                // The base DecimalEditText handler runs first, before any unit-specific checks.
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // The locale separator is normalised to '.', so the resource helpers and the
                // comparison with areaText work on one format.
                string valueString = text.ToString().Replace(decimalSeparator, '.');

                if (unit == AreaType.SquareMeters)
                {
                    // An emptied field is checked as if it held only the unit text, so deleting
                    // every digit is accepted and is not reverted.
                    if (string.IsNullOrWhiteSpace(valueString))
                    {
                        if (context != null)
                        {
                            valueString = context.Resources.GetString(Resource.String.area_meter);
                        }
                        else
                        {
                            // Without a context there are no resources to check against, so the
                            // change is accepted as is. Only the square-meter branch has this
                            // guard.
                            return;
                        }
                    }

                    // A text that does not fit the "number + unit" pattern is replaced by
                    // beforeText, with the caret put back at the edit position.
                    if (!context.Resources.GetString(Resource.String.area_meter).IsUnitFormat(valueString, true))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    // For square meters the bounds are used as they are. The other branches
                    // convert Min and Max from square meters into their own unit first, so all
                    // bounds are kept in square meters.
                    if (!context.IsInRange(this.Resources.GetString(Resource.String.area_meter).UnitValueWithUnitToUnitValue(valueString), Min, Max, "", isMinClosed, isMaxClosed))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == AreaType.SquareFeet)
                {
                    if (string.IsNullOrWhiteSpace(valueString))
                    {
                        valueString = context.Resources.GetString(Resource.String.area_feet);
                    }

                    if (!context.Resources.GetString(Resource.String.area_feet).IsUnitFormat(valueString, true))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    // Example: with Max = 100 square meters, a square-foot field accepts values up
                    // to SquareMeterToSquareFeet(100), taking account of isMaxClosed.
                    if (!context.IsInRange(this.Resources.GetString(Resource.String.area_feet).UnitValueWithUnitToUnitValue(valueString), UnitMethods.SquareMeterToSquareFeet(Min), UnitMethods.SquareMeterToSquareFeet(Max), "", isMinClosed, isMaxClosed))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == AreaType.SquareYards)
                {
                    if (string.IsNullOrWhiteSpace(valueString))
                    {
                        valueString = context.Resources.GetString(Resource.String.area_yards);
                    }

                    if (!context.Resources.GetString(Resource.String.area_yards).IsUnitFormat(valueString, true))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (!context.IsInRange(this.Resources.GetString(Resource.String.area_yards).UnitValueWithUnitToUnitValue(valueString), UnitMethods.SquareMeterToSquareYard(Min), UnitMethods.SquareMeterToSquareYard(Max), "", isMinClosed, isMaxClosed))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == AreaType.Mu)
                {
                    if (string.IsNullOrWhiteSpace(valueString))
                    {
                        valueString = context.Resources.GetString(Resource.String.area_mu);
                    }

                    if (!context.Resources.GetString(Resource.String.area_mu).IsUnitFormat(valueString, true))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (!context.IsInRange(this.Resources.GetString(Resource.String.area_mu).UnitValueWithUnitToUnitValue(valueString), UnitMethods.SquareMeterToMu(Min), UnitMethods.SquareMeterToMu(Max), "", isMinClosed, isMaxClosed))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == AreaType.Hectare)
                {
                    if (string.IsNullOrWhiteSpace(valueString))
                    {
                        valueString = context.Resources.GetString(Resource.String.area_hectare);
                    }

                    if (!context.Resources.GetString(Resource.String.area_hectare).IsUnitFormat(valueString, true))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (!context.IsInRange(this.Resources.GetString(Resource.String.area_hectare).UnitValueWithUnitToUnitValue(valueString), UnitMethods.SquareMeterToHectare(Min), UnitMethods.SquareMeterToHectare(Max), "", isMinClosed, isMaxClosed))
                    {
                        this.Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }

                // areaText holds the last accepted value with '.' separators, the same form as
                // valueString, so this detects a real change in value. An equal value just
                // consumes the flag set by the AreaText setter.
                if (areaText != valueString)
                {
                    // Only a changed value gets the decimal and stored-value handling.
                    AreaInRangeHandler(valueString);
                }
                else if (assignFromMem)
                {
                    assignFromMem = false;
                }
            }
            catch (Exception eOnTextChanged)
            {
                // Exceptions from validation are not rethrown, and the text stays as it was when
                // the exception occurred.
                eOnTextChanged.ToString();
            }
        }

        /// <summary>
        /// OnSelectionChanged
        /// </summary>
        /// <param name="selStart"></param>
        /// <param name="selEnd"></param>
        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            // Keeps the caret and selection in the numeric part, before the trailing unit text.
            try
            {
                // Example: Text of length 8 and unitLength 3 gives a limit of 5, so tapping at
                // position 7 moves the caret to 5. An empty Text is left alone, so the result
                // cannot go negative.
                if (selEnd > this.Text.Length - unitLength && this.Text.Length > 0)
                {
                    // SetSelection raises this callback again with a valid position, and that call
                    // then reaches the base handler.
                    SetSelection(this.Text.Length - unitLength);
                    return;
                }

                // The base handler only sees selections that stay inside the number.
                base.OnSelectionChanged(selStart, selEnd);
            }
            catch (Exception eSelectionChanged)
            {
                eSelectionChanged.ToString();
            }
        }

        /// <summary>
        /// AreaInRangeHandler
        /// </summary>
        /// <param name="text"></param>
        protected virtual void AreaInRangeHandler(string text)
        {
            // res stays 0 and isIncorrect stays false when unit matches no branch.
            double res = 0;
            bool isIncorrect = false;

            if (unit == AreaType.SquareMeters)
            {
                // Removes the unit text and parses the number, with the decimal count passed in;
                // isIncorrect reports input that cannot be accepted.
                res = this.Resources.GetString(Resource.String.area_meter).UnitValueWithUnitToUnitValue(text, UnitDecimal.DecimalCount.Area, out isIncorrect);
            }
            else if (unit == AreaType.SquareFeet)
            {
                res = this.Resources.GetString(Resource.String.area_feet).UnitValueWithUnitToUnitValue(text, UnitDecimal.DecimalCount.Area, out isIncorrect);
            }
            else if (unit == AreaType.SquareYards)
            {
                res = this.Resources.GetString(Resource.String.area_yards).UnitValueWithUnitToUnitValue(text, UnitDecimal.DecimalCount.Area, out isIncorrect);
            }
            else if (unit == AreaType.Mu)
            {
                res = this.Resources.GetString(Resource.String.area_mu).UnitValueWithUnitToUnitValue(text, UnitDecimal.DecimalCount.Area, out isIncorrect);
            }
            else if (unit == AreaType.Hectare)
            {
                res = this.Resources.GetString(Resource.String.area_hectare).UnitValueWithUnitToUnitValue(text, UnitDecimal.DecimalCount.Area, out isIncorrect);
            }

            // A rejected parse restores beforeText and puts the caret just before the unit text.
            if (isIncorrect)
            {
                this.Text = beforeText;
                SetSelection(this.Text.Length - unitLength);
                return;
            }

            // cutString is res cut to DecimalCount.Area places and written with '.'.
            string cutString = res.FormatStringCut(UnitDecimal.DecimalCount.Area);

            // If the cut form parses to a different number, the input had more decimals than
            // allowed. The field is rewritten with the cut value in the locale separator.
            if (!cutString.DoubleParse().Equals(res))
            {
                if (unit == AreaType.SquareMeters)
                {
                    this.Text = this.Resources.GetString(Resource.String.area_meter).UnitValueToUnitValueWithUnit(cutString.Replace('.', decimalSeparator));
                }
                else if (unit == AreaType.SquareFeet)
                {
                    this.Text = this.Resources.GetString(Resource.String.area_feet).UnitValueToUnitValueWithUnit(cutString.Replace('.', decimalSeparator));
                }
                else if (unit == AreaType.SquareYards)
                {
                    this.Text = this.Resources.GetString(Resource.String.area_yards).UnitValueToUnitValueWithUnit(cutString.Replace('.', decimalSeparator));
                }
                else if (unit == AreaType.Mu)
                {
                    this.Text = this.Resources.GetString(Resource.String.area_mu).UnitValueToUnitValueWithUnit(cutString.Replace('.', decimalSeparator));
                }
                else if (unit == AreaType.Hectare)
                {
                    this.Text = this.Resources.GetString(Resource.String.area_hectare).UnitValueToUnitValueWithUnit(cutString.Replace('.', decimalSeparator));
                }

                // That rewrite runs OnTextChanged again, and the next pass through this method
                // handles the cut value. This call ends here, with the caret moved before the unit
                // text.
                SetSelection(this.Text.Length - unitLength);
                return;
            }

            // A change started by the AreaText setter stops here, so the rounded display value
            // does not replace the unrounded areaText the setter stored.
            if (assignFromMem)
            {
                assignFromMem = false;
                return;
            }

            // For a typed value, areaText becomes the cut number plus unit, kept with '.' so the
            // next comparison in OnTextChanged matches.
            if (unit == AreaType.SquareMeters)
            {
                areaText = this.Resources.GetString(Resource.String.area_meter).UnitValueToUnitValueWithUnit(cutString);
            }
            else if (unit == AreaType.SquareFeet)
            {
                areaText = this.Resources.GetString(Resource.String.area_feet).UnitValueToUnitValueWithUnit(cutString);
            }
            else if (unit == AreaType.SquareYards)
            {
                areaText = this.Resources.GetString(Resource.String.area_yards).UnitValueToUnitValueWithUnit(cutString);
            }
            else if (unit == AreaType.Mu)
            {
                areaText = this.Resources.GetString(Resource.String.area_mu).UnitValueToUnitValueWithUnit(cutString);
            }
            else if (unit == AreaType.Hectare)
            {
                areaText = this.Resources.GetString(Resource.String.area_hectare).UnitValueToUnitValueWithUnit(cutString);
            }
        }
        #endregion
    }
}
