/*
 * Drives the Android screen that creates a new traverse in the active job: a spinner picks the
 * traverse type, a text box takes the name, and four point pickers supply start, backsight, end
 * and foresight points. InitConfig loads the job's station setup, existing traverses and PPM
 * parameters, then places one picker fragment in each container and routes its OnLoadPoint event
 * into a matching field. Ok_Click validates the form, builds a TraversePoco with the station
 * corrections from the base class's inputs, persists it through the job service, optionally opens
 * the traverse screen, and closes. DestroyEvents unhooks every handler that InitConfig and
 * InitViews attached.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using App.Droid.Fragments;
using App.Droid.Methods;
using App.Droid.Utils;
using App.Services.Poco;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ems.Cross;

namespace App.Droid.Activities
{
    [Activity(Label = "TraverseNewActivity", Icon = "@drawable/ic_action_atom", ScreenOrientation = ScreenOrientation.Portrait,
        ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation | ConfigChanges.KeyboardHidden | ConfigChanges.Locale | ConfigChanges.LayoutDirection)]
    public class TraverseNewActivity : OpticalCorrectionActivity
    {
        /// <summary>
        /// View references filled by FindViews; the four point-name labels also serve, via their
        /// parent views, as the rows shown or hidden by traverse type.
        /// </summary>
        private Spinner traverseType;
        private EditText traverseName;
        private TextView startPointName;
        private TextView startPointBacksightName;
        private TextView endPointName;
        private TextView endPointForesightName;
        private Button ok;

        private ArrayAdapter<string> traverseTypeAdapter;

        /// <summary>
        /// Active job, its station setup, its existing traverses and the PPM correction parameters,
        /// all loaded once in InitConfig and left at null or zero when no active job exists.
        /// </summary>
        private JobPoco jobPoco;
        private Services.Utils.OpticalStation stationSetup;
        /// <summary>
        /// Used by Ok_Click to reject duplicate names, and extended there after each save so a
        /// second save in the same session also sees the new name.
        /// </summary>
        private IEnumerable<TraversePoco> traverseList;
        private double carrierWaveLength;
        private double reflectiveIndex;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.atom_surveyway_new_traverse);
        }

        protected override void Initialize()
        {
            // The navigation parameter arrives as JSON under NavToKey; its fromDefine flag later
            // decides whether Ok_Click opens TraverseActivity.
            param = JsonConvert.DeserializeObject<Utils.TraverseNewParam>(Intent.GetStringExtra(ConstValue.NavToKey));

            if (ActionBar != null)
            {
                ActionBar.SetTitle(Resources.GetString(Resource.String.Descriptor_Traverse_Data), PlateauService.jobService.ActiveJob);
            }

            base.Initialize();
        }

        /// <summary>
        /// Each fragment and view is null-checked because InitConfig skips fragment creation when
        /// there is no active job or a container is missing.
        /// </summary>
        protected override void DestroyEvents()
        {
            if (startPointFragment != null)
            {
                startPointFragment.OnLoadPoint -= StartPointFragment_OnLoadPoint;
            }

            if (startPointBacksightFragment != null)
            {
                startPointBacksightFragment.OnLoadPoint -= StartPointBacksightFragment_OnLoadPoint;
            }

            if (endPointFragment != null)
            {
                endPointFragment.OnLoadPoint -= EndPointFragment_OnLoadPoint;
            }

            if (endPointForesightFragment != null)
            {
                endPointForesightFragment.OnLoadPoint -= EndPointForesightFragment_OnLoadPoint;
            }

            if (traverseType != null)
            {
                traverseType.ItemSelected -= TraverseType_ItemSelected;
            }

            if (ok != null)
            {
                ok.Click -= Ok_Click;
            }

            base.DestroyEvents();
        }

        protected override void DestroyObjects()
        {
            // The adapter is created in FindViews and owned by this activity, so it is disposed
            // here along with the other objects.
            if (traverseTypeAdapter != null)
            {
                traverseTypeAdapter.Dispose();
            }

            base.DestroyObjects();
        }

        protected override void FindViews()
        {
            // The base call runs first so the base class's own views are resolved before the
            // traverse-specific ones.
            base.FindViews();

            traverseType = BaseViewMethods.FindViewById<Spinner>(viewList, this, Resource.Id.Traverse_New_Type);
            // The adapter wraps TraverseTypeItems directly, so InitFields must run after this
            // method and fill that list through the adapter-aware helpers.
            traverseTypeAdapter = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, TraverseTypeItems);
            traverseTypeAdapter.SetDropDownViewResource(Resource.Layout.spinner_dropdown_item);
            traverseType.Adapter = traverseTypeAdapter;

            traverseName = BaseViewMethods.FindViewById<EditText>(viewList, this, Resource.Id.Traverse_New_Name);

            startPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Traverse_PointName_Start);

            startPointBacksightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Traverse_PointName_Start_Backsight);

            endPointName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Traverse_PointName_End);

            endPointForesightName = BaseViewMethods.FindViewById<TextView>(viewList, this, Resource.Id.Traverse_PointName_End_Foresight);

            ok = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.Traverse_New_Ok);
        }

        protected override void InitFields()
        {
            // Clears and refills the list so repeated initialization does not duplicate entries;
            // the three types are added in a fixed order, so index 0 is the plain traverse type.
            BaseCollectionMethods.CollectionViewClear(TraverseTypeItems, traverseTypeAdapter);
            BaseCollectionMethods.CollectionViewAdd(TraverseTypeItems, traverseTypeAdapter, Resources.GetString(Resource.String.Measurement_Type_Traverse));
            BaseCollectionMethods.CollectionViewAdd(TraverseTypeItems, traverseTypeAdapter, Resources.GetString(Resource.String.Measurement_Type_OpenTr));
            BaseCollectionMethods.CollectionViewAdd(TraverseTypeItems, traverseTypeAdapter, Resources.GetString(Resource.String.Measurement_Type_ClosedTr));
            // Going through the property setter both moves the spinner and hides the end-point
            // rows, because only the open type shows them.
            SelectedTraverseTypeItem = TraverseTypeItems[0];
        }

        protected override void InitConfig()
        {
            try
            {
                // Without an active job, none of the station data or point pickers below are set
                // up; any exception here is logged and not rethrown, leaving the screen partly
                // initialized.
                jobPoco = PlateauService.jobService.GetActiveJob();

                if (jobPoco != null)
                {
                    stationSetup = PlateauService.jobService.GetStationSetup(jobPoco);
                    traverseList = PlateauService.jobService.ListTraverses(jobPoco, AtomMiscMethods.IsDataOrderDesending());
                    // Both values come back through out parameters and are later handed to the
                    // base class through the overrides below and copied into the new traverse.
                    PlateauService.totalStationService.GetPpmCorrectionParameter(out carrierWaveLength, out reflectiveIndex);

                    // Runs after the station setup and PPM values are loaded, since the
                    // GetStationSetup, GetCarrierWaveLength and GetReflectiveIndex overrides
                    // return those fields.
                    ConfigCorrections();

                    InitGetElementFragmentStartPoint();

                    InitGetElementFragmentStartPointBacksight();

                    InitGetElementFragmentEndPoint();

                    InitGetElementFragmentEndPointForesight();
                }
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// Builds a point picker restricted to point elements with its measure control hidden, and
        /// routes its selection to LoadStartPoint; the next three methods repeat this for the other
        /// three containers.
        /// </summary>
        private void InitGetElementFragmentStartPoint()
        {
            startPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.Traverse_Start_Point_Container);
            if (startPointContainer != null)
            {
                startPointFragment = new GetElementFragment();
                startPointFragment.JobPoco = jobPoco;
                startPointFragment.ElementType = AtomElementType.Point;
                startPointFragment.IsHorizontal = false;
                startPointFragment.MeasureVisibility = false;
                startPointFragment.OnLoadPoint += StartPointFragment_OnLoadPoint;

                // The fragment was just created, so it is never added yet and the transaction
                // always runs, replacing whatever the container held.
                if (!startPointFragment.IsAdded)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.Traverse_Start_Point_Container, startPointFragment);
                    ft.Commit();
                }
            }
        }

        private void InitGetElementFragmentStartPointBacksight()
        {
            startPointBacksightContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.Traverse_Start_Backsight_Container);
            if (startPointBacksightContainer != null)
            {
                startPointBacksightFragment = new GetElementFragment();
                startPointBacksightFragment.JobPoco = jobPoco;
                startPointBacksightFragment.ElementType = AtomElementType.Point;
                startPointBacksightFragment.IsHorizontal = false;
                startPointBacksightFragment.MeasureVisibility = false;
                startPointBacksightFragment.OnLoadPoint += StartPointBacksightFragment_OnLoadPoint;

                if (!startPointBacksightFragment.IsAdded)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.Traverse_Start_Backsight_Container, startPointBacksightFragment);
                    ft.Commit();
                }
            }
        }

        private void InitGetElementFragmentEndPoint()
        {
            endPointContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.Traverse_End_Point_Container);
            if (endPointContainer != null)
            {
                endPointFragment = new GetElementFragment();
                endPointFragment.JobPoco = jobPoco;
                endPointFragment.ElementType = AtomElementType.Point;
                endPointFragment.IsHorizontal = false;
                endPointFragment.MeasureVisibility = false;
                endPointFragment.OnLoadPoint += EndPointFragment_OnLoadPoint;

                if (!endPointFragment.IsAdded)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.Traverse_End_Point_Container, endPointFragment);
                    ft.Commit();
                }
            }
        }

        private void InitGetElementFragmentEndPointForesight()
        {
            endPointForesightContainer = BaseViewMethods.FindViewById<FrameLayout>(viewList, this, Resource.Id.Traverse_End_Foresight_Container);
            if (endPointForesightContainer != null)
            {
                endPointForesightFragment = new GetElementFragment();
                endPointForesightFragment.JobPoco = jobPoco;
                endPointForesightFragment.ElementType = AtomElementType.Point;
                endPointForesightFragment.IsHorizontal = false;
                endPointForesightFragment.MeasureVisibility = false;
                endPointForesightFragment.OnLoadPoint += EndPointForesightFragment_OnLoadPoint;

                if (!endPointForesightFragment.IsAdded)
                {
                    FragmentTransaction ft = FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.Traverse_End_Foresight_Container, endPointForesightFragment);
                    ft.Commit();
                }
            }
        }

        /// <summary>
        /// These overrides feed the base correction logic with values cached in InitConfig; before
        /// that runs, or with no active job, they return null and zero.
        /// </summary>
        protected override Services.Utils.OpticalStation GetStationSetup()
        {
            return stationSetup;
        }

        protected override double GetCarrierWaveLength()
        {
            return carrierWaveLength;
        }

        protected override double GetReflectiveIndex()
        {
            return reflectiveIndex;
        }

        #region Event

        protected override void InitViews()
        {
            // Handlers are attached here and detached in DestroyEvents; each pair must stay in
            // step so no handler is left subscribed.
            traverseType.ItemSelected += TraverseType_ItemSelected;
            ok.Click += Ok_Click;
            base.InitViews();
        }

        /// <summary>
        /// Runs the checks in order and stops at the first one that fails: traverse count limit,
        /// empty name, duplicate name, incomplete correction parameters, missing end points for an
        /// open traverse, then missing start points.
        /// </summary>
        private void Ok_Click(object sender, System.EventArgs e)
        {
            try
            {
                this.HideKeyboard(CurrentFocus);

                if (this.IsTraverseNumberExceed(jobPoco))
                {
                    return;
                }

                if (this.IsInputEmptyOrOnlySpacePopup(traverseName.Text, Resource.String.Job_Name_Input))
                {
                    return;
                }

                // The name is compared against the names of every traverse loaded for the job plus
                // those saved earlier in this session.
                if (this.IsInputExist(traverseName.Text, traverseList.Select(t => t.Name).ToList()))
                {
                    return;
                }

                if (!IsCorrectionParameterCompleted())
                {
                    return;
                }

                // Only the open type requires end and foresight points, matching the rows that the
                // SelectedTraverseTypeItem setter makes visible; the start point and backsight are
                // required for every type.
                if (SelectedTraverseTypeItem == Resources.GetString(Resource.String.Measurement_Type_OpenTr))
                {
                    if (endPoint == null || endPointForesight == null)
                    {
                        this.AlertOK(Resource.String.Traverse_Miss_EndPointWithForsight);
                        return;
                    }
                }

                if (startPoint == null || startPointBacksight == null)
                {
                    this.AlertOK(Resource.String.Traverse_Miss_StartPointWithBacksight);
                    return;
                }

                var traverse = new TraversePoco() { Name = traverseName.Text };
                // The display string is mapped back to a traverse type value, so the spinner
                // strings and this parser must use the same resources.
                traverse.TraverseType = AtomTypeParseMethods.GetTraverseType(Resources, SelectedTraverseTypeItem);
                traverse.StartPoint = startPoint;
                traverse.StartPointBacksight = startPointBacksight;
                // End points are copied whatever the type, so they are null unless a point was
                // picked in those rows.
                traverse.EndPoint = endPoint;
                traverse.EndPointForesight = endPointForesight;
                traverse.StationCorrections.Temperature = Services.Utils.ValueParseMethods.DoubleParse(temperature.TemperatureText);
                traverse.StationCorrections.Pressure = Services.Utils.ValueParseMethods.DoubleParse(pressure.PressureText);
                traverse.StationCorrections.UseRefraction = refractionCheck.Checked;
                // Refraction is parsed only when its check box is ticked; otherwise the
                // StationCorrections default value stays in place.
                if (refractionCheck.Checked)
                    traverse.StationCorrections.Refraction = Services.Utils.ValueParseMethods.DoubleParse(refractionValue.Text);
                traverse.StationCorrections.UseCurvature = curvatureCheck.Checked;
                traverse.StationCorrections.ReflectiveIndex = reflectiveIndex;
                traverse.StationCorrections.CarrierWaveLength = carrierWaveLength;
                traverse.StationCorrections.PPM = ppmValue;

                // Updating the local list before persisting keeps the duplicate-name check current
                // if this activity is used again before it closes.
                traverseList = traverseList.Append(traverse);
                PlateauService.jobService.CreateTraverse(traverse, jobPoco);

                // When fromDefine is false the new traverse is opened in TraverseActivity;
                // SingleTop with ClearTop reuses an existing instance of that activity and drops
                // the activities above it.
                if (!param.fromDefine)
                {
                    var intent = new Intent(this, typeof(TraverseActivity));
                    intent.PutExtra(ConstValue.NavToKey, JsonConvert.SerializeObject(new Utils.TraverseParam()
                    {
                        poco = traverse,
                        index = int.MaxValue,
                        typeActivity = GetType()
                    }));
                    intent.SetFlags(ActivityFlags.SingleTop | ActivityFlags.ClearTop);
                    StartActivity(intent);
                }

                this.ToastShow(Resource.String.Traverse_New_Successfully, ToastLength.Short);
                Close();
            }
            catch (System.Exception ex)
            {
                this.AlertOK(Resource.String.Traverse_New_Failure);
                this.Logger().Error(ex.ToString());
            }
        }

        /// <summary>
        /// The spinner's Tag is compared with the chosen position, and the property setter runs
        /// only when they differ, so a selection already recorded in the Tag is not applied again;
        /// exceptions are logged.
        /// </summary>
        private void TraverseType_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((Spinner)sender).Tag != e.Position || ((Spinner)sender).Tag == null)
                {
                    SelectedTraverseTypeItem = TraverseTypeItems[e.Position];
                }
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion Event

        #region Fields

        /// <summary>
        /// Backing list for the spinner adapter, filled by InitFields in the fixed order plain,
        /// open, closed.
        /// </summary>
        public List<string> TraverseTypeItems { get; set; } = new List<string>();

        /// <summary>
        /// Holds the chosen display string; the setter stores a value only if the spinner accepts
        /// the matching index, so a string not in TraverseTypeItems leaves the old value.
        /// </summary>
        public string SelectedTraverseTypeItem
        {
            get
            {
                return selectedTraverseTypeItem;
            }
            set
            {
                if (traverseType.SetSpinnerSelection(TraverseTypeItems.GetConstIndex(value)))
                {
                    selectedTraverseTypeItem = value;

                    // For example, choosing the closed type hides both end-point rows, and
                    // switching back to open shows them again; the parent views are toggled so
                    // each label goes with its row.
                    if (selectedTraverseTypeItem == Resources.GetString(Resource.String.Measurement_Type_OpenTr))
                    {
                        ((View)endPointName.Parent).Visibility = ViewStates.Visible;
                        ((View)endPointForesightName.Parent).Visibility = ViewStates.Visible;
                    }
                    else 
                    {
                        ((View)endPointName.Parent).Visibility = ViewStates.Gone;
                        ((View)endPointForesightName.Parent).Visibility = ViewStates.Gone;
                    }
                }
            }
        }

        string selectedTraverseTypeItem;
        PointPoco startPoint;
        PointPoco startPointBacksight;
        PointPoco endPoint;
        PointPoco endPointForesight;
        /// <summary>
        /// Deserialized in Initialize from the intent extra and read only in Ok_Click.
        /// </summary>
        TraverseNewParam param;
        #endregion Fields

        #region GetElementFragment

        /// <summary>
        /// One container and picker per point role; containers may stay null if the layout lacks
        /// them, in which case no fragment is created.
        /// </summary>
        FrameLayout startPointContainer;
        GetElementFragment startPointFragment;

        FrameLayout startPointBacksightContainer;
        GetElementFragment startPointBacksightFragment;

        FrameLayout endPointContainer;
        GetElementFragment endPointFragment;

        FrameLayout endPointForesightContainer;
        GetElementFragment endPointForesightFragment;

        /// <summary>
        /// Each fragment event handler forwards to its Load method, keeping the event wiring
        /// separate from the field updates.
        /// </summary>
        private void StartPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadStartPoint(obj);
        }

        private void StartPointBacksightFragment_OnLoadPoint(PointPoco obj)
        {
            LoadStartPointBacksight(obj);
        }

        private void EndPointFragment_OnLoadPoint(PointPoco obj)
        {
            LoadEndPoint(obj);
        }

        private void EndPointForesightFragment_OnLoadPoint(PointPoco obj)
        {
            LoadEndPointForesight(obj);
        }

        /// <summary>
        /// Stores the picked point for Ok_Click and shows its name; if pointLoad is null the field
        /// is set to null and the Name access throws, which is caught and logged, and the other
        /// three Load methods behave the same way.
        /// </summary>
        private void LoadStartPoint(PointPoco pointLoad)
        {
            try
            {
                startPoint = pointLoad;
                startPointName.Text = pointLoad.Name;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void LoadStartPointBacksight(PointPoco pointLoad)
        {
            try
            {
                startPointBacksight = pointLoad;
                startPointBacksightName.Text = pointLoad.Name;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void LoadEndPoint(PointPoco pointLoad)
        {
            try
            {
                endPoint = pointLoad;
                endPointName.Text = pointLoad.Name;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        private void LoadEndPointForesight(PointPoco pointLoad)
        {
            try
            {
                endPointForesight = pointLoad;
                endPointForesightName.Text = pointLoad.Name;
            }
            catch (System.Exception ex)
            {
                this.Logger().Error(ex.ToString());
            }
        }

        #endregion GetElementFragment
    }
}
