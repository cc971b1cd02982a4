/*
 * Shows a full-width popup of the given height holding an inflated quick-codes view, and forwards
 * that view's string-to-bool click handling to the caller.
 */
using System;

using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.CustomViews;


namespace App.Droid.Fragments
{
    class QuickCodesPopup : PopupWindow
    {
        private QuickCodesView quickCodes;
        private Button  ok;


        public QuickCodesPopup(LayoutInflater inflater, int height) : base(inflater.Inflate(Resource.Layout.QuickMeasQuickCodes, null), ViewGroup.LayoutParams.MatchParent, height)
        {
            // The layout must contain this id, or SetClickListener will fail on a null view.
            quickCodes =       ContentView.FindViewById<QuickCodesView>(Resource.Id.Quick_Meas_Quick_Codes_QuickCodesView1);
            

        }

 
        public void SetClickListener(Func<string, bool> func)
        {
            // Assigning replaces any handler set earlier.
            quickCodes.ClickHandler = func;
        }

       
    }
}
