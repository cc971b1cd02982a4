/*
 * Runs a total-station stakeout along a line, arc or transition. The user picks or defines the
 * element and enters a station and a perpendicular offset, and the design north/east is computed
 * from that element's geometry. Which element type is handled comes from the LineStakeoutParam in
 * the launching intent, and most handlers branch on param.lineType. Start (or volume down)
 * validates the inputs and takes a single-shot measurement. The face-handling helper then hands
 * the observed point to StartStakeout, which fills the realtime station, offset, left/right,
 * forward/backward, down/up and horizontal-angle readouts. Ending restores the input rows, can
 * save the observed point with residuals against the target, and steps the station; leaving writes
 * the tolerance, element id and station back to the active job for LoadLastSaved to restore.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics;
using App.Services;
using App.Services.Poco;
using App.Services.Utils;
using App.Droid.CustomViews;
using App.Droid.Methods;
using App.Droid.Utils;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using Brimeto.Ems.Base;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;
using static Brimeto.Ems.Cross.Log;

namespace App.Droid.Activities
{
	/// <summary>
	/// Portrait only. The listed configuration changes are delivered to the running activity
	/// instead of recreating it, so the fields and a stakeout in progress survive locale, keyboard,
	/// orientation or screen-size changes.
	/// </summary>
	[Activity(Label = "StakeoutLineOpticalActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = (ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection))]
	public class StakeoutLineOpticalActivity : AtomBaseActivity
	{
		/// <summary>
		/// Graphic navigation between the measured and target points. Its Visibility also serves as
		/// the in-progress flag: it is Visible only from StartStakeout until EndStakeout, and the
		/// Home, Back and volume-key handlers branch on it.
		/// </summary>
		StakeoutNavigationOptical stakeoutNavigation;

		TableRow nameRow;
		TextView name;
		/// <summary>
		/// Station of the point to stake. Each text change recomputes the design north/east, and
		/// EndStakeout calls station.Add to move on after a stakeout that was not a quit.
		/// </summary>
		StationEditText station;


		TextView offsetText;
		/// <summary>
		/// Offset applied at the station through CalcLineCustomizedOffset. Empty or NaN text skips
		/// the offset in the Calc*TargetPoint methods, but stakeoutStart_Click refuses to start
		/// with it.
		/// </summary>
		DistanceEditText offset;

		TableRow designElevationRow;
		/// <summary>
		/// Design elevation typed by the user. StartStakeout copies it into targetPoint.Elevation,
		/// and the down/up readout compares against it.
		/// </summary>
		DistanceEditText designElevation;

		ImageButton selectFromList, selectFromMap, define;

		ImageButton stationLeft, stationRight;

		TableRow northRow;
		/// <summary>
		/// Read-only design coordinates, written by the Calc*TargetPoint path and cleared by
		/// ClearStakeoutPointInfo. StartStakeout parses them back from text, so they must hold
		/// numbers before a stakeout can start.
		/// </summary>
		DistanceTextView north;

		TableRow eastRow;
		DistanceTextView east;

		TableRow toleranceRow;
		/// <summary>
		/// Horizontal distance under which a measured point counts as on target. It colours the
		/// readouts in StartStakeout and decides in EndStakeoutHandler whether a confirmation is
		/// needed.
		/// </summary>
		DistanceEditText tolerance;

		TableRow toCurrentStationRow;
		StationTextView toCurrentStation;

		TextView toLineOffsetText;
		TableRow toLineOffsetRow;
		DistanceTextView toLineOffset;

		TextView toTargetOffsetText;
		TableRow toTargetOffsetRow;
		DistanceTextView toTargetOffset;

		TableRow haExpectedRow;
		AngleTextView haExpected;

		TableRow haOffsetRow;
		AngleTextView haOffset;

		TableRow leftRightRow;
		TextView leftRightText;
		DistanceTextView leftRight;

		TableRow forwardBackwardRow;
		TextView forwardBackwardText;
		DistanceTextView forwardBackward;

		TableRow downUpRow;
		TextView downUpText;
		DistanceTextView downUp;

		/// <summary>
		/// start also serves as "continue" while a stakeout runs (see SetStakeoutOperVissible). end
		/// and endAndSave are shown only during a stakeout.
		/// </summary>
		Button start, end, endAndSave;


		JobPoco jobPoco;
		/// <summary>
		/// Station setup of the active job. It supplies the instrument position, the backsight for
		/// the expected angle, and the station data copied onto saved points.
		/// </summary>
		OpticalStation stationSetup;
		/// <summary>
		/// observedPoint is the latest accepted measurement. targetPoint is replaced by a new
		/// object on every Calc*TargetPoint call, and StartStakeout overwrites its coordinates from
		/// the text fields.
		/// </summary>
		PointPoco observedPoint, targetPoint;
		/// <summary>
		/// Filled through ref by jobPoco.GetCrs in InitConfig.
		/// </summary>
		bool isGridCoor = false;

		/// <summary>
		/// Only the element matching param.lineType is loaded. The other two stay as the empty
		/// instances made in InitFields.
		/// </summary>
		LinePoco linePoco;
		ArcPoco arcPoco;
		TransitionPoco transitionPoco;

		/// <summary>
		/// Modal "measuring" dialog, shown by Measure and dismissed when the measurement task
		/// finishes. Its cancel action asks the instrument to stop.
		/// </summary>
		ProgressDialogView progressMeasuring;

		ICrs crs;
		OpticalSurveySettings opticalSurveySettings;
		/// <summary>
		/// Face state for MeasureWithFace. ChangeFace toggles faceType, and f1Point is passed by
		/// ref so the helper can keep a value across calls.
		/// </summary>
		FaceType faceType;
		PointPoco f1Point;

		/// <summary>
		/// Launch parameters. lineType selects the element kind, and with it titles, request codes
		/// and the geometry calls.
		/// </summary>
		LineStakeoutParam param;

		/// <summary>
		/// Adds settings and map actions to a custom action bar when one exists, then inflates the
		/// stakeout layout.
		/// </summary>
		protected override void SetContentView()
		{
			if (ActionBar != null)
			{
				actions = new List<CustomViewAction>() {
					new CustomViewAction(Resource.Drawable.setting, ShowSetting),
					new CustomViewAction(Resource.Drawable.map, ShowMap)
				};
				actionViewList = this.setActionBarCustomView(ActionBar, Resource.Layout.atom_actionbar, actions);
			}
			SetContentView(Resource.Layout.stakeout_line_optical);
		}

		protected override void Initialize()
		{
			// param is read by nearly every handler here (LoadLastSaved, the selectors, the
			// title), so it is deserialized from the intent before base initialization runs.
			param = JsonConvert.DeserializeObject<LineStakeoutParam>(Intent.GetStringExtra(ConstValue.NavToKey));
			base.Initialize();
		}

		protected override void OnResume()
		{
			base.OnResume();
			if (ActionBar != null)
			{
				var str = string.Empty;
				// Title text follows the element type. Any other lineType leaves the title text
				// empty.
				if (param.lineType == LineType.Line)
					str = Resources.GetString(Resource.String.body_line);
				else if (param.lineType == LineType.Arc)
					str = Resources.GetString(Resource.String.body_arc);
				else if (param.lineType == LineType.Transition)
					str = Resources.GetString(Resource.String.body_stake_transition);
				ActionBar.SetTitle(str, PlateauService.jobService.ActiveJob);
			}
			// Re-read on every resume, because the active job may have changed while another
			// screen was open.
			jobPoco = PlateauService.jobService.GetActiveJob();
		}

		protected override void DestroyEvents()
		{
			// Each view may still be null if finding views did not complete, so every unsubscribe
			// is guarded.
			if (selectFromList != null)
				selectFromList.Click -= SelectFromList_Click;
			if (selectFromMap != null)
				selectFromMap.Click -= SelectFromMap_Click;
			if (define != null)
				define.Click -= define_Click;
			if (stationLeft != null)
				stationLeft.Click -= stakeoutLineStationLeft_Click;
			if (stationRight != null)
				stationRight.Click -= stakeoutLineStationRight_Click;
			if (station != null)
				station.AfterTextChanged -= Station_AfterTextChanged;
			if (offset != null)
				offset.AfterTextChanged -= Offset_AfterTextChanged;
			if (start != null)
				start.Click -= stakeoutStart_Click;
			if (end != null)
				end.Click -= stakeoutEnd_Click;
			if (endAndSave != null)
				endAndSave.Click -= stakeoutEndAndSave_Click;
		}

		protected override void DestroyObjects()
		{
			// Closes the measuring dialog if the activity goes away during a measurement.
			if (progressMeasuring != null)
				progressMeasuring.Dismiss();
		}

		protected override void FindViews()
		{
			// Views are looked up through BaseViewMethods with the shared viewList.
			stakeoutNavigation = BaseViewMethods.FindViewById<StakeoutNavigationOptical>(viewList, this, Resource.Id.stakeout_navigation);

			nameRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow1);
			name = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineName);
			station = BaseViewMethods.FindViewById<StationEditText>(viewList, this, Resource.Id.stakeoutLineStation);
			stationLeft = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineLeft);
			stationRight = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineRight);

			offset = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutLineOffset);
			offsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineOffsetText);
			// Label is the offset caption followed by the direction hint in parentheses.
			offsetText.Text = GetString(Resource.String.body_stake_line_offset_value) + "(" + GetString(Resource.String.body_offset_direction) + ")";
			designElevationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow1_1);
			designElevation = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutLineDesignElevation);
			selectFromList = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineSelectFromList);
			selectFromMap = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineSelectFromMap);
			define = BaseViewMethods.FindViewById<ImageButton>(viewList, this, Resource.Id.stakeoutLineDefine);

			northRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow3);
			north = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineNorth);
			eastRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow4);
			east = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineEast);

			toleranceRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow6);
			tolerance = BaseViewMethods.FindViewById<DistanceEditText>(viewList, this, Resource.Id.stakeoutLineTolerance);
			// Default tolerance. LoadLastSaved replaces it with the job's last tolerance when one
			// is stored.
			tolerance.DistanceText = "0.03";
			// Hands the table (the north row's parent) and both rows to SwapNorthEast, which can
			// reorder the north and east rows.
			AtomViewMethods.SwapNorthEast((ViewGroup)north.Parent.Parent, (View)north.Parent, (View)east.Parent);
			toCurrentStationRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow7_1);
			toLineOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow7_2);
			toCurrentStation = BaseViewMethods.FindViewById<StationTextView>(viewList, this, Resource.Id.stakeoutLineToCurrentStation);
			toLineOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineToLineOffsetText);
			toLineOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineToLineOffset);
			toTargetOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow7_3);
			toTargetOffsetText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineToTargetOffsetText);
			toTargetOffset = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineToTargetOffset);

			haExpectedRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow8_4);
			haExpected = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.stakeoutLineHAExpected);
			haOffsetRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow8_5);
			haOffset = BaseViewMethods.FindViewById<AngleTextView>(viewList, this, Resource.Id.stakeoutLineHAOffset);

			leftRightRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow9_7);
			leftRightText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineLeftRightText);
			leftRight = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineLeftRight);
			forwardBackwardRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow9_8);
			forwardBackwardText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineForwardBackwardText);
			forwardBackward = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineForwardBackward);
			downUpRow = BaseViewMethods.FindViewById<TableRow>(viewList, this, Resource.Id.tableRow9_9);
			downUpText = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.stakeoutLineDownUpText);
			downUp = BaseViewMethods.FindViewById<DistanceTextView>(viewList, this, Resource.Id.stakeoutLineDownUp);

			start = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.start);
			end = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.end);
			endAndSave = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.endAndSave);

			//隐藏结果
			haExpectedRow.Visibility = ViewStates.Gone;
			haOffsetRow.Visibility = ViewStates.Gone;

			leftRightRow.Visibility = ViewStates.Gone;
			forwardBackwardRow.Visibility = ViewStates.Gone;
			downUpRow.Visibility = ViewStates.Gone;
			stakeoutNavigation.Visibility = ViewStates.Gone;
			toCurrentStationRow.Visibility = ViewStates.Gone;
			toLineOffsetRow.Visibility = ViewStates.Gone;
			toTargetOffsetRow.Visibility = ViewStates.Gone;
			// Initial state is the input screen: all result rows and the navigation are hidden,
			// and only start is shown.
			start.Visibility = ViewStates.Visible;
			end.Visibility = ViewStates.Gone;
			endAndSave.Visibility = ViewStates.Gone;
		}

		protected override void InitFields()
		{
			// The lambda is the dialog's cancel action. It requests CancelMeasureAsync and, back
			// on the UI thread, shows a toast only if that task ran to completion with a
			// successful result.
			progressMeasuring = new ProgressDialogView(this, Resource.String.body_measuring, true, false, (o, e) =>
			{
				PlateauService.totalStationService.CancelMeasureAsync().ContinueWith(x =>
				{
					if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
					{
						if (x.Result.IsSuccess())
						{
							this.ToastShow(Resource.String.warn_cancel_measure, ToastLength.Short);
						}
					}
				}, TaskScheduler.FromCurrentSynchronizationContext());
			}, false, false);

			// The line starts as an empty instance with a Points list, so it is non-null before
			// anything is loaded. LoadLine can later set it to null.
			linePoco = new LinePoco();
			linePoco.Points = new List<PointPoco>();

			arcPoco = new ArcPoco();

			transitionPoco = new TransitionPoco();
		}

		protected override void InitConfig()
		{
			try
			{
				// The perspective setting decides whether navigation is drawn from the station's
				// point of view. OnActivityResult refreshes it after the settings screen.
				opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
				stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.StationPerspective;

				jobPoco = PlateauService.jobService.GetActiveJob();
				if (jobPoco != null)
				{
					stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);
					// Coordinate system used when loading elements and saving points. isGridCoor
					// and the navigation view are passed in as well.
					crs = jobPoco.GetCrs(ref isGridCoor, true, null, stakeoutNavigation);

					// Resets the design fields to empty coordinates and zero offset and elevation.
					// Without an active job only an alert is shown.
					UpdateStakeoutView();
				}
				else
					this.AlertOK(Resource.String.warn_job_not_found);
			}
			catch (Exception e)
			{
				// Any failure while reading settings or the job is logged, and the screen stays in
				// whatever state it reached.
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
		}

		/// <summary>
		/// 加载上次保存的对象
		/// </summary>
		private void LoadLastSaved()
		{
			// Restores the element and station of the previous session for this line type from the
			// job.
			if (jobPoco == null)
				return;
			switch (param.lineType)
			{
				case LineType.Line:
					// Id -1 means nothing was staked before for this type. Loading sets the
					// station to the element's start, then the saved station overrides it; for
					// example start 0 and saved 40 leaves 40.
					if (jobPoco.LastStakeoutLine.Id != -1)
					{
						LoadLine(jobPoco.LastStakeoutLine.Id);
						station.Station = jobPoco.LastStakeoutLine.Station;
					}
					break;
				case LineType.Arc:
					if (jobPoco.LastStakeoutArc.Id != -1)
					{
						LoadArc(jobPoco.LastStakeoutArc.Id);
						station.Station = jobPoco.LastStakeoutArc.Station;
					}
					break;
				case LineType.Transition:
					if (jobPoco.LastStakeoutTransition.Id != -1)
					{
						LoadTransition(jobPoco.LastStakeoutTransition.Id);
						station.Station = jobPoco.LastStakeoutTransition.Station;
					}
					break;
				default:
					break;
			}

			// A blank stored tolerance keeps the current value, which is 0.03 on a fresh screen.
			if (!string.IsNullOrWhiteSpace(jobPoco.LastTolerenceStakeout))
				tolerance.DistanceText = jobPoco.LastTolerenceStakeout;
		}

		private void SetStakeoutTargetVisible(bool visible)
		{
			// Input-side rows: name, station step buttons, design elevation, north, east and
			// tolerance. All are hidden during a stakeout.
			nameRow.Visibility = visible.GetVisblility();
			stationLeft.Visibility = visible.GetVisblility();
			stationRight.Visibility = visible.GetVisblility();
			designElevationRow.Visibility = visible.GetVisblility();
			northRow.Visibility = visible.GetVisblility();
			eastRow.Visibility = visible.GetVisblility();
			toleranceRow.Visibility = visible.GetVisblility();
		}

		/// <summary>
		/// true is the idle state: the button reads start and end/save are hidden. false relabels
		/// it continue and shows end and endAndSave.
		/// </summary>
		private void SetStakeoutOperVissible(bool visible)
		{
			if (visible)
			{
				start.Text = Resources.GetString(Resource.String.head_start);
			}
			else
			{
				start.Text = Resources.GetString(Resource.String.head_continue);
			}
			end.Visibility = (!visible).GetVisblility();
			endAndSave.Visibility = (!visible).GetVisblility();
		}

		private void SetStakeoutDirectionVisible(bool visible)
		{
			// Every result row plus the navigation view. The navigation's visibility set here is
			// what the key handlers test.
			haExpectedRow.Visibility = visible.GetVisblility();
			haOffsetRow.Visibility = visible.GetVisblility();

			forwardBackwardRow.Visibility = visible.GetVisblility();
			leftRightRow.Visibility = visible.GetVisblility();
			downUpRow.Visibility = visible.GetVisblility();
			toCurrentStationRow.Visibility = visible.GetVisblility();
			toLineOffsetRow.Visibility = visible.GetVisblility();
			toTargetOffsetRow.Visibility = visible.GetVisblility();
			stakeoutNavigation.Visibility = visible.GetVisblility();
		}

		private void SetStakeoutEnable(bool enable)
		{
			// Locks station and offset while a stakeout runs, so the target cannot change under
			// the readouts. The background and padding are switched to match.
			station.Enabled = enable;
			offset.Enabled = enable;

			station.SwitchViewPaddingAndBackground(enable, Resource.Drawable.textbox_2, Resource.Color.white, 0, 0, 10, 0);
			offset.SwitchViewPaddingAndBackground(enable, Resource.Drawable.textbox_2, Resource.Color.white, 0, 0, 10, 0);
		}

		protected override void InitViews()
		{
			// Handlers are attached before LoadLastSaved, so its station changes go through the
			// normal recompute path.
			selectFromList.Click += SelectFromList_Click;
			selectFromMap.Click += SelectFromMap_Click;
			define.Click += define_Click;
			stationLeft.Click += stakeoutLineStationLeft_Click;
			stationRight.Click += stakeoutLineStationRight_Click;
			station.AfterTextChanged += Station_AfterTextChanged;
			offset.AfterTextChanged += Offset_AfterTextChanged;

			start.Click += stakeoutStart_Click;
			end.Click += stakeoutEnd_Click;
			endAndSave.Click += stakeoutEndAndSave_Click;

			LoadLastSaved();
		}

		private void SelectFromList_Click(object sender, EventArgs e)
		{
			// Opens the list screen for the element kind in select mode. Each kind has its own
			// request code, which OnActivityResult uses to know what to load.
			if (param.lineType == LineType.Line)
			{
				this.StartDataLinesActivity(new ViewLinesParam()
				{
					typeActivity = this.GetType(),
					viewLinesType = ViewLinesType.ViewAndSelect,
					jobPoco = jobPoco
				}, AtomRequestCode.stakeout_optical_line_select_from_list);
			}
			else if (param.lineType == LineType.Arc)
			{
				this.StartDataArcsActivity(new ViewArcsParam()
				{
					typeActivity = this.GetType(),
					viewArcsType = ViewArcsType.ViewAndSelect,
					jobPoco = jobPoco
				}, AtomRequestCode.stakeout_optical_arc_select_from_list);
			}
			else if (param.lineType == LineType.Transition)
			{
				this.StartDataTransitionsActivity(new ViewTransitionsParam()
				{
					typeActivity = this.GetType(),
					viewTransitionsType = ViewTransitionsType.ViewAndSelect,
					jobPoco = jobPoco
				}, AtomRequestCode.stakeout_optical_transition_select_from_list);
			}
		}

		private void SelectFromMap_Click(object sender, EventArgs e)
		{
			// Opens the map in geometry-selection mode. requestCode stays 0 for an unknown
			// lineType, and OnActivityResult then ignores the result.
			Intent intent = new Intent(this, typeof(MapActivity));
			intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new MapParam()
			{
				typeActivity = this.GetType(),
				operationType = MapOperationType.SelectGeometry,
			}));
			var requestCode = 0;
			if (param.lineType == LineType.Line)
				requestCode = AtomRequestCode.stakeout_optical_line_select_from_map;
			else if (param.lineType == LineType.Arc)
				requestCode = AtomRequestCode.stakeout_optical_arc_select_from_map;
			else if (param.lineType == LineType.Transition)
				requestCode = AtomRequestCode.stakeout_optical_transition_select_from_map;
			StartActivityForResult(intent, requestCode);
		}

		void stakeoutLineStationRight_Click(object sender, EventArgs e)
		{
			// Steps the station forward; stakeoutLineStationLeft_Click steps it back with Sub.
			station.Add();
		}

		void stakeoutLineStationLeft_Click(object sender, EventArgs e)
		{
			station.Sub();
		}

		private void Station_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			// Station and offset edits both lead to ChangeTargePointCoordinate, which recomputes
			// the design point.
			ChangeTargePointCoordinate();
		}

		private void Offset_AfterTextChanged(object sender, AfterTextChangedEventArgs e)
		{
			ChangeTargePointCoordinate();
		}

		private void ChangeTargePointCoordinate()
		{
			// Chooses the calculation by element kind. An unknown lineType leaves the coordinates
			// unchanged.
			if (param.lineType == LineType.Line)
			{
				ChangeLineTargetPointCoordinate();
			}
			else if (param.lineType == LineType.Arc)
			{
				ChangeArcTargetPointCoordinate();
			}
			else if (param.lineType == LineType.Transition)
			{
				ChangeTransitionTargetPointCoordinate();
			}
		}

		private void ChangeLineTargetPointCoordinate()
		{
			try
			{
				// A null result means no element, an invalid station, or (for transitions) no
				// coordinate; the fields are then left as they are. Exceptions are logged, not
				// shown.
				var position = CalcLineTargetPoint();
				if (position == null)
					return;
				// Invariant culture keeps a decimal point, so DoubleParse in StartStakeout can
				// read the text back.
				north.DistanceText = position.North.ToString(CultureInfo.InvariantCulture);
				east.DistanceText = position.East.ToString(CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
		}

		private void ChangeArcTargetPointCoordinate()
		{
			try
			{
				var position = CalcArcTargetPoint();
				if (position == null)
					return;
				north.DistanceText = position.North.ToString(CultureInfo.InvariantCulture);
				east.DistanceText = position.East.ToString(CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
		}

		private void ChangeTransitionTargetPointCoordinate()
		{
			try
			{
				var position = CalcTransitionTargetPoint();
				if (position == null)
					return;
				north.DistanceText = position.North.ToString(CultureInfo.InvariantCulture);
				east.DistanceText = position.East.ToString(CultureInfo.InvariantCulture);
			}
			catch (Exception e)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
		}

		private PointPoco CalcLineTargetPoint()
		{
			// Line design point. It turns the absolute station into a distance from the line
			// start, gets the point there, then shifts it by the offset along the line's Azimuth.
			if (linePoco == null)
				return null;

			var position = new PointPoco();

			// The service takes distance along the element, not absolute station. For example
			// station 120 on a line starting at 100 gives 20; an unparseable station yields NaN
			// and an alert.
			var sta = station.Station - linePoco.StartStation;

			if (double.IsNaN(sta))
			{
				this.AlertOK(Resource.String.warn_station_is_invalid);
				return null;
			}

			var result = PlateauService.cogoService.CalcLineCoordinateByStation(linePoco, sta);
			position.East = result.East;
			position.North = result.North;

			if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
			{
				var ot = offset.DistanceText.DoubleParse();
				// The offset is applied relative to the line's own azimuth, so one direction and
				// one distance value cover the whole line.
				var offsetResult = PlateauService.cogoService.CalcLineCustomizedOffset(new double[2] { result.East, result.North }, linePoco.Azimuth, ot);
				position.East = offsetResult[0];
				position.North = offsetResult[1];
			}
			// targetPoint is replaced with a new object holding only north and east. Its elevation
			// is filled later, in StartStakeout.
			targetPoint = new PointPoco()
			{
				North = position.North,
				East = position.East
			};
			return position;
		}

		private PointPoco CalcArcTargetPoint()
		{
			if (arcPoco == null)
				return null;

			var position = new PointPoco();

			// Same distance-from-start rule as the line.
			var sta = station.Station - arcPoco.StartStation;

			if (double.IsNaN(sta))
			{
				this.AlertOK(Resource.String.warn_station_is_invalid);
				return null;
			}

			var result = PlateauService.cogoService.CalcArcCoordinateByStation(arcPoco, sta);
			position.East = result.East;
			position.North = result.North;

			if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
			{
				Degree orientation;
				// Offset direction is perpendicular to the radius: the azimuth from the center to
				// the arc point, plus 90 for clockwise arcs or minus 90 otherwise. For example a
				// radius azimuth of 30 gives 120 clockwise and -60 counter-clockwise.
				var azi = PlateauService.cogoService.CalcAzimuthByTwoPoints((GeometryPointPoco)arcPoco.Center, result);
				if (arcPoco.Direction == LineDirection.Clockwise)
					orientation = (Degree)(azi + 90);
				else
					orientation = (Degree)(azi - 90);

				var ot = offset.DistanceText.DoubleParse();
				var offsetResult = PlateauService.cogoService.CalcLineCustomizedOffset(new double[2] { result.East, result.North }, orientation, ot);
				position.East = offsetResult[0];
				position.North = offsetResult[1];
			}
			targetPoint = new PointPoco()
			{
				North = position.North,
				East = position.East
			};
			return position;
		}

		private PointPoco CalcTransitionTargetPoint()
		{
			if (transitionPoco == null)
				return null;

			var position = new PointPoco();

			// Same distance-from-start rule as the line.
			var sta = station.Station - transitionPoco.StartStation;

			if (double.IsNaN(sta))
			{
				this.AlertOK(Resource.String.warn_station_is_invalid);
				return null;
			}

			var result = PlateauService.cogoService.CalcTransitionCoordinateByStation(transitionPoco, sta);
			// When no coordinate exists for the station the design coordinates are cleared and
			// nothing is returned.
			if (result == null)
			{
				ClearStakeoutPointInfo();
				return null;
			}
			position.East = result.East;
			position.North = result.North;

			if (!BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
			{
				var ot = offset.DistanceText.DoubleParse();
				// Offset direction is the tangent azimuth of the transition at the same distance
				// from its start.
				var orientation = (Degree)PlateauService.cogoService.CalcTransitionTangentAzimuth(transitionPoco, sta);
				var offsetResult = PlateauService.cogoService.CalcLineCustomizedOffset(new double[2] { result.East, result.North }, orientation, ot);
				position.East = offsetResult[0];
				position.North = offsetResult[1];
			}
			targetPoint = new PointPoco()
			{
				North = position.North,
				East = position.East
			};
			return position;
		}

		void define_Click(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(DefineLineActivity));
			// ClearTop and SingleTop reuse an existing define screen in the task instead of
			// stacking a new one. The request code again encodes the element kind.
			intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
			intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new DefineLinesParam()
			{
				typeActivity = this.GetType(),
				lineType = param.lineType
			}));
			var requestCode = 0;
			if (param.lineType == LineType.Line)
				requestCode = AtomRequestCode.stakeout_optical_line_define;
			else if (param.lineType == LineType.Arc)
				requestCode = AtomRequestCode.stakeout_optical_arc_define;
			else if (param.lineType == LineType.Transition)
				requestCode = AtomRequestCode.stakeout_optical_transition_define;
			StartActivityForResult(intent, requestCode);
		}

		private void ClearStakeoutPointInfo()
		{
			// Empty text makes stakeoutStart_Click stop with the "coordinate empty" alert until a
			// valid point is computed.
			north.DistanceText = string.Empty;
			east.DistanceText = string.Empty;
		}

		#region 放样操作
		void stakeoutStart_Click(object sender, EventArgs e)
		{
			try
			{
				// Hides the keyboard so the result rows are visible once measuring starts.
				this.HideKeyboard(CurrentFocus);

				//检查试用次数
				if (param.lineType == LineType.Line)
				{
					// Checks the usage limit against the number of intervals from the element
					// start. For example station 150, start 100 and interval 25 give 2.
					if (this.IsStakeoutStationExceed(jobPoco, (Math.Abs(station.Station - linePoco.StartStation) / linePoco.Interval)))
						return;
				}
				else if (param.lineType == LineType.Arc)
				{
					if (this.IsStakeoutStationExceed(jobPoco, (Math.Abs(station.Station - arcPoco.StartStation) / arcPoco.Interval)))
						return;
				}
				else if (param.lineType == LineType.Transition)
				{
					if (this.IsStakeoutStationExceed(jobPoco, Math.Abs(station.Station - transitionPoco.StartStation) / transitionPoco.Interval))
						return;
				}
				// Checks run in order and stop at the first problem: station, offset, design
				// north/east/elevation, then tolerance. Only then is the instrument triggered.
				if (double.IsNaN(station.Station))
				{
					this.AlertOK(Resource.String.warn_stakeout_station_empty);
					return;
				}
				if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(offset.DistanceText))
				{
					this.AlertOK(Resource.String.warn_station_is_invalid);
					return;
				}
				if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(north.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(east.DistanceText) || BaseValidateMethods.IsNullWhiteSpaceOrNaN(designElevation.DistanceText))
				{
					this.AlertOK(Resource.String.warn_stakeout_coordinate_empty);
					return;
				}
				if (BaseValidateMethods.IsNullWhiteSpaceOrNaN(tolerance.DistanceText))
				{
					this.AlertOK(Resource.String.warn_stakeout_tolerance_empty);
					return;
				}
                // Every input needed by StartStakeout has been validated at this point. Exceptions
                // anywhere above are only logged.
                Measure();
			}
			catch (Exception ex)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(ex.ToString());
			}
		}

        private void Measure()
        {
            // Requests one single-shot measurement. The continuation runs on the UI thread because
            // it touches views.
            PlateauService.totalStationService
                .MeasureAsync(new OpticalMeasureParam
                {
                    MeasurementType = MeasurementType.SingleShot,
                })
                .ContinueWith(x =>
                {
                    // The dialog is closed first whatever the outcome. A faulted or cancelled
                    // task, or a null point, gives the same "measure fail" alert.
                    progressMeasuring.Dismiss();
                    if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion)
                    {
                        if (x.Result != null)
                        {
                            this.MeasureSuccess(x.Result);
                        }
                        else
                        {
                            this.AlertOK(Resource.String.warn_measure_fail);
                        }
                    }
                    else
                    {
                        this.AlertOK(Resource.String.warn_measure_fail);
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            // Shown after the task is started and the continuation registered, so it covers the
            // time until the continuation dismisses it.
            progressMeasuring.Show();
        }

        private void MeasureSuccess(PointPoco position)
        {
			// Passes the point to MeasureWithFace with the face settings, target constants and
			// station setup. Measure and StartStakeout are supplied as callbacks and ChangeFace as
			// the face toggle.
			var target = PlateauService.targetService.GetTarget();
            this.MeasureWithFace(position,
                MeasurementType.SingleShot, Measure, StartStakeout,
                opticalSurveySettings.FaceOrder, faceType,
                 ChangeFace, ref f1Point,target.PrismConstant,target.TargetHight,
                 stationSetup,false);
        }

        private void ChangeFace()
        {
            // Flips between the two faces; any value other than Face1 becomes Face1.
            if (faceType == FaceType.Face1)
            {
                faceType = FaceType.Face2;
            }
            else
            {
                faceType = FaceType.Face1;
            }
        }

        private void StartStakeout(PointPoco position)
        {
            // Shows the stakeout for an accepted measurement. targetPoint must already exist: it
            // is created only by the Calc*TargetPoint methods when the station or offset text
            // changes.
            observedPoint = position;

            // Coordinates come back from the display text, and the design elevation is added here,
            // so targetPoint matches what the user sees.
            targetPoint.North = north.DistanceText.DoubleParse();
            targetPoint.East = east.DistanceText.DoubleParse();
            targetPoint.Elevation = designElevation.DistanceText.DoubleParse();

            stakeoutNavigation.CurrentPoint = observedPoint;
            stakeoutNavigation.TargetPoint = targetPoint;
            // The navigation draws the station, the measured point and the target. For lines it
            // also gets the end points.
            stakeoutNavigation.StationPoint = stationSetup.station;

            if (param.lineType == LineType.Line)
            {
                stakeoutNavigation.StartPoint = linePoco.StartPosition;
                stakeoutNavigation.EndPoint = linePoco.EndPosition;
            }

            stakeoutNavigation.SetNavigation();

            // Switches to the running layout: inputs hidden and locked, result rows and navigation
            // shown, and start relabelled continue.
            SetStakeoutTargetVisible(false);
            SetStakeoutOperVissible(false);
            SetStakeoutDirectionVisible(true);
            SetStakeoutEnable(false);


            //计算当前站和偏移
            var currentStation = linePoco.StartStation;
            if (param.lineType == LineType.Line)
            {
                // Realtime station of the measured point and its signed distance to the line. A
                // negative distance is labelled left and a positive one right, and only the
                // magnitude is shown.
                currentStation = PlateauService.stakeoutService.GetLineRealtimeStation(linePoco, stakeoutNavigation.CurrentPoint);
                toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
                var offset = PlateauService.stakeoutService.GetShortestDistanceToLine(linePoco, stakeoutNavigation.CurrentPoint);
                if (offset < 0)
                {
                    toLineOffsetText.SetText(Resource.String.body_offset_to_left);
                }
                else
                {
                    toLineOffsetText.SetText(Resource.String.body_offset_to_right);
                }
                toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
            }
            else if (param.lineType == LineType.Arc)
            {
                currentStation = PlateauService.stakeoutService.GetArcRealtimeStation(arcPoco, stakeoutNavigation.CurrentPoint);
                toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
                var offset = PlateauService.stakeoutService.GetShortestDistanceToArc(arcPoco, stakeoutNavigation.CurrentPoint);
                // For arcs the sign meaning depends on direction. Clockwise: negative is outside
                // and positive inside. Counter-clockwise: the reverse.
                if (arcPoco.Direction == LineDirection.Clockwise)
                {
                    if (offset < 0)
                    {
                        toLineOffsetText.SetText(Resource.String.body_offset_to_out);
                    }
                    else
                    {
                        toLineOffsetText.SetText(Resource.String.body_offset_to_in);
                    }
                    toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
                }
                else
                {
                    if (offset < 0)
                    {
                        toLineOffsetText.SetText(Resource.String.body_offset_to_in);
                    }
                    else
                    {
                        toLineOffsetText.SetText(Resource.String.body_offset_to_out);
                    }
                    toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
                }
            }
            else if (param.lineType == LineType.Transition)
            {
                double offset;
                Coordinate cooSta;
                double cooOffset;
                // The transition service returns the realtime station and the signed offset in one
                // call. The offset sign gives left or right as for lines.
                PlateauService.stakeoutService.GetTransitionRealtimeStationAndOffset(transitionPoco, stakeoutNavigation.CurrentPoint, out currentStation, out offset, out cooSta, out cooOffset);
                toCurrentStation.DistanceText = currentStation.ToString(CultureInfo.InvariantCulture);
                if (offset < 0)
                {
                    toLineOffsetText.SetText(Resource.String.body_stake_offset_to_left);
                }
                else
                {
                    toLineOffsetText.SetText(Resource.String.body_stake_offset_to_right);
                }
                toLineOffset.DistanceText = Math.Abs(offset).ToString(CultureInfo.InvariantCulture);
            }

            // Difference between the measured station and the target station. For example 118.5
            // against 120 gives -1.5, shown as 1.5 toward the start.
            var offset2 = currentStation - station.Station;
            if (offset2 < 0)
            {
                toTargetOffsetText.SetText(Resource.String.body_offset_to_start);
            }
            else
            {
                toTargetOffsetText.SetText(Resource.String.body_offset_to_end);
            }
            toTargetOffset.DistanceText = Math.Abs(offset2).ToString(CultureInfo.InvariantCulture);

            //计算临时点
            var tmpline = new LinePoco();
            // tmpline is the sight line from the instrument to the measured point.
            tmpline.StartPosition = stationSetup.station;
            tmpline.EndPosition = observedPoint;
            // tmpPoint lies 100 units beyond the measured point along the instrument-to-point
            // azimuth.
            var result = PlateauService.cogoService.CalcLineCustomizedOffset(new double[2] { observedPoint.East, observedPoint.North }, (Degree)PlateauService.cogoService.CalcAzimuthByTwoPoints(tmpline.StartPosition, tmpline.EndPosition), 100);
            var tmpPoint = new PointPoco() { East = result[0], North = result[1] };

            //计算横纵垂
            var tmpline1 = new LinePoco();
            // tmpline1 runs from the measured point to tmpPoint, in the same direction as the
            // sight line.
            tmpline1.StartPosition = observedPoint;
            tmpline1.EndPosition = tmpPoint;

            //横距
            var lrOffset = PlateauService.stakeoutService.GetShortestDistanceToLine(tmpline, targetPoint);
            // A positive distance from the sight line is shown as "to right", a negative one as "to
            // left".
            if (lrOffset > 0)
            {
                leftRightText.SetText(Resource.String.body_stake_to_right);
            }
            else
            {
                leftRightText.SetText(Resource.String.body_stake_to_left);
            }
            // Shows the magnitude, and the navigation also gets only the magnitude; the side is
            // carried by the label.
            leftRight.DistanceText = Math.Abs(lrOffset).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.LeftRight = Math.Abs(lrOffset);

            //纵距
            var fbOffset = PlateauService.stakeoutService.GetShortestDistanceToLine(tmpline1, targetPoint);
            // Sign of the target's distance to tmpline1 picks front or back. The magnitude goes to
            // the readout and the navigation.
            if (fbOffset > 0)
            {
                forwardBackwardText.SetText(Resource.String.body_offset_to_front);
            }
            else
            {
                forwardBackwardText.SetText(Resource.String.body_offset_to_back);
            }
            forwardBackward.DistanceText = Math.Abs(fbOffset).ToString(CultureInfo.InvariantCulture);
            stakeoutNavigation.ForwardBackward = Math.Abs(fbOffset);


            //垂距
            var udOffset = observedPoint.Elevation - targetPoint.Elevation;
            // Measured minus design elevation. For example 10.25 against 10.00 gives 0.25,
            // positive, so the label is "down" with 0.25.
            if (udOffset > 0)
            {
                downUpText.SetText(Resource.String.body_offset_to_down);
            }
            else
            {
                downUpText.SetText(Resource.String.body_offset_to_up);
            }
            downUp.DistanceText = Math.Abs(udOffset).ToString(CultureInfo.InvariantCulture);

            //水平角显示
            var HADegree = PlateauService.opticalAlgorithService.CalcForesightHAByBacksight(PlateauService.cogoService.CalcAzimuthByTwoPoints(stationSetup.station, targetPoint), stationSetup.BacksightAzimuth, stationSetup.Backsight.BacksightPointMeasured.HA);
            // Expected horizontal angle toward the target, from the station-to-target azimuth, the
            // backsight azimuth and the measured backsight HA.
            haExpected.AngleText = HADegree.ToString(CultureInfo.InvariantCulture);
            // The angle difference plus 180 is passed to TransAngle with 360 and 180 before
            // display.
            haOffset.AngleText = BaseUnitMethods.TransAngle(HADegree - observedPoint.HA + 180, 360, 180).ToString();

            //计算偏移是否在容忍值内
            if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < tolerance.DistanceText.DoubleParse())
            {
                //偏移值文本变绿
                SetStakeoutDirectionColor(Color.Rgb(102, 153, 0));
            }
            else
            {
                //恢复黑色
                SetStakeoutDirectionColor(Color.Black);
            }
        }

        /// <summary>
        /// Only the three distance readouts change colour. StartStakeout makes them green when the
        /// horizontal miss is under tolerance and black otherwise.
        /// </summary>
        private void SetStakeoutDirectionColor(Color color)
        {
            leftRight.SetTextColor(color);
            forwardBackward.SetTextColor(color);
            downUp.SetTextColor(color);
        }
        #endregion

        #region 计算设计值 保证里程和偏移值始终是合理的值
        /// <summary>
        /// Recomputes the design point from station, offset and design elevation. It returns false
        /// on a NaN input or a null coordinate, and true after updating north/east.
        /// </summary>
        private bool CorrectLineStationAndOffset()
        {
            // Distance from the element start, as in the Calc methods, together with the parsed
            // offset and elevation.
            var sta = station.Station - linePoco.StartStation;
            var ot = offset.DistanceText.Trim().DoubleParse();
            var de = designElevation.DistanceText.Trim().DoubleParse();

            if (double.IsNaN(sta) || double.IsNaN(ot) || double.IsNaN(de))
            {
                this.AlertOK(Resource.String.warn_station_is_invalid);
                return false;
            }

            // North/east are recomputed only when the distance lies in [0, linePoco.Length).
            // Otherwise the existing text is kept and the offset below is applied to it.
            if (sta >= 0 && sta < linePoco.Length)
            {
                GeometryPointPoco result = null;
                if (param.lineType == LineType.Line)
                {
                    result = PlateauService.cogoService.CalcLineCoordinateByStation(linePoco, sta);
                }
                else if (param.lineType == LineType.Arc)
                {
                    result = PlateauService.cogoService.CalcArcCoordinateByStation(arcPoco, sta);
                }
                else if (param.lineType == LineType.Transition)
                {
                    result = PlateauService.cogoService.CalcTransitionCoordinateByStation(transitionPoco, sta);
                }

                // A null coordinate stops the method before any field is written.
                if (result == null)
                    return false;
                east.DistanceText = result.East.ToString(CultureInfo.InvariantCulture);
                north.DistanceText = result.North.ToString(CultureInfo.InvariantCulture);
            }
            // A zero offset (within double.Epsilon) leaves the on-element coordinates as they are.
            if (Math.Abs(ot) > double.Epsilon)
            {
                var originalPosition = new double[2]
                {
                    east.DistanceText.DoubleParse(),
                    north.DistanceText.DoubleParse()
                };
                Degree orientation = default(Degree);
                if (param.lineType == LineType.Line)
                {
                    orientation = linePoco.Azimuth;
                }
                else if (param.lineType == LineType.Arc)
                {
                    // Arc direction is again perpendicular to the radius through the current
                    // point, with the clockwise sign rule of CalcArcTargetPoint.
                    var azi = PlateauService.cogoService.CalcAzimuthByTwoPoints((GeometryPointPoco)arcPoco.Center, new GeometryPointPoco() { North = originalPosition[1], East = originalPosition[0] });
                    if (arcPoco.Direction == LineDirection.Clockwise)
                        orientation = (Degree)(azi + 90);
                    else
                        orientation = (Degree)(azi - 90);
                }
                else if (param.lineType == LineType.Transition)
                {
                    orientation = (Degree)PlateauService.cogoService.CalcTransitionTangentAzimuth(transitionPoco, sta);
                }

                // Shifts the point by the offset along the chosen direction and writes the shifted
                // values back in invariant format.
                var result = PlateauService.cogoService.CalcLineCustomizedOffset(originalPosition, orientation, ot);
                east.DistanceText = result[0].ToString(CultureInfo.InvariantCulture);
                north.DistanceText = result[1].ToString(CultureInfo.InvariantCulture);
            }

            return true;
        }

        /// <summary>
        /// End without saving the observation; stakeoutEndAndSave_Click ends with saving.
        /// </summary>
        private void stakeoutEnd_Click(object sender, EventArgs e)
        {
            this.EndStakeoutHandler();
        }

        private void stakeoutEndAndSave_Click(object sender, EventArgs e)
        {
            this.EndStakeoutHandler(true);
        }

        /// <summary>
        /// Ends the stakeout directly when the measured point is within tolerance of the target.
        /// Otherwise the user must confirm ending off target.
        /// </summary>
        private void EndStakeoutHandler(bool save = false)
        {
            try
            {
                // Horizontal distance only; elevation differences do not affect this check. For
                // example a 0.02 miss with tolerance 0.03 ends at once.
                if (Math.Abs(PlateauService.cogoService.CalcHorizontalDistanceByTwoPoints(targetPoint, observedPoint)) < tolerance.DistanceText.DoubleParse())
                {
                    EndStakeout(save);
                }
                else
                {
                    // The confirm callback ends with the same save choice and returns true.
                    this.AlertConfirm(Resource.String.tip,
                        Resource.String.warn_stakeout_coordinate_not_match_please_continue_run,
                        () =>
                        {
                            EndStakeout(save);
                            return true;
                        });
                }
            }
            catch (Exception e)
            {
                Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Restores the input layout and clears the navigation points. isQuit (Back or Home during
        /// a stakeout) stops here without saving or stepping.
        /// </summary>
        void EndStakeout(bool save = false, bool isQuit = false)
        {
            SetStakeoutTargetVisible(true);
            SetStakeoutOperVissible(true);
            SetStakeoutDirectionVisible(false);
            SetStakeoutEnable(true);
            stakeoutNavigation.TargetPoint = null;
            stakeoutNavigation.CurrentPoint = null;

            if (isQuit)
                return;

            if (save)
            {
                // Opens the save dialog, whose OK action runs later. The station step below
                // therefore happens before the point is written.
                StakeoutSavePoint(observedPoint);
            }

            // Moves to the next station. The text change recomputes, and so replaces, targetPoint.
            station.Add();
        }

        private void StakeoutSavePoint(PointPoco position)
        {
            try
            {
                // The station moves on (a new targetPoint) before OK; the residuals are against the one staked.
                var staked = targetPoint;
                // The name starts with the element's name for the current line type.
                var currentPtName = string.Empty;
                if (param.lineType == LineType.Line)
                {
                    currentPtName = linePoco.Name;
                }
                else if (param.lineType == LineType.Arc)
                {
                    currentPtName = arcPoco.Name;
                }
                else if (param.lineType == LineType.Transition)
                {
                    currentPtName = transitionPoco.Name;
                }
                // Name is element, station, local time and a suffix, for example
                // L1_120_143005_stakeout. The station is read before EndStakeout steps it.
                position.Name = currentPtName + "_" + station.Station + "_" + DateTime.Now.ToString("HHmmss", CultureInfo.InvariantCulture) + "_stakeout";

                // Inflates the save dialog and pre-fills it with the generated name and the
                // point's code, both editable.
                var v = (TableLayout)LayoutInflater.Inflate(Resource.Layout.view_saveptdialog, null);
                var savePtName = v.FindViewById<EditText>(Resource.Id.saveptname);
                var savePtCode = v.FindViewById<EditText>(Resource.Id.saveptcode);
                savePtName.Text = position.Name;
                savePtCode.Text = position.Code;

                this.AlertCustomView(Resource.String.mi_save, v, () =>
                 {
                     try
                     {
                         this.HideKeyboard(v.WindowToken);
                         // Takes the user's trimmed name and code over the generated ones.
                         position.Name = savePtName.Text.Trim();
                         position.Code = savePtCode.Text.Trim();

                         DoSavePoint(position, staked);
                         return true;
                     }
                     catch (Exception e)
                     {
                         Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
                         // The dialog callback returns true even after an error, which is only
                         // logged.
                         return true;
                     }
                     finally
                     {
                         // The dialog views are disposed whether saving succeeded or not.
                         savePtName.DisposeView();
                         savePtCode.DisposeView();
                         v.DisposeView();
                     }
                 });
            }
            catch (Exception e)
            {
                Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
            }
        }

        /// <summary>
        /// Writes the staked observation to the job. The targetPoint parameter is the captured
        /// target, not the field of the same name.
        /// </summary>
        private void DoSavePoint(PointPoco position, PointPoco targetPoint)
        {
            try
            {
                // Stops silently when the job's point limit check fails.
                if (this.IsPointNumberExceed(jobPoco))
                    return;

                // Residuals are measured minus design. For example north 1000.012 against 1000.000
                // gives OffsetNorth 0.012.
                position.OffsetNorth = position.North - targetPoint.North;
                position.OffsetEast = position.East - targetPoint.East;
                position.OffsetUp = position.Elevation - targetPoint.Elevation;

                // Marked as staked and placed in the dataset for that source type, with
                // north/east/elevation coordinates.
                position.SourceType = FeatureSourceType.Staked;
                position.DataSetId = PlateauService.dataService.GetDatasetIdBySourceType(position.SourceType, jobPoco.DataSetList);
                position.CoordinateType = CoordinateType.NEE;

                //总站点信息
                position.InstrumentHeight = stationSetup.InstrumentHeight;
                // Target height is read from the target service at save time.
                position.TargetHeight = PlateauService.targetService.GetTarget().TargetHight;
                position.CombineScaleFactor = stationSetup.CombineScaleFactor;
                position.StationName = stationSetup.station.Name;
                position.StationNorth = stationSetup.station.North;
                position.StationEast = stationSetup.station.East;
                position.StationElevation = stationSetup.station.Elevation;



                // Start and end stamps are both the save moment in UTC.
                position.TimeStampStart = DateTime.UtcNow;
                position.TimeStampEnd = DateTime.UtcNow;

                position.PointCreationType = PointCreationType.Manual;

                position.ConfigTotalStationPositionLinkNames(stationSetup, PlateauService.targetService.GetTarget(), true);

                // Saves in the job's coordinate system with the default system as reference. A
                // failed status is reported to the user; exceptions are only logged.
                var objNamePoco = PlateauService.dataService.SavePoint(position, crs, PlateauService.coordSysService.DefaultCrs, jobPoco.CoordSys.IsCoordSysExist(), 0.0, true);
                if (!objNamePoco.Status.IsSuccess())
                {
                    this.ShowSaveFailResult(objNamePoco, Resource.String.warn_stakeout_fail_to_save);
                }
            }
            catch (Exception e)
            {
                Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
            }
        }
        #endregion

        /// <summary>
        /// Clears north/east and zeroes offset and design elevation, so a stakeout cannot start
        /// until a target point is computed.
        /// </summary>
        private void UpdateStakeoutView()
        {
            ClearStakeoutPointInfo();
            offset.DistanceText = "0.000";
            designElevation.DistanceText = "0.000";
        }

        /// <summary>
        /// Loads the line by id in the job's coordinate system. On success the name, the start
        /// station and the element's Interval are set on the station field; a null result leaves
        /// linePoco null and the fields unchanged.
        /// </summary>
        private void LoadLine(int id)
        {
            linePoco = PlateauService.dataService.GetLine(id, crs, PlateauService.coordSysService.DefaultCrs);
            if (linePoco != null)
            {
                name.Text = linePoco.Name;
                station.Station = linePoco.StartStation;
                station.Inteval = linePoco.Interval;
            }
        }

        /// <summary>
        /// Same pattern as LoadLine, for arcs.
        /// </summary>
        private void LoadArc(int id)
        {
            arcPoco = PlateauService.dataService.GetArc(id, crs, PlateauService.coordSysService.DefaultCrs);
            if (arcPoco != null)
            {
                name.Text = arcPoco.Name;
                station.Station = arcPoco.StartStation;
                station.Inteval = arcPoco.Interval;
            }
        }

        /// <summary>
        /// Same pattern as LoadLine, for transitions.
        /// </summary>
        private void LoadTransition(int id)
        {
            transitionPoco = PlateauService.dataService.GetTransition(id, crs, PlateauService.coordSysService.DefaultCrs);
            if (transitionPoco != null)
            {
                name.Text = transitionPoco.Name;
                station.Station = transitionPoco.StartStation;
                station.Inteval = transitionPoco.Interval;
            }
        }

        /// <summary>
        /// Opens the optical survey settings in stakeout mode. All line types share one request
        /// code, after which the perspective is re-read.
        /// </summary>
        private void ShowSetting(object sender, EventArgs e)
        {
            Intent intent = new Intent(this, typeof(OpticalSurveySettingsActivity));
            intent.PutExtra(ConstValue.NavToKey, Newtonsoft.Json.JsonConvert.SerializeObject(new OpticalSurveySettingsParam()
            {
                typeActivity = this.GetType(),
                isStakeout = true
            }));
            intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
            StartActivityForResult(intent, AtomRequestCode.stakeout_optical_line_settings);
        }
        /// <summary>
        /// Opens the map in view-all mode centred on the last measured point. observedPoint is null
        /// before the first measurement.
        /// </summary>
        public void ShowMap(object sender, EventArgs e)
        {
            try
            {
                // This local param is a MapParam and hides the LineStakeoutParam field of the same
                // name.
                var param = new MapParam();
                param.centerPoint = observedPoint;
                param.operationType = MapOperationType.ViewAll;

                Intent intent = new Intent(this, typeof(Activities.MapActivity));
                intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(param));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.SingleTop);
                StartActivity(intent);
            }
            catch (Exception ex)
            {
                Logger<StakeoutLineOpticalActivity>(this).Error(ex.ToString());
            }
        }

		/// <summary>
		/// Select and define results of each element kind are handled alike: on Ok the returned
		/// NamePoco's Id is loaded. Cancelled results change nothing.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			try
			{
				if (requestCode == AtomRequestCode.stakeout_optical_line_define ||
					requestCode == AtomRequestCode.stakeout_optical_line_select_from_list ||
					requestCode == AtomRequestCode.stakeout_optical_line_select_from_map)
				{
					if (resultCode == Result.Ok)
					{
						// The returned element comes back as JSON under NavBackKey. Only its Id is
						// used, and the element is reloaded from the job data.
						var obj = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
						LoadLine(obj.Id);
					}
				}
				else if (requestCode == AtomRequestCode.stakeout_optical_arc_define ||
					requestCode == AtomRequestCode.stakeout_optical_arc_select_from_list ||
					requestCode == AtomRequestCode.stakeout_optical_arc_select_from_map)
				{
					if (resultCode == Result.Ok)
					{
						var obj = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
						LoadArc(obj.Id);
					}
				}
                else if (requestCode == AtomRequestCode.stakeout_optical_transition_define ||
                    requestCode == AtomRequestCode.stakeout_optical_transition_select_from_list ||
                    requestCode == AtomRequestCode.stakeout_optical_transition_select_from_map)
                {
                    if (resultCode == Result.Ok)
                    {
                        var obj = JsonConvert.DeserializeObject<NamePoco>(data.GetStringExtra(ConstValue.NavBackKey));
                        LoadTransition(obj.Id);
                    }
                }
                else if (requestCode == AtomRequestCode.stakeout_optical_line_settings)
                {
                    // After the settings screen saves, the perspective is refreshed without
                    // restarting the stakeout.
                    if (resultCode == Result.Ok)
                    {
                        opticalSurveySettings = PlateauService.surveyService.GetOpticalSurveySettings();
                        stakeoutNavigation.IsStationPerspective = opticalSurveySettings.StakeoutPerspective == OpticalStakeoutPerspective.StationPerspective;
                    }
                }
            }
			catch (Exception e)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
		}

		/// <summary>
		/// Stores the tolerance and, for the current line type, the element id and station.
		/// LoadLastSaved reads them next time, and the job is saved even if none of them changed.
		/// </summary>
		public void SaveJob()
		{
			if (jobPoco != null)
			{
				if (!string.IsNullOrWhiteSpace(tolerance.DistanceText))
				{
					jobPoco.LastTolerenceStakeout = tolerance.DistanceText;
				}
				// Only an element with a non-blank name is recorded, so the stored element is left
				// as it was otherwise.
				if (param.lineType == LineType.Line && !string.IsNullOrWhiteSpace(linePoco?.Name))
				{
					jobPoco.LastStakeoutLine.Id = linePoco.Id;
					jobPoco.LastStakeoutLine.Station = station.Station;
				}
				else if (param.lineType == LineType.Arc && !string.IsNullOrWhiteSpace(arcPoco?.Name))
				{
					jobPoco.LastStakeoutArc.Id = arcPoco.Id;
					jobPoco.LastStakeoutArc.Station = station.Station;
				}
				else if (param.lineType == LineType.Transition && !string.IsNullOrWhiteSpace(transitionPoco?.Name))
				{
					jobPoco.LastStakeoutTransition.Id = transitionPoco.Id;
					jobPoco.LastStakeoutTransition.Station = station.Station;
				}
				PlateauService.jobService.Save(jobPoco);
			}
		}

		/// <summary>
		/// Home during a stakeout only quits the stakeout and stays on the screen. Otherwise the
		/// job is saved before the normal up navigation.
		/// </summary>
		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			try
			{
				if (item.ItemId == Android.Resource.Id.Home)
				{
					if (stakeoutNavigation.Visibility == ViewStates.Visible)
					{
						EndStakeout(false, true);
						return true;
					}
					SaveJob();
					return base.OnOptionsItemSelected(item);
				}
				return base.OnOptionsItemSelected(item);
			}
			catch (Exception e)
			{
				Logger<StakeoutLineOpticalActivity>(this).Error(e.ToString());
			}
			// Returns false when an exception was logged.
			return false;
		}

        /// <summary>
        /// Back behaves like Home. The volume keys act as shortcuts: down ends without saving
        /// during a stakeout and starts one otherwise, and up ends with saving during a stakeout.
        /// </summary>
        public override bool OnKeyUp(Keycode keyCode, KeyEvent e)
        {
            try
            {
                if (keyCode == Keycode.Back)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeout(false, true);
                        return true;
                    }
                    SaveJob();
                    return base.OnKeyUp(keyCode, e);
                }
                else if (keyCode == Keycode.VolumeDown)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler();
                        return true;
                    }
                    else
                    {
                        // Same path as tapping start, so the same validation applies.
                        stakeoutStart_Click(null, null);
                        return true;
                    }
                }
                else if (keyCode == Keycode.VolumeUp)
                {
                    if (stakeoutNavigation.Visibility == ViewStates.Visible)
                    {
                        EndStakeoutHandler(true);
                        return true;
                    }
                    else
                    {
                        // Outside a stakeout volume up gets the default handling.
                        return base.OnKeyUp(keyCode, e);
                    }
                }
                return base.OnKeyUp(keyCode, e);
            }
            catch (Exception ex)
            {
                Logger<StakeoutLineOpticalActivity>(this).Error(ex.ToString());
            }
            return false;
        }

        /// <summary>
        /// Consumes the key-down of volume down always and of volume up during a stakeout, so those
        /// presses act only through OnKeyUp.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.VolumeDown || (keyCode == Keycode.VolumeUp && stakeoutNavigation.Visibility == ViewStates.Visible))
            {
                return true;
            }
            return base.OnKeyDown(keyCode, e);
        }
    }
}
