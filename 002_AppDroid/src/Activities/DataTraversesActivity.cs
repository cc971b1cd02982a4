/*
 * Lists the traverses of the job passed in the intent extra, and routes taps by the mode given in
 * that extra. Each traverse is wrapped unchecked in a TraverseCheck in checkTraverses, and the
 * adapter is built over that same list, so click positions index straight into it. A tap opens the
 * traverse detail page in view-only mode, or starts TraversePointsActivity with the traverse and
 * closes this page in select mode. A long press offers deletion behind a confirmation.
 */
using System;
using System.Collections.Generic;

using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.App;
using Android.Content;
using Android.Util;
using Android.Views.InputMethods;

using Android.Text.Method;
using Android.Views.Animations;
using Android.Content.Res;

using App.Services;
using App.Services.Poco;
using App.Services.Utils;

using App.Droid.Utils;
using App.Droid.CustomViews;
using App.Droid.Adapters;
using App.Droid.Methods;

using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Log = Brimeto.Ems.Cross.Log;

using System.Linq;
using Android.OS;

namespace App.Droid.Activities
{
	[Activity(Label = "DataTraversesActivity", Icon="@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
	public class DataTraversesActivity : AtomBaseActivity
	{
		ListView traverseTable;
		ListViewTraversesAdapter traverseTableAdapter;
		/// <summary>
		/// Backing list given to the adapter. The handlers depend on its order matching the rows,
		/// and a deletion removes the entry here before calling NotifyDataSetChanged.
		/// </summary>
		List<TraverseCheck> checkTraverses;
		ProgressDialogView progress;
		ViewTraversesParam traverseParam;

		#region OverrideMethods
		protected override void SetContentView()
		{
			SetContentView(Resource.Layout.DataTraversesLayout);
		}

		protected override void Initialize()
		{
			//Activity Title
			if (ActionBar != null)
			{
				ActionBar.SetTitle(Resources.GetString(Resource.String.app_menu_data_traverses), PlateauService.jobService.ActiveJob);
			}

			// Carries the job whose traverses are listed and the mode that traverseTable_ItemClick
			// checks.
			traverseParam = JsonConvert.DeserializeObject<ViewTraversesParam>(Intent.GetStringExtra(ConstValue.NavToKey));
			base.Initialize();
		}

		protected override void DestroyEvents()
		{
			if (traverseTable != null)
			{
				traverseTable.ItemClick -= traverseTable_ItemClick;
				traverseTable.ItemLongClick -= traverseTable_ItemLongClick;
			}
		}

		protected override void DestroyObjects()
		{
			if (progress != null)
			{
				progress.Dismiss();
			}
		}

		protected override void FindViews()
		{
			traverseTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.traversesTable);
		}

		protected override void InitFields()
		{
			progress = new ProgressDialogView(this, Resource.String.dialogSearchMsg);
			checkTraverses = new List<TraverseCheck>();
		}

		protected override void InitConfig()
		{
			try
			{
				// Cleared first so that a repeated call does not add the traverses twice. With no
				// job in the parameter the list stays empty and no adapter is set.
				checkTraverses.Clear();
				if (traverseParam.jobPoco != null)
				{
					var traverses = PlateauService.jobService.ListTraverses(traverseParam.jobPoco, AtomMiscMethods.IsDataOrderDesending());
					checkTraverses.AddRange(traverses.Select<TraversePoco, TraverseCheck>(x => new TraverseCheck {
						traverse = x,
						IsChecked = false
					}).ToList<TraverseCheck>());
					traverseTableAdapter = new ListViewTraversesAdapter(this, checkTraverses);
					traverseTable.Adapter = traverseTableAdapter;
				}
			}
			catch (Exception exc)
			{
				Log.Logger(this).Error(exc.ToString());
			}
		}

		protected override void InitViews()
		{
			traverseTable.ItemClick += traverseTable_ItemClick;
			traverseTable.ItemLongClick += traverseTable_ItemLongClick;
		}
		#endregion

		#region ctrl event
		void traverseTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			// View-only mode returns after starting the detail page, so this list stays open
			// underneath. A mode other than the two tested here does nothing.
			if (traverseParam.viewTraversesType == ViewTraversesType.ViewOnly)
			{
				var intent = new Intent(this, typeof(DataTraversesDetailActivity));
				// SingleTop with ClearTop reuses an instance of the target already in the task and
				// finishes the activities above it, so no second copy is stacked.
				intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
				intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject((new ViewTraverseDetailParam()
				{
					jobPoco = traverseParam.jobPoco,
					poco = checkTraverses[e.Position].traverse,
					viewTraverseDetailType = ViewTraverseDetailType.ViewOnly,
					typeActivity = this.GetType()
				})));
				StartActivity(intent);
				return;
			}

			if (traverseParam.viewTraversesType == ViewTraversesType.ViewAndSelect)
			{
				var intent = new Intent(this, typeof(TraversePointsActivity));
				intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
				intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject((new ActivityNavParam()
				{
					poco = checkTraverses[e.Position].traverse,
					typeActivity = this.GetType()
				})));
				StartActivity(intent);
				// Unlike the view-only case, this page is closed once the next one has started.
				Close();
			}
		}

		void traverseTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			// options and actions are parallel lists: the label at index 0 pairs with the action
			// at index 0.
			var options = new List<string>();
			options.Add(Resources.GetString(Resource.String.app_common_detail_popup_delete));
			var actions = new List<Action>();
			//Delete
			actions.Add((Action)(() =>
			{
				//Confirm delete traverse
				BasePopupMethods.AlertConfirm(this, Resource.String.app_common_warning, Resource.String.data_traverses_traverse_delete, () =>
				{
					try
					{
						// The service deletion runs first; if it throws, the catch skips the local
						// removal and the row stays. e.Position is the row that was long-pressed.
						PlateauService.jobService.DeleteTraverse(checkTraverses[e.Position].traverse, traverseParam.jobPoco);
						checkTraverses.RemoveAt(e.Position);
						traverseTableAdapter.NotifyDataSetChanged();
					}
					catch (Exception exc)
					{
						Log.Logger(this).Error(exc.ToString());
					}
					// The callback returns true whether or not the deletion succeeded.
					return true;
				}, null);
			}));

			BasePopupMethods.AlertSelect(this, options, actions, Resources.GetString(Resource.String.app_common_select));
		}
		#endregion
	}
}
