/*
 * Keeps an edit field showing a percentage followed by the percent unit text, rejecting edits that
 * break the format or leave the allowed range. BeforeTextChanged caches the prior text,
 * OnTextChanged restores it when new text fails BaseUnitMethods.IsUnitFormat or the Min–Max check,
 * and OnSelectionChanged keeps the cursor out of the trailing unit part. Valid new values pass
 * through InRangeHandler, which cuts them to four decimals and caches them in percentText.
 * PercentText converts between an invariant numeric string and that display, with assignFromMem
 * marking text set from code so the following change event leaves the cached value alone.
 */
using System;
using System.Globalization;
using Android.Content;
using Android.Util;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Utils;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// Percent edit text.
    /// </summary>
    public class PercentEditText : DecimalEditText
    {
        // Assigned from memory.
        bool assignFromMem;
        // Unit symbol length.
        int unitLength;
        // Decimal count.
        int decimalCount = 4;
        /// <summary>
        /// Java ref.
        /// </summary>
        /// <param name="javaRef">Java ref.</param>
        /// <param name="transfer">Transfer.</param>
        protected PercentEditText(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer)
            : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        public PercentEditText(Context context) : this(context, null)
        {
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributess.</param>
        public PercentEditText(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributess.</param>
        /// <param name="defStyle">Definition style.</param>
        public PercentEditText(Context context, IAttributeSet attrs, int defStyle)
            : base(context, attrs, defStyle)
        {            
            // context is stored here; while it is still null, OnTextChanged ignores empty text
            // instead of validating it.
            this.context = context;
            context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);

            // The field starts with the bare unit format, and unitLength records that format's
            // length, which OnSelectionChanged and InRangeHandler use as the width of the trailing
            // part the cursor may not enter.
            Text = UnitSymbol.percentFormat;
            unitLength = UnitSymbol.percentFormat.Length;
            
            // Caching the text before each change lets OnTextChanged and InRangeHandler revert a
            // rejected edit.
            this.BeforeTextChanged += PercentEditText_BeforeTextChanged;            
        }        
        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected override void Dispose(bool disposing)
        {
            if (this != null)
            {
                // The handler is detached before base disposal.
                this.BeforeTextChanged -= PercentEditText_BeforeTextChanged;                
            }
            
            base.Dispose(disposing);
        }

        void PercentEditText_BeforeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            beforeText = e.Text.ToString();
        }
        /// <param name="text">Text.</param>
        /// <param name="start">Start.</param>
        /// <param name="lengthBefore">Length before.</param>
        /// <param name="lengthAfter">Length after.</param>
        protected override void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);
                // The locale decimal separator is swapped for '.' so parsing and the comparison
                // with percentText use one form.
                var cacheText = text.ToString().Replace(decimalSeparator, '.');
                // An emptied field is validated as the bare unit format instead of being rejected.
                if (string.IsNullOrWhiteSpace(cacheText))
                {
                    if (context != null)
                    {
                        cacheText = UnitSymbol.percentFormat;                        
                    }
                    else
                    {
                        return;
                    }
                }

                bool unitFormat;
                // Text that fails the format test is replaced by the text from before the edit,
                // and the cursor returns to where the edit started.
                if (!BaseUnitMethods.IsUnitFormat(UnitSymbol.percentFormat, cacheText, out unitFormat))
                {
                    Text = beforeText;
                    SetSelection(start);
                    return;
                }

                // When the out flag is set, the text is accepted without a range check or caching.
                if (unitFormat)
                {
                    return;
                }
                
                // The parsed value times 100 is compared with Min and Max, so the bounds use that
                // scale: a parsed 0.25 is checked as 25.
                if (!BaseValidateMethods.IsInRange(context, BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.percentFormat, cacheText) * 100, Min, Max))
                {
                    Text = beforeText;
                    SetSelection(start);
                    return;
                }
                
                // Only text that differs from the cached percentText is normalised and cached.
                if (percentText != cacheText)
                {
                    InRangeHandler(cacheText);                          
                }
                else
                {
                    //Do not call InRangeHandler(cacheText); becouse will SetSelection to IndexOf decimal separator and left is no permit delete decimal separator.
                    if (assignFromMem)
                    {
                        // Clears the flag set by the PercentText setter once its own text change
                        // arrives matching the cache.
                        assignFromMem = false;
                    }
                }                
            }
            catch (Exception ex)
            {
                // Exceptions are swallowed so a failing edit does not escape the text change
                // callback.
                ex.ToString();                
            }
        }
        /// <summary>
        /// Selection cursor changed.
        /// </summary>
        /// <param name="selStart">Start.</param>
        /// <param name="selEnd">End.</param>
        protected override void OnSelectionChanged(int selStart, int selEnd)
        {
            try
            {
                // With a text length of 7 and unitLength 2, any selection ending past 5 is pulled
                // back to 5, just before the unit part.
                if (selEnd > Text.Length - unitLength && Text.Length > 0)
                {
                    SetSelection(Text.Length - unitLength);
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
        /// In range handler.
        /// </summary>
        /// <param name="text">Text.</param>
        protected void InRangeHandler(string text)
        {            
            double percentValue = 0;
            bool greatherThenMax;
            // Parsing uses decimalCount - 2 = 2 as its precision argument; when the out flag
            // reports a value above the maximum, the edit is undone and the cursor placed before
            // the unit.
            percentValue = BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.percentFormat, text, decimalCount - 2, out greatherThenMax);
            if (greatherThenMax)
            {
                Text = beforeText;
                SetSelection(Text.Length - unitLength);
                return;
            }

            // The value is cut to decimalCount (4) places; when the cut string differs from the
            // value's invariant string, the field is rewritten with the cut value in the local
            // separator, and that assignment raises OnTextChanged again.
            var cutText = BaseUnitMethods.FormatStringCut(percentValue, decimalCount);
            if (cutText != percentValue.ToString(CultureInfo.InvariantCulture))
            {
                Text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.percentFormat, cutText).Replace('.', decimalSeparator);
                SetSelection(Text.Length - unitLength);
            }
            else
            {
                // For text set through PercentText, the flag is cleared and percentText keeps the
                // value the setter stored.
                if (assignFromMem)
                {
                    assignFromMem = false;
                    return;
                }

                // Otherwise the cut value with its unit becomes the cached percentText.
                percentText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.percentFormat, cutText);
            }
        }        
        /// <summary>
        /// Percent text.
        /// </summary>
        string percentText;
        /// <summary>
        /// Gets or sets the text of the percent.
        /// </summary>
        /// <value>The text of the percent.</value>
        public string PercentText
        {
            get
            {                
                // Returns the cached value without its unit as an invariant string, independent of
                // the separator shown in the field.
                return BaseUnitMethods.UnitValueWithUnitToUnitValue(UnitSymbol.percentFormat, percentText).ToString(CultureInfo.InvariantCulture);
            }
            set
            {
                try
                {
                    // The flag tells OnTextChanged and InRangeHandler that the coming text change
                    // was made from code.
                    assignFromMem = true;

                    string text = string.Empty;
                    // Null, blank or NaN input resets both the cache and the field to the bare
                    // unit format.
                    if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(value))
                    {
                        percentText = UnitSymbol.percentFormat;
                        Text = percentText;
                        return;
                    }                    
                    // The display text is formatted to four decimals, while percentText is built
                    // from the unformatted value, so the cache can hold more precision than the
                    // field shows.
                    text = BaseUnitMethods.FormatString(value, decimalCount);                          
                    text = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.percentFormat, ValueParseMethods.DoubleParse(text));
                    percentText = BaseUnitMethods.UnitValueToUnitValueWithUnit(UnitSymbol.percentFormat, ValueParseMethods.DoubleParse(value));
                    // Only the displayed text gets the local decimal separator.
                    Text = text.Replace('.', decimalSeparator);
                }
                catch (Exception e)
                {
                    // On any failure the cache and field fall back to the bare format; the inner
                    // try keeps a failing Text assignment from escaping.
                    percentText = UnitSymbol.percentFormat;
                    try
                    {
                        Text = percentText;
                    }
                    catch(Exception ex)
                    {
                        ex.ToString();
                    }
                    e.ToString();
                }
            }
        }        
    }
}
