using System;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;
using App.Services.Utils;

namespace App.Droid.Methods
{
    /// <summary>
    /// The extension forms (view.DisposeView(), this.AlertOK(...)) of helpers that some screens
    /// also call by their simple name through "using static"; that directive brings extension
    /// methods in only as extensions, so the plain methods stay in their classes and these
    /// forward to them.
    /// </summary>
    public static class BaseExtensionMethods
    {
        public static void DisposeView(this View view) => BaseDisposeMethods.DisposeView(view);

        public static bool IsTopActivity(this Activity activity, string className) => BaseMiscMethods.IsTopActivity(activity, className);

        public static void ToastShow(this Context context, int messageId, ToastLength length = ToastLength.Short) => BasePopupMethods.ToastShow(context, messageId, length);

        public static void ToastShow(this Context context, string message, ToastLength length = ToastLength.Short) => BasePopupMethods.ToastShow(context, message, length);

        public static void AlertOK(this Context context, string message, string title = "", Func<bool> callback = null) => BasePopupMethods.AlertOK(context, message, title, callback);

        public static void AlertOK(this Context context, int messageId) => BasePopupMethods.AlertOK(context, messageId);

        public static bool SetSpinnerSelection(this Spinner spinner, int pos) => BaseViewMethods.SetSpinnerSelection(spinner, pos);

        public static int IntParse(this string value) => ValueParseMethods.IntParse(value);

        // The forms called on the other argument: spinner.SetSpinner(context).
        public static void SetSpinner(this Spinner spinner, Context context) => BaseViewMethods.SetSpinner(context, spinner);

        public static void SetTableRow(this TableRow row, Context context) => BaseViewMethods.SetTableRow(context, row);

        public static void SetTextViewMarginLeft(this TextView textview, Context context) => BaseViewMethods.SetTextViewMarginLeft(context, textview);

        public static void SetRangeEditText(this RangeEditText rangeEditText, Activity activity, double min, double max) => BaseViewMethods.SetRangeEditText(activity, rangeEditText, min, max);

        public static void SetAngleEditText(this AngleEditText angleEditText, Activity activity, double min, double max) => BaseViewMethods.SetAngleEditText(activity, angleEditText, min, max);
    }
}
