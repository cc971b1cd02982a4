/*
 * Lets long operations poll for cancellation and lets other code register actions that run at the
 * moment cancellation is requested. The flag and the delegate list are independent, so Reset
 * clears the flag while registered delegates stay in place.
 */
using System;
using System.Collections.Generic;

namespace Brimeto.Ssi.Driver.XNPCommon
{
    internal class ProgressCallback
    {
        public bool IsCancelationRequested { get; private set; }

        private readonly object _lock = new object();
        private readonly List<Action> _cancelDelegates = new List<Action>();

        public void ThrowIfCanceled()
        {
            if (IsCancelationRequested == false) { return ; }
            // Callers place this at checkpoints, so cancellation takes effect only at the next
            // check.
            throw new OperationCanceledException("Connection has been canceled.");
        }

        public void Reset() { IsCancelationRequested = false; }
        public void RequestCancelation()
        {
            // The flag is set before the delegates run, so a delegate that checks it already sees
            // the cancellation.
            IsCancelationRequested = true;

            lock (_lock)
            {
                // Delegates run in registration order while the lock is held, and they run again
                // on every call.
                foreach (var cancelDelegate in _cancelDelegates) { cancelDelegate.Invoke(); }
            }
        }

        /// <summary>
        ///     Registers a cancel delegate
        /// </summary>
        /// <param name="action">the delegate</param>
        public void AddCancelDelegate(Action action) { lock (_lock) { _cancelDelegates.Add(action); } }

        /// <summary>
        ///     Removes a cancel delegate
        /// </summary>
        /// <param name="action">the delegate</param>
        public void RemoveCancelDelegate(Action action) { lock (_lock) { _cancelDelegates.Remove(action); } }
    }
}
