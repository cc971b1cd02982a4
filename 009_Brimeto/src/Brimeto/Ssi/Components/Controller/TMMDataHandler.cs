/*
 * Asks a host activity for local settings on a background task, blocks that task until a reply
 * intent is saved to external storage, then hands any error to a callback. RequestLocalSettings
 * resets the shared event and error field, sends the request through the communicator and waits.
 * Save writes the reply's data and signals the event even when it fails. If Save is never called
 * after a request, the waiting task blocks indefinitely.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;

namespace Brimeto.Ssi.Components.Controller
{
    public class TMMDataHandler : ITMMDataHandler
    {
        #region Fields
        private readonly string _tid;
        private ITMMCommunicator _communicator;
        /// <summary>
        /// Written by both Save and RequestLocalSettings; it is passed to the callback and is null
        /// on success.
        /// </summary>
        private Exception _lastException = null;
        private System.Threading.ManualResetEvent _waitForLocalSettings =
            new System.Threading.ManualResetEvent(false);
        #endregion Fields

        #region Constructors
        public TMMDataHandler(ITMMCommunicator communicator, string tid)
        {
            _communicator = communicator;
            _tid = tid;
        }
        #endregion Constructors

        #region Methods
        public void Save(Intent intent)
        {
            try
            {
                if (intent == null)
                {
                    throw new ArgumentNullException("intent was cancelled", "intent");
                }
                string data = "";
                string fileName = "";
                string path = "";

                if (!intent.Extras.ContainsKey("path"))
                {
                    throw new ArgumentException("Expecting path inside Intent", "intent");
                }
                path = intent.Extras.GetString("path");

                // Path.Combine returns the second argument alone when it is absolute, so the
                // containment check below is what keeps writes under this root.
                string basePath = Path.GetFullPath(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);
                path = Path.Combine(basePath, path);
                if (!intent.Extras.ContainsKey("filename"))
                {
                    throw new ArgumentException("Expecting filename inside Intent", "intent");
                }
                fileName = intent.Extras.GetString("filename");
                if (!intent.Extras.ContainsKey("data"))
                {
                    throw new ArgumentException("Expecting data inside Intent", "intent");
                }
                data = intent.Extras.GetString("data");

                // GetFullPath resolves ".." segments. For example, base /storage/emulated/0 with
                // path "docs" and filename "../../x" becomes /storage/emulated/x, which fails the
                // check below.
                string target = Path.GetFullPath(Path.Combine(path, fileName));
                if (!IsUnderDirectory(basePath, target))
                {
                    throw new ArgumentException("path and filename must stay inside external storage", "intent");
                }

                System.IO.File.WriteAllText(target, data);
            }
            catch (Exception e)
            {
                _lastException = e;
            }
            finally
            {
                // Runs on both success and failure, so a pending request is always released.
                _waitForLocalSettings.Set();
            }
        }

        private static bool IsUnderDirectory(string baseDir, string fullPath)
        {
            // The trailing separator stops a sibling such as /storage/emulated/0abc from matching
            // base /storage/emulated/0. The base directory itself also fails, and the comparison
            // is case-sensitive.
            string root = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString())
                ? baseDir
                : baseDir + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.Ordinal);
        }

        public void BeginLocalSettingsRequest(Action<Exception> localSettingsRequestCompleted)
        {
            System.Threading.Tasks.Task.Run(()=>
            {
                RequestLocalSettings(localSettingsRequestCompleted);
            });
        }

        private void RequestLocalSettings(Action<Exception> localSettingsRequestCompleted)
        {
            // Reset comes before sending so that a signal left by an earlier Save cannot end this
            // wait at once.
            _waitForLocalSettings.Reset();
            _lastException = null;
            
            try
            {
                // For a non-activity communicator, the error reaches the callback without any
                // wait.
                if (! (_communicator is Activity))
                {
                    throw new ArgumentException("Requires activity instance", "_communicator");
                }
                TMMDataRequest request = new TMMDataRequest("com.brimeto.tmm.CORRECTIONSOURCESETTINGS");
                request.PutExtra("tid",_tid);
                _communicator.SendLocalSettingsRequest(request);
                // Waits with no timeout on a thread-pool thread.
                _waitForLocalSettings.WaitOne();
            }
            catch (Exception e)
            {
                _lastException = e;
            }

            // The callback runs on the background task's thread, not the caller's.
            localSettingsRequestCompleted(_lastException);
        }
        #endregion Methods

        #region Nested Types
        private class TMMDataRequest : Intent, ITMMDataRequest
        {
            public TMMDataRequest(string action) : base(action)
            {
                
            }
        }
        #endregion Nested Types
    }
}
