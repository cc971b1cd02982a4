/*
 * Extends RangeEditText with decimal rounding and keeps the last accepted value in DecimalText.
 * Each in-range value is rounded to the range decimal count. When rounding changes the value, the
 * text is rewritten and the caret is kept within bounds. The assignFromMem flag marks a value
 * assigned through DecimalText, so the following in-range call keeps that stored value instead of
 * replacing it.
 */
using System;
using Android.Content;
using Android.Util;
using Brimeto.Ems.Cross;
using App.Droid.Utils;
using App.Services.Utils;
using App.Droid.Methods;

namespace App.Droid.CustomViews
{
    public class DecimalEditText : RangeEditText
    {
        /// <summary>
        /// Set by the DecimalText setter and cleared by the next empty or in-range call.
        /// </summary>
        bool assignFromMem = false;
        int start;
        string decimalText;

        protected DecimalEditText(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public DecimalEditText(Context context) : this(context, attrs: null) { }
        public DecimalEditText(Context context, IAttributeSet attrs) : this(context, attrs, defStyle: 0) { }
        public DecimalEditText(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle) { }

        /// <summary>
        /// Clearing the field also clears the stored value and the pending flag.
        /// </summary>
        protected override void EmptyHandler()
        {
            decimalText = string.Empty;

            if (assignFromMem)
                assignFromMem = false;
        }
        protected override void InRangeHandler(double inputValue, string text)
        {
            // Parsing the formatted string back shows whether the input had more decimals than
            // allowed.
            var formatText = BaseUnitMethods.FormatString(inputValue, UnitDecimal.DecimalCount.Range);
            if (!ValueParseMethods.DoubleParse(formatText).Equals(inputValue))
            {
                // Keeps the caret within the shorter text; for example, a caret at 7 with the text
                // "1.23" goes to 4.
                start = Math.Min(SelectionStart, formatText.Length);
                Text = formatText;
                SetSelection(start);
                return;
            }

            // After a DecimalText assignment, the stored value is kept as assigned, with its '.'
            // separator, and the flag is reset.
            if (assignFromMem)
            {
                assignFromMem = false;
                return;
            }

            // Stores the rounded value typed by the user.
            decimalText = formatText;
        }
        #region 公用屬性

        /// <summary> 十進位文字 </summary>
        public string DecimalText
        {
            get
            {
                return decimalText;
            }
            set
            {
                try
                {
                    // Set before Text changes, so the callbacks that assignment triggers can see
                    // it.
                    assignFromMem = true;

                    decimalText = value;
                    Text = decimalText.Replace('.', decimalSeparator);
                }
                catch (Exception e)
                {
                    e.ToString();
                }
            }
        }
        #endregion
    }
}
