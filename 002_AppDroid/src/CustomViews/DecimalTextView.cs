/*
 * A TextView that looks up the locale's decimal separator once at construction. It shows a
 * '.'-based number string with that separator, while DecimalText keeps the original. The context
 * and separator are shared with subclasses such as AreaTextView.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Cross;

namespace App.Droid.CustomViews
{
    public class DecimalTextView : TextView
    {
        protected bool changed;
        protected Context context;
        /// <summary>
        /// Read from the device locale's number format; subclasses use it to localize '.' in their
        /// display text.
        /// </summary>
        protected char decimalSeparator;
        string decimalText;

        protected DecimalTextView(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer) : base(javaRef, transfer) { }

        public DecimalTextView(Context context) : this(context, attrs: null) { }
        public DecimalTextView(Context context, IAttributeSet attrs) : this(context, attrs, defStyle: 0) { }
        public DecimalTextView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;
            context.ObtainStyledAttributes(attrs, Resource.Styleable.Range);

            // Taken from the Java number format for the configuration locale, for example ',' in
            // locales that write "3,14".
            decimalSeparator = (Java.Text.NumberFormat.GetInstance(context.Resources.Configuration.Locale) as Java.Text.DecimalFormat).DecimalFormatSymbols.DecimalSeparator;
        }
        #region 公用屬性

        /// <summary> 十進位文字 </summary>
        public string DecimalText
        {
            get
            {
                return decimalText;
            }
            // Stores the value as given and shows it localized; for example, "3.14" shows as
            // "3,14" under a comma locale. Any exception, such as one from a null value, is
            // discarded.
            set
            {
                try
                {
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
