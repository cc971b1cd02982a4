/*
 * Presents a pressure as editable text made of a number followed by the unit's format text, with
 * the unit chosen per view from a styled attribute or the app default. Callers exchange values in
 * Pascal through PressureText; the setter converts them to the display unit. OnTextChanged then
 * checks every edit for format and against the Min/Max range, which is held in Pascal and
 * converted per unit. A rejected edit is reverted to the text saved by
 * PressureEditText_BeforeTextChanged. DistanceInRangeHandler limits the decimals and stores
 * accepted input in pressureText, and the assignFromMem flag keeps a value set in code from being
 * overwritten by its displayed form.
 */
using System;
using System.Text;


using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Text;
using App.Droid.Methods;
using Brimeto.Ems.Units;
using App.Droid.Utils;
using App.Services.Utils;
using System.Globalization;

namespace App.Droid.CustomViews
{
	//EditText that adds a independent formatting to a pressure field
	public class PressureEditText : DecimalEditText
    {
        /// <summary>
        /// Set by the PressureText setter and cleared by the text change that its Text assignment
        /// causes, in OnTextChanged or DistanceInRangeHandler, so that change does not replace
        /// pressureText with the displayed, decimal-limited value.
        /// </summary>
        bool assignFromMem = false;

        /// <summary>
        /// Display unit; the Pascal default is replaced in the constructor by the styled attribute
        /// or by the app-wide pressure unit.
        /// </summary>
        PressureType unit = PressureType.Pascal;

        /// <summary>
        /// Length of the unit format text that ends Text; OnSelectionChanged and
        /// DistanceInRangeHandler use it to keep the cursor in front of those characters.
        /// </summary>
        int unitLength;

        /// <summary>
        /// Last accepted value in the display unit with its unit text; PressureText converts it to
        /// Pascal. It stays null until the setter or an accepted edit assigns it.
        /// </summary>
        string pressureText;

		protected PressureEditText(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
		{
		}

		public PressureEditText(Context context) : this(context, null)
		{
		}

		public PressureEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
		{
		}

		public PressureEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
            // Reads the unit name from the view's XML attribute and matches it case-insensitively
            // against PressureType; a missing or unknown name makes TryParse fail, and the
            // app-wide pressure unit is used instead.
            if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(Resource.Styleable.Unit_unit_pressure), true, out unit))
            {
                unit = UnitDecimal.Unit.Pressure;
            }

            // The field starts with only the unit format text, so the numeric part is empty and
            // the cursor limit Text.Length - unitLength is 0.
            if (unit == PressureType.Pascal)
            {
                Text = UnitSymbol.pascalFormat;
                unitLength = UnitSymbol.pascalFormat.Length;
            }
            else if (unit == PressureType.Millibar)
            {
                Text = UnitSymbol.millibarFormat;
                unitLength = UnitSymbol.millibarFormat.Length;
            }
            else if (unit == PressureType.InchMercury)
            {
                Text = UnitSymbol.inchMercuryFormat;
                unitLength = UnitSymbol.inchMercuryFormat.Length;
            }
            else if (unit == PressureType.MillimeterMercury)
            {
                Text = UnitSymbol.millimeterMercuryFormat;
                unitLength = UnitSymbol.millimeterMercuryFormat.Length;
            }

            // Saves the text before each change so that OnTextChanged and DistanceInRangeHandler
            // can restore it when an edit is rejected.
            BeforeTextChanged += PressureEditText_BeforeTextChanged;
		}

        void PressureEditText_BeforeTextChanged(object sender, TextChangedEventArgs e)
        {
            beforeText = e.Text.ToString();
        }

		/// <summary>
		/// Checks each change in the display unit. The text is normalized to '.' decimals, an empty
		/// field is treated as just the unit text, and then format and range are checked. A failed
		/// check restores beforeText, which re-enters this method with the earlier text. Accepted
		/// text that differs from pressureText goes to DistanceInRangeHandler; otherwise a pending
		/// assignFromMem is cleared.
		/// </summary>
		protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
		{
			try
			{
				base.OnTextChanged(text, start, lengthBefore, lengthAfter);

				// The parsing helpers are given '.', so the culture's separator is swapped out;
				// for example, '12,5' becomes '12.5' when decimalSeparator is ','.
				string Value = text.ToString().Replace(decimalSeparator, '.');

				if (unit == PressureType.Pascal)
				{
					if (string.IsNullOrWhiteSpace(Value))
					{
						// Without a context the empty text is left as it is and no checks run.
						if (context != null)
						{
							Value = UnitSymbol.pascalFormat;
						}
						else
						{
							return;
						}
					}


                    // When IsUnitFormat sets incompleteUnit, the change is kept but is neither
                    // range-checked nor stored.
                    bool incompleteUnit = false;
					// is format right
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.pascalFormat, Value, out incompleteUnit, false))
					{
						Text = beforeText;
						// Puts the cursor back at the edit position after the rejected change.
						SetSelection(start);
						return;
					}

	                if (incompleteUnit)
	                {
		                return;
	                }

					// is current range right
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.pascalFormat, Value), Min, Max, isMinClosed: isMinClosed, isMaxClosed: isMaxClosed))
					{
						Text = beforeText;
						SetSelection(start);
						return;
					}
				}
                else if (unit == PressureType.Millibar)
                {
                    if (string.IsNullOrWhiteSpace(Value))
                    {
                        if (context != null)
                        {
                            Value = UnitSymbol.millibarFormat;
                        }
                        else
                        {
                            return;
                        }
                    }


                    bool incompleteUnit = false;
                    // is format right
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.millibarFormat, Value, out incompleteUnit, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (incompleteUnit)
                    {
                        return;
                    }

                    // is current range right
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millibarFormat, Value), UnitMethods.PascalToMillibar(Min), UnitMethods.PascalToMillibar(Max), isMinClosed: isMinClosed, isMaxClosed: isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == PressureType.InchMercury)
                {
                    if (string.IsNullOrWhiteSpace(Value))
                    {
                        Value = UnitSymbol.inchMercuryFormat;
                    }


                    bool incompleteUnit = false;
                    // is format right
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.inchMercuryFormat, Value, out incompleteUnit, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (incompleteUnit)
                    {
                        return;
                    }

                    // is current range right
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.inchMercuryFormat, Value), UnitMethods.PascalToInchMercury(Min), UnitMethods.PascalToInchMercury(Max), isMinClosed: isMinClosed, isMaxClosed: isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }
                else if (unit == PressureType.MillimeterMercury)
                {
                    if (string.IsNullOrWhiteSpace(Value))
                    {
                        Value = UnitSymbol.millimeterMercuryFormat;
                    }


                    bool incompleteUnit = false;
                    // is format right
                    if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.millimeterMercuryFormat, Value, out incompleteUnit, false))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }

                    if (incompleteUnit)
                    {
                        return;
                    }

                    // is current range right
                    if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millimeterMercuryFormat, Value), UnitMethods.PascalToMillimeterMercury(Min), UnitMethods.PascalToMillimeterMercury(Max), isMinClosed: isMinClosed, isMaxClosed: isMaxClosed))
                    {
                        Text = beforeText;
                        SetSelection(start);
                        return;
                    }
                }

				// Only text that differs from the stored value is processed. When it matches,
				// nothing needs storing and a pending assignFromMem is cleared, as happens after
				// the setter writes only the unit text for an empty value.
				if (pressureText != Value)
				{
					DistanceInRangeHandler(Value);
				}
                else
                {
                    if (assignFromMem)
                    {
                        assignFromMem = false;
                    }
                }
			}
			catch (Exception e)
			{
				// Any failure during the checks is swallowed, and the text stays as the widget set
				// it.
				e.ToString();
			}
		}

		/// <summary>
		/// Keeps the selection end out of the trailing unit text; with a Text of 7 characters and a
		/// unitLength of 3, a tap at position 6 moves the cursor to 4. The method returns without
		/// calling the base handler for the out-of-range position.
		/// </summary>
		protected override void OnSelectionChanged(int selStart, int selEnd)
		{
			try
			{
				if (selEnd > (Text.Length - unitLength) && Text.Length > 0)
				{
                    SetSelection(Text.Length - unitLength);
					return;
				}

				base.OnSelectionChanged(selStart, selEnd);
			}
			catch (Exception e)
			{
				e.ToString();
			}
		}
        
		/// <summary>
		/// Exposes the value in Pascal as an invariant-culture number string. The getter parses
		/// pressureText in the display unit and converts it back to Pascal. The setter takes a
		/// Pascal string, and a null, blank or NaN one resets the field to just the unit text.
		/// </summary>
		public string PressureText
		{
			get
			{
				if (unit == PressureType.Pascal)
                    return BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.pascalFormat, pressureText).ToString(CultureInfo.InvariantCulture);
                else if (unit == PressureType.Millibar)
                    return UnitMethods.MillibarToPascal(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millibarFormat, pressureText)).ToString(CultureInfo.InvariantCulture);
                else if (unit == PressureType.InchMercury)
                    return UnitMethods.InchMercuryToPascal(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.inchMercuryFormat, pressureText)).ToString(CultureInfo.InvariantCulture);
                else if (unit == PressureType.MillimeterMercury)
                    return UnitMethods.MillimeterMercuryToPascal(BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millimeterMercuryFormat, pressureText)).ToString(CultureInfo.InvariantCulture);

				// Reached only when unit matches none of the four types; pressureText is then
				// returned unconverted.
				return pressureText;
			}
			set
			{
				try
				{
					// Raised before any Text assignment so the text change it causes is treated as
					// coming from code, including the empty-value path, whose unit-only text then
					// equals pressureText.
					assignFromMem = true;

					string text = string.Empty;
					if (unit == PressureType.Pascal)
					{
						if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
						{
							pressureText = UnitSymbol.pascalFormat;

							Text = pressureText;
							return;
						}

						// The display text is the value in the display unit formatted to
						// UnitDecimal.DecimalCount.Pressure decimals, with its unit text added.
						text = BaseUnitMethods.FormatString(value.DoubleParse(), UnitDecimal.DecimalCount.Pressure);

						text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.pascalFormat, text.DoubleParse());
					}
                    else if (unit == PressureType.Millibar)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            pressureText = UnitSymbol.millibarFormat;

                            Text = pressureText;
                            return;
                        }

                        text = BaseUnitMethods.FormatString(UnitMethods.PascalToMillibar(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure);

                        text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millibarFormat, text.DoubleParse());
                    }
                    else if (unit == PressureType.InchMercury)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            pressureText = UnitSymbol.inchMercuryFormat;

                            Text = pressureText;
                            return;
                        }

                        text = BaseUnitMethods.FormatString(UnitMethods.PascalToInchMercury(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure);

                        text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.inchMercuryFormat, text.DoubleParse());
                    }
                    else if (unit == PressureType.MillimeterMercury)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            pressureText = UnitSymbol.millimeterMercuryFormat;

                            Text = pressureText;
                            return;
                        }

                        text = BaseUnitMethods.FormatString(UnitMethods.PascalToMillimeterMercury(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure);

                        text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millimeterMercuryFormat, text.DoubleParse());
                    }
					else
					{
						text = value;
					}

					// pressureText is built from the converted value without FormatString, so it
					// keeps full precision. For example, if the converted value is 1.2345 and the
					// display shows 2 decimals, pressureText still holds 1.2345, and because
					// assignFromMem is set, the text change below does not overwrite it.
					if (unit == PressureType.Pascal)
						pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.pascalFormat, value.DoubleParse());
                    else if (unit == PressureType.Millibar)
                        pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millibarFormat, UnitMethods.PascalToMillibar(value.DoubleParse()));
                    else if (unit == PressureType.InchMercury)
                        pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.inchMercuryFormat, UnitMethods.PascalToInchMercury(value.DoubleParse()));
                    else if (unit == PressureType.MillimeterMercury)
                        pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millimeterMercuryFormat, UnitMethods.PascalToMillimeterMercury(value.DoubleParse()));
					else
						pressureText = value;

					// Assigning Text re-enters OnTextChanged, which checks the displayed value
					// and, for accepted text, clears assignFromMem.
					Text = text.Replace('.', decimalSeparator);
				}
				catch (Exception e)
				{
					// On any failure, such as an unparsable value, the field falls back to the
					// unit text alone; a failure of that assignment is swallowed too.
					if (unit == PressureType.Pascal)
						pressureText = UnitSymbol.pascalFormat;
                    else if (unit == PressureType.Millibar)
                        pressureText = UnitSymbol.millibarFormat;
                    else if (unit == PressureType.InchMercury)
                        pressureText = UnitSymbol.inchMercuryFormat;
                    else if (unit == PressureType.MillimeterMercury)
                        pressureText = UnitSymbol.millimeterMercuryFormat;
					else
						pressureText = value;

					try
					{
						Text = pressureText;
					}
					catch(Exception ex)
					{
						ex.ToString();
					}

					e.ToString();
				}
			}
		}

		/// <summary>
		/// Called from OnTextChanged for accepted text that differs from pressureText. It parses
		/// the number using the pressure decimal count, and an incomplete value restores beforeText
		/// with the cursor before the unit. If FormatStringCut to that count changes the number,
		/// the shortened text is written back, which re-enters OnTextChanged, and nothing is stored
		/// yet. Otherwise the value goes into pressureText, unless assignFromMem marks the change
		/// as coming from the setter, in which case only the flag is cleared.
		/// </summary>
		protected virtual void DistanceInRangeHandler(string text)
		{
			double unitValue = 0;
			bool isUnitValueIncomplete = false;

			if (unit == PressureType.Pascal)
				unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.pascalFormat, text, UnitDecimal.DecimalCount.Pressure, out isUnitValueIncomplete);
            else if (unit == PressureType.Millibar)
                unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millibarFormat, text, UnitDecimal.DecimalCount.Pressure, out isUnitValueIncomplete);
            else if (unit == PressureType.InchMercury)
                unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.inchMercuryFormat, text, UnitDecimal.DecimalCount.Pressure, out isUnitValueIncomplete);
            else if (unit == PressureType.MillimeterMercury)
                unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millimeterMercuryFormat, text, UnitDecimal.DecimalCount.Pressure, out isUnitValueIncomplete);

			if (isUnitValueIncomplete)
			{
				Text = beforeText;
                SetSelection(Text.Length - unitLength);
				return;
			}

			var reformatText = BaseUnitMethods.FormatStringCut(unitValue, UnitDecimal.DecimalCount.Pressure);
			

			// For example, with a decimal count of 2, typing 3.456 gives a cut text whose number
			// differs from 3.456, so the field is rewritten with the shorter value; 3.45 passes
			// unchanged.
			if (!reformatText.DoubleParse().Equals(unitValue))
			{
				if (unit == PressureType.Pascal)
					Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.pascalFormat, reformatText.Replace('.', decimalSeparator));
                else if (unit == PressureType.Millibar)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millibarFormat, reformatText.Replace('.', decimalSeparator));
                else if (unit == PressureType.InchMercury)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.inchMercuryFormat, reformatText.Replace('.', decimalSeparator));
                else if (unit == PressureType.MillimeterMercury)
                    Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millimeterMercuryFormat, reformatText.Replace('.', decimalSeparator));

                SetSelection(Text.Length - unitLength);
				return;
			}

            // A change made by the setter stops here, so pressureText keeps the setter's
            // full-precision value.
            if (assignFromMem)
			{
				assignFromMem = false;
				return;
			}

			if (unit == PressureType.Pascal)
				pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.pascalFormat, reformatText);
            else if (unit == PressureType.Millibar)
                pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millibarFormat, reformatText);
            else if (unit == PressureType.InchMercury)
                pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.inchMercuryFormat, reformatText);
            else if (unit == PressureType.MillimeterMercury)
                pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millimeterMercuryFormat, reformatText);
		}
	}
}
