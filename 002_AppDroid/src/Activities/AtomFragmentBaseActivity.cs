/*
 * Places a fragment supplied by a subclass into a container view, passes it the intent extras, and
 * removes it again when the activity closes; subclasses supply the fragment by overriding
 * GetFragment.
 */
using App.Droid.Methods;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace App.Droid.Activities
{
   [Activity(Label = "AtomFragmentBaseActivity")]
   public abstract class AtomFragmentBaseActivity : AtomBaseActivity
   {
      private Fragment fragment;

      protected void LoadFragment(Bundle bundle, int resId, Intent intent, bool addBackStack = false)
      {
         if (FindViewById(resId) != null)
         {
            // A non-null saved state means the FragmentManager has already restored the fragment,
            // so only its reference is kept and no second copy is added.
            if (bundle != null)
            {
               fragment = FragmentManager.FindFragmentById(resId);
               return;
            }

            fragment = GetFragment();
            fragment.Arguments = intent.Extras;
            if (!fragment.IsAdded)
            {
               var manager = FragmentManager.BeginTransaction();
               manager.Replace(resId, fragment);
               // With an unnamed back stack entry, pressing Back undoes this replace.
               if (addBackStack)
               {
                  manager.AddToBackStack(null);
               }
               manager.Commit();
            }
         }
      }

      protected virtual Fragment GetFragment()
      {
         return null;
      }

      protected void RemoveFragment()
      {
         // Nothing to remove if LoadFragment found no container or never ran.
         if (fragment == null)
         {
            return;
         }
         var transaction = FragmentManager.BeginTransaction();
         transaction.Remove(fragment);
         transaction.Commit();
      }

      public override void Close()
      {
         RemoveFragment();
         base.Close();
      }
   }
}
