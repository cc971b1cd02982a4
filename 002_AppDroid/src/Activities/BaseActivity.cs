/*
 * Base activity that hides the soft keyboard on start, shows the action bar's up arrow and reads
 * the locale's decimal separator for subclasses. Both the up arrow and the hardware Back key go
 * through the overridable Close, which by default hides the keyboard and then finishes the
 * activity.
 */
using System;
using App.Droid.Methods;
using Android.App;
using Android.OS;
using Android.Support.V4.App;
using Android.Views;
using Java.Text;
using Java.Util;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "BaseActivity")]
    public abstract class BaseActivity : FragmentActivity
    {
        protected char decimalSeparator;

        protected override void OnCreate(Bundle bundle)
        {
            Window.SetSoftInputMode(SoftInput.StateHidden);
            if (ActionBar != null)
                ActionBar.SetDisplayHomeAsUpEnabled(true);
            // The cast assumes NumberFormat gives a DecimalFormat for the device locale.
            decimalSeparator = ((DecimalFormat) NumberFormat.GetInstance(Resources.Configuration.Locale))
                .DecimalFormatSymbols.DecimalSeparator;
            base.OnCreate(bundle);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            var itemId = item.ItemId;
            //Close on back(arrow ico) button click
            if (itemId == Android.Resource.Id.Home)
            {
                // Base handling still runs after Close.
                Close();
            }

            return base.OnOptionsItemSelected(item);
        }

        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                // close window on back button click only
                if (keyCode == Keycode.Back)
                    Close();

                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the key is reported as not handled.
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        public virtual void Close()
        {
            HideAndClose();
        }

        protected void HideKeyboard()
        {
            // Without a focused view there is no window token to pass.
            if (CurrentFocus != null)
            {
                BaseMiscMethods.HideKeyboard(this, this.CurrentFocus.WindowToken);
            }
        }

        protected void HideAndClose()
        {
            // Hidden before Finish, while the focused view still has its window token.
            HideKeyboard();
            this.Finish();
        }
    }
}
