/*
 * Builds an instrument panel in the action bar when the options menu is created, choosing it by
 * the instrument type from the utility service and giving it this activity's Close and decimal
 * separator; the panel is disposed on destroy, and ClearInstrumentEvent forwards to it.
 */
using App.Droid.Methods;
using App.Droid.Utils;
using Brimeto.Ssi.Core.Logging;
using Android.App;
using Android.Support.V7.App;
using Android.Views;
using Android.Widget;
using System.Runtime.CompilerServices;

namespace App.Droid.Activities
{
   [Activity(Label = "AtomBaseActivity")]
   public abstract class AtomBaseActivity : AppBaseActivity
   {
      private InstrumentPanelBase instrumentPanel;

      public override bool OnCreateOptionsMenu(IMenu menu)
      {
         var instrumentType = PlateauService.utilService.GetInstrumentType();
         instrumentPanel = AtomActionBarMethods.GetInstrumentPanel(instrumentType,
            MenuInflater,
            menu,
            this,
            Close,
            decimalSeparator);
         return base.OnCreateOptionsMenu(menu);
      }

      protected override void OnDestroy()
      {
         // The panel is still null if the options menu was never created before destroy.
         if (instrumentPanel != null)
         {
            instrumentPanel.Dispose();
         }
         base.OnDestroy();
      }

      public void ClearInstrumentEvent()
      {
         if (instrumentPanel != null)
         {
            instrumentPanel.ClearEvent();
         }
      }
   }
}
