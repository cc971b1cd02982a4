/*
 * Abstract base for language screens that builds the list of language names to show from string
 * resources in a fixed order; the strings are read through this activity's Resources, so they come
 * out in the current UI locale.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Methods;
using App.Droid.Utils;
using Java.Lang;
using System;
using System.Collections.Generic;

namespace App.Droid.Activities
{
    [Activity(Label = "LanguageBaseActivity",
        Icon = "@drawable/ic_action_atom",
        ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = Android.Content.PM.ConfigChanges.Locale | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize | Android.Content.PM.ConfigChanges.LayoutDirection)]
    public abstract class LanguageBaseActivity : AppBaseActivity
    {
        /// <summary>
        /// Returns a new list of fifteen names on each call, English first and NorthernSaami last;
        /// the order is the only link between a position and a language, so a caller mapping a
        /// selected index back to a language must use the same order, and inserting or moving a
        /// line here shifts every later index.
        /// </summary>
        protected List<string> GetLanguageList()
        {
            var languageList = new List<string>();
            languageList.Add(this.Resources.GetString(Resource.String.language_english));
            languageList.Add(this.Resources.GetString(Resource.String.language_CzechPolish));
            languageList.Add(this.Resources.GetString(Resource.String.language_Friesland));
            languageList.Add(this.Resources.GetString(Resource.String.language_German));
            languageList.Add(this.Resources.GetString(Resource.String.language_GermanSwiss));
            languageList.Add(this.Resources.GetString(Resource.String.language_Hungarian));
            languageList.Add(this.Resources.GetString(Resource.String.language_Italian));
            languageList.Add(this.Resources.GetString(Resource.String.language_Portuguese));
            languageList.Add(this.Resources.GetString(Resource.String.language_Russian));
            languageList.Add(this.Resources.GetString(Resource.String.language_Spanish));
            languageList.Add(this.Resources.GetString(Resource.String.language_Ukranian));
            languageList.Add(this.Resources.GetString(Resource.String.language_Vietnamese));
            languageList.Add(this.Resources.GetString(Resource.String.language_Turkish));
            languageList.Add(this.Resources.GetString(Resource.String.language_Romanian));
            languageList.Add(this.Resources.GetString(Resource.String.language_NorthernSaami));
            return languageList;
        }
    }
}
