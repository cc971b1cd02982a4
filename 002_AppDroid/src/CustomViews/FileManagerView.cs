/*
 * Presents a browsable list of the entries in a directory, starting at the external storage root.
 * Tapping a directory moves CurrDir into it and Refresh reloads the list. The up button moves to
 * the parent, and tapping any other entry raises OnSelectPath with that entry. FileInfoType
 * decides what is listed: File lists every entry, other values list directories only, and Folder
 * also raises OnSelectPath with the current directory on each Refresh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using App.Droid.Adapters;
using App.Droid.Methods;
using App.Droid.Utils;

namespace App.Droid.CustomViews
{
    public class FileManagerView : LinearLayout
    {
        private LinearLayout layout;
        private ImageButton up;
        private ListView list;

        private ListViewFileManagerAdapter adapter;

        private Context context;
        private string rootDir;

        /// <summary>
        /// Entries shown by the list; this list is given to the adapter and refilled by Refresh.
        /// </summary>
        List<FileSystemInfo> fileSystemInfos;

        /// <summary>
        /// Raised with a tapped entry that is not a directory, or with the current directory on
        /// each Refresh when FileInfoType is Folder.
        /// </summary>
        public event Action<FileSystemInfo> OnSelectPath;

        #region Constructors

        /// <summary>
        /// Wrapping constructor; it neither inflates the layout nor runs Initialize.
        /// </summary>
        protected FileManagerView(IntPtr javaRef, JniHandleOwnership transfer) : base(javaRef, transfer)
        {
        }

        public FileManagerView(Context context) : this(context, null)
        {
        }

        /// <summary>
        /// Delegates to the three-argument constructor, which already stores context and builds the
        /// view.
        /// </summary>
        public FileManagerView(Context context, IAttributeSet attrs) : this(context, attrs, 0)
        {
            this.context = context;
        }

        public FileManagerView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            this.context = context;

            // The layout is inflated into this view before Initialize runs, because FindViews
            // looks up its children.
            Inflate(context, Resource.Layout.FileManagerView, this);
            Initialize();
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        /// <summary>
        /// The order matters: views are found before InitConfig binds the adapter, and InitFields
        /// sets CurrDir before the first Refresh reads it.
        /// </summary>
        private void Initialize()
        {
            FindViews();
            InitFields();
            InitConfig();
            InitViews();
        }

        #endregion
        protected void FindViews()
        {
            layout = FindViewById<LinearLayout>(Resource.Id.layout);
            up = FindViewById<ImageButton>(Resource.Id.btnUp);
            list = FindViewById<ListView>(Resource.Id.list);
        }

        /// <summary>
        /// The root is also the stop point for the up button, which Refresh hides when CurrDir
        /// equals it.
        /// </summary>
        private void InitFields()
        {
            rootDir = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
            CurrDir = rootDir;

        }

        private void InitConfig()
        {
            fileSystemInfos = new List<FileSystemInfo>();
            adapter = new ListViewFileManagerAdapter(context, fileSystemInfos);
            list.Adapter = adapter;


            // The first Refresh runs during construction, before any OnSelectPath subscriber or
            // FileInfoType can be set, so the initial list uses the default FileInfoType.
            Refresh();
        }

        private void InitViews()
        {
            #region Events

            up.Click += Up_Click;
            list.ItemClick += list_ItemClick;

            #endregion
        }

        #region Events methods

        /// <summary>
        /// When the current directory has no parent, Parent is null and the resulting exception is
        /// discarded before CurrDir is assigned, so CurrDir stays unchanged.
        /// </summary>
        private void Up_Click(object sender, EventArgs e)
        {
            try
            {
                CurrDir = new DirectoryInfo(CurrDir).Parent.FullName;
                Refresh();
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
        }

        private void list_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The previous directory is kept so that a failed move, for example into a directory
            // that cannot be read, can be undone.
            var prevDir = CurrDir;
            try
            {
                if (BaseFileMethods.IsDirectory(fileSystemInfos[e.Position]))
                {
                    CurrDir = fileSystemInfos[e.Position].FullName;
                    Refresh();
                }
                else
                {
                    OnSelectPath?.Invoke(fileSystemInfos[e.Position]);
                }
            }
            catch (Exception ex)
            {
                ex.ToString();
                // The earlier directory is restored and reloaded, and the exception message is
                // shown as a toast.
                if (CurrDir != prevDir)
                {
                    CurrDir = prevDir;
                    Refresh();
                }
                Toast.MakeText(context, ex.Message, ToastLength.Short).Show();
            }
        }

        #endregion

        #region Methods

        public void Refresh()
        {
            // CurrDir is compared with rootDir as a string, so the button is hidden only at that
            // exact path.
            up.Visibility = CurrDir == rootDir ? ViewStates.Gone : ViewStates.Visible;

            var directoryInfo = new DirectoryInfo(CurrDir);

            if (FileInfoType == FileInfoType.Folder)
                OnSelectPath?.Invoke(directoryInfo);

            // Only File lists every entry; any other FileInfoType keeps directories alone, as
            // judged by BaseFileMethods.IsDirectory.
            var entries = (FileInfoType != FileInfoType.File ? directoryInfo.GetFileSystemInfos().Where(x => BaseFileMethods.IsDirectory(x)) : directoryInfo.GetFileSystemInfos()).ToList();

            // The list given to the adapter is cleared and refilled rather than replaced, and then
            // the adapter is notified.
            fileSystemInfos.Clear();
            fileSystemInfos.AddRange(entries);

            adapter.NotifyDataSetChanged();
        }

        /// <summary>
        /// Switches the list between single-choice mode with the dark selector and no choice mode
        /// with the light selector.
        /// </summary>
        public void ShowSelected(bool show)
        {
            if (show)
            {
                list.ChoiceMode = ChoiceMode.Single;
                list.SetSelector(Resource.Drawable.abc_list_selector_holo_dark);
            }
            else
            {
                list.ChoiceMode = ChoiceMode.None;
                list.SetSelector(Resource.Drawable.abc_list_selector_holo_light);
            }
        }

        #endregion

        #region Properties

        /// <summary>
        /// Read by Refresh, so a change takes effect on the next Refresh.
        /// </summary>
        public FileInfoType FileInfoType { get; set; }

        /// <summary>
        /// Public and settable; Refresh reads it to list entries, and the click handlers update it.
        /// </summary>
        public string CurrDir { get; set; }

        #endregion
    }
}
