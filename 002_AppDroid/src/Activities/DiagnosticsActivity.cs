/*
 * Android activity with three diagnostics buttons. Enable creates an "ssitemp" folder on external
 * storage. Dump copies a database backup into the app's log folder, zips that folder into
 * SMLog.zip and any ssitemp folder into SSILog.zip, then offers both zips to an email send intent.
 * Cleanup deletes the files in both folders except the live log file. Handlers are attached in
 * InitViews and detached in DestroyEvents, and both use the button fields that FindViews fills, so
 * FindViews must run first.
 */
using System;
using Android.Widget;
using System.IO;
using static Android.OS.Environment;
using FileMode = System.IO.FileMode;
using App.Droid.Methods;
using System.Collections.Generic;
using Android.OS;
using Android.Content;
using Java.Util.Zip;
using Brimeto.Ems.Cross;
using Android.Net;
using Java.IO;
using App.Droid.Utils;
using Brimeto.Ems;

namespace App.Droid.Activities
{
    [Android.App.Activity(Label = "DiagnosticsActivity", Icon = "@drawable/ic_action_atom"
        , ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait
        , ConfigurationChanges = Android.Content.PM.ConfigChanges.Keyboard | Android.Content.PM.ConfigChanges.KeyboardHidden | Android.Content.PM.ConfigChanges.Orientation)]
    public class DiagnosticsActivity : AtomBaseActivity
    {
       
        private Button EnableDeviceDiagnostics;
        private Button DumpFiles;
        private Button Cleanup;

        protected override void SetContentView()
        {
            SetContentView(Resource.Layout.gotostake);
        }
        protected override void OnResume()
        {
            base.OnResume();
        }
        protected override void DestroyEvents()
        {
            // Removes the same three handlers that InitViews adds, so no button keeps a reference
            // to this activity's methods.
            EnableDeviceDiagnostics.Click -= EnableDeviceDiagnostics_Click;
            DumpFiles.Click -= DumpJobs_Click;
            Cleanup.Click -= Cleanup_Click;
        }
        protected override void DestroyObjects()
        {
          
        }
        protected override void FindViews()
        {
            EnableDeviceDiagnostics = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.butDiagnostics);
            DumpFiles = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.butDumpJob);
            Cleanup = BaseViewMethods.FindViewById<Button>(viewList, this, Resource.Id.butDiagnosticCleanup);
        }

        protected override void InitFields()
        {
           
        }

        protected override void InitConfig()
        {
         
        }

        protected override void InitViews()
        {
            EnableDeviceDiagnostics.Click += EnableDeviceDiagnostics_Click;
            DumpFiles.Click += DumpJobs_Click;
            Cleanup.Click += Cleanup_Click;
         
        }

        private void SendAttachments(string[] filenames)
        {
            // ActionSendMultiple takes a list of stream URIs in ExtraStream. The "message/rfc822"
            // type limits the chooser to apps that send email.
            Intent intent = new Intent(Intent.ActionSendMultiple);
            intent.PutExtra(Intent.ExtraSubject, "Bug report");
            intent.PutExtra(Intent.ExtraText, "Please find attached my dump files.");
            List<IParcelable> uris = new List<IParcelable>();
            foreach (var filename in filenames)
            {
                var uri = Android.Net.Uri.FromFile(new Java.IO.File(filename));
                uris.Add(uri);
            }
            intent.PutParcelableArrayListExtra(Intent.ExtraStream, uris);
            intent.SetType("message/rfc822");
            StartActivity(intent);
        }

        /// <summary>
        /// Zip opens its output with FileMode.CreateNew, which throws if the file already exists,
        /// so older zips must be deleted first.
        /// </summary>
        private void CleanupDump(string[] files)
        {
            for (int i = 0; i < files.Length; i++)
            {
                if (System.IO.File.Exists(files[i]))
                {
                    System.IO.File.Delete(files[i]);
                }
            }
        }
        private void Zip(string path, FileInfo[] _files, string zipFileName)
        {
            try
            {
                int BUFFER = 2048;
                BufferedInputStream origin = null;
                // If zipFileName already exists, this throws; the catch below logs it and no
                // archive is written.
                ZipOutputStream outFile = new ZipOutputStream(new FileStream(zipFileName, FileMode.CreateNew));
                byte[] data = new byte[BUFFER];
                for (int i = 0; i < _files.Length; i++)
                {
                    string filename = _files[i].Name;
                    string path1 = path + filename;
                    // The live log file is not read directly. It is first copied to Current.txt in
                    // the same folder, and that copy is read and stored under the entry name
                    // "Current.txt".
                    if (_files[i].FullName == PlatBase.GetLogFilePath())
                    {
                        filename = "Current.txt";
                        path1 = path + filename;
                        System.IO.File.Copy(PlatBase.GetLogFilePath(), path1, true);
                    }
                    origin = new BufferedInputStream(new FileStream(path1, FileMode.Open), BUFFER);
                    // FileInfo.Name holds no "/", so LastIndexOf returns -1 and Substring(0) keeps
                    // the whole name. For example, "a.txt" stays "a.txt".
                    ZipEntry entry = new ZipEntry(filename.Substring(filename.LastIndexOf("/") + 1));

                    outFile.PutNextEntry(entry);
                    int count;
                    // Java-style Read returns -1 at end of stream. Each pass copies at most 2048
                    // bytes into the current entry.
                    while ((count = origin.Read(data, 0, BUFFER)) != -1)
                    {
                        outFile.Write(data, 0, count);
                    }
                    origin.Close();

                }
                outFile.Close();
            }
            catch (Exception ex)
            {
                // Any failure stops the remaining files and is only logged. The caller still goes
                // on to send the attachments.
                Log.Logger<DiagnosticsActivity>(this).Error(ex.ToString());
            }
        }


        private void CreateDatabaseBackup()
        {
            try
            {
                string backup = PlateauService.utilService.CreateDatabaseBackup();
                // Moves the backup into the log folder under its own file name, so the next Zip of
                // that folder includes it.
                string result = Path.Combine(Path.GetDirectoryName(PlatBase.GetLogFilePath()), Path.GetFileName(backup));
                System.IO.File.Copy(backup, result, true);
                System.IO.File.Delete(backup);
            }
            catch (Exception ex)
            {
                Log.Logger<DiagnosticsActivity>(this).Error(ex.ToString());
            }

        }
        private void DumpJobs_Click(object sender, EventArgs e)
        {
         
            var path = Path.GetDirectoryName(PlatBase.GetLogFilePath());
            var path1 = Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "ssitemp");
            DirectoryInfo di = new DirectoryInfo(path);
            DirectoryInfo di1 = new DirectoryInfo(path1);
            string str = path + "/" + "SMLog.zip";
            string str1 = path1 + "/" + "SSILog.zip";
            string current = path + "/" + "Current.txt";
            // Deletes the previous zips and the Current.txt copy before anything new is made, so
            // CreateNew in Zip does not fail.
            CleanupDump(new string[] { str, str1, current });
            CreateDatabaseBackup();
            // GetFiles runs before Zip creates SMLog.zip or the new Current.txt. The file list
            // therefore holds neither, but it does hold the database backup made just above.
            Zip(path + "/", di.GetFiles(), str);
            if (di1.Exists)
                Zip(path1 + "/", di1.GetFiles(), str1);
            SendAttachments(new string[] { str, str1 });

        }

        private void EnableDeviceDiagnostics_Click(object sender, EventArgs e)
        {
            CreateSsiLogFolder();
        }

        private void CreateSsiLogFolder()
        {
            // CreateDirectory does nothing if the folder already exists, so pressing the button
            // again is harmless.
            Directory.CreateDirectory(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "ssitemp"));
            BasePopupMethods.ToastShow(this, Resource.String.diagnosticEnabled);
           
        }
        private void Cleanup_Click(object sender, EventArgs e)
        {
            CleanupDiagnostics();
        }

        private void CleanupDiagnostics()
        {
            DirectoryInfo di = new DirectoryInfo(Path.GetDirectoryName(PlatBase.GetLogFilePath()));
            if (di.Exists)
            {
                FileInfo[] files = di.GetFiles();
                for (int i = 0; i < files.Length; i++)
                {
                    // Every file except the live log file is deleted, including the zips and any
                    // database backup.
                    if (files[i].FullName != PlatBase.GetLogFilePath())
                        System.IO.File.Delete(files[i].FullName);
                }
            }
            // Only the files in ssitemp are removed. The folder stays, so a later dump still zips
            // it.
            DirectoryInfo ssidi = new DirectoryInfo(Path.Combine(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath, "ssitemp"));
            if (ssidi.Exists)
            {
                foreach (FileInfo fileInfo in ssidi.GetFiles())
                {
                    System.IO.File.Delete(fileInfo.FullName);
                }
            }
            BasePopupMethods.ToastShow(this, Resource.String.diagnosticsCleanup);
        }
       
    }
}
