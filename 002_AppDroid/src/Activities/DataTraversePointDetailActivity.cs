/*
 * Shows one computed traverse leg at a time in three blocks (station, backsight and foresight) and
 * lets the user step through the legs with previous and next buttons. The intent extra supplies a
 * traverse and a starting index. InitConfig reloads that traverse from the active job by name, and
 * ShowPointInfo copies the PointsResult entry at an index into the views and sets which buttons
 * are enabled. currIndex is the shared position: InitFields seeds it from the parameter, and the
 * two click handlers move it by one and redisplay.
 */
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.App;
using Android.Content.PM;
using Android.Content;


using Org.Xmlpull.V1;
using System;
using System.Linq;

using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.Utils;
using App.Droid.CustomViews;
using App.Droid.Methods;

using Newtonsoft.Json;
using Brimeto.Ems.Cross;
using Log = Brimeto.Ems.Cross.Log;

using Android.Graphics;
using System.Text;
using System.Globalization;

namespace App.Droid.Activities
{
	/// <summary>
	/// The screen is locked to portrait, and the listed configuration changes are handled by the
	/// running activity, so Android does not recreate it for them.
	/// </summary>
	[Activity(Label = "DataTraversePointDetailActivity", Icon="@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
	public class DataTraversePointDetailActivity : AtomBaseActivity
	{
		//ViewsDeclaration
		TableLayout layoutStation;
		/// <summary>
		/// Station block: FindViews hides its HA, VA and SD rows, so only the name, north, east and
		/// elevation show, although ShowPointInfo still writes all six values.
		/// </summary>
		TextView pointNameStation;
		DistanceTextView northStation;
		DistanceTextView eastStation;
		DistanceTextView elevationStation;
		AngleTextView haStation;
		AngleTextView vaStation;
		DistanceTextView sdStation;

		/// <summary>
		/// Backsight block, trimmed the other way round: FindViews hides its north, east and
		/// elevation rows, leaving the name, HA, VA and SD visible.
		/// </summary>
		TableLayout layoutBacksight;
		TextView pointNameBacksight;
		DistanceTextView northBacksight;
		DistanceTextView eastBacksight;
		DistanceTextView elevationBacksight;
		AngleTextView haBacksight;
		AngleTextView vaBacksight;
		DistanceTextView sdBacksight;

		/// <summary>
		/// Foresight block, trimmed the same way as the backsight block.
		/// </summary>
		TableLayout layoutForesight;
		TextView pointNameForesight;
		DistanceTextView northForesight;
		DistanceTextView eastForesight;
		DistanceTextView elevationForesight;
		AngleTextView haForesight;
		AngleTextView vaForesight;
		DistanceTextView sdForesight;

		Button previous;
		Button next;

		//Variables declaration
		TraversePointDetailParam traverseParam;
		/// <summary>
		/// The traverse reloaded from the active job in InitConfig, not the copy carried in
		/// traverseParam; it stays null when no job is active or no traverse has the same name.
		/// </summary>
		TraversePoco traverse;
		JobPoco jobPoco;
		/// <summary>
		/// Index into traverse.PointsResult of the leg on screen; it starts at
		/// traverseParam.pointIndex and is changed only by the two click handlers.
		/// </summary>
		int currIndex;

		/// <summary>
		/// Points of the leg on screen, replaced on each ShowPointInfo call; a null point hides its
		/// whole block.
		/// </summary>
		private PointPoco station;
		private PointPoco backsight;
		private PointPoco foresight;


		#region OverrideMethods
		protected override void SetContentView()
		{
			SetContentView(Resource.Layout.DataTraversePointDetailLayout);
		}

		protected override void Initialize()
		{
			//Activity Title
			if (ActionBar != null)
			{
				ActionBar.SetTitle(Resources.GetString(Resource.String.app_menu_traverse), PlateauService.jobService.ActiveJob);
			}

			// This must be set before InitFields and InitConfig run, because both read
			// traverseParam.
			traverseParam = JsonConvert.DeserializeObject<TraversePointDetailParam>(Intent.GetStringExtra(ConstValue.NavToKey));
			base.Initialize();
		}

		protected override void DestroyEvents()
		{
			// The null checks let teardown run even when FindViews never assigned the buttons.
			if (previous != null)
			{
				previous.Click -= previous_Click;
			}
			if (next != null)
			{
				next.Click -= next_Click;
			}
		}

		protected override void DestroyObjects()
		{
		}

		protected override void FindViews()
		{
			layoutStation = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutStation);
			pointNameStation = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointNameStation);
			northStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northStation);
			eastStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastStation);
			elevationStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationStation);
			// This is called with the rows' common container and the north and east rows. Only the
			// station block gets it, and it is also the only block whose coordinate rows stay
			// visible.
			AtomViewMethods.SwapNorthEast((ViewGroup)northStation.Parent.Parent, (View)northStation.Parent, (View)eastStation.Parent);
			// The HA, VA and SD views are still looked up so that ShowPointInfo can write them,
			// but their rows are hidden just below.
			haStation = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.haStation);
			vaStation = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.vaStation);
			sdStation = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.sdStation);
			((View)haStation.Parent).Visibility = ViewStates.Gone;
			((View)vaStation.Parent).Visibility = ViewStates.Gone;
			((View)sdStation.Parent).Visibility = ViewStates.Gone;

			layoutBacksight = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutBacksight);
			pointNameBacksight = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointNameBacksight);
			// The backsight coordinate views are found and their rows then hidden, in the same way
			// as the foresight ones further down.
			northBacksight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northBacksight);
			eastBacksight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastBacksight);
			elevationBacksight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationBacksight);
			haBacksight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.haBacksight);
			vaBacksight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.vaBacksight);
			sdBacksight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.sdBacksight);
			((View)northBacksight.Parent).Visibility = ViewStates.Gone;
			((View)eastBacksight.Parent).Visibility = ViewStates.Gone;
			((View)elevationBacksight.Parent).Visibility = ViewStates.Gone;

			layoutForesight = BaseViewMethods.FindViewById<TableLayout>(viewList, this, Resource.Id.layoutForesight);
			pointNameForesight = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.pointNameForesight);
			northForesight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.northForesight);
			eastForesight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.eastForesight);
			elevationForesight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.elevationForesight);
			haForesight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.haForesight);
			vaForesight = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.vaForesight);
			sdForesight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.sdForesight);
			((View)northForesight.Parent).Visibility = ViewStates.Gone;
			((View)eastForesight.Parent).Visibility = ViewStates.Gone;
			((View)elevationForesight.Parent).Visibility = ViewStates.Gone;

			previous = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.previous);
			next = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.next);
		}

		protected override void InitFields()
		{
			// InitConfig displays traverseParam.pointIndex directly, so this copy must start at
			// the same value for the buttons to step from the leg on screen.
			currIndex = traverseParam.pointIndex;
		}

		protected override void InitConfig()
		{
			try
			{
				jobPoco = PlateauService.jobService.GetActiveJob();
				if (jobPoco != null)
				{
					// Keeps the traverses whose Name equals the passed name exactly; if there are
					// duplicates, the first in the order chosen by IsDataOrderDesending is used.
					var traverses = PlateauService.jobService.ListTraverses(jobPoco, AtomMiscMethods.IsDataOrderDesending()).Where(x => x.Name == traverseParam.poco.Name);
					// With no match, nothing is displayed, traverse stays null and the blocks keep
					// their layout defaults.
					if (traverses.Count() > 0)
					{
						traverse = traverses.ElementAt<TraversePoco>(0);
						ShowPointInfo(traverseParam.pointIndex);
					}
				}
			}
			catch (Exception exc)
			{
				Log.Logger(this).Error(exc.ToString());
			}
		}

		private void ShowPointInfo(int index)
		{
			try
			{
				// An out-of-range index leaves the views and buttons unchanged: with 5 results the
				// valid indexes are 0 to 4, so 5 or -1 returns here.
				if (index < 0 || index > (traverse.PointsResult.Count - 1))
				{
					return;
				}

				station = traverse.PointsResult[index].Station;
				backsight = traverse.PointsResult[index].Backsight;
				foresight = traverse.PointsResult[index].Foresight;

				//Station
				if (station != null)
				{
					layoutStation.Visibility = ViewStates.Visible;
					pointNameStation.Text = station.Name;
					// InvariantCulture always uses '.' as the decimal separator whatever the
					// device locale, so 1234.5 becomes "1234.5" and never "1234,5".
					northStation.DistanceText = station.North.ToString(CultureInfo.InvariantCulture);
					eastStation.DistanceText = station.East.ToString(CultureInfo.InvariantCulture);
					elevationStation.DistanceText = station.Elevation.ToString(CultureInfo.InvariantCulture);
					haStation.AngleText = station.HA.ToString(CultureInfo.InvariantCulture);
					vaStation.AngleText = station.VA.ToString(CultureInfo.InvariantCulture);
					sdStation.DistanceText = station.SD.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					// Gone rather than Invisible, so an absent point takes no space in the layout.
					layoutStation.Visibility = ViewStates.Gone;
				}
				//Backsight
				if (backsight != null)
				{
					layoutBacksight.Visibility = ViewStates.Visible;
					pointNameBacksight.Text = backsight.Name;
					northBacksight.DistanceText = backsight.North.ToString(CultureInfo.InvariantCulture);
					eastBacksight.DistanceText = backsight.East.ToString(CultureInfo.InvariantCulture);
					elevationBacksight.DistanceText = backsight.Elevation.ToString(CultureInfo.InvariantCulture);
					haBacksight.AngleText = backsight.HA.ToString(CultureInfo.InvariantCulture);
					vaBacksight.AngleText = backsight.VA.ToString(CultureInfo.InvariantCulture);
					sdBacksight.DistanceText = backsight.SD.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					layoutBacksight.Visibility = ViewStates.Gone;
				}
				//Foresight
				if (foresight != null)
				{
					layoutForesight.Visibility = ViewStates.Visible;
					pointNameForesight.Text = foresight.Name;
					northForesight.DistanceText = foresight.North.ToString(CultureInfo.InvariantCulture);
					eastForesight.DistanceText = foresight.East.ToString(CultureInfo.InvariantCulture);
					elevationForesight.DistanceText = foresight.Elevation.ToString(CultureInfo.InvariantCulture);
					haForesight.AngleText = foresight.HA.ToString(CultureInfo.InvariantCulture);
					vaForesight.AngleText = foresight.VA.ToString(CultureInfo.InvariantCulture);
					sdForesight.DistanceText = foresight.SD.ToString(CultureInfo.InvariantCulture);
				}
				else
				{
					layoutForesight.Visibility = ViewStates.Gone;
				}

				// The buttons follow the position. With 5 results, index 0 turns previous off and
				// next on, index 4 turns previous on and next off, and indexes 1 to 3 turn both
				// on.
				if (index == 0)
				{
					previous.Enabled = false;
					next.Enabled = true;
					// With a single result, index 0 is both the first and the last leg, so this
					// check turns next back off and both buttons end up disabled.
					if (index == (traverse.PointsResult.Count - 1))
					{
						next.Enabled = false;
					}
				}
				else
				{
					if (index == (traverse.PointsResult.Count - 1))
					{
						previous.Enabled = true;
						next.Enabled = false;
					}
					else
					{
						previous.Enabled = true;
						next.Enabled = true;
					}
				}
			}
			catch (Exception exc)
			{
				// Errors are only logged; any views already filled keep their new values.
				Log.Logger(this).Error(exc.ToString());
			}
		}

		protected override void InitViews()
		{
			// These handlers are removed again in DestroyEvents.
			previous.Click += previous_Click;
			next.Click += next_Click;
		}
		#endregion

		#region ctrl events
		private void previous_Click(object sender, EventArgs e)
		{
			try
			{
				// Without this guard, --currIndex would reach -1 before ShowPointInfo rejected it,
				// leaving the stored position off the list.
				if (currIndex - 1 < 0)
				{
					return;
				}

				// The pre-decrement updates currIndex before the call, so the stored index and the
				// displayed leg move together: from 3 the display goes to 2.
				ShowPointInfo(--currIndex);
			}
			catch (Exception exc)
			{
				// After a failure both buttons are enabled, so the user can still try either
				// direction.
				Log.Logger(this).Error(exc.ToString());
				previous.Enabled = true;
				next.Enabled = true;
			}
		}

		private void next_Click(object sender, EventArgs e)
		{
			try
			{
				// Upper bound: with 5 results, currIndex 4 gives 4 + 1 = 5 > 4 and returns, so the
				// index never passes the last leg.
				if (currIndex + 1 > traverse.PointsResult.Count - 1)
				{
					return;
				}

				ShowPointInfo(++currIndex);
			}
			catch (Exception exc)
			{
				Log.Logger(this).Error(exc.ToString());
				previous.Enabled = true;
				next.Enabled = true;
			}
		}
		#endregion
	}
}
