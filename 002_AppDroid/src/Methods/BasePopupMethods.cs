/*
 * Shows the app's toasts, dialogs and an anchored popup, built from a few inflated layouts: select
 * lists, a one-button information panel, confirm boxes with up to three buttons, and a frame that
 * hosts a caller's view. Each method that builds an AlertDialog inflates its layout, fills in or
 * hides the title and its divider line, creates and shows the dialog, and wires the button or list
 * clicks. Exceptions raised in those bodies are written to the context's logger and are not passed
 * to the caller. A Func<bool> button callback decides whether its dialog closes, and false keeps
 * it open. The static dialog field is used only by AlertOK, so a new information panel replaces
 * the previous one.
 */
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Text;
using Brimeto.Ems.Cross;

namespace App.Droid.Methods
{
    public static class BasePopupMethods
    {
        /// <summary>
        /// Holds the last dialog shown by the main AlertOK overload. The next AlertOK call
        /// dismisses it if it is still showing, so a new panel replaces the old one instead of
        /// stacking on top of it. The other methods declare a local named dialog that hides this
        /// field and leave the field unchanged.
        /// </summary>
        private static AlertDialog dialog;

        #region 弹窗方法
        /// <summary>
        /// 显示Toast 消息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="messageId">消息的资源ID</param>
        /// <param name="length">Toast显示的时长</param>
        public static void ToastShow(Context context, int messageId, ToastLength length = ToastLength.Short)
        {
            // messageId is a string resource id, and Toast.MakeText resolves it against the
            // context's resources.
            Toast.MakeText(context, messageId, length).Show();
        }

        /// <summary>
        /// 显示Toast 消息
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message">消息内容</param>
        /// <param name="length">Toast显示的时长</param>
        public static void ToastShow(Context context, string message, ToastLength length = ToastLength.Short)
        {
            Toast.MakeText(context, message, length).Show();
        }

        /// <summary>
        /// Select box whose listed items all run itemAction (unless actionList gives each its own),
        /// and one more item, lastItem, runs lastAction.
        /// </summary>
        public static void AlertSelect(this Context context, List<string> itemStrList, List<Action> actionList, string title, Action itemAction, string lastItem, Action lastAction)
        {
            // The extra item is appended to a copy, so the caller's list is not changed. A null
            // itemStrList throws here, outside any try, before the inner overload's null check can
            // return.
            var items = new List<string>(itemStrList) { lastItem };
            // Actions are matched to items by index. With no actionList, itemAction is repeated
            // once per item. A supplied actionList needs exactly one entry per item, or lastAction
            // ends up on the wrong row. Example: items A and B, lastItem More and no actionList
            // give itemAction, itemAction, lastAction.
            var actions = actionList != null ? new List<Action>(actionList) : itemStrList.ConvertAll(x => itemAction);
            actions.Add(lastAction);
            AlertSelect(context, items, actions, title);
        }

        /// <summary>
        /// 显示选择框
        /// </summary>
        /// <param name="context"></param>
        /// <param name="itemStrList">要显示的枚举文本列表</param>
        /// <param name="actionList">列表项对应的事件集合</param>
        /// <param name="title">标题</param>
        /// <param name="cancelHandler"></param>
        public static void AlertSelect(this Context context, List<string> itemStrList, List<Action> actionList, string title = "", EventHandler cancelHandler = null)
        {
            try
            {
                // Null lists end the call without a dialog and without a log entry.
                if (itemStrList == null || actionList == null)
                {
                    return;
                }

                var v = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.AlertSelect, null);
                var tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
                var lineView = v.FindViewById<View>(Resource.Id.lineView);
                var listView = v.FindViewById<ListView>(Resource.Id.listView);

                // A blank or whitespace title hides both the title and the divider below it, so
                // the list starts at the top of the dialog.
                if (string.IsNullOrWhiteSpace(title))
                {
                    tvTitle.Visibility = ViewStates.Gone;
                    lineView.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvTitle.Text = title;
                }

                // Rows use the platform's select-dialog item layout. A row's e.Position later
                // indexes actionList, so both lists must be in the same order.
                listView.Adapter = new ArrayAdapter<string>(context, global::Android.Resource.Layout.SelectDialogItem, itemStrList);
                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(v);
                dialog.SetCanceledOnTouchOutside(true);
                // cancelHandler runs only when the dialog is cancelled by a touch outside or the
                // back key. Picking a row closes the dialog with Dismiss, which does not raise
                // CancelEvent.
                dialog.CancelEvent += cancelHandler;
                dialog.Show();

                listView.ItemClick += (sender, e) =>
                {
                    try
                    {
                        // A null entry makes its row only close the dialog. If the action throws,
                        // or the position is past the end of actionList, the exception is logged
                        // and Dismiss is skipped, so the dialog stays open.
                        if (actionList[e.Position] != null)
                        {
                            actionList[e.Position]();
                        }
                        dialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        context.Logger().Error(ex.ToString());
                    }
                };
            }
            catch (Exception e)
            {
                // A failure while building the dialog is logged and not rethrown, so the caller
                // gets no signal that nothing was shown.
                context.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// 显示选择框
        /// </summary>
        /// <param name="context"></param>
        /// <param name="itemStrList">要显示的枚举文本列表</param>
        /// <param name="action">列表项对应的事件</param>
        /// <param name="title">标题</param>
        /// <param name="cancelHandler"></param>
        public static void AlertList(this Context context, List<string> itemStrList, EventHandler<AdapterView.ItemClickEventArgs> action, string title = "", EventHandler cancelHandler = null)
        {
            try
            {
                // The checks and layout match AlertSelect. Here one handler serves every row and
                // reads the row from e.Position, so no per-row list has to line up with
                // itemStrList.
                if (itemStrList == null || action == null)
                {
                    return;
                }

                var v = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.AlertSelect, null);
                var tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
                var lineView = v.FindViewById<View>(Resource.Id.lineView);
                var listView = v.FindViewById<ListView>(Resource.Id.listView);

                if (string.IsNullOrWhiteSpace(title))
                {
                    tvTitle.Visibility = ViewStates.Gone;
                    lineView.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvTitle.Text = title;
                }

                listView.Adapter = new ArrayAdapter<string>(context, global::Android.Resource.Layout.SelectDialogItem, itemStrList);
                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(v);
                dialog.SetCanceledOnTouchOutside(true);
                // As in AlertSelect, cancelHandler fires on a cancel but not after a row is
                // picked, because picking closes the dialog with Dismiss.
                dialog.CancelEvent += cancelHandler;
                dialog.Show();

                // The handler gets the list view's own sender and item-click arguments. The dialog
                // closes after the handler returns. If the handler throws, the error is logged and
                // the dialog stays open.
                listView.ItemClick += (sender, e) =>
                {
                    try
                    {
                        if (action != null)
                        {
                            action(sender, e);
                        }
                        dialog.Dismiss();
                    }
                    catch (Exception ex)
                    {
                        context.Logger().Error(ex.ToString());
                    }
                };
            }
            catch (Exception e)
            {
                context.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// 显示信息面板，一般用于状态显示
        /// </summary>
        /// <param name="context"></param>
        /// <param name="message">显示信息</param>
        /// <param name="title">显示标题</param>
        /// <param name="callback">按下确定后的执行事件</param>
        public static void AlertOK(Context context, string message, string title = "", Func<bool> callback = null)
        {
            try
            {
                var v = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.AlertOK, null);
                var tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
                var lineView = v.FindViewById<View>(Resource.Id.lineView);
                var tvMessage = v.FindViewById<TextView>(Resource.Id.tvMessage);
                var btnOK = v.FindViewById<Button>(Resource.Id.btnOK);

                if (string.IsNullOrWhiteSpace(title))
                {
                    tvTitle.Visibility = ViewStates.Gone;
                    lineView.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvTitle.Text = title;
                }

                tvMessage.Text = message;

                // A panel from an earlier AlertOK call that is still on screen is dismissed first,
                // so only the newest message is visible.
                if (dialog != null && dialog.IsShowing)
                {
                    dialog.Dismiss();
                }

                dialog = new AlertDialog.Builder(context).Create();
                // The OK handler closes shownDialog rather than the field. This ties each OK
                // button to its own panel even after the field points to a newer one.
                var shownDialog = dialog;
                dialog.SetView(v);
                dialog.Show();
                // This runs after Show. A touch outside never closes the panel, but the back key
                // still cancels it because cancelable is left at the dialog's default.
                dialog.SetCanceledOnTouchOutside(false);

                btnOK.Click += (sender, e) =>
                {
                    // callback decides whether the panel closes. Returning false leaves it open,
                    // and OK can be pressed again. A null callback or a true result closes it.
                    if (callback != null)
                    {
                        if (!callback())
                        {
                            return;
                        }
                    }

                    shownDialog.Dismiss();
                };
            }
            catch (Exception e)
            {
                context.Logger().Error(e.ToString());
            }
        }

        /// <summary>
        /// The call goes through the two-argument string overload, which adds the Information
        /// title. C# prefers that exact match over the four-parameter overload that has default
        /// values.
        /// </summary>
        public static void AlertOK(Context context, int messageId)
        {
            AlertOK(context, context.GetString(messageId));
        }

        public static void AlertOK(Context context, string message)
        {
            // Every short AlertOK overload ends up using the Information string resource as its
            // title.
            AlertOK(context, message, context.Resources.GetString(Resource.String.Information), null);
        }

        public static void AlertOK(Context context, string[] messages)
        {
            string msg = string.Empty;
            // The loop runs outside any try, so a null messages array throws to the caller.
            foreach (var item in messages)
            {
                msg += item + "\n";
            }
            // TrimEnd removes every trailing newline, not just the last separator. For example,
            // {"a", "b"} gives "a\nb", and {"a", ""} gives "a".
            AlertOK(context, msg.TrimEnd('\n'), context.Resources.GetString(Resource.String.Information), null);
        }

        public static void AlertOK(Context context, int messageId, Func<bool> callback)
        {
            // This resolves to the (string, Func<bool>) overload, because a Func<bool> cannot bind
            // to the string title parameter.
            AlertOK(context, context.GetString(messageId), callback);
        }

        public static void AlertOK(Context context, string message, Func<bool> callback)
        {
            AlertOK(context, message, context.Resources.GetString(Resource.String.Information), callback);
        }

        public static void AlertConfirm(this Context context, string title, string message, Func<bool> actionOk, Func<bool> actionNeutral = null, string neutralStr = null, EventHandler actionCancel = null, bool cancelable = true, string okStr = null, string cancelStr = null)
        {
            try
            {
                // The confirm layout holds OK, Cancel and a neutral button. The neutral button
                // sits inside layoutNetrual, which is made visible below only when actionNeutral
                // is given; its label may still be set without that.
                var v = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.AlertConfirm, null);
                var tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
                var lineView = v.FindViewById<View>(Resource.Id.lineView);
                var tvMessage = v.FindViewById<TextView>(Resource.Id.tvMessage);
                var btnCancel = v.FindViewById<Button>(Resource.Id.btnCancel);
                var btnOK = v.FindViewById<Button>(Resource.Id.btnOK);
                var btnNeutral = v.FindViewById<Button>(Resource.Id.btnNeutral);
                var layoutNetrual = v.FindViewById<LinearLayout>(Resource.Id.layoutNetrual);

                // Blank or whitespace labels keep the button texts defined in the layout.
                if (!string.IsNullOrWhiteSpace(okStr))
                {
                    btnOK.Text = okStr;
                }

                if (!string.IsNullOrWhiteSpace(cancelStr))
                {
                    btnCancel.Text = cancelStr;
                }

                if (!string.IsNullOrWhiteSpace(neutralStr))
                {
                    btnNeutral.Text = neutralStr;
                }

                if (actionNeutral != null)
                {
                    layoutNetrual.Visibility = ViewStates.Visible;
                }

                if (string.IsNullOrWhiteSpace(title))
                {
                    tvTitle.Visibility = ViewStates.Gone;
                    lineView.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvTitle.Text = title;
                }

                tvMessage.Text = message;

                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(v);
                dialog.Show();
                // A touch outside never closes the box. cancelable controls only the back key,
                // which cancels the dialog and so raises CancelEvent.
                dialog.SetCanceledOnTouchOutside(false);
                dialog.SetCancelable(cancelable);
                // actionCancel is both the CancelEvent handler and the Cancel button's action, so
                // it runs once whichever way the user backs out. The back key reaches it through
                // CancelEvent. The button calls it directly and then uses Dismiss, which does not
                // raise CancelEvent a second time.
                dialog.CancelEvent += actionCancel;

                btnOK.Click += (sender, e) =>
                {
                    if (actionOk != null)
                    {
                        // The OK and neutral callbacks return whether to close. False leaves the
                        // box open so the user can act again. A null callback just closes the box.
                        if (!actionOk())
                        {
                            return;
                        }
                    }

                    dialog.Dismiss();
                };

                btnCancel.Click += (sender, e) =>
                {
                    if (actionCancel != null)
                    {
                        actionCancel(sender, e);
                    }
                    dialog.Dismiss();
                };

                btnNeutral.Click += (sender, e) =>
                {
                    if (actionNeutral != null)
                    {
                        if (!actionNeutral())
                        {
                            return;
                        }
                    }
                    dialog.Dismiss();
                };
            }
            catch (Exception ex)
            {
                context.Logger().Error(ex.ToString());
            }
        }

        public static void AlertConfirm(this Context context, int titleId, int messageId, Func<bool> actionOk, Func<bool> actionNeutral = null, int netralStrId = 0, EventHandler actionCancel = null, bool cancelable = true, int okId = 0, int cancelId = 0)
        {
            // A resource id of 0 means no override and maps to null, so the layout's default label
            // stays. titleId and messageId have no such case and are always looked up.
            string neutralStr = (netralStrId == 0) ? null : context.GetString(netralStrId);
            string okStr = (okId == 0) ? null : context.GetString(okId);
            string cancelStr = (cancelId == 0) ? null : context.GetString(cancelId);
            AlertConfirm(context, context.GetString(titleId), context.GetString(messageId), actionOk, actionNeutral, neutralStr, actionCancel, cancelable, okStr, cancelStr);
        }

        public static AlertDialog AlertCustomView(this Context context, string title, View customView, Func<bool> actionOk, Func<bool> actionNeutral = null, string neutralStr = null, EventHandler actionCancel = null, bool cancelable = true, string okStr = null, string cancelStr = null, bool okVisible = true, bool cancelVisible = true, bool operationVisible = true, bool containerPadding = true, bool cancelTouchOutside = false)
        {
            try
            {
                // The wiring matches AlertConfirm, plus a container that hosts customView and
                // switches for each button, the button bar, the padding and outside touch. The
                // dialog is returned so the caller keeps a handle to it.
                var v = (context.GetSystemService(Context.LayoutInflaterService) as LayoutInflater).Inflate(Resource.Layout.AlertCustomView, null);
                var tvTitle = v.FindViewById<TextView>(Resource.Id.tvTitle);
                var lineView = v.FindViewById<View>(Resource.Id.lineView);
                var container = v.FindViewById<LinearLayout>(Resource.Id.container);
                var layoutBottomOperation = v.FindViewById<LinearLayout>(Resource.Id.layoutBottomOperation);
                var btnCancel = v.FindViewById<Button>(Resource.Id.btnCancel);
                var viewBtnSpliter = v.FindViewById<View>(Resource.Id.viewBtnSpliter);
                var btnOK = v.FindViewById<Button>(Resource.Id.btnOK);
                var btnNeutral = v.FindViewById<Button>(Resource.Id.btnNeutral);
                var layoutNetrual = v.FindViewById<LinearLayout>(Resource.Id.layoutNetrual);

                if (!string.IsNullOrWhiteSpace(okStr))
                {
                    btnOK.Text = okStr;
                }

                if (!string.IsNullOrWhiteSpace(cancelStr))
                {
                    btnCancel.Text = cancelStr;
                }

                if (!string.IsNullOrWhiteSpace(neutralStr))
                {
                    btnNeutral.Text = neutralStr;
                }

                if (actionNeutral != null)
                {
                    layoutNetrual.Visibility = ViewStates.Visible;
                }

                if (string.IsNullOrWhiteSpace(title))
                {
                    tvTitle.Visibility = ViewStates.Gone;
                    lineView.Visibility = ViewStates.Gone;
                }
                else
                {
                    tvTitle.Text = title;
                }

                // viewBtnSpliter sits between OK and Cancel, so hiding either button also hides
                // it. Hiding both buttons still leaves the bar itself, which only operationVisible
                // false removes.
                if (!okVisible)
                {
                    viewBtnSpliter.Visibility = ViewStates.Gone;
                    btnOK.Visibility = ViewStates.Gone;
                }

                if (!cancelVisible)
                {
                    viewBtnSpliter.Visibility = ViewStates.Gone;
                    btnCancel.Visibility = ViewStates.Gone;
                }

                if (!operationVisible)
                {
                    layoutBottomOperation.Visibility = ViewStates.Gone;
                }

                if (!containerPadding)
                {
                    // With containerPadding false, all four paddings are set to zero so customView
                    // reaches the container's edges.
                    container.SetPadding(0, 0, 0, 0);
                }
                if (customView != null)
                {
                    // -1 is MATCH_PARENT for both width and height, so customView fills the
                    // container.
                    container.AddView(customView, new LinearLayout.LayoutParams(-1, -1));
                }

                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(v);
                dialog.SetCanceledOnTouchOutside(cancelTouchOutside);
                dialog.SetCancelable(cancelable);
                dialog.CancelEvent += actionCancel;
                // Every closing path removes customView from the container. A view can have only
                // one parent, and Android throws when a view that still has one is added
                // elsewhere, so the removal lets the same view go into a later dialog. A caller
                // that closes the returned dialog with Dismiss skips this removal.
                dialog.CancelEvent += (sender, e) => container.RemoveView(customView);
                dialog.Show();

                // As in AlertConfirm, a false return keeps the dialog open and customView in
                // place.
                btnOK.Click += (sender, e) =>
                {
                    if (actionOk != null)
                    {
                        if (!actionOk())
                        {
                            return;
                        }
                    }
                    container.RemoveView(customView);
                    dialog.Dismiss();
                };

                btnCancel.Click += (sender, e) =>
                {
                    if (actionCancel != null)
                    {
                        actionCancel(sender, e);
                    }
                    container.RemoveView(customView);
                    dialog.Dismiss();
                };

                btnNeutral.Click += (sender, e) =>
                {
                    if (actionNeutral != null)
                    {
                        if (!actionNeutral())
                        {
                            return;
                        }
                    }
                    container.RemoveView(customView);
                    dialog.Dismiss();
                };

                // The dialog is already showing when it is returned. A null return means an
                // exception was caught and logged.
                return dialog;
            }
            catch (Exception ex)
            {
                context.Logger().Error(ex.ToString());
                return null;
            }
        }

        public static AlertDialog AlertCustomView(this Context context, int titleId, View customView, Func<bool> actionOk, Func<bool> actionNeutral = null, int netralStrId = 0, EventHandler actionCancel = null, bool cancelable = true, int okId = 0, int cancelId = 0, bool okVisible = true, bool cancelVisible = true, bool operationVisible = true, bool containerPadding = true, bool cancelTouchOutside = false)
        {
            // Zero ids map to null, as in the id overload of AlertConfirm.
            string neutralStr = (netralStrId == 0) ? null : context.GetString(netralStrId);
            string okStr = (okId == 0) ? null : context.GetString(okId);
            string cancelStr = (cancelId == 0) ? null : context.GetString(cancelId);
            return AlertCustomView(context, context.GetString(titleId), customView, actionOk, actionNeutral, neutralStr, actionCancel, cancelable, okStr, cancelStr, okVisible, cancelVisible, operationVisible, containerPadding, cancelTouchOutside);
        }

        public static void AlertCustomLayout(Context context, View customView)
        {
            try
            {
                // customView becomes the whole dialog content, with no title or buttons. No handle
                // is returned, so within this call only the back key or a touch outside closes the
                // dialog.
                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(customView);
                dialog.Show();
                dialog.SetCanceledOnTouchOutside(true);
            }
            catch (Exception e)
            {
                context.Logger().Error(e.ToString());
            }
        }

        public static AlertDialog AlertCustomLayout(Context context, View customView, bool cancelable, bool canceledOnTouchOutside, EventHandler cancelHandler, bool show, bool bkTransparent)
        {
            try
            {
                // Unlike the overload above, this one returns the dialog and can leave it unshown
                // when show is false, so the caller calls Show later. A null return means an
                // exception was logged.
                AlertDialog dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(customView);
                dialog.SetCancelable(cancelable);
                dialog.SetCanceledOnTouchOutside(canceledOnTouchOutside);
                dialog.CancelEvent += cancelHandler;
                if (bkTransparent)
                {
                    // Clearing DimBehind keeps the screen behind the dialog from being darkened.
                    // The flag is changed before the dialog is shown.
                    dialog.Window.ClearFlags(WindowManagerFlags.DimBehind);
                }
                if (show)
                {
                    dialog.Show();
                }
                return dialog;
            }
            catch (Exception e)
            {
                context.Logger().Error(e.ToString());
                return null;
            }
        }
        #endregion

        #region 悬浮方法
        /// <summary>
        /// 相对view上方弹出PopupWindow
        /// </summary>
        /// <param name="view"></param>
        /// <param name="contentView"></param>
        public static PopupWindow PopupWindowUp(View view, View contentView)
        {
            // Measure(0, 0) passes an UNSPECIFIED spec of size 0 in both directions, so
            // contentView reports its natural size, which then sizes the popup. The final true
            // makes the popup focusable.
            contentView.Measure(0, 0);
            PopupWindow popupWindow = new PopupWindow(contentView, contentView.MeasuredWidth, contentView.MeasuredHeight, true);
            popupWindow.Touchable = true;
            // A background drawable is set along with OutsideTouchable because older Android
            // versions dismiss a popup on an outside touch only when it has a background.
            popupWindow.SetBackgroundDrawable(new BitmapDrawable());
            popupWindow.OutsideTouchable = true;
            // The popup's left edge goes to the horizontal centre of view and its bottom edge to
            // view's top, in screen pixels. Example: a view at (100, 800) that is 200 wide, with a
            // popup 150 high, shows the popup at (200, 650).
            int[] location = new int[2];

            //这个方法得到的坐标值是基于整个屏幕的坐标值
            view.GetLocationOnScreen(location);
            //相对于view一定位置显示popupWindow
            popupWindow.ShowAtLocation(view, GravityFlags.NoGravity, location[0] + view.Width / 2, location[1] - popupWindow.Height);
            // The popup is already showing when it is returned. The caller can keep the window to
            // dismiss it later.
            return popupWindow;
        }

        #endregion
    }
}
