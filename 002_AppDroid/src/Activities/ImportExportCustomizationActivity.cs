/*
 * Provides the screen where the user builds the column layout for a point import or export file
 * and picks its field delimiter. Every known column starts in an "available" list. Those named in
 * the saved template, or in the template passed in for viewing, move into a weighted grid of
 * draggable buttons, and the order of those buttons is the file's column order. The grid children
 * and strList must stay in the same order. Every drag, drop and tap moves an entry in both, and
 * grid positions are found by matching button text through GetIndex. On OK, an import layout is
 * checked for a name column and a full set of coordinates, then saved through importExportService,
 * and the activity returns Result.Ok.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Content.PM;
using App.Droid.Adapters;
using System.Collections.Generic;
using Android.Views;
using Android.Widget;
using App.Services;
using System.Linq;
using Brimeto.Ems.Cross;
using System;
using App.Services.Utils;
using Android.Graphics;
using Android.Graphics.Drawables;
using App.Services.Poco;
using Brimeto.Ems.Bsi.Sensors;
using Android.Support.V7.Widget;
using Android.Support.V4.View;
using static App.Droid.Utils.ConstValue;
using App.Services.ImportExport;
using App.Droid.Utils;
using App.Droid.Methods;
using Java.Lang;
using Java.Nio;
using GridLayout = Android.Support.V7.Widget.GridLayout;

namespace App.Droid.Activities
{
    /// <summary>
    /// The activity handles locale, keyboard, orientation, screen-size and layout-direction changes
    /// itself, so Android does not recreate it and lose the unsaved grid order. It is also locked
    /// to portrait.
    /// </summary>
    [Activity(Label = "ImportExportCustomizationActivity", Icon = "@drawable/ic_action_atom"
        , ConfigurationChanges = ConfigChanges.Locale | ConfigChanges.KeyboardHidden | ConfigChanges.Orientation | ConfigChanges.ScreenSize | ConfigChanges.LayoutDirection, ScreenOrientation = ScreenOrientation.Portrait)]
    public class ImportExportCustomizationActivity : AtomBaseActivity
    {
        private Spinner delimiter;
        private TextView reorderText;
        private GridLayout gridLayout;
        private TextView dropDeleteText;
        private View divider;
        private ListView list;
        private Button ok;

        /// <summary>
        /// fromIndex is the grid and strList position of the cell being dragged, set on touch-down
        /// and advanced as the cell moves. toIndex is the position of the cell it last entered.
        /// </summary>
        private int fromIndex;
        private int toIndex;
        private ArrayAdapter<string> delimiterAdapter;
        private List<string> delimiterItems = new List<string>();
        private ListViewTextImageWithNameAdapter listAdapter;
        /// <summary>
        /// Columns currently placed in the grid, in grid order. Index i here is always the i-th
        /// child of gridLayout.
        /// </summary>
        private List<TextName> strList;
        /// <summary>
        /// Columns not placed in the grid, shown by listAdapter in the lower list. A column is
        /// either here or in strList, and is moved between the two.
        /// </summary>
        private List<TextImageWithName> addListInfo;
        /// <summary>
        /// Maps each Delimiter key to the string resource shown in the spinner. It is used in both
        /// directions: key to text in InitConfig, and text back to key in ok_Click.
        /// </summary>
        private Dictionary<string, int> delimiterDic;
        /// <summary>
        /// Maps each column name constant to its display string resource. It is filled with the
        /// columns for the current instrument type only, so looking up any other name throws.
        /// </summary>
        private Dictionary<string, int> nameIdDic;

        public List<string> DelimiterItems
        {
            get { return delimiterItems; }
            set
            {
                delimiterItems = value;
            }
        }

        private string selectedDelimiterItems;
        public string SelectedDelimiterItems
        {
            get { return selectedDelimiterItems; }
            set
            {
                // The backing field changes only when the spinner accepts the index found for the
                // text. A value missing from DelimiterItems leaves the previous selection in
                // place.
                var ret = delimiter.SetSpinnerSelection(DelimiterItems.GetConstIndex(value));
                if (ret)
                {
                    selectedDelimiterItems = value;
                }
            }
        }

        /// <summary>
        /// Template loaded from and saved back to importExportService. It stays null in View mode
        /// and when the service returns none.
        /// </summary>
        private ImportExportCustomizePoco template;
        private ImportExportCustomizationParam param;
        private PositionInstrumentType instrumentType;
        private bool isReadonly;


        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.ImportExportCustomizationView);
        }
         
        protected override void Initialize()
        {
            // The navigation extra is a JSON-serialized ImportExportCustomizationParam. FindViews,
            // InitConfig and ok_Click all read param, so it is filled in here before
            // base.Initialize.
            param = Newtonsoft.Json.JsonConvert.DeserializeObject<ImportExportCustomizationParam>(Intent.GetStringExtra(ConstValue.NavToKey));
            // bool.Parse throws if the Readonly extra is absent or not "True"/"False". When true,
            // button_Touch ignores touches, so grid cells cannot be dragged.
            isReadonly = bool.Parse(Intent.GetStringExtra(ConstValue.Readonly));
            base.Initialize();
        }
         
        protected override void OnResume()
        {
            base.OnResume();
            if (ActionBar != null)
            {
                // The title is chosen by direction only; the active job is passed alongside it to
                // the title helper.
                int id = param.importExport == ImportExport.Export ? Resource.String.ImportExportCustomizationExport : Resource.String.ImportExportCustomizationImport;
                ActionBar.SetTitle(Resources.GetString(id), PlateauService.jobService.ActiveJob);
            }
        }

        protected override void DestroyEvents()
        { 

        }

        protected override void DestroyObjects()
        { 

        }

        protected override void FindViews()
        {
            delimiter = viewList.FindViewById<Spinner>(this, Resource.Id.delimiter);
            // The spinner adapter is built over the DelimiterItems list, which InitFields fills
            // afterwards through the adapter-aware helpers.
            delimiterAdapter = new ArrayAdapter<string>(this, Resource.Layout.Spinner_Item, DelimiterItems);
            delimiterAdapter.SetDropDownViewResource(Resource.Layout.Spinner_Dropdown_Item);
            delimiter.Adapter = delimiterAdapter; 

            reorderText = viewList.FindViewById<TextView>(this, Resource.Id.reorderText);
            dropDeleteText = viewList.FindViewById<TextView>(this, Resource.Id.dropDeleteText);

            divider = viewList.FindViewById<View>(this, Resource.Id.divider);
            gridLayout = viewList.FindViewById<GridLayout>(this, Resource.Id.dragList);
            list = viewList.FindViewById<ListView>(this, Resource.Id.list);
            ok = viewList.FindViewById<Button>(this, Resource.Id.ok);
            
            // View mode shows only the grid. The delimiter row (the spinner's parent), the
            // available list, the hint texts, the divider and OK are all hidden.
            if (param.type == OperationType.View)
            {
                ((View)delimiter.Parent).Visibility = ViewStates.Gone;
                list.Visibility = ViewStates.Gone;
                ok.Visibility = ViewStates.Gone;
                reorderText.Visibility = ViewStates.Gone;
                dropDeleteText.Visibility = ViewStates.Gone;
                divider.Visibility = ViewStates.Gone; 
            }
        }

        protected override void InitFields()
        {
            // Keys are the delimiter constants stored in templates. Values are the resources whose
            // localized text appears in the spinner.
            delimiterDic = new Dictionary<string, int>
            {
                {Delimiter.comma, Resource.String.ImportExportCustomizationComma},
                {Delimiter.blank, Resource.String.ImportExportCustomizationBlank},
                {Delimiter.tab, Resource.String.ImportExportCustomizationTab},
                {Delimiter.semicolon, Resource.String.ImportExportCustomizationSemicolon}
            };
            // The spinner entries are listed in the order comma, blank, tab, semicolon. InitConfig
            // picks index 0, comma, as the default before any template is applied.
            DelimiterItems.CollectionViewClear(delimiterAdapter);
            DelimiterItems.CollectionViewAdd(delimiterAdapter, this.Resources.GetString(Resource.String.ImportExportCustomizationComma));
            DelimiterItems.CollectionViewAdd(delimiterAdapter, this.Resources.GetString(Resource.String.ImportExportCustomizationBlank));
            DelimiterItems.CollectionViewAdd(delimiterAdapter, this.Resources.GetString(Resource.String.ImportExportCustomizationTab));
            DelimiterItems.CollectionViewAdd(delimiterAdapter, this.Resources.GetString(Resource.String.ImportExportCustomizationSemicolon));
            // The instrument type decides which column set is offered and which saved template is
            // read and written.
            instrumentType = PlateauService.utilService.GetInstrumentType();

            strList = new List<TextName>();
            
            // An optical instrument gets 15 columns: the 8 shared point columns, 6 angle, distance
            // and height columns, and DateTime. Any other type gets 14: the same 8, 5 precision
            // and solution columns, and DateTime.
            if (instrumentType == PositionInstrumentType.OpticalInstrument)
            {
                this.nameIdDic = new Dictionary<string, int>
            {
                { ImportExportColName.Name,Resource.String.ImportExportColumnName},
                { ImportExportColName.Code,Resource.String.ImportExportColumnCode},
                { ImportExportColName.North,Resource.String.ImportExportColumnNorth},
                { ImportExportColName.East,Resource.String.ImportExportColumnEast},
                { ImportExportColName.Elevation,Resource.String.ImportExportColumnElevation},
                { ImportExportColName.Latitude,Resource.String.ImportExportColumnLatitude},
                { ImportExportColName.Longitude,Resource.String.ImportExportColumnLongitude},
                { ImportExportColName.Height,Resource.String.ImportExportColumnHeight},
                { ImportExportColNameOptical.HA,Resource.String.ImportExportColumnOpticalHA},
                { ImportExportColNameOptical.VA,Resource.String.ImportExportColumnOpticalVA},
                { ImportExportColNameOptical.SD,Resource.String.ImportExportColumnOpticalSD},
                {ImportExportColNameOptical.InstrumentHeight,Resource.String.ImportExportColumnOpticalInstrumentHeight  },
                { ImportExportColNameOptical.TargetHeight,Resource.String.ImportExportColumnOpticalPrismHeight},
                { ImportExportColNameOptical.ScaleFactor,Resource.String.ImportExportColumnOpticalScaleFactor},
                { ImportExportColName.DateTime,Resource.String.ImportExportColumnDateTime}
            };
                // Every column starts as available, each with the delete image. InitConfig then
                // moves the ones in the template out of this list into the grid.
                this.addListInfo = new List<TextImageWithName>
            {
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Name,
                        textId = nameIdDic[ImportExportColName.Name]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Code,
                        textId = nameIdDic[ImportExportColName.Code]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.North,
                        textId = nameIdDic[ImportExportColName.North]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.East,
                        textId = nameIdDic[ImportExportColName.East]
                    },
                    imageId = Resource.Mipmap.delete
                },

                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Elevation,
                        textId = nameIdDic[ImportExportColName.Elevation]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Latitude,
                        textId = nameIdDic[ImportExportColName.Latitude]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Longitude,
                        textId = nameIdDic[ImportExportColName.Longitude]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Height,
                        textId = nameIdDic[ImportExportColName.Height]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.HA,
                        textId = nameIdDic[ImportExportColNameOptical.HA]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.VA,
                        textId = nameIdDic[ImportExportColNameOptical.VA]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.SD,
                        textId = nameIdDic[ImportExportColNameOptical.SD]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.InstrumentHeight,
                        textId = nameIdDic[ImportExportColNameOptical.InstrumentHeight]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.TargetHeight,
                        textId = nameIdDic[ImportExportColNameOptical.TargetHeight]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameOptical.ScaleFactor,
                        textId = nameIdDic[ImportExportColNameOptical.ScaleFactor]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.DateTime,
                        textId = nameIdDic[ImportExportColName.DateTime]
                    },
                    imageId = Resource.Mipmap.delete
                },
            };

            }
            else
            {
                // Non-optical column set. Name through Height and DateTime match the optical set,
                // so the import checks in ok_Click apply to both.
                this.nameIdDic = new Dictionary<string, int>
                {
                    { ImportExportColName.Name,Resource.String.ImportExportColumnName}, 
                    { ImportExportColName.Code,Resource.String.ImportExportColumnCode},
                    { ImportExportColName.North,Resource.String.ImportExportColumnNorth},
                    { ImportExportColName.East,Resource.String.ImportExportColumnEast},
                    { ImportExportColName.Elevation,Resource.String.ImportExportColumnElevation},
                    { ImportExportColName.Latitude,Resource.String.ImportExportColumnLatitude},
                    { ImportExportColName.Longitude,Resource.String.ImportExportColumnLongitude},
                    { ImportExportColName.Height,Resource.String.ImportExportColumnHeight},
                    { ImportExportColNameGnss.H_Precision,Resource.String.ImportExportColumnGnssHPrecision},
                    { ImportExportColNameGnss.V_Precision,Resource.String.ImportExportColumnGnssVPrecision},
                    { ImportExportColNameGnss.PDOP,Resource.String.ImportExportColumnGnssPDOP},
                    { ImportExportColNameGnss.Solution,Resource.String.ImportExportColumnGnssSolution}, 
                    { ImportExportColNameGnss.Photo,Resource.String.ImportExportColumnGnssPhoto},
                    { ImportExportColName.DateTime,Resource.String.ImportExportColumnDateTime}
                };
                // The same pattern as the optical list: one available entry per key in nameIdDic,
                // in the same order.
                this.addListInfo = new List<TextImageWithName>
            { 
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Name,
                        textId = nameIdDic[ImportExportColName.Name]
                    }, 
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Code,
                        textId = nameIdDic[ImportExportColName.Code]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.North,
                        textId = nameIdDic[ImportExportColName.North]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.East,
                        textId = nameIdDic[ImportExportColName.East]
                    },
                    imageId = Resource.Mipmap.delete
                },

                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Elevation,
                        textId = nameIdDic[ImportExportColName.Elevation]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Latitude,
                        textId = nameIdDic[ImportExportColName.Latitude]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Longitude,
                        textId = nameIdDic[ImportExportColName.Longitude]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.Height,
                        textId = nameIdDic[ImportExportColName.Height]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameGnss.H_Precision,
                        textId = nameIdDic[ImportExportColNameGnss.H_Precision]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameGnss.V_Precision,
                        textId = nameIdDic[ImportExportColNameGnss.V_Precision]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameGnss.PDOP,
                        textId = nameIdDic[ImportExportColNameGnss.PDOP]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameGnss.Solution,
                        textId = nameIdDic[ImportExportColNameGnss.Solution]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColNameGnss.Photo,
                        textId = nameIdDic[ImportExportColNameGnss.Photo]
                    },
                    imageId = Resource.Mipmap.delete
                },
                new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = ImportExportColName.DateTime,
                        textId = nameIdDic[ImportExportColName.DateTime]
                    },
                    imageId = Resource.Mipmap.delete
                },
            };
            };
        }

        protected override void InitConfig()
        {
            try
            {
                List<string> defaultCustomizeTemplate;
                // View mode lays out the column list passed in by the caller and touches neither
                // the delimiter nor the stored template.
                if (param.type == OperationType.View)
                {
                    defaultCustomizeTemplate = param.template;
                }
                else
                {
                    // Comma is selected first as the default, in case the template's delimiter is
                    // not applied.
                    if (DelimiterItems.Count > 0)
                    {
                        SelectedDelimiterItems = DelimiterItems[0];
                    }
                    // The arguments select which of four stored templates to read: import or
                    // export, and optical or not.
                    template = PlateauService.importExportService.GetCustomizeTemplate(param.importExport == ImportExport.Import, instrumentType == PositionInstrumentType.OpticalInstrument);

                    // With no template, the method returns before the grid is filled and before
                    // the list gets an adapter, so both stay empty.
                    if (template == null)
                    {
                        return;
                    }
                    // An unknown template delimiter makes the dictionary lookup throw. The catch
                    // below logs it, and the grid and list remain unfilled.
                    SelectedDelimiterItems = this.Resources.GetString(delimiterDic[template.Delimiter]);
                    defaultCustomizeTemplate = template.ImportExportColNameList;
                }

                // Each template name is moved from addListInfo to strList. Names not found in
                // addListInfo are dropped, which covers both unknown names and repeats, because a
                // repeat's first occurrence already removed it. For example, the template [Name,
                // North, Name, X] yields strList [Name, North].
                foreach (var str in defaultCustomizeTemplate)
                {
                    bool exist = false;
                    for (int i = 0; i < addListInfo.Count; i++)
                    {
                        if (addListInfo[i].textName.name == str)
                        {
                            addListInfo.RemoveAt(i);
                            exist = true;
                            break;
                        }
                    }
                    if (exist)
                    {
                        strList.Add(new TextName
                        {
                            name = str,
                            textId = nameIdDic[str]
                        });
                    }

                }
                // Grid cells are appended in strList order, so cell i matches strList[i].
                foreach (var item in strList)
                {
                    AddItem(item);
                }

                // The list shows only the columns left over after the template was applied.
                listAdapter = new ListViewTextImageWithNameAdapter(this, addListInfo);
                list.Adapter = listAdapter;
            }
            catch (System.Exception e)
            {
                this.Logger<ImportExportCustomizationActivity>().Error(e.ToString());
            }
        }

        /// <summary>
        /// Builds one grid cell: a LinearLayout that takes drag events, wrapping a Button that
        /// starts them. The cell is appended as the grid's last child, so callers must append the
        /// matching strList entry to keep indices aligned.
        /// </summary>
        private void AddItem(TextName textName)
        {
            var button = (Button)this.LayoutInflater.Inflate(Resource.Layout.ImportExportCustomizationItem, null);
            button.Touch += button_Touch;
            button.Text = this.Resources.GetString(textName.textId);
            var layout = (LinearLayout)this.LayoutInflater.Inflate(Resource.Layout.ImportExportCustomizationLayout, null);
            layout.Drag += layout_Drag;
            layout.AddView(button, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent));
            // Width 0 with a column weight of 1 and an undefined start lets the grid split each
            // row's width equally among its columns. Height and margins are raw pixel values.
            var param = new GridLayout.LayoutParams();
            param.Width = 0;
            param.Height = 80;
            param.ColumnSpec = GridLayout.InvokeSpec(GridLayout.Undefined, 1f);
            param.SetMargins(5, 5, 5, 5);
            gridLayout.AddView(layout, param);
        }

        /// <summary>
        /// Starts dragging a grid button on touch-down. The button itself is passed as the drag's
        /// local state, which layout_Drag and list_Drag read back.
        /// </summary>
        private void button_Touch(object sender, View.TouchEventArgs e)
        {
            if (isReadonly)
            {
                return;
            }
            var view = (View)sender;
            var owner = (ViewGroup)view.Parent;
            if (e.Event.Action == MotionEventActions.Down)
            {
                // The clip data is empty, because only the local state carries information about
                // the drag.
                var clipData = ClipData.NewPlainText(string.Empty, string.Empty);
                var shadow = new View.DragShadowBuilder(view);
                // StartDrag is used below API 24 (N), and StartDragAndDrop from then on. Both take
                // the same arguments.
                if (Build.VERSION.SdkInt < BuildVersionCodes.N)
                {
                    view.StartDrag(clipData, shadow, view, 0);
                }
                else
                {
                    view.StartDragAndDrop(clipData, shadow, view, 0);
                }
                // The button is hidden and its cell turned red to mark the gap it leaves.
                // layout_Drag restores both when the drag ends.
                view.Visibility = ViewStates.Invisible;
                owner.SetBackgroundResource(Resource.Drawable.rectangleRed);
                // The position is found by display text, because the button holds no other link to
                // its strList entry.
                fromIndex = GetIndex(((Button)view).Text);
            }
            else if (e.Event.Action == MotionEventActions.Up)
            {
                view.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Runs on every grid cell during a drag and moves the dragged cell live as it passes over
        /// others. The dragged cell is owner, the cell under the pointer is dest, and both grid and
        /// strList are reordered together.
        /// </summary>
        private void layout_Drag(object sender, View.DragEventArgs e)
        {
            // A null local state means the drag did not come from one of these buttons, so it is
            // ignored.
            var draggedView = (View)e.Event.LocalState;
            if (draggedView == null)
            {
                return;
            }
            var owner = (ViewGroup)draggedView.Parent;
            var dest = (LinearLayout)sender;
            if (e.Event.Action == DragAction.Entered)
            {
                // Entering the dragged cell's own container does nothing. For example, with
                // strList [Name, Code, North], dragging Name (fromIndex 0) into North's cell
                // (toIndex 2) removes grid child 0 and reinserts the cell at 2, giving [Code,
                // North, Name] in both. fromIndex becomes 2, so the next entry moves it from
                // there.
                if (owner != dest)
                {
                    toIndex = GetIndex(((Button)dest.GetChildAt(0)).Text);
                    gridLayout.RemoveViewAt(fromIndex);
                    gridLayout.AddView(owner, toIndex);
                    var temp = strList[fromIndex];
                    strList.RemoveAt(fromIndex);
                    strList.Insert(toIndex, temp);
                    fromIndex = toIndex;
                }
            }
            else if (e.Event.Action == DragAction.Ended)
            {
                draggedView.Visibility = ViewStates.Visible;
                owner.SetBackgroundResource(Resource.Drawable.rectangleWihit);
            }
        }

        /// <summary>
        /// Wires the spinner, the available list and OK. Grid cells get their handlers in AddItem
        /// instead.
        /// </summary>
        protected override void InitViews()
        {
            delimiter.ItemSelected += delimiter_ItemSelected;
            list.ItemClick += list_ItemClick;
            list.Drag += list_Drag;
            ok.Click += ok_Click;
        }

        /// <summary>
        /// Stores the chosen spinner text through SelectedDelimiterItems when the spinner's Tag
        /// does not already hold this position. Any exception is logged, and the selection change
        /// is dropped.
        /// </summary>
        void delimiter_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            try
            {
                if ((int)((sender as Spinner).Tag) != e.Position || (sender as Spinner).Tag == null)
                {
                    SelectedDelimiterItems = DelimiterItems[e.Position];
                }
            }
            catch (System.Exception exception)
            {
                this.Logger<ImportExportCustomizationActivity>().Error(exception.ToString());
            }
        }

        /// <summary>
        /// Dropping a grid button onto the available list moves that column out of the grid. It is
        /// appended to addListInfo, and the same index is removed from both gridLayout and strList.
        /// </summary>
        void list_Drag(object sender, View.DragEventArgs e)
        {
            if (e.Event.Action == DragAction.Drop)
            {
                // The dragged button's text is looked up again, rather than using fromIndex, to
                // find its position.
                var toName = ((Button)(View)e.Event.LocalState).Text;
                fromIndex = GetIndex(toName);
                addListInfo.Add(new TextImageWithName
                {
                    textName = new TextName
                    {
                        name = strList[fromIndex].name,
                        textId = nameIdDic[strList[fromIndex].name]
                    },
                    imageId = Resource.Mipmap.delete
                });
                // The adapter is notified before the grid cell and strList entry are removed. The
                // values it shows come from the new addListInfo entry, which was already built
                // from strList.
                listAdapter.NotifyDataSetChanged();
                gridLayout.RemoveViewAt(fromIndex);
                strList.RemoveAt(fromIndex);
            }
        }

        /// <summary>
        /// Tapping an available column appends it as the last grid cell. AddItem runs before
        /// strList.Add, so both end up at the same index, and the entry is then removed from the
        /// list.
        /// </summary>
        void list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            AddItem(addListInfo[e.Position].textName);
            strList.Add(addListInfo[e.Position].textName);
            addListInfo.RemoveAt(e.Position);
            listAdapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Resolves each placed column to its localized text and returns the first match, or -1 if
        /// none matches. This relies on the display texts being distinct within the current column
        /// set.
        /// </summary>
        private int GetIndex(string text)
        {
            List<string> tempList = strList.Select(x => this.Resources.GetString(x.textId)).ToList();
            return tempList.IndexOf(text);
        }

        /// <summary>
        /// Saves the layout. The selected spinner text is mapped back to its Delimiter key, and the
        /// column names are taken in grid order.
        /// </summary>
        void ok_Click(object sender, EventArgs e)
        {
            try
            {
                // The loop compares localized texts, so the key saved is the one whose resource
                // text equals the current selection. If none matches, the template's previous
                // delimiter is kept.
                foreach (var item in delimiterDic)
                {
                    if (SelectedDelimiterItems == this.Resources.GetString(item.Value))
                    {
                        template.Delimiter = item.Key;
                    }
                }
                template.ImportExportColNameList = strList.Select(x => x.name).ToList();
                // Only imports are validated; export layouts are saved as they are.
                if (param.importExport == ImportExport.Import)
                {
                    // An import needs a Name column. Without it, an alert is shown and nothing is
                    // saved.
                    if (!template.ImportExportColNameList.Contains(ImportExportColName.Name))
                    {
                        this.AlertOK(Resource.String.ImportExportColumnNameNotExist);
                        return;
                    }
                    // An import also needs either all of North, East and Elevation or all of
                    // Latitude, Longitude and Height. For example, [Name, North, East, Latitude,
                    // Longitude, Height] passes on the second set, while [Name, North, East,
                    // Latitude] completes neither set and is rejected.
                    if ((!template.ImportExportColNameList.Contains(ImportExportColName.North) || !template.ImportExportColNameList.Contains(ImportExportColName.East) || !template.ImportExportColNameList.Contains(ImportExportColName.Elevation))
                    && (!template.ImportExportColNameList.Contains(ImportExportColName.Latitude) || !template.ImportExportColNameList.Contains(ImportExportColName.Longitude) || !template.ImportExportColNameList.Contains(ImportExportColName.Height)))
                    {
                        this.AlertOK(Resource.String.ImportExportColumnComponentNotExist);
                        return;
                    }
                }

                // The template is written back under the same import/optical key pair that
                // InitConfig read it from.
                PlateauService.importExportService.SetCustomizeTemplate(template, this.param.importExport == ImportExport.Import, instrumentType == PositionInstrumentType.OpticalInstrument);
                // The result intent targets the caller's activity type from param, and Result.Ok
                // tells the caller a template was saved.
                var intent = new Intent(this, param.typeActivity);
                SetResult(Result.Ok, intent);
                this.Close();
            }
            catch (System.Exception exception)
            {
                this.Logger<ImportExportCustomizationActivity>().Error(exception.ToString());
            }
        }
    }
}
