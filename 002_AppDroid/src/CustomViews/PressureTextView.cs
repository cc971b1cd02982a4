/*
 * Shows a pressure as read-only text made of a number followed by the unit's format text, in a
 * unit chosen per view from a styled attribute or the app default. Callers set and read the value
 * in Pascal through PressureText. The setter converts the value to the display unit, limits its
 * decimals and stores it in pressureText. OnTextChanged rewrites any text whose number has more
 * decimals than UnitDecimal.DecimalCount.Pressure allows.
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
using App.Services.Utils;
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ems.Units;
using System.Globalization;


namespace App.Droid.CustomViews
{
	//TextView that adds a independent formatting to a pressure field
	public class PressureTextView : DecimalTextView
	{


		/// <summary>
		/// Display unit; replaced in the constructor by the styled attribute or by the app-wide
		/// pressure unit.
		/// </summary>
		PressureType unit = PressureType.Pascal;

		/// <summary>
		/// Value in the display unit with its unit text, with its decimals already limited by the
		/// setter; PressureText converts it back to Pascal.
		/// </summary>
		string pressureText;

		protected PressureTextView(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
		{
		}

		public PressureTextView(Context context) : this(context, null)
		{
		}

		public PressureTextView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
		{
		}

		public PressureTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
		{
			// Matches the XML attribute case-insensitively against PressureType and falls back to
			// the app-wide pressure unit when it is missing or unknown.
			if (!Enum.TryParse(context.ObtainStyledAttributes(attrs, Resource.Styleable.Unit).GetString(Resource.Styleable.Unit_unit_pressure), true, out unit))
			{
				unit = UnitDecimal.Unit.Pressure;
			}

			// Shows only the unit text until a value is set.
			if (unit == PressureType.Pascal)
			{
				Text = UnitSymbol.pascalFormat;
			}
			else if (unit == PressureType.Millibar)
			{
				Text = UnitSymbol.millibarFormat;
			}
            else if (unit == PressureType.InchMercury)
            {
                Text = UnitSymbol.inchMercuryFormat;
            }
            else if (unit == PressureType.MillimeterMercury)
            {
                Text = UnitSymbol.millimeterMercuryFormat;
            }
		}

		/// <summary>
		/// Normalizes any text that is assigned. Empty text is left alone; otherwise the number is
		/// parsed in the display unit, and if FormatString to the pressure decimal count gives a
		/// different number, Text is rewritten with the formatted value. That assignment re-enters
		/// this method, and once the number has no extra decimals the check passes and no further
		/// rewrite happens.
		/// </summary>
		protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
		{
			try
			{
				base.OnTextChanged(text, start, lengthBefore, lengthAfter);

				if (string.IsNullOrWhiteSpace(text.ToString()))
				{
					return;
				}

				double unitValue = 0;

				if (unit == PressureType.Pascal)
					unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.pascalFormat, text.ToString());
				else if (unit == PressureType.Millibar)
					unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millibarFormat, text.ToString());
                else if (unit == PressureType.InchMercury)
                    unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.inchMercuryFormat, text.ToString());
                else if (unit == PressureType.MillimeterMercury)
                    unitValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.millimeterMercuryFormat, text.ToString());

				// For example, with 2 decimals, a parsed 2.3456 formats to a different number and
				// causes a rewrite, while 2.34 is left as it is.
				var reformatText = BaseUnitMethods.FormatString(unitValue, UnitDecimal.DecimalCount.Pressure);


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
				}
			}
			catch (Exception e)
			{
				// Errors while reformatting are swallowed, and the text stays as assigned.
				e.ToString();
			}
		}

		/// <summary>
		/// Takes and returns Pascal as invariant-culture strings; a null, blank or NaN value resets
		/// the view to the unit text alone.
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

				// Reached only when unit is none of the four types; pressureText is returned as
				// stored.
				return pressureText;
			}
			set
			{
				try
				{
					if (unit == PressureType.Pascal)
					{
						if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
						{
							pressureText = UnitSymbol.pascalFormat;

							Text = pressureText;
							return;
						}

						// The stored text is the converted value limited to
						// UnitDecimal.DecimalCount.Pressure decimals by FormatString, so the
						// getter returns that limited value converted back to Pascal, which can
						// differ from the input.
						pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.pascalFormat, BaseUnitMethods.FormatString(value.DoubleParse(), UnitDecimal.DecimalCount.Pressure));
					}
					else if (unit == PressureType.Millibar)
					{
						if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
						{
							pressureText = UnitSymbol.millibarFormat;

							Text = pressureText;
							return;
						}

						pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millibarFormat, BaseUnitMethods.FormatString(UnitMethods.PascalToMillibar(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure));
					}
                    else if (unit == PressureType.InchMercury)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            pressureText = UnitSymbol.inchMercuryFormat;

                            Text = pressureText;
                            return;
                        }

                        pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.inchMercuryFormat, BaseUnitMethods.FormatString(UnitMethods.PascalToInchMercury(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure));
                    }
                    else if (unit == PressureType.MillimeterMercury)
                    {
                        if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                        {
                            pressureText = UnitSymbol.millimeterMercuryFormat;

                            Text = pressureText;
                            return;
                        }

                        pressureText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.millimeterMercuryFormat, BaseUnitMethods.FormatString(UnitMethods.PascalToMillimeterMercury(value.DoubleParse()), UnitDecimal.DecimalCount.Pressure));
                    }
					else
					{
						pressureText = value;
					}

					// Only the shown text gets the culture's decimal separator; pressureText keeps
					// its form for the getter to parse.
					Text = pressureText.Replace('.', decimalSeparator);
				}
				catch (Exception e)
				{
					// On failure, such as an unparsable value, the view falls back to the unit
					// text alone, and a failure of that assignment is swallowed as well.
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
