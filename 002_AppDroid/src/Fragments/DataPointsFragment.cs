/*
 * Shows the points of a job, or the point-like features of a DXF data set, in a paged list whose
 * behaviour depends on the view type passed as JSON in the fragment arguments. InitConfig picks
 * the job and coordinate system, chooses the COGO or the regular adapter, and starts the first
 * load. The load fetches the matching points asynchronously into points, then copies them into
 * CheckPoints in pages of 200 that the adapters display. The footer shows total, listed and
 * unlisted counts and loads the next page when tapped. Taps and long presses raise selection
 * events, toggle check marks, reorder COGO rows, open a detail screen or delete points, keeping
 * CheckPoints, points and the counters in step.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.OS;
using Android.Views;
using Android.Widget;

using Brimeto.Ems.Cross;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Geometries;
using Android.Content;
using Newtonsoft.Json;
using App.Services.Utils;
using App.Services.Poco;
using App.Droid.Methods;
using App.Droid.Adapters;
using App.Droid.Utils;
using System.Threading.Tasks;
using App.Droid.Activities;
using App.Droid.CustomViews;

namespace App.Droid.Fragments
{
	public class DataPointsFragment : AtomBaseFragment
	{
		/// <summary>
		/// Raised with the tapped row's point when the view type is ViewAndSelect or
		/// ViewAndSelectDxf; with no handler attached the tap does nothing.
		/// </summary>
		public event Action<PointPoco> OnSelectPoint;
		/// <summary>
		/// Raised with the tapped row position, not a point id, when the view type is
		/// ViewFromStakeout.
		/// </summary>
		public event Action<int> OnStakeoutSelectPointIndex;

		private ListView pointTable;
		/// <summary>
		/// InitConfig creates only one of the two adapters, chosen by whether the view type is
		/// ViewFromCOGO; handlers pick which adapter to notify by the same test.
		/// </summary>
		private ListViewPointListAdapter pointTableAdapter;
		private ListViewCogoPointListAdapter pointTableCogoAdapter;

		private LinearLayout selectAllLayout;
		public CheckBox selectAllCheck;
		private LinearLayout delete;
		private LinearLayout deleteAll;

		/// <summary>
		/// Filled by AtomMiscMethods.GetCrs through a ref argument and then handed to the regular
		/// adapter.
		/// </summary>
		private bool isGridCoor;

		private JobPoco jobPoco;
		private ICrs crs;

		/// <summary>
		/// Deserialised in OnCreateView, so the view type, job and DXF configuration are set before
		/// InitConfig reads them.
		/// </summary>
		private ViewPointsParam pointsParam;

		/// <summary>
		/// Rows shown by the adapters, each pairing a point with its check state; the adapters are
		/// built with this list, so in-place edits followed by NotifyDataSetChanged refresh the
		/// view.
		/// </summary>
		private List<PointCheck> checkPoints = new List<PointCheck>();
		/// <summary>
		/// These filters go into the load query and are also passed to the detail screen.
		/// </summary>
		private FeatureFlag filterFlag = FeatureFlag.All;
		private FeatureSourceType filterSource = FeatureSourceType.All;
		private SolutionType filterSolutionType = SolutionType.All;
		private LinearLayout footer;
		private TextView footerText;
		/// <summary>
		/// Total is the size of the loaded points list, listed is how many of them are in
		/// CheckPoints, and not listed is the difference; with 450 points, after the first page
		/// these are 450, 200 and 250.
		/// </summary>
		private int pointsNumberTotal;
		private int pointsNumberListed;
		private int pointsNumberNotListed;
		/// <summary>
		/// While true, a tap in the regular list toggles a check mark instead of opening the detail
		/// screen; set by ForwardToMultiple, cleared by BackToSingle and ReinitState.
		/// </summary>
		public bool isMultiple;

		/// <summary>
		/// Full result of the last job load; CheckPoints holds a leading part of it, which is why
		/// paging and SearchPoint index into it using the listed count.
		/// </summary>
		List<PointPoco> points;

		/// <summary>
		/// One dialog for loading and one for deleting; DestroyObjects dismisses both when the
		/// fragment is torn down.
		/// </summary>
		ProgressDialogView progress;
		ProgressDialogView progressDelete;
		public override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);
		}

		public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
		{
			// Every later step reads pointsParam, so the arguments must carry this JSON under
			// NavToKey.
			pointsParam = JsonConvert.DeserializeObject<ViewPointsParam>(this.Arguments.GetString(ConstValue.NavToKey));
			return base.OnCreateView(inflater, container, savedInstanceState);
		}

		protected override void DestroyEvents()
		{
			// The null checks cover teardown before FindViews has run.
			if (pointTable != null)
			{
				pointTable.ItemClick -= pointTable_ItemClick;
				pointTable.ItemLongClick -= pointTable_ItemLongClick;
			}
			if (footer != null)
			{
				footer.Click -= footer_Click;
			}
		}

		protected override void DestroyObjects()
		{
			if (progress != null)
			{
				progress.Dismiss();
			}
			if (progressDelete != null)
			{
				progressDelete.Dismiss();
			}
		}

		protected override View Inflat(ViewGroup container)
		{
			return inflater.Inflate(Resource.Layout.fragment_data_points, container, false);
		}

		protected override void FindViews()
		{
			this.pointTable = BaseViewMethods.FindViewById<ListView>(viewList, view, Resource.Id.list_view_point_list);
			this.footer = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.list_view_point_list_footer);
			this.footerText = BaseViewMethods.FindViewById<TextView>(viewList, view, Resource.Id.list_view_point_list_footer_text);
			this.selectAllLayout = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.point_list_select_all_layout);
			this.selectAllCheck = BaseViewMethods.FindViewById<CheckBox>(viewList, view, Resource.Id.point_list_select_all);
			this.delete = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.point_list_delete);
			this.deleteAll = BaseViewMethods.FindViewById<LinearLayout>(viewList, view, Resource.Id.point_list_delete_all);
			// The multi-select controls start hidden; ForwardToMultiple and the COGO setup make
			// them visible.
			selectAllLayout.Visibility = ViewStates.Gone;
			delete.Visibility = ViewStates.Gone;
			deleteAll.Visibility = ViewStates.Gone;
		}

		protected override void InitFields()
		{
			points = new List<PointPoco>();
			// Both dialogs are created once here and reused for every load and delete.
			progress = new ProgressDialogView(context, Resource.String.tip_load_points);
			progressDelete = new ProgressDialogView(context, Resource.String.progress_points_processing);
		}

		protected override void InitConfig()
		{
			try
			{
				// Clears rows and counters from an earlier initialisation so a repeated InitConfig
				// does not duplicate them.
				ReinitState();

				// Five view types use the active job, ViewOnlySelectedJob looks up the job given
				// in the parameters, and any other type leaves jobPoco as it was.
				if (pointsParam.viewPointsType == ViewPointsType.Default ||
					pointsParam.viewPointsType == ViewPointsType.ViewFromStakeout ||
					pointsParam.viewPointsType == ViewPointsType.ViewAndSelect ||
					pointsParam.viewPointsType == ViewPointsType.ViewAndSelectDxf ||
					pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					jobPoco = PlateauService.jobService.GetActiveJob();
				}
				else if (pointsParam.viewPointsType == ViewPointsType.ViewOnlySelectedJob)
				{
					jobPoco = PlateauService.jobService.GetJobInfo(pointsParam.jobPoco);
				}

				// Without a job the method stops here, so no adapter is created and nothing is
				// loaded.
				if (jobPoco == null)
				{
					BasePopupMethods.AlertOK(context, Resource.String.warning_no_points_for_job);
					return;
				}

				crs = AtomMiscMethods.GetCrs(jobPoco, ref isGridCoor);
				if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					// COGO shows the select-all row at once because its taps always toggle check
					// marks.
					selectAllLayout.Visibility = ViewStates.Visible;
					pointTableCogoAdapter = new ListViewCogoPointListAdapter(context, CheckPoints);
					pointTable.Adapter = pointTableCogoAdapter;
				}
				else
				{
					if (pointsParam.viewPointsType == ViewPointsType.ViewFromStakeout)
					{
						// Stakeout lists every source type except auxiliary points; the narrowed
						// filter also goes into the load query.
						this.filterSource = AtomTypeParseMethods.GetAllSourceTypeExcept(FeatureSourceType.AuxiliaryPoints);
					}

					pointTableAdapter = new ListViewPointListAdapter(context, CheckPoints, isGridCoor);
					pointTable.Adapter = pointTableAdapter;
				}

				// Starts the asynchronous load; the surrounding handler only sees exceptions
				// thrown while setting up.
				AddPointsToListFirstLoad();
			}
			catch (Exception e)
			{
				Log.Logger<DataPointsFragment>(this).Error(e.ToString());
			}
		}

		private void AddPointsToListFirstLoad()
		{
			try
			{
				// The DXF path loads the geo features of the configured data set instead of job
				// points and fills CheckPoints directly, with no paging and no counter updates.
				if (pointsParam.viewPointsType == ViewPointsType.ViewAndSelectDxf)
				{
					PlateauService.dataService
								  .ListGeoFeaturesOfDataSetAsync(pointsParam.dxfConfiguration.dataSetId, AtomMiscMethods.IsDataOrderDesending(), FilterFlag, 0, 100000000)
								  .ContinueWith(x =>
								  {
									  // The continuation is scheduled on the synchronization
									  // context captured at this call, so dismissing the dialog
									  // and notifying the adapter happen there; when called on the
									  // UI thread it cannot run before the Show below.
									  progress.Dismiss();
									  // A failed, cancelled or empty result leaves the list empty
									  // and only dismisses the dialog.
									  if (x.IsCompleted && x.Status == TaskStatus.RanToCompletion && x.Result != null && x.Result.Count > 0)
									  {
										  LoadDxfPoints(x.Result);
									  }
								  }, TaskScheduler.FromCurrentSynchronizationContext());
				}
				else
				{
					PlateauService.dataService
						  .ListPointsOfJobAsync(jobPoco, AtomMiscMethods.IsDataOrderDesending(), PlateauService.coordSysService.DefaultCrs, FilterFlag, FilterSource, 0, 100000000, filterSolutionType)
						  .ContinueWith(m =>
						  {
							  progress.Dismiss();
							  if (m.IsCompleted && m.Status == TaskStatus.RanToCompletion)
							  {
								  // Replaces points with the whole result but lists only its first
								  // 200 entries; for 450 points the footer then reads total 450,
								  // listed 200, not listed 250.
								  points = m.Result;
								  PointNumberStatistics(points.Count);
								  LoadFirstPoints(ListPoints(pointsNumberListed, 200));
							  }
						  }, TaskScheduler.FromCurrentSynchronizationContext());
				}

				// Shown after the tasks are started; both continuations and the catch block
				// dismiss it.
				progress.Show();
			}
			catch (Exception e)
			{
				if (progress.IsShowing)
				{
					progress.Dismiss();
				}
				Log.Logger<DataPointsFragment>(this).Error(e.ToString());
			}
		}

		private void LoadDxfPoints(List<IGeoFeature> geoFeatures)
		{
			// Counts the synthetic names given to rows taken from non-point features in this load,
			// so they run DXF_0, DXF_1 and on across features in order; true point features keep
			// the name from PointToPointPoco and use no number.
			int dxfNameNumber = 0;
			foreach (var item in geoFeatures)
			{
				if (item.Geometry.Type == GeometryType.Point)
				{
					PointPoco point = ServiceMethod.PointToPointPoco(item, crs, PlateauService.coordSysService.DefaultCrs);
					// A point that fails to convert is skipped and no row is added.
					if (point != null)
					{
						CheckPoints.Add(new PointCheck() { point = point, IsChecked = false });
					}
				}
				else if (item.Geometry.Type == GeometryType.Polyline)
				{
					// Each polyline vertex becomes its own row; after a circle named DXF_0, a
					// three-vertex polyline yields DXF_1 to DXF_3.
					foreach (var point in ServiceMethod.LineToGeometryLinePoco(item, this.crs, null).Points)
					{
						CheckPoints.Add(new PointCheck()
						{
							point = new PointPoco()
							{
								Name = string.Concat("DXF_", dxfNameNumber),
								North = point.North,
								East = point.East,
								Elevation = point.Elevation,
							},
							IsChecked = false
						});
						dxfNameNumber++;
					}
				}
				else if (item.Geometry.Type == GeometryType.Polygon)
				{
					// Polygon vertices are numbered the same way as polyline vertices, continuing
					// the shared counter.
					foreach (var point in ServiceMethod.PolygonToGeometryPolygonPoco(item, crs, null).Points)
					{
						CheckPoints.Add(new PointCheck()
						{
							point = new PointPoco()
							{
								Name = string.Concat("DXF_", dxfNameNumber),
								North = point.North,
								East = point.East,
								Elevation = point.Elevation,
							},
							IsChecked = false
						});
						dxfNameNumber++;
					}
				}
				else if (item.Geometry.Type == GeometryType.Circle)
				{
					// Circles and arcs contribute only their centre point as one row.
					var temp = ServiceMethod.CircleToGeometryCirclePoco(item, this.crs, null);
					CheckPoints.Add(new PointCheck()
					{
						point = new PointPoco()
						{
							Name = string.Concat("DXF_", dxfNameNumber),
							North = temp.Center.North,
							East = temp.Center.East,
							Elevation = temp.Center.Elevation
						},
						IsChecked = false
					});
					dxfNameNumber++;
				}
				else if (item.Geometry.Type == GeometryType.Arc)
				{
					var temp = ServiceMethod.ArcToGeometryArcPoco(item, this.crs, null);
					CheckPoints.Add(new PointCheck()
					{
						point = new PointPoco()
						{
							Name = string.Concat("DXF_", dxfNameNumber),
							North = temp.Center.North,
							East = temp.Center.East,
							Elevation = temp.Center.Elevation
						},
						IsChecked = false
					});
					dxfNameNumber++;
				}
			}
			// The DXF view type always builds the regular adapter, so that one is notified.
			pointTableAdapter.NotifyDataSetChanged();
		}

		private void PointNumberStatistics(Int32 number)
		{
			// Sets only the total; LoadFirstPoints then updates listed and not-listed from it.
			pointsNumberTotal = number;
			SetFooterText();
		}

		private void LoadFirstPoints(List<PointPoco> pointList)
		{
			// Each point is wrapped unchecked and appended after any rows already present.
			CheckPoints.AddRange(pointList.Select(t => new PointCheck() { point = t, IsChecked = false }).ToList());
			if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
			{
				pointTableCogoAdapter.NotifyDataSetChanged();
			}
			else
			{
				pointTableAdapter.NotifyDataSetChanged();
			}
			pointsNumberListed += pointList.Count;
			// Not-listed is recomputed from the total on each page instead of being decremented.
			pointsNumberNotListed = pointsNumberTotal - pointsNumberListed;
			SetFooterText();
		}

		private void AddPointsToList()
		{
			try
			{
				// Each footer tap requests the next page of up to 200 points after those already
				// listed.
				AddPointsToListHandler(ListPoints(pointsNumberListed, 200));
			}
			catch (Exception e)
			{
				Log.Logger<DataPointsFragment>(this).Error(e.ToString());
			}
		}

		private List<PointPoco> ListPoints(int startIndex, int count = 200)
		{
			// Returns up to count points following the ones already listed; with 450 points and
			// 400 listed it returns the last 50, and once every point is listed it returns an
			// empty list.
			return points.Skip(pointsNumberListed).Take(count).ToList();
		}

		private void AddPointsToListHandler(List<PointPoco> pointList)
		{
			// A non-empty page is appended and the counters advanced; an empty page only shows the
			// no-more-points alert.
			if (pointList != null && pointList.Count > 0)
			{
				CheckPoints.AddRange(pointList.Select(t => new PointCheck() { point = t, IsChecked = false }).ToList());
				if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					pointTableCogoAdapter.NotifyDataSetChanged();
				}
				else
				{
					pointTableAdapter.NotifyDataSetChanged();
				}
				pointsNumberListed += pointList.Count;
				pointsNumberNotListed = pointsNumberTotal - pointsNumberListed;
				SetFooterText();
			}
			else if (pointList != null && pointList.Count == 0)
			{
				BasePopupMethods.AlertOK(context, Resource.String.warning_no_more_points_to_add);
			}
		}

		protected override void InitViews()
		{
			pointTable.ItemClick += pointTable_ItemClick;
			pointTable.ItemLongClick += pointTable_ItemLongClick;
			footer.Click += footer_Click;

			// Select-all and the delete buttons are wired here but stay hidden until COGO setup or
			// ForwardToMultiple shows them.
			selectAllLayout.Click += selectAllLayout_Click;
			selectAllCheck.CheckedChange += selectAllCheck_CheckedChange;
			delete.Click += delete_Click;
			deleteAll.Click += deleteAll_Click;
		}

		private void pointTable_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				// Precedence of a tap: select events first, then stakeout, then COGO toggling,
				// then multi-select toggling, and otherwise the detail screen; e.Position is used
				// directly as the CheckPoints index.
				if (pointsParam.viewPointsType == ViewPointsType.ViewAndSelect ||
					pointsParam.viewPointsType == ViewPointsType.ViewAndSelectDxf)
				{
					if (OnSelectPoint != null)
					{
						OnSelectPoint(CheckPoints[e.Position].point);
					}
				}
				else if (pointsParam.viewPointsType == ViewPointsType.ViewFromStakeout)
				{
					if (OnStakeoutSelectPointIndex != null)
					{
						OnStakeoutSelectPointIndex(e.Position);
					}
				}
				else if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					CheckPoints[e.Position].IsChecked = !CheckPoints[e.Position].IsChecked;
					pointTableCogoAdapter.NotifyDataSetChanged();
				}
				else if (isMultiple)
				{
					CheckPoints[e.Position].IsChecked = !CheckPoints[e.Position].IsChecked;
					pointTableAdapter.NotifyDataSetChanged();
				}
				else
				{
					// The detail screen receives the tapped position with the filters, solution
					// type and job used for this list; its result comes back to OnActivityResult
					// under the same request code.
					Intent pointIntent = new Intent(context, typeof(DataPointDetailActivity));
					pointIntent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
					pointIntent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new PointParam()
					{
						index = e.Position,
						sourceType = this.FilterSource,
						flag = this.FilterFlag,
						jobPoco = this.jobPoco,
						solutionType = this.filterSolutionType,
						typeActivity = this.GetType()
					}));
					StartActivityForResult(pointIntent, AtomRequestCode.data_points_point_detail);
				}
			}
			catch (Exception exception)
			{
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		private void pointTable_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
		{
			try
			{
				// Offers delete and multi-select only for ViewOnlySelectedJob and only outside
				// multi-select mode.
				if (this.pointsParam.viewPointsType == ViewPointsType.ViewOnlySelectedJob && this.pointsParam.viewPointsType != ViewPointsType.Default && !isMultiple)
				{
					BasePopupMethods.AlertSelect(context, new List<String>() { Resources.GetString(Resource.String.tip_delete), Resources.GetString(Resource.String.tip_multiple_choice) }, new List<Action>() {
						()=>
						{
							BasePopupMethods.AlertConfirm(context, Resource.String.confirm_data_points_title, Resource.String.chop_confirm_delete_point,
								() =>
							{
								try
								{
									// Deletes one point asynchronously; only when the returned
									// status reports success is the row removed from CheckPoints
									// and points at the same position and both counters lowered by
									// one.
									PlateauService.dataService.DeleteGeometryAsync(CheckPoints[e.Position].point).ContinueWith(t =>
									{
										progressDelete.Dismiss();

										if (t.IsCompleted && t.Status == TaskStatus.RanToCompletion && (t.Result as PocoBase).Status.IsSuccess())
										{
											CheckPoints.RemoveAt(e.Position);
											points.RemoveAt(e.Position);
											pointTableAdapter.NotifyDataSetChanged();
											pointsNumberTotal--;
											pointsNumberListed--;
											SetFooterText();
										}
									}, TaskScheduler.FromCurrentSynchronizationContext());

									progressDelete.Show();
								}
								catch (Exception exception)
								{
									if (progressDelete.IsShowing)
									{
										progressDelete.Dismiss();
									}
									Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
								}
								return true;
							});
						},
						()=>
						{
							ForwardToMultiple();
						}
					},Resources.GetString(Resource.String.select_list));
				}
				else if (this.pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					// The four COGO actions map in order to up by one, down by one, up by an
					// entered number and down by an entered number; a negative offset moves a row
					// toward the top.
					BasePopupMethods.AlertSelect(context, new List<String>() { Resources.GetString(Resource.String.cogo_move_up), Resources.GetString(Resource.String.cogo_move_down),
						Resources.GetString(Resource.String.cogo_move_up_by), Resources.GetString(Resource.String.cogo_move_down_by) }, new List<Action>() {
						()=>
						{
							Move(e.Position, -1);
						},
						()=>
						{
							Move(e.Position, 1);
						},
						()=>
						{
							ShowEnterValue(e.Position, true);
						},
						()=>
						{
							ShowEnterValue(e.Position, false);
						}
					}, Resources.GetString(Resource.String.select_list));
				}
			}
			catch (Exception exception)
			{
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		private void ShowEnterValue(int index, bool isUp)
		{
			// Accepts whole numbers with a minimum of zero; empty input shows an alert and returns
			// false.
			var offset = (RangeEditText)inflater.Inflate(Resource.Layout.dialog_range_number_edit, null);
			offset.InputType = Android.Text.InputTypes.ClassNumber;
			offset.Min = 0;
			BasePopupMethods.AlertCustomView(context, Resource.String.units_move_by, offset,
				() =>
				{
					BaseMiscMethods.HideKeyboard(context, offset.WindowToken);
					try
					{
						if (String.IsNullOrWhiteSpace(offset.RangeText))
						{
							BasePopupMethods.AlertOK(context, Resource.String.warning_param_need);
							return false;
						}
						// Moving up turns the entered value negative, so entering 3 with isUp
						// calls Move(index, -3); entering 0 reaches the zero check in Move.
						Move(index, isUp ? (-ValueParseMethods.IntParse(offset.RangeText)) : ValueParseMethods.IntParse(offset.RangeText));
					}
					catch (Exception exception)
					{
						Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
					}
					// The input view is disposed both here on confirmation and in the dismiss
					// callback below.
					BaseDisposeMethods.DisposeView(offset);
					return true;
				}, null, 0, (sc, ec) =>
				{
					BaseDisposeMethods.DisposeView(offset);
				});
		}

		private void Move(int index, int offset)
		{
			// Rejects a negative index or a zero offset with an alert.
			if (index < 0 || offset == 0)
			{
				BasePopupMethods.AlertOK(context, Resource.String.cogo_move_not_allowed);
				return;
			}
			// Inserts the row at the index GetInsertIndex gives for the count, index and offset,
			// then removes the old slot at the index GetRemoveIndex gives; the insert-then-remove
			// order must stay matched to those two helpers. Only CheckPoints is reordered, which
			// sets the order GetCogoMultiSelectedPoints returns.
			CheckPoints.Insert(AtomMiscMethods.GetInsertIndex(CheckPoints.Count, index, offset), CheckPoints[index]);
			CheckPoints.RemoveAt(AtomMiscMethods.GetRemoveIndex(index, offset));
			pointTableCogoAdapter.NotifyDataSetChanged();
		}

		private void ForwardToMultiple()
		{
			selectAllLayout.Visibility = ViewStates.Visible;
			delete.Visibility = ViewStates.Visible;
			deleteAll.Visibility = ViewStates.Visible;
			// The footer is hidden while selecting, so no further pages can be loaded in
			// multi-select mode.
			footer.Visibility = ViewStates.Gone;
			pointTableAdapter.isCheckVisible = true;
			pointTableAdapter.NotifyDataSetChanged();
			isMultiple = true;
		}

		private void footer_Click(object sender, EventArgs e)
		{
			try
			{
				AddPointsToList();
			}
			catch (Exception exception)
			{
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		private void selectAllLayout_Click(object sender, EventArgs e)
		{
			try
			{
				// Flipping Checked also raises CheckedChange, which applies the same state to
				// every row again.
				selectAllCheck.Checked = !selectAllCheck.Checked;
				foreach (var item in CheckPoints)
				{
					item.IsChecked = selectAllCheck.Checked;
				}
				if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					pointTableCogoAdapter.NotifyDataSetChanged();
				}
				else
				{
					pointTableAdapter.NotifyDataSetChanged();
				}
			}
			catch (Exception exception)
			{
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		private void selectAllCheck_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			try
			{
				foreach (var item in CheckPoints)
				{
					item.IsChecked = e.IsChecked;
				}
				if (pointsParam.viewPointsType == ViewPointsType.ViewFromCOGO)
				{
					pointTableCogoAdapter.NotifyDataSetChanged();
				}
				else
				{
					pointTableAdapter.NotifyDataSetChanged();
				}
			}
			catch (Exception exception)
			{
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		private void delete_Click(object sender, EventArgs e)
		{
			BasePopupMethods.AlertConfirm(context, Resource.String.confirm_data_points_title, Resource.String.chop_confirm_delete_point,
				() =>
				{
					try
					{
						// Indices are collected from the end of the list backward, so removing
						// them in that order in the continuation never shifts an index still
						// waiting; checked rows 2 and 5 give [5, 2].
						var removed = new List<int>();
						// Deletion runs on a worker thread with the synchronous DeleteGeometry;
						// SetFooterText can be called here because it posts its work through
						// RunOnUiThread.
						Task.Factory.StartNew(() =>
						{
							for (int i = CheckPoints.Count - 1; i >= 0; i--)
							{
								if (CheckPoints[i].IsChecked)
								{
									if (PlateauService.dataService.DeleteGeometry(CheckPoints[i].point).Status.IsSuccess())
									{
										removed.Add(i);
									}
									SetFooterText();
								}
							}
						}).ContinueWith(t =>
						{
							// Rows whose delete did not report success stay in the list.
							foreach (var index in removed)
							{
								CheckPoints.RemoveAt(index);
								points.RemoveAt(index);
								pointsNumberTotal--;
								pointsNumberListed--;
							}
							SetFooterText();
							progressDelete.Dismiss();
							BackToSingle();
						}, TaskScheduler.FromCurrentSynchronizationContext());

						progressDelete.Show();
					}
					catch (Exception exception)
					{
						if (progressDelete.IsShowing)
						{
							progressDelete.Dismiss();
						}
						Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
					}
					return true;
				});
		}

		private void deleteAll_Click(object sender, EventArgs e)
		{
			try
			{
				BasePopupMethods.AlertConfirm(context, Resource.String.confirm_data_points_title, Resource.String.confirm_data_points_body,
					() =>
					{
						Task.Factory.StartNew(() =>
						{
							// Deletes every loaded point, including those not yet listed; the
							// continuation then empties both lists and zeroes the three counters.
							foreach (var item in points)
							{
								PlateauService.dataService.DeleteGeometry(item);
							}
						}).ContinueWith(t =>
						{
							progressDelete.Dismiss();
							this.pointsNumberTotal = 0;
							this.pointsNumberListed = 0;
							this.pointsNumberNotListed = 0;
							SetFooterText();
							CheckPoints.Clear();
							points.Clear();
							BackToSingle();
						}, TaskScheduler.FromCurrentSynchronizationContext());
						progressDelete.Show();
						return true;
					});
			}
			catch (Exception exception)
			{
				if (progressDelete.IsShowing)
				{
					progressDelete.Dismiss();
				}
				Log.Logger<DataPointsFragment>(this).Error(exception.ToString());
			}
		}

		public void BackToSingle()
		{
			// Unchecking select-all raises CheckedChange when it was checked, which clears every
			// row's check mark.
			selectAllCheck.Checked = false;
			selectAllLayout.Visibility = ViewStates.Gone;
			delete.Visibility = ViewStates.Gone;
			deleteAll.Visibility = ViewStates.Gone;
			footer.Visibility = ViewStates.Visible;
			pointTableAdapter.isCheckVisible = false;
			pointTableAdapter.NotifyDataSetChanged();
			isMultiple = false;
		}

		public List<PointCheck> CheckPoints { get => checkPoints; set => checkPoints = value; }

		public FeatureFlag FilterFlag { get => filterFlag; set => filterFlag = value; }

		public FeatureSourceType FilterSource { get => filterSource; set => filterSource = value; }

		/// <summary>
		/// Reloads with the current filter properties, relying on InitConfig having already found
		/// the job and created the adapter.
		/// </summary>
		public void RefreshDataPointList()
		{
			ReinitState();
			AddPointsToListFirstLoad();
		}

		public SolutionType FilterSolutionType { get => filterSolutionType; set => filterSolutionType = value; }

		private void ReinitState()
		{
			CheckPoints.Clear();
			this.pointsNumberTotal = 0;
			this.pointsNumberListed = 0;
			this.pointsNumberNotListed = 0;
			this.isMultiple = false;
		}

		/// <summary>
		/// Returns new points holding only north, east and elevation for the checked rows, in the
		/// current CheckPoints order as rearranged by Move.
		/// </summary>
		public List<GeometryPointPoco> GetCogoMultiSelectedPoints()
		{
			var result = new List<GeometryPointPoco>();
			for (int i = 0; i < CheckPoints.Count; i++)
			{
				if (CheckPoints[i].IsChecked)
				{
					result.Add(new PointPoco()
					{
						North = CheckPoints[i].point.North,
						East = CheckPoints[i].point.East,
						Elevation = CheckPoints[i].point.Elevation,
					});
				}
			}
			return result;
		}

		private void SetFooterText()
		{
			// Returns early once the fragment is disposed; otherwise posts the update through
			// RunOnUiThread because the multi-delete worker thread also calls this.
			if (isDisposed)
				return;

			if (Activity != null)
			{
				Activity.RunOnUiThread(() =>
				{
					// Produces a label like "… (Total:450 Listed:200 Undisplayed:250)", built from
					// the current values of the three counters.
					footerText.Text = String.Concat(
					Resources.GetString(Resource.String.btn_view_point_listed),
					" (" + Resources.GetString(Resource.String.total_points) + ":", pointsNumberTotal,
					" " + Resources.GetString(Resource.String.listed_points) + ":", pointsNumberListed,
					" " + Resources.GetString(Resource.String.undisplayed_points) + ":", pointsNumberNotListed, ")");
				});
			}
		}

		public override void OnActivityResult(int requestCode, Android.App.Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == AtomRequestCode.data_points_point_detail && resultCode == Android.App.Result.Ok)
			{
				// The detail screen returns a JSON list of point ids under NavBackKey; each id
				// refreshes the first listed row with that id by reloading it from the data
				// service in this fragment's coordinate system.
				List<Int32> sth = JsonConvert.DeserializeObject<List<Int32>>(data.GetStringExtra(ConstValue.NavBackKey));
				foreach (var id in sth)
				{
					for (int i = 0; i < this.CheckPoints.Count; i++)
					{
						if (id == this.CheckPoints[i].point.Id)
						{
							this.CheckPoints[i].point = PlateauService.dataService.GetPoint(CheckPoints[i].point.Id, this.crs, PlateauService.coordSysService.DefaultCrs);
							break;
						}
					}
				}
				pointTableAdapter.NotifyDataSetChanged();
			}
		}

		public void SearchPoint(string pointName)
		{
			// Linear search by exact name over every loaded point, stopping at the first match; i
			// equals points.Count when nothing matches.
			int i = 0;
			for (; i < points.Count; i++)
			{
				if (points[i].Name == pointName)
				{
					break;
				}
			}
			if (i >= points.Count)
			{
				BasePopupMethods.AlertOK(context, Resource.String.warn_point_not_found);
				return;
			}

			// When the match lies beyond the listed rows, pages in exactly enough points to reach
			// it; with 200 listed and a match at 350, count is 151 and listed becomes 351.
			if (i >= pointsNumberListed)
			{
				this.AddPointsToListHandler(ListPoints(pointsNumberListed, i + 1 - pointsNumberListed));
			}
			// Scrolls to the match, whose row position equals its index in points because rows are
			// appended in the same order.
			pointTable.SetSelection(i);
		}
	}
}
