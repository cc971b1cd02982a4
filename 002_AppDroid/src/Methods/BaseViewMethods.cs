/*
 * Static helpers that set up Android views for table-based input forms. They enable or disable
 * views, walking nested groups recursively, and apply TableRow layout parameters to labels,
 * spinners, rows and check boxes. They also style the range and angle edit texts, turn bound text
 * from a TypedArray into min/max values with open or closed flags, and record found views in a
 * caller's list. SetTextViewTextAppearance is shared by the styling helpers to pick the overload
 * for the running API level. No state is kept between calls; each helper acts only on the views
 * passed in.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using App.Droid.CustomViews;
using App.Services.Utils;

namespace App.Droid.Methods
{
    /// <summary>
    /// generate view method
    /// </summary>
    public static class BaseViewMethods
    {
        /// <summary>
        /// Set the editable to false
        /// </summary>
        /// <param name="view">view</param>
        /// <param name="enable">false is to disable</param>
        public static void SetViewEditable(this View view, bool enable)
        {
            // Enabled only affects this view, not its children; SetViewGroupEditable does the walk
            // through a hierarchy.
            view.Enabled = enable;
        }

        /// <summary>
        /// Set all the related view editable to false from parent ViewGroup
        /// </summary>
        /// <param name="vg">viewgroup</param>
        /// <param name="editable">editable</param>
        public static void SetViewGroupEditable(this ViewGroup vg, bool editable)
        {
            // A null group is skipped rather than throwing, so callers can pass an optional
            // container.
            if (vg != null)
            {
                for (int i = 0; i < vg.ChildCount; ++i)
                {
                    View v = vg.GetChildAt(i);
                    // Nested groups are walked depth-first before the child itself is set, so
                    // every level of the tree, groups and leaves alike, ends up with the same
                    // Enabled value.
                    if (v is ViewGroup)
                    {
                        SetViewGroupEditable((ViewGroup)v, editable);
                    }
                    SetViewEditable(v, editable);
                }
            }
        }

        /// <summary>
        /// int.MaxValue marks a spinner with no chosen value; in that case nothing changes and
        /// false is returned. Otherwise the position is both selected and stored in Tag, so later
        /// code can read back the last position set here.
        /// </summary>
        public static bool SetSpinnerSelection(Spinner spinner, int pos)
        {
            //Spinner default value is int.MaxValue, need to judge int.MaxValue
            if (pos != int.MaxValue)
            {
                spinner.SetSelection(pos);
                spinner.Tag = pos;
                return true;
            }
            return false;
        }

        /// <summary>
        /// GetVisblility
        /// </summary>
        /// <param name="visible">visible</param>
        /// <returns></returns>
        public static ViewStates GetVisblility(this bool visible)
        {
            // false maps to Gone, which also removes the view from layout, not Invisible, which
            // would keep its space.
            if (!visible)
            {
                return ViewStates.Gone;
            }
            return ViewStates.Visible;
        }

        /// <summary>
        /// Set Standard TextView Style
        /// </summary>
        public static void SetTextViewMarginLeft(Context context, TextView textview)
        {
            SetTextViewTextAppearance(textview, Resource.Style.StandardTextView, context);
            // Wrap-content cell, vertically centred in the row; LeftMargin is in pixels, so the 10
            // is not scaled by screen density.
            TableRow.LayoutParams param = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            param.Gravity = GravityFlags.CenterVertical;
            param.LeftMargin = 10;
            textview.LayoutParameters = param;
        }

        public static void SetSpinner(Context context, Spinner spinner)
        {
            // MatchParent width lets the spinner take the row's remaining width instead of
            // wrapping its current item.
            TableRow.LayoutParams param = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            param.Gravity = GravityFlags.CenterVertical;
            spinner.LayoutParameters = param;
        }

        /// <summary>
        /// SetTableRow
        /// </summary>
        /// <param name="context">context</param>
        /// <param name="row">row</param>
        public static void SetTableRow(Context context, TableRow row)
        {
            TableRow.LayoutParams layoutParams = new TableRow.LayoutParams(
                ViewGroup.LayoutParams.MatchParent,
                ViewGroup.LayoutParams.WrapContent);
            // A one-pixel bottom margin leaves a thin gap below each row when rows are stacked in
            // a table.
            layoutParams.SetMargins(0, 0, 0, 1);
            row.LayoutParameters = layoutParams;

        }

        /// <summary>
        /// SetCheckBox
        /// </summary>
        /// <param name="checkBox">checkBox</param>
        public static void SetCheckBox(this CheckBox checkBox)
        {
            // The default check box drawable is replaced. Right gravity is set twice: on the
            // layout params, placing the box in its cell, and on the view, placing its content.
            checkBox.SetButtonDrawable(Resource.Drawable.check_box);
            TableRow.LayoutParams param = new TableRow.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            param.Gravity = GravityFlags.Right;
            checkBox.LayoutParameters = param;
            checkBox.Gravity = GravityFlags.Right;
        }

        #region edittext

        /// <summary>
        /// Min and Max are stored on the view itself so it can check its own input. The rest sets
        /// look, single-line entry, a length cap, a hint and a handler that opens the keyboard when
        /// focused.
        /// </summary>
        public static void SetRangeEditText(Activity activity, RangeEditText rangeEditText, double min, double max)
        {
            rangeEditText.SetBackgroundResource(Resource.Drawable.cell_rect_input);
            rangeEditText.Min = min;
            rangeEditText.Max = max;
            SetTextViewTextAppearance(rangeEditText, Resource.Style.StandardEditText, activity);
            TableRow.LayoutParams param = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            param.Gravity = GravityFlags.CenterVertical;
            rangeEditText.LayoutParameters = param;
            rangeEditText.Gravity = GravityFlags.Right;
            rangeEditText.SetSingleLine(true);
            // SetFilters replaces any filters already on the view with this one length filter,
            // whose limit comes from an integer resource.
            rangeEditText.SetFilters(new IInputFilter[]{ new InputFilterLengthFilter(activity.Resources.GetInteger(Resource.Integer.stationNameMaxLength)) });
            rangeEditText.SetHint(Resource.String.tvValue);
            rangeEditText.SetTextIsSelectable(true);
            // Each call attaches another handler, so calling this twice on the same view runs the
            // keyboard request twice per focus.
            rangeEditText.FocusChange += delegate (object sender, View.FocusChangeEventArgs e)
            {
                if (e.HasFocus)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    // Forced asks the input method to open as if the user opened it, so it is not
                    // closed automatically when focus moves.
                    inputMethodManager.ShowSoftInput(rangeEditText, ShowFlags.Forced);

                }
            };
        }

        /// <summary>
        /// Same setup as SetRangeEditText but without a length filter, and the view asks for focus
        /// at once.
        /// </summary>
        public static void SetAngleEditText(Activity activity, AngleEditText angleEditText, double min, double max)
        {
            angleEditText.SetBackgroundResource(Resource.Drawable.cell_rect_input);
            angleEditText.Min = min;
            angleEditText.Max = max;
            SetTextViewTextAppearance(angleEditText, Resource.Style.StandardEditText, activity);
            TableRow.LayoutParams param = new TableRow.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            param.Gravity = GravityFlags.CenterVertical;
            angleEditText.LayoutParameters = param;
            angleEditText.Gravity = GravityFlags.Right;
            angleEditText.SetSingleLine(true);
            angleEditText.SetHint(Resource.String.tvValue);
            angleEditText.SetTextIsSelectable(true);
            // Focus is requested before the FocusChange handler below is attached, so gaining
            // focus here does not trigger that handler's keyboard request.
            angleEditText.RequestFocus();
            angleEditText.FocusChange += delegate (object sender, View.FocusChangeEventArgs e)
            {
                if (e.HasFocus)
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
                    inputMethodManager.ShowSoftInput(angleEditText, ShowFlags.Forced);
                }
            };
        }

        #endregion

        /// <summary>
        /// SetTextViewTextAppearance
        /// </summary>
        /// <param name="view"></param>
        /// <param name="resId"></param>
        /// <param name="context"></param>
        public static void SetTextViewTextAppearance(TextView view, int resId, Context context)
        {
            // API 23 (M) added the single-argument SetTextAppearance; older devices need the
            // Context overload.
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.M)
            {
                view.SetTextAppearance(resId);
            }
            else
            {
                view.SetTextAppearance(context, resId);
            }
        }

        /// <summary>
        /// Gets the minimum max and closed.
        /// </summary>
        /// <param name="typedArray">Typed array.</param>
        /// <param name="min">Minimum.</param>
        /// <param name="max">Max.</param>
        /// <param name="isMinClosed">If set to <c>true</c> is minimum closed.</param>
        /// <param name="isMaxClosed">If set to <c>true</c> is max closed.</param>
        public static void GetMinMaxAndClosed(TypedArray typedArray, out double min, out double max, out bool isMinClosed, out bool isMaxClosed)
        {
            // Defaults for an unbounded range; they stay in place for any bound that is missing or
            // fails to parse.
            min = double.MinValue;
            max = double.MaxValue;

            double parsedMin;
            double parsedMax;

            // Index 0 of the typed array holds the min text and index 1 the max text.
            string minText = typedArray.GetString(0);
            string maxText = typedArray.GetString(1);

            // With neither bound given, both ends are open and the range is double.MinValue to
            // double.MaxValue.
            if (minText == null && maxText == null)
            {
                isMinClosed = false;
                isMaxClosed = false;
                return;
            }

            if (minText != null)
            {
                // A leading "(" marks an open lower bound, e.g. "(0" gives min 0 and isMinClosed
                // false, while "5" gives min 5, closed. If parsing fails the flag is still set but
                // min stays double.MinValue.
                if (minText.StartsWith("("))
                {
                    if (ValueParseMethods.DoubleTryParse(minText.Substring(minText.IndexOf("(") + 1), out parsedMin))
                    {
                        min = parsedMin;
                    }
                    isMinClosed = false;
                }
                else
                {
                    if (ValueParseMethods.DoubleTryParse(minText, out parsedMin))
                    {
                        min = parsedMin;
                    }
                    isMinClosed = true;
                }
            }
            else
            {
                isMinClosed = false;
            }

            if (maxText != null)
            {
                // A trailing ")" marks an open upper bound: "90)" is cut before the first ")" to
                // "90", giving max 90 and isMaxClosed false; "90" alone gives max 90, closed.
                if (maxText.EndsWith(")"))
                {
                    if (ValueParseMethods.DoubleTryParse(maxText.Substring(0, maxText.IndexOf(")")), out parsedMax))
                    {
                        max = parsedMax;
                    }
                    isMaxClosed = false;
                }
                else
                {
                    if (ValueParseMethods.DoubleTryParse(maxText, out parsedMax))
                    {
                        max = parsedMax;
                    }
                    isMaxClosed = true;
                }
            }
            else
            {
                // A missing max text leaves the upper end open at double.MaxValue.
                isMaxClosed = false;
            }
        }

        /// <summary>
        /// FindViewById of activity and add it to the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">list</param>
        /// <param name="activity">activity</param>
        /// <param name="id">id</param>
        /// <returns></returns>
        public static T FindViewById<T>(this List<View> list, Activity activity, int id) where T : View
        {
            // The lookup result goes into the list as returned, with no null check.
            T t = activity.FindViewById<T>(id);
            // A null list is allowed: the view is still looked up and returned, just not recorded.
            if (list != null)
            {
                list.Add(t);
            }
            return t;
        }

        /// <summary>
        /// FindViewById of view and add it to the list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list">list</param>
        /// <param name="view">view</param>
        /// <param name="id">id</param>
        /// <returns></returns>
        public static T FindViewById<T>(this List<View> list, View view, int id) where T : View
        {
            T t = view.FindViewById<T>(id);
            if (list != null)
            {
                list.Add(t);
            }
            return t;
        }

        /// <summary>
        /// SetEditTextCursor
        /// </summary>
        /// <param name="editText">editText</param>
        /// <param name="index">index</param>
        public static void SetEditTextCursor(EditText editText, int index)
        {
            // A null edit text is ignored. Index must lie within the text length, since Android's
            // SetSelection throws for positions outside the text.
            if (editText != null)
            {
                editText.SetSelection(index);
            }
        }

        /// <summary>
        /// SetEditTextCursorEnd
        /// </summary>
        /// <param name="editText">editText</param>
        public static void SetEditTextCursorEnd(this EditText editText)
        {
            // Text.Length places the cursor after the last character. editText is read here before
            // SetEditTextCursor's null check, so a null argument throws in this method.
            SetEditTextCursor(editText, editText.Text.Length);
        }

        /// <summary>
        /// SetEditTextCursorStart
        /// </summary>
        /// <param name="editText">editText</param>
        public static void SetEditTextCursorStart(EditText editText)
        {
            SetEditTextCursor(editText, 0);
        }

        /// <summary>
        /// The parent of a view as a view (its layout), to show or hide it with the view.
        /// </summary>
        public static View AsView(this IViewParent parent)
        {
            // Returns null when the parent is not itself a View.
            return parent as View;
        }

        public static void SetVisibility(this IViewParent parent, ViewStates visibility)
        {
            // Because AsView can return null, calling this on a parent that is not a View throws a
            // NullReferenceException.
            parent.AsView().Visibility = visibility;
        }
    }
}
