using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Services;
using App.Services.Utils;
using System;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// Wraps a custom inflated layout in an AlertDialog built by BasePopupMethods, showing a
    /// progress bar, a message and an optional button.
    /// </summary>
    public class ProgressDialogView
    {
        /// <summary>
        /// Android context.
        /// </summary>
        private Context context;

        /// <summary>
        /// AlertDialog of Android.
        /// </summary>
        private AlertDialog alertDialog;

        /// <summary>
        /// Layout of the progress dialog view
        /// </summary>
        private LinearLayout layout;

        /// <summary>
        /// ProgressBar to indicate progress on the dialog view.
        /// </summary>
        private ProgressBar progressView;

        /// <summary>
        /// Message to display on the dialog view.
        /// </summary>
        private TextView textView;

        /// <summary>
        /// Divider to use between progress bar and button.
        /// </summary>
        private View divider;

        /// <summary>
        /// Button to be used for cancel purpose.
        /// </summary>
        private Button button;

        /// <summary>
        /// The constructor.
        /// </summary>
        /// <param name="context">Android context.</param>
        /// <param name="messageId">The message ID to display. (Optional)</param>
        /// <param name="indeterminate">The indeterminate progress bar displaying method. (Optional)</param>
        /// <param name="cancelable">The cancelable function indicator. (Optional)</param>
        /// <param name="cancelAction">The cancel function. (Optional)</param>
        /// <param name="cancelOutside">The cancel function when clicking outside display. (Optional)</param>
        /// <param name="isHorizontal">The horizontal progress bar displaying method. (Optional)</param>
        /// <param name="max">The max value of progress. (Optional)</param>
        /// <param name="progress">The set progress value. (Optional)</param>
        /// <param name="bkTransparent">The transparent indicator of background. (Optional)</param>
        public ProgressDialogView(Context context,
                                  int messageId = 0,
                                  bool indeterminate = true,
                                  bool cancelable = false,
                                  EventHandler cancelAction = null,
                                  bool cancelOutside = false,
                                  bool isHorizontal = false,
                                  int max = 100,
                                  int progress = 1,
                                  bool bkTransparent = false)
        {
            this.context = context;

            // The horizontal and default layouts must both supply the progressView, textView,
            // divider and button ids, because every lookup below is used without a null check.
            var inflater = (LayoutInflater)context.GetSystemService(Context.LayoutInflaterService);
            if (isHorizontal)
            {
                layout = (LinearLayout)inflater.Inflate(Resource.Layout.progress_dialog_horizontal, null, false);
            }
            else
            {
                layout = (LinearLayout)inflater.Inflate(Resource.Layout.progress_dialog, null, false);
            }

            progressView = layout.FindViewById<ProgressBar>(Resource.Id.progressView);
            textView = layout.FindViewById<TextView>(Resource.Id.textView);
            divider = layout.FindViewById<View>(Resource.Id.divider);
            button = layout.FindViewById<Button>(Resource.Id.button);

            // The divider and button start hidden and only SetButton makes them visible, so a
            // dialog without a button shows no empty strip.
            divider.Visibility = ViewStates.Gone;
            button.Visibility = ViewStates.Gone;

            progressView.Indeterminate = indeterminate;
            progressView.Max = max;
            progressView.Progress = progress;
            // A messageId of 0 leaves the text view with whatever text the layout itself declares.
            if (messageId != 0)
            {
                textView.SetText(messageId);
            }

            // The dialog is built here but not shown; callers must call Show.
            alertDialog = BasePopupMethods.AlertCustomLayout(context, layout, cancelable, cancelOutside, cancelAction, false, bkTransparent);
        }

        /// <summary>
        /// Method to show the dialog.
        /// </summary>
        public void Show()
        {
            alertDialog.Show();
        }

        /// <summary>
        /// Method to dismiss the dialog.
        /// </summary>
        public void Dismiss()
        {
            // Dismiss is a no-op when the dialog is not showing, so it can be called more than
            // once.
            if (alertDialog != null && alertDialog.IsShowing)
            {
                alertDialog.Dismiss();
            }
        }

        /// <summary>
        /// Method to set the dialog message.
        /// </summary>
        public void SetMessage(String message)
        {
            textView.Text = message;
        }

        /// <summary>
        /// Method to set the dialog button.
        /// </summary>
        /// <param name="text">Button text.</param>
        /// <param name="action">The cancel function.</param>
        public void SetButton(String text, EventHandler action)
        {
            divider.Visibility = ViewStates.Visible;
            button.Visibility = ViewStates.Visible;
            button.Text = text;
            // Each call adds another Click handler without removing earlier ones, so calling
            // SetButton twice runs both actions on one tap.
            button.Click += action;
        }

        /// <summary>
        /// Get whether the dialog is showing on screen.
        /// </summary>
        public bool IsShowing
        {
            get
            {
                return alertDialog != null && alertDialog.IsShowing;
            }
        }

        /// <summary>
        /// Get or set the max value of progress.
        /// </summary>
        public int Max
        {
            get
            {
                return progressView.Max;
            }
            set
            {
                progressView.Max = value;
            }
        }

        /// <summary>
        /// Get or set the progress.
        /// </summary>
        public int Progress
        {
            get
            {
                return progressView.Progress;
            }
            // Setting Progress also overwrites the message with a count, for example 3 of a Max of
            // 10 shows "3/10".
            set
            {
                progressView.Progress = value;
                // The bar's stored Progress is read back rather than value, because the bar clamps
                // it to 0..Max; setting 12 with Max 10 shows "10/10".
                textView.Text = progressView.Progress + "/" + Max;
            }
        }
    }
}
