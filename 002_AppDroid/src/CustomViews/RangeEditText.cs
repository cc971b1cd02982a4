using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Widget;
using App.Droid.Methods;
using App.Services;
using App.Services.Utils;
using System;
using Java.Lang;
using Java.Text;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// An EditText that rejects typed text which does not parse as a number within Min..Max,
    /// restoring the text from before the edit.
    /// </summary>
    public class RangeEditText : EditText
    {
        /// <summary>
        /// Record the text before user input.
        /// </summary>
        protected string beforeText;

        /// <summary>
        /// Android context.
        /// </summary>
        protected Context context;

        /// <summary>
        /// The min value which can be set by user.
        /// </summary>
        public double Min;

        /// <summary>
        /// The max value which can be set by user.
        /// </summary>
        public double Max;

        /// <summary>
        /// Get the decimal separator of the system.
        /// </summary>
        protected char decimalSeparator;

        /// <summary>
        /// Store the latest user input.
        /// </summary>
        private string rangeText;

        /// <summary>
        /// Indicate whether max value is closed or not.
        /// </summary>
        protected bool isMaxClosed = true;

        /// <summary>
        /// Indicate whether min value is closed or not.
        /// </summary>
        protected bool isMinClosed = true;

        /// <summary>
        /// The constructor.
        /// </summary>
        protected RangeEditText(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        public RangeEditText(Android.Content.Context context) : this(context, null)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        public RangeEditText(Android.Content.Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
        }

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="attrs">Android attribute set.</param>
        /// <param name="defStyle">Defined style.</param>
        public RangeEditText(Android.Content.Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;

            TypedArray typedArray = context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);
            // The separator comes from the device locale, so on a locale that uses a comma the
            // user types "1,5" and it is parsed as 1.5.
            decimalSeparator = ((DecimalFormat)NumberFormat.GetInstance(context.Resources.Configuration.Locale)).DecimalFormatSymbols.DecimalSeparator;

            Initialize(typedArray);
        }

        /// <summary>
        /// Method to destroy and release all variables.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (this != null)
            {
                // Unhooks the handler added in Initialize so the Java peer no longer calls back
                // into this object.
                base.BeforeTextChanged -= new EventHandler<Android.Text.TextChangedEventArgs>(RangeEditText_BeforeTextChanged);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Method to initialize.
        /// </summary>
        /// <param name="typedArray">Android attribute set.</param>
        private void Initialize(TypedArray typedArray)
        {
            // Any failure here is swallowed, which leaves the key listener, limits or handler
            // unset with no error shown.
            try
            {
                // Restricts typing to digits, the minus sign and the locale separator; letters
                // never reach OnTextChanged from the keyboard.
                base.KeyListener = DigitsKeyListener.GetInstance("0123456789-" + decimalSeparator.ToString());
                // Min, Max and whether each bound is inclusive come from the Range styleable
                // attributes declared in the layout.
                BaseViewMethods.GetMinMaxAndClosed(typedArray, out Min, out Max, out isMinClosed, out isMaxClosed);

                base.BeforeTextChanged += new EventHandler<Android.Text.TextChangedEventArgs>(RangeEditText_BeforeTextChanged);
            }
            catch (System.Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Event handler before text changed.
        /// </summary>
        private void RangeEditText_BeforeTextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            // Captures the text before each edit so that OnTextChanged can roll a rejected change
            // back to it.
            beforeText = e.Text.ToString();
        }

        /// <summary>
        /// Event handler text changed.
        /// </summary>
        protected override void OnTextChanged(ICharSequence text, int start, int lengthBefore, int lengthAfter)
        {
            try
            {
                base.OnTextChanged(text, start, lengthBefore, lengthAfter);
                // Input is normalised to a '.' separator before parsing, and RangeText stores it
                // in this form.
                string input = text.ToString().Replace(decimalSeparator, '.');

                // The unit-format check runs only for this exact class; subclasses skip it and go
                // straight to the range check.
                if (GetType() == typeof(RangeEditText))
                {
                    bool unitCode;
                    if (!BaseUnitMethods.IsUnitFormat(string.Empty, input, out unitCode, false))
                    {
                        // Setting Text here raises OnTextChanged again with the earlier text,
                        // which then passes the checks.
                        Text = beforeText;
                        this.SetSelection(start);

                        return;
                    }
                    else
                    {
                        if (unitCode)
                        {
                            // Input flagged as a unit code returns early, leaving rangeText and
                            // the handlers untouched.
                            return;
                        }
                    }
                }

                // rangeText is updated before the range check, so it also holds text that the
                // range check then rejects.
                this.rangeText = input;

                // Empty or whitespace input is allowed, so the user can clear the field before
                // typing a new value.
                if (string.IsNullOrWhiteSpace(input))
                {
                    EmptyHandler();
                }
                else
                {
                    double inputValue = 0;
                    // Text that does not parse, such as a lone "-", is kept as typed so the user
                    // can finish entering a negative number.
                    if (ValueParseMethods.DoubleTryParse(input, out inputValue))
                    {
                        if (!BaseValidateMethods.IsInRange(context, inputValue, Min, Max, "", isMinClosed, isMaxClosed))
                        {
                            Text = beforeText;
                            // The cursor goes back to where the rejected edit started.
                            this.SetSelection(start);
                        }
                        else
                        {
                            InRangeHandler(inputValue, input);
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ex.ToString();
            }
        }

        /// <summary>
        /// Event handler for (Text == "")
        /// </summary>
        protected virtual void EmptyHandler() { }

        /// <summary>
        /// Event handler for number between Min and Max.
        /// </summary>
        protected virtual void InRangeHandler(double inputValue, string text) { }

        /// <summary>
        /// Get or set the input range text. 
        /// </summary>
        public string RangeText
        {
            get
            {
                return rangeText;
            }
            // Setting RangeText expects '.' as the separator and shows it using the locale
            // separator; a null value throws.
            set
            {
                rangeText = value;
                this.Text = rangeText.Replace('.', decimalSeparator);
            }
        }

        /// <summary>
        /// Get or set whether isMaxClosed.
        /// </summary>
        public bool IsMaxClosed
        {
            get
            {
                return isMaxClosed;
            }
            set
            {
                isMaxClosed = value;
            }
        }

        /// <summary>
        /// Get or set whether isMinClosed.
        /// </summary>
        public bool IsMinClosed
        {
            get
            {
                return isMinClosed;
            }
            set
            {
                isMinClosed = value;
            }
        }
    }
}
