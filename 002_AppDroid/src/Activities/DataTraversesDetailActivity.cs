/*
 * Finds a traverse by name in the job from the intent extra, fills the header labels and binds the
 * traverse's PointsResult to the table. InitConfig does the lookup and the binding. The click
 * handler then passes the loaded traverse and the tapped row position to
 * DataTraversePointDetailActivity, which uses that position as its index into PointsResult. The
 * adapter is given PointsResult itself, so a row position and a point index refer to the same
 * list.
 */
using System;

using Android.Widget;
using Android.Graphics;
using Android.Text;
using Android.Views;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.App;
using Android.Views.InputMethods;

using Android.Text.Method;
using Android.Views.Animations;
using Android.Content;
using Android.Util;
using Android.Content.Res;
using Android.OS;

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

namespace App.Droid.Activities
{
	/// <summary>
	/// Shows a traverse's name, its start point and backsight, its end point and foresight for
	/// connecting traverses only, and its computed legs. Tapping a leg opens the point detail page at
	/// that index.
	/// </summary>
	[Activity(Label = "DataTraversesDetailActivity", Icon="@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
	public class DataTraversesDetailActivity : AtomBaseActivity
	{
		TextView name;
		TextView startPointName;
		TextView startPointBacksightName;
		TextView endPointName;
		TextView endPointForesightName;
		ListView traverseDetailTable;
		ListViewTraverseDetailListAdapter traverseDetailTableAdapter;
		ProgressDialogView progress;
		ViewTraverseDetailParam traverseParam;
		/// <summary>
		/// Set only when a traverse with the passed name is found. Without it no adapter is bound,
		/// so there is no row to tap and the click handler never reads it.
		/// </summary>
		TraversePoco traverse;

		#region OverrideMethods
		protected override void SetContentView()
		{
			SetContentView(Resource.Layout.DataTraverseDetailLayout);
		}

		protected override void Initialize()
		{
			//Activity Title
			if (ActionBar != null)
			{
				ActionBar.SetTitle(Resources.GetString(Resource.String.app_menu_data_traverse_detail), PlateauService.jobService.ActiveJob);
			}
			// Carries the job and the traverse to show; only the traverse's Name is used, to find
			// the current copy in the job.
			traverseParam = JsonConvert.DeserializeObject<ViewTraverseDetailParam>(Intent.GetStringExtra(ConstValue.NavToKey));
			base.Initialize();
		}

		protected override void DestroyEvents()
		{
			if (traverseDetailTable != null)
			{
				traverseDetailTable.ItemClick -= traverseDetailTable_ItemClick;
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
			name = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.name);
			startPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.startPointName);
			startPointBacksightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.startPointBacksightName);
			endPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.endPointName);
			endPointForesightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.endPointForesightName);
			traverseDetailTable = BaseViewMethods.FindViewById<ListView>(viewList, this, Resource.Id.traverseDetailTable);
		}

		protected override void InitFields()
		{
			// Created here and dismissed in DestroyObjects.
			progress = new ProgressDialogView(this, Resource.String.dialogSearchMsg);
		}

		protected override void InitConfig()
		{
			try
			{
				// Without a parameter or a job, the header keeps its layout text and no list is
				// bound.
				if (traverseParam != null && traverseParam.jobPoco != null)
				{
					// Exact name match; if there are duplicates, the first in the order chosen by
					// IsDataOrderDesending is shown.
					var traverses = PlateauService.jobService.ListTraverses(traverseParam.jobPoco, AtomMiscMethods.IsDataOrderDesending()).Where(x => x.Name == traverseParam.poco.Name);
					if (traverses.Count() > 0)
					{
						traverse = traverses.ElementAt<TraversePoco>(0);
						name.Text = traverse.Name;
						// Each label is filled only when its point exists, so a missing point
						// leaves the layout's default text.
						if (traverse.StartPoint != null)
						{
							startPointName.Text = traverse.StartPoint.Name;
						}
						if (traverse.StartPointBacksight != null)
						{
							startPointBacksightName.Text = traverse.StartPointBacksight.Name;
						}
						if (traverse.EndPoint != null)
						{
							endPointName.Text = traverse.EndPoint.Name;
						}
						if (traverse.EndPointForesight != null)
						{
							endPointForesightName.Text = traverse.EndPointForesight.Name;
						}
						// Only connecting traverses end on a known point with a foresight, so for
						// other types those rows are hidden rather than left blank.
						if (traverse.TraverseType != TraverseType.Connecting)
						{
							((View)endPointName.Parent).Visibility = ViewStates.Gone;
							((View)endPointForesightName.Parent).Visibility = ViewStates.Gone;
						}
						
						// The adapter receives both the results and TurnAngleType.
						traverseDetailTableAdapter = new ListViewTraverseDetailListAdapter(this, traverse.PointsResult, traverse.TurnAngleType);
						traverseDetailTable.Adapter = traverseDetailTableAdapter;
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are only logged, so the page may stay partly filled.
				Log.Logger(this).Error(exc.ToString());
			}
		}

		protected override void InitViews()
		{
			traverseDetailTable.ItemClick += traverseDetailTable_ItemClick;
		}
		#endregion

		#region ctrl event
		void traverseDetailTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			var intent = new Intent(this, typeof(DataTraversePointDetailActivity));
			intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
			// e.Position becomes pointIndex, the point page's starting index into PointsResult.
			// That page reloads the traverse by poco.Name, so in practice the name and the index
			// decide what it shows.
			intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject((new TraversePointDetailParam()
			{
				poco = traverse,
				pointIndex = e.Position,
				typeActivity = this.GetType()
			})));
			StartActivity(intent);
		}
		#endregion
	}
}
