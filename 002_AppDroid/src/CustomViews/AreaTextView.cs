/*
 * Shows an area value with its unit symbol in a chosen display unit, while callers read and write
 * it as a square-meter number string. The constructor picks the unit once from the "unit" layout
 * attribute, and every later step branches on that unit to choose the unit's format resource and
 * the matching conversion. The AreaText setter converts square meters into the display unit and
 * stores the result in areaText. It then puts that result into Text with the locale's decimal
 * separator. Assigning Text runs OnTextChanged, which rounds the number to the area decimal count
 * and rewrites Text only when rounding changed the value. The AreaText getter parses areaText back
 * and converts it to square meters, so it never reads the on-screen Text.
 */
using System;
using System.Globalization;
using System.Text;
using Android.Content;
using Android.Util;
using Android.Views;
using Java.Lang;
using App.Services.Utils;
using Brimeto.Ems.Cross;
using App.Droid.Utils;
using Brimeto.Ems.Units;
using App.Droid.Methods;

namespace App.Droid.CustomViews
{
    public class AreaTextView : DecimalTextView
    {
        /// <summary>
        /// Fixed in the constructor. It selects both the symbol format and the conversion in every
        /// if-chain below; a unit outside the five handled ones matches no branch anywhere.
        /// </summary>
        AreaType unit;
        /// <summary>
        /// Last value set through AreaText, held in the display unit with its symbol and a '.'
        /// separator. Text holds the same value with the locale separator instead, and edits made
        /// by OnTextChanged do not flow back here.
        /// </summary>
        string areaText;

        protected AreaTextView(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public AreaTextView(Context context) : this(context, attrs: null) { }
        public AreaTextView(Context context, IAttributeSet attrs) : this(context, attrs, defStyle: 0) { }
        public AreaTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            // When the attribute is absent, GetString returns null and TryParse fails, so the view
            // falls back to the default area unit. The parse ignores case, so "hectare" and
            // "Hectare" both match.
            var inputType = context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(Resource.Styleable.Unit_unit);

            if (!Enum.TryParse(inputType, true, out unit))
                unit = Utils.UnitDecimal.Unit.Area;

            // Starts with the bare unit format so the view shows its unit before any value
            // arrives.
            if (unit == AreaType.SquareMeter)
            {
                Text = context.GetString(UnitSymbol.smFormat);
            }
            else if (unit == AreaType.SquareFoot)
            {
                Text = context.GetString(UnitSymbol.sfFormat);
            }
            else if (unit == AreaType.SquareYard)
            {
                Text = context.GetString(UnitSymbol.syFormat);
            }
            else if (unit == AreaType.Mu)
            {
                Text = context.GetString(UnitSymbol.muFormat);
            }
            else if(unit == AreaType.Hectare)
            {
                Text = context.GetString(UnitSymbol.hecFormat);
            }
        }

        /// <summary>
        /// Runs for every Text change, including the ones made by the AreaText setter and by this
        /// method itself.
        /// </summary>
        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);

                // Blank text is left alone, so a cleared view stays empty and no parse is
                // attempted.
                if (string.IsNullOrWhiteSpace(text.ToString()))
                    return;

                // Stays 0 when the unit matches none of the branches, and then no branch below
                // assigns Text either.
                double tempValue = 0;
                if (unit == AreaType.SquareMeter)
                {
                    tempValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.smFormat), text.ToString());
                }
                else if (unit == AreaType.SquareFoot)
                {
                    tempValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.sfFormat), text.ToString());
                }
                else if (unit == AreaType.SquareYard)
                {
                    tempValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.syFormat), text.ToString());
                }
                else if (unit == AreaType.Mu)
                {
                    tempValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.muFormat), text.ToString());
                }
                else if(unit == AreaType.Hectare)
                {
                    tempValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.hecFormat), text.ToString());
                }

                // FormatString rounds the value to the configured area decimal count. If parsing
                // that string gives back a different number, the text carried more digits than
                // allowed.
                var formatText = BaseUnitMethods.FormatString(tempValue, UnitDecimal.DecimalCount.Area);
                // Text is rewritten only when rounding changed the value. The new assignment calls
                // this method again with the rounded text.
                if (!ValueParseMethods.DoubleParse(formatText).Equals(tempValue))
                {
                    if (unit == AreaType.SquareMeter)
                    {
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.smFormat), formatText);
                    }
                    else if (unit == AreaType.SquareFoot)
                    {
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.sfFormat), formatText);
                    }
                    else if (unit == AreaType.SquareYard)
                    {
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.syFormat), formatText);
                    }
                    else if (unit == AreaType.Mu)
                    {
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.muFormat), formatText);
                    }
                    else if(unit == AreaType.Hectare)
                    {
                        Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.hecFormat), formatText);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Any parse or resource failure is discarded, so the text stays as it was last
                // set.
                ex.ToString();
            }
        }
        #region 公用屬性

        /// <summary>
        /// 範圍文字
        /// </summary>
        public string AreaText
        {
            // Parses the stored areaText in the display unit and converts it to square meters. The
            // result is formatted with the invariant culture, so callers always get a '.'
            // separator whatever the device locale.
            get
            {
                if (unit == AreaType.SquareMeter)
                {
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.smFormat), areaText).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.SquareFoot)
                {
                    var value = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.sfFormat), areaText);
                    return UnitMethods.SquareFeetToSquareMeter(value).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.SquareYard)
                {
                    var value = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.syFormat), areaText);
                    return UnitMethods.SquareYardToSquareMeter(value).ToString(CultureInfo.InvariantCulture);
                }
                else if (unit == AreaType.Mu)
                {
                    var value = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.muFormat), areaText);
                    return UnitMethods.MuToSquareMeter(value).ToString(CultureInfo.InvariantCulture);
                }
                else if(unit == AreaType.Hectare)
                {
                    var value = BaseUnitMethods.UnitValueWithUnitToUnitValue(this.Resources.GetString(Resource.String.hecFormat), areaText);
                    return UnitMethods.HectareToSquareMeter(value).ToString(CultureInfo.InvariantCulture);
                }

                // Any unit outside the five handled ones returns the stored text unchanged.
                return areaText;
            }
            // Takes a square-meter number string, converts it into the display unit, and keeps it
            // as a unit-formatted string.
            set
            {
                try
                {
                    if (unit == AreaType.SquareMeter)
                    {
                        // Null, blank or NaN input stores and shows only the bare unit format. The
                        // getter then parses that format string back.
                        if(BaseValidateMethods.IsNullWhiteSpaceOrNaN(value)) 
                        {
                            areaText = context.GetString(UnitSymbol.smFormat);
                            Text = areaText;
                            return;
                        }

                        // Square meters need no conversion; the parsed number only gets the unit
                        // symbol added.
                        areaText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.smFormat), ValueParseMethods.DoubleParse(value));
                    }
                    else if (unit == AreaType.SquareFoot)
                    {
                        if(BaseValidateMethods.IsNullWhiteSpaceOrNaN(value)) 
                        {
                            areaText = context.GetString(UnitSymbol.sfFormat);
                            Text = areaText;
                            return;
                        }

                        var tempValue = UnitMethods.SquareMeterToSquareFeet(ValueParseMethods.DoubleParse(value));
                        areaText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.sfFormat), tempValue);
                    }
                    else if (unit == AreaType.SquareYard)
                    {
                        if(BaseValidateMethods.IsNullWhiteSpaceOrNaN(value)) 
                        {
                            areaText = context.GetString(UnitSymbol.syFormat);
                            Text = areaText;
                            return;
                        }

                        var tempValue = UnitMethods.SquareMeterToSquareYard(ValueParseMethods.DoubleParse(value));
                        areaText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.syFormat), tempValue);
                    }
                    else if (unit == AreaType.Mu)
                    {
                        if(BaseValidateMethods.IsNullWhiteSpaceOrNaN(value)) 
                        {
                            areaText = context.GetString(UnitSymbol.muFormat);
                            Text = areaText;
                            return;
                        }

                        var tempValue = UnitMethods.SquareMeterToMu(ValueParseMethods.DoubleParse(value));
                        areaText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.muFormat), tempValue);
                    }
                    else if(unit == AreaType.Hectare)
                    {
                        if(BaseValidateMethods.IsNullWhiteSpaceOrNaN(value)) 
                        {
                            areaText = context.GetString(UnitSymbol.hecFormat);
                            Text = areaText;
                            return;
                        }

                        var tempValue = UnitMethods.SquareMeterToHectare(ValueParseMethods.DoubleParse(value));
                        areaText = BaseUnitMethods.UnitValueToUnitValueWithUnit(this.Resources.GetString(Resource.String.hecFormat), tempValue);
                    }
                    else
                        areaText = value;

                    // For example, areaText "12.5" is shown as "12,5" where the locale uses a
                    // comma. This assignment also runs OnTextChanged, which may round the shown
                    // text further.
                    Text = areaText.Replace('.', decimalSeparator);
                }
                catch (System.Exception e)
                {
                    // On any failure the view falls back to the bare unit format, the same as for
                    // empty input.
                    if (unit == AreaType.SquareMeter)
                    {
                        areaText = context.GetString(UnitSymbol.smFormat);
                    }
                    else if (unit == AreaType.SquareFoot)
                    {
                        areaText = context.GetString(UnitSymbol.sfFormat);
                    }
                    else if (unit == AreaType.SquareYard)
                    {
                        areaText = context.GetString(UnitSymbol.syFormat);
                    }
                    else if (unit == AreaType.Mu)
                    {
                        areaText = context.GetString(UnitSymbol.muFormat);
                    }
                    else if(unit == AreaType.Hectare)
                    {
                        areaText = context.GetString(UnitSymbol.hecFormat);
                    }
                    else
                        areaText = value;

                    // Setting Text can itself throw, because it runs OnTextChanged, so it is
                    // guarded separately.
                    try
                    {
                        Text = areaText;
                    }
                    catch (System.Exception ex)
                    {
                        ex.ToString();
                    }
                    e.ToString();
                }
            }
        }
        #endregion
    }
}
