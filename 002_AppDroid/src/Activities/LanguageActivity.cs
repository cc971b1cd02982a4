/*
 * Lists the available languages with a check mark, pre-checks the current one, and applies the
 * chosen language when OK is pressed. LanguageItems is shared by the adapter and the handlers, and
 * selectedIndex carries the last tapped position to the OK handler. On success the locale is
 * changed and the app restarts at MainActivity; on failure an alert is shown.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using Brimeto.Ems.Cross;
using static Brimeto.Ems.Cross.Log;
using System;
using System.Collections.Generic;
using AppIntent = Android.Content.Intent;
using App.Droid.Utils;

namespace App.Droid.Activities
{
    [Activity(Label = "LanguageActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection)]
    public class LanguageActivity : LanguageBaseActivity
    {

        ListView languageList;
        NameCheckedAdapter languageListAdapter;
        /// <summary>
        /// The adapter is built on this same list in FindViews, and InitFields fills it, so the
        /// adapter only shows what is in this list.
        /// </summary>
        public List<NameChecked> LanguageItems { get; set; } = new List<NameChecked>();
        Button ok;
        /// <summary>
        /// Stays 0 when no entry matches the current language, so pressing OK without a tap applies
        /// the first entry.
        /// </summary>
        int selectedIndex = 0;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.language);
        }

        protected override void Initialize()
        {
            if (this.ActionBar != null)
            {
                // The title is set before base.Initialize runs.
                AtomActionBarMethods.SetTitle(this.ActionBar, Resources.GetString(Resource.String.language_setting), PlateauService.jobService.ActiveJob ?? null);
            }
            base.Initialize();
        }

        protected override void DestroyEvents()
        {
        }

        protected override void DestroyObjects()
        {
        }

        protected override void FindViews()
        {
            languageList = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.languageList);
            languageListAdapter = new NameCheckedAdapter(this, LanguageItems);
            languageList.Adapter = languageListAdapter;
            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.ok);
        }

        protected override void InitFields()
        {
            foreach (string language in GetLanguageList())
            {
                LanguageItems.Add(new NameChecked(language, false));
            }
        }

        protected override void InitConfig()
        {
            try
            {
                int index = 0;
                foreach (NameChecked language in LanguageItems)
                {
                    // Names are compared with the native display string of the current language;
                    // only the first match is checked.
                    if (language.Name == AtomTypeParseMethods.GetLanguageNativeString(this.Resources, CurrentLanguage.language))
                    {
                        selectedIndex = index;
                        language.Checked = true;
                        break;
                    }

                    index++;
                }
            }
            catch (Exception e)
            {
                Logger<LanguageActivity>(this).Error(e.ToString());
            }
        }

        protected override void InitViews()
        {
            languageList.ItemClick += LanguageList_ItemClick;

            ok.Click += Ok_Click;
        }

        private void LanguageList_ItemClick(object sender, ListView.ItemClickEventArgs e)
        {
            try
            {
                selectedIndex = e.Position;

                // Tapping an already checked row unchecks every row, yet selectedIndex still
                // points at it, so OK would still apply that language.
                bool tempBool = LanguageItems[e.Position].Checked;

                LanguageItems.ForEach(x => x.Checked = false);

                LanguageItems[e.Position].Checked = !tempBool;

                languageListAdapter.NotifyDataSetChanged();
            }
            catch (Exception ex)
            {
                Logger<LanguageActivity>(this).Error(ex.ToString());
            }
        }

        private void Ok_Click(object sender, EventArgs e)
        {
            AtomTypeParseMethods.GetLanguageTypeStr(this.Resources, LanguageItems[selectedIndex].Name, CurrentLanguage.language);
            PlateauService.utilService.GetLanguage();
            // On success the context locale is changed, MainActivity is started with ClearTop and
            // this screen finishes, so the app returns in the new language.
            if (PlateauService.utilService.SetLanguage(CurrentLanguage.language))
            {
                AppBaseMethods.ChangeConext(this, AppBaseMethods.GetLocaleByLanguage(CurrentLanguage.language.Language, CurrentLanguage.language.Country));

                AppIntent nav = new AppIntent(this, typeof(MainActivity));
                nav.SetFlags(Android.Content.ActivityFlags.ClearTop);
                this.StartActivity(nav);
                this.Finish();
            }
            else
            {
                BasePopupMethods.AlertOK(this, Resource.String.change_language_fail);
            }

        }
    }
}
