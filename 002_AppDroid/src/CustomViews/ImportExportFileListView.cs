/*
 * Shows the files of one directory as a checkable list with a path label above it, and behaves
 * differently for import and export. The three-argument constructor inflates the layout into this
 * view, then wires views, adapter and event handlers in a fixed order. ImportExportType must be
 * set before ListFiles: in export mode its setter writes ExportDirectory into the path label, and
 * GetDirectory later reads the directory back from that label, while import mode lists
 * ImportDirectory. In import mode a tap toggles a checked file and puts its full path in the
 * label; in export mode taps select nothing and GetChecked reports -1. Long presses offer to open
 * the folder or, on a list row, the file itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using Brimeto.Ems.Cross;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.CustomViews
{
    /// <summary>
    /// Import/Export file list view.
    /// </summary>
    public class ImportExportFileListView : LinearLayout
    {        
        // LinearLayout.
        LinearLayout layout;
        // Path text view.
        TextView path;
        // Files list view.
        ListView list;        
        // Files adapter.
        NameCheckedAdapter filesAdapter;        
        // Context.
        Context context;        
        // File items.
        List<NameChecked> fileItems = new List<NameChecked>();        
        /// <summary>
        /// Java ref.
        /// </summary>
        /// <param name="javaRef">Java ref.</param>
        /// <param name="transfer">Transfer.</param>
        protected ImportExportFileListView(IntPtr javaRef, Android.Runtime.JniHandleOwnership transfer)
            : base(javaRef, transfer)
        {
        }

        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        public ImportExportFileListView(Context context) : this(context, null)
        {
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributess.</param>
        public ImportExportFileListView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }
        /// <summary>
        /// Base constructors.
        /// </summary>
        /// <param name="context">Context.</param>
        /// <param name="attrs">Attributess.</param>
        /// <param name="defStyle">Definition style.</param>
        public ImportExportFileListView(Context context, IAttributeSet attrs, int defStyle)
           : base(context, attrs, defStyle)
        {
            // context is stored before Initialize because FindViews passes it to the adapter and
            // the popup handlers use it later.
            this.context = context;    
            // Inflating with this view as root attaches the layout's children here, so the
            // FindViewById calls in FindViews can find them; Initialize must run after this.
            View.Inflate(context, Resource.Layout.ImportExportFileList, this);                                
            Initialize();                                           
        }

        /// <param name="disposing">If set to <c>true</c> disposing.</param>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        /// <summary>
        /// Initialize.
        /// </summary>
        void Initialize()
        {
            // Order matters: InitViews subscribes handlers on the views that FindViews looks up,
            // so running it first would use null fields.
            FindViews();
            InitFields();
            InitViews();                                
        }
        /// <summary>
        /// Finds the views.
        /// </summary>
        protected void FindViews()
        {
            this.layout = FindViewById<LinearLayout>(Resource.Id.mainIEFLLayout);
            this.path = FindViewById<TextView>(Resource.Id.pathIEF);
            this.list = FindViewById<ListView>(Resource.Id.filesListIEF);
            // The adapter is built over the list held in fileItems at this moment; ListFiles later
            // clears and fills that list through BaseCollectionMethods together with this adapter.
            this.filesAdapter = new NameCheckedAdapter(context, FileItems);
            this.list.Adapter = this.filesAdapter;
        }
        /// <summary>
        /// Initialize the fields.
        /// </summary>
        void InitFields()
        {                        
            // fileList is created here rather than at its declaration, and ListFiles relies on it
            // being non-null when it copies the found file names into it.
            fileList = new List<string>();
        }
        /// <summary>
        /// Initialize the views.
        /// </summary>
        void InitViews()
        {
            // A long press on the whole layout offers the folder, a long press on a row offers
            // file or folder, and a short tap changes the check state.
            this.layout.LongClick += layout_LongClick;
            this.list.ItemClick += list_ItemClick;
            this.list.ItemLongClick += list_ItemLongClick;
        }
        /// <summary>
        /// Layout long click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        void layout_LongClick(object sender, LongClickEventArgs e)
        {
            // The popup has a single entry titled with the export or import string; choosing it
            // opens the folder returned by GetDirectory at that moment.
            BasePopupMethods.AlertSelect(context, new List<string>() { ImportExportType == ImportExport.Export ? Resources.GetString(Resource.String.exportTitle) : Resources.GetString(Resource.String.importTitle) }, new List<Action>() { 
                        () => { 
                            BaseFileMethods.OpenFolder(context, GetDirectory());                                                  
                }}, Resources.GetString(Resource.String.popupAlertActionTitle), null);            
        }
        /// <summary>
        /// List item long click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        void list_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
            // The handler is wrapped because e.Position indexes fileItems directly, and any
            // failure while building the popup is only logged.
            try
            {                               
                var list = new List<string>();
                list.Add(Resources.GetString(Resource.String.logItemOpenFile));
                list.Add(ImportExportType == ImportExport.Export ? Resources.GetString(Resource.String.exportTitle) : Resources.GetString(Resource.String.importTitle));
                BasePopupMethods.AlertSelect(context, list, new List<Action>() {
                    () =>
                    {                                                
                        BaseFileMethods.OpenFile(context, Path.Combine(GetDirectory(), fileItems[e.Position].Name), "text/*");                                                        
                    },
                    () =>
                    {
                        // The second entry opens the same folder as the layout long press.
                        BaseFileMethods.OpenFolder(context, GetDirectory());                                                                        
                    }
                }, Resources.GetString(Resource.String.popupAlertActionTitle), null);
            }
            catch (Exception ex)
            {
                Logger.Log(this).Error(ex.ToString());
            }
        }
        /// <summary>
        /// List item click.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        void list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            SetChecked(e.Position);                                
        }
        /// <summary>
        /// Get checked position.
        /// </summary>
        /// <returns>Checked position.</returns>
        public int GetChecked()
        {
            // Export never has a selection, so callers get -1 regardless of the item flags.
            if (ImportExportType == ImportExport.Export)
            {
                return -1;
            }

            // Returns the index of the first checked item, or -1 when none is checked or the list
            // is empty.
            for (int i = 0; i < fileItems.Count; i++)
            {
                if (fileItems[i].Checked)
                {
                    return i;
                }
            }

            return -1;
        }
        /// <summary>
        /// Set checked on position.
        /// </summary>
        /// <param name="pos">Position.</param>
        public void SetChecked(int pos)
        {
            try
            {
                if (ImportExportType == ImportExport.Export)
                {
                    return;
                }
                // The old state is read before all flags are cleared so the tapped row can be
                // toggled: with row 2 checked, tapping row 2 leaves nothing checked, while tapping
                // row 3 unchecks row 2 and checks row 3.
                var selected = fileItems[pos].Checked;
                fileItems.ForEach(x => x.Checked = false);
                fileItems[pos].Checked = !selected;                
                if (fileItems[pos].Checked)
                {                    
                    // A newly checked file puts its full path in the label, the import directory
                    // joined with the file name.
                    SetPath(Path.Combine(ImportExportType == ImportExport.Import ? PlateauService.importExportService.ImportDirectory : PlateauService.importExportService.ExportDirectory, fileItems[pos].Name));
                }
                else
                {
                    // Unchecking empties the label, so GetPath then returns an empty string.
                    SetPath(string.Empty);
                }                
                // The adapter is refreshed so the changed check marks are redrawn.
                filesAdapter.NotifyDataSetChanged();                                
            }
            catch (Exception ex)
            {
                // An out-of-range pos or any other failure is logged instead of thrown.
                Logger.Log(this).Error(ex.ToString());
            }
        }        
        /// <summary>
        /// Gets or sets the file items.
        /// </summary>
        /// <value>The file items.</value>
        public List<NameChecked> FileItems
        {
            get
            {
                return fileItems;
            }
            set
            {
                fileItems = value;
            }
        }        
        /// <summary>
        /// File list.
        /// </summary>
        List<string> fileList;        
        /// <summary>
        /// List files.
        /// </summary>
        /// <param name="ext">Extenion.</param>
        public void ListFiles(String ext)
        {
            try
            {                                
                // Existing rows are cleared through the adapter and redrawn first, so an empty
                // listing leaves the list empty.
                BaseCollectionMethods.CollectionViewClear(FileItems, filesAdapter);                
                filesAdapter.NotifyDataSetChanged();

                // In export mode GetDirectory derives the directory from the path label, so the
                // label must already hold a path.
                var files = PlateauService.importExportService.ListFiles(GetDirectory(), ext);
                // Empty results show a toast only in import mode and only for the seven extensions
                // tested below; export mode and any other extension stay silent.
                if (files == null || (files != null && files.Count() == 0))
                {
                    if (ImportExportType == ImportExport.Import)
                    {
                        if (ext == FileExt.txt)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyTxt);
                        }
                        else if (ext == FileExt.csv)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyCsv);
                        }
                        else if (ext == FileExt.dat)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyDat);
                        }
                        else if (ext == FileExt.scs)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptySCS);
                        }
                        else if (ext == FileExt.jxl)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyJXL);
                        }
                        else if (ext == FileExt.rxl)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyRXL);
                        }
                        else if (ext == FileExt.dxf)
                        {                            
                            BasePopupMethods.ToastShow(context, Resource.String.importExportEmptyDXF);
                        }
                    }                    
                }
                else
                {                    
                    // fileList is replaced with the latest listing rather than appended to.
                    fileList.Clear();
                    fileList.AddRange(files);

                    if (ImportExportType == ImportExport.Import)
                    {                        
                        // Import and export build the rows from the same names and differ only in
                        // the flag passed to getNameChecksByStrings.
                        BaseCollectionMethods.CollectionViewAddRange(FileItems, filesAdapter, AtomPocoMethods.getNameChecksByStrings(fileList, true));
                    }
                    else if (ImportExportType == ImportExport.Export)
                    {                        
                        BaseCollectionMethods.CollectionViewAddRange(FileItems, filesAdapter, AtomPocoMethods.getNameChecksByStrings(fileList, false));
                    }
                                        
                    filesAdapter.NotifyDataSetChanged();
                }                
            }
            catch (Exception e)
            {                
                // Any exception, including one from the directory listing, shows an error alert
                // and is logged.
                BasePopupMethods.AlertOK(context, Resource.String.popupErrorLoadFiles);

                Logger.Log(this).Error(e.ToString());
            }
        }
        /// <summary>
        /// Import/Export type.
        /// </summary>
        private ImportExport importExportType;
        /// <summary>
        /// Gets or sets the type of the import export.
        /// </summary>
        /// <value>The type of the import export.</value>
        public ImportExport ImportExportType
        {
            get
            {
                return importExportType;
            }
            set
            {
                // Selecting export also points the label at ExportDirectory; selecting import
                // leaves the label as it was.
                importExportType = value;
                if (importExportType == ImportExport.Export)
                {
                    SetPath(PlateauService.importExportService.ExportDirectory);
                }                
            }
        }
        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <returns>The path.</returns>
        public string GetPath()
        {
            // Returns the label text, which may be empty, a directory, or a checked file's full
            // path depending on mode and selection.
            return path.Text;
        }        
        /// <summary>
        /// Sets the path.
        /// </summary>
        /// <param name="path">Path.</param>
        public void SetPath(string path)
        {
            this.path.Text = path;
        }
        
        /// <summary>
        /// Clears the checks.
        /// </summary>
        public void ClearChecks()
        {
            // Only the flags are cleared; the path label keeps its last value.
            fileItems.ForEach(x => x.Checked = false);
            filesAdapter.NotifyDataSetChanged();
        }                
        /// <summary>
        /// Gets the directory.
        /// </summary>
        /// <returns>The directory.</returns>
        string GetDirectory()
        {
            // Import lists the fixed import directory; any other type takes the directory part of
            // the label text via BaseFileMethods.GetDirectoty.
            if (importExportType == ImportExport.Import)
            {
                return PlateauService.importExportService.ImportDirectory;
            }                
            else
            {     
                return BaseFileMethods.GetDirectoty(GetPath());                   
            }
        }             
    }
}
