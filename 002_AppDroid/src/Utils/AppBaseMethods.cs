/*
 * Stateless static helpers for Android screens: locale switching, coordinate-system checks,
 * progress and selection dialogs, and instrument-series naming. No method calls another, and
 * nothing is stored between calls. Each method works only on its arguments, the Android resources
 * passed in, and, in one check, the static PlateauService coordinate system service. The two
 * series methods are inverses of each other for the nine series they list.
 */
using App.Services.Utils;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Brimeto.Ems.Cross;
using Java.Util;
using System.Linq;
using Android.Content.Res;
using App.Services;
using App.Droid.Adapters;
using System.Collections.Generic;
using App.Droid.Activities;

namespace App.Droid.Utils
{
    public class AppBaseMethods
    {
        /// <summary>
        /// Returns a Context whose resources use newLocale. On API 24 (N) and above it also
        /// replaces the process-wide LocaleList.Default, so later reads of that default anywhere in
        /// the app see the new locale. On API 17 to 23 only the returned configuration context
        /// changes. Below 17 the existing Resources are updated in place and the same context
        /// object is returned. Callers should use the returned value in every case.
        /// </summary>
        public static Context ChangeConext(Context context, Locale newLocale)
        {
            Resources resources = context.Resources;
            Configuration configuration = resources.Configuration;

            if (Build.VERSION.SdkInt >= BuildVersionCodes.N)
            {
                configuration.SetLocale(newLocale);
                LocaleList localList = new LocaleList(newLocale);
                LocaleList.Default = localList;
                configuration.Locales = localList;
                context = context.CreateConfigurationContext(configuration);
            }
            else if ((int)Build.VERSION.SdkInt >= 17)
            {
                configuration.SetLocale(newLocale);
                context = context.CreateConfigurationContext(configuration);
            }
            else
            {
                configuration.Locale = newLocale;
                resources.UpdateConfiguration(configuration, resources.DisplayMetrics);
            }
            return context;
        }
        /// <summary>
        /// Maps the stored language setting to a Locale. LanguageList.Auto yields the device
        /// default and ignores country. A null, empty or whitespace country gives a language-only
        /// locale: ("fr", "") gives fr, while ("fr", "CA") gives fr_CA.
        /// </summary>
        public static Locale GetLocaleByLanguage(string lang, string country = "")
        {
            if (lang == LanguageList.Auto)
            {
                return Java.Util.Locale.Default;
            }
            if (string.IsNullOrWhiteSpace(country))
            {
                return new Java.Util.Locale(lang);
            }
            else
            {
                return new Java.Util.Locale(lang, country);
            }
        }

        /// <summary>
        /// Only a null check: a non-null poco counts as existing whatever its fields hold.
        /// </summary>
        public static bool IsCoordSysExist(Services.Poco.CoordSysPoco coordSys)
        {
            return coordSys != null;
        }

        /// <summary>
        /// True only for the customized system whose zone name equals the literal below, compared
        /// exactly and case-sensitively. A null coordSys gives false.
        /// </summary>
        public static bool IsGridScale(Services.Poco.CoordSysPoco coordSys)
        {
            return coordSys != null &&
                (coordSys.SystemName == PlateauService.coordSysService.CustomizedSystem && coordSys.ZoneName == "Grid scale 1.0");
        }

        /// <summary>
        /// Builds the dialog but does not show it, so the caller must call Show. A messageId of 0
        /// means no message text is set. The cancel handler runs cancelAction only when cancelable
        /// was true and an action was passed.
        /// </summary>
        public static ProgressDialog GetProgress(Context context, int messageId = 0, bool indeterminate = true, ProgressDialogStyle style = ProgressDialogStyle.Spinner,
    bool cancelable = false, System.Action cancelAction = null,bool cancelOutside = false)
        {
            ProgressDialog progressDialog = new ProgressDialog(context);
            if (messageId != 0)
            {
                progressDialog.SetMessage(context.Resources.GetString(messageId));
            }
            progressDialog.SetProgressStyle(style);
            progressDialog.SetCanceledOnTouchOutside(cancelOutside);
            progressDialog.SetCancelable(cancelable);
            progressDialog.CancelEvent += ((sender, e) =>
            {
                if (cancelable && cancelAction != null)
                {
                    cancelAction.Invoke();
                }
            });
            // A determinate dialog starts at 0.
            progressDialog.Indeterminate = indeterminate;
            if (!indeterminate)
            {
                progressDialog.Progress = 0;
            }
            return progressDialog;
        }

        /// <summary>
        /// Shows a list dialog in which row i shows itemList[i].Item1 as its image and Item2 as its
        /// text resource. Tapping row i calls actionList[i] with itemList[i].Item3 and then
        /// dismisses the dialog. The two lists are matched by position, so actionList must be at
        /// least as long as itemList. Otherwise tapping a row past its end throws, the error is
        /// logged, and the dialog stays open. If either list is null, nothing is shown.
        /// </summary>
        public static void AlertSelectInstrument(Context context, List<System.Tuple<int, int, Brimeto.Ems.Bsi.Sensors.PositionInstrumentType>> itemList, List<System.Action<Brimeto.Ems.Bsi.Sensors.PositionInstrumentType>> actionList,
            string title = "", System.EventHandler cancelHandler = null)
        {
            try
            {
                if (itemList == null || actionList == null)
                {
                    return;
                }

                //dialog
                var view = ((LayoutInflater)context.GetSystemService(Context.LayoutInflaterService)).Inflate(Resource.Layout.DialogListViewImageText, null);
                var textViewTitle = view.FindViewById<TextView>(Resource.Id.dialogListViewImageText_title);
                var textViewTitleLine = view.FindViewById<View>(Resource.Id.dialogListViewImageText_titleLine);
                var listView = view.FindViewById<ListView>(Resource.Id.dialogListViewImageText_listView);

                // A blank title hides both the title text and its divider line rather than leaving
                // an empty header.
                if (string.IsNullOrWhiteSpace(title))
                {
                    textViewTitle.Visibility = ViewStates.Gone;
                    textViewTitleLine.Visibility = ViewStates.Gone;
                }
                else
                {
                    textViewTitle.Text = title;
                }

                listView.Adapter = new ListViewImageTextAdapter(context,
                    itemList.Select(x => { return new ImageText() { imageId = x.Item1, textId = x.Item2 }; }).ToList(), true);

                //events
                var dialog = new AlertDialog.Builder(context).Create();
                dialog.SetView(view);
                // Tapping outside cancels the dialog and raises cancelHandler. A row tap closes it
                // with Dismiss, which does not raise it.
                dialog.SetCanceledOnTouchOutside(true);
                dialog.CancelEvent += cancelHandler;
                dialog.Show();

                listView.ItemClick += ((sender, e) =>
                {
                    try
                    {
                        //general actions and hide dialog
                        if (actionList[e.Position] != null)
                        {
                            actionList[e.Position].Invoke(itemList[e.Position].Item3);
                        }
                        dialog.Dismiss();
                    }
                    catch (System.Exception ex)
                    {
                        context.Logger().Error(ex.ToString());
                    }
                });
            }
            catch (System.Exception ex)
            {
                context.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Maps a series to its localized display name. Any series not listed here falls back to
        /// the enum member name from ToString.
        /// </summary>
        public static string GetInstrumentSerieName(Resources rscs, InstrumentSeries serie)
        {
            if (serie == InstrumentSeries.S5)
            {
                return rscs.GetString(Resource.String.Favor_Serie_NetRS_name);
            }
            if (serie == InstrumentSeries.R7)
            {
                return rscs.GetString(Resource.String.Favor_Serie_R7_name);
            }
            if (serie == InstrumentSeries.R8)
            {
                return rscs.GetString(Resource.String.Favor_Serie_R8_name);
            }
            if (serie == InstrumentSeries.R10)
            {
                return rscs.GetString(Resource.String.Favor_Serie_R10_name);
            }
            if (serie == InstrumentSeries.TDL450)
            {
                return rscs.GetString(Resource.String.Favor_Serie_TDL450_name);
            }
            if (serie == InstrumentSeries.Brimeto5600)
            {
                return rscs.GetString(Resource.String.Favor_Serie_5600_name);
            }
            if (serie == InstrumentSeries.Brimeto5700)
            {
                return rscs.GetString(Resource.String.Favor_Serie_Brimeto5700_name);
            }
            if (serie == InstrumentSeries.Brimeto5800)
            {
                return rscs.GetString(Resource.String.Favor_Serie_Brimeto5800_name);
            }
            if (serie == InstrumentSeries.BrimetoS3)
            {
                return rscs.GetString(Resource.String.Favor_Serie_S3_name);
            }
            return serie.ToString();
        }
        /// <summary>
        /// Reverse of GetInstrumentSerieName. It compares name, exactly and case-sensitively, with
        /// each localized string in the current resource locale. An unknown name yields R10 rather
        /// than an error. That includes an enum-name fallback from the other method or a name
        /// stored under another language.
        /// </summary>
        public static InstrumentSeries GetInstrumentSerieByName(Resources rscs, string name)
        {
            if (name == rscs.GetString(Resource.String.Favor_Serie_NetRS_name))
            {
                return InstrumentSeries.S5;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_R7_name))
            {
                return InstrumentSeries.R7;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_R8_name))
            {
                return InstrumentSeries.R8;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_R10_name))
            {
                return InstrumentSeries.R10;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_TDL450_name))
            {
                return InstrumentSeries.TDL450;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_5600_name))
            {
                return InstrumentSeries.Brimeto5600;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_Brimeto5700_name))
            {
                return InstrumentSeries.Brimeto5700;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_Brimeto5800_name))
            {
                return InstrumentSeries.Brimeto5800;
            }
            if (name == rscs.GetString(Resource.String.Favor_Serie_S3_name))
            {
                return InstrumentSeries.BrimetoS3;
            }
            return InstrumentSeries.R10;
        }
    }
}
