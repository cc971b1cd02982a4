/*
 * Gives target drivers for total stations a shared base. Subclasses implement listing, creating,
 * getting and setting targets, and this class derives the support check, the Begin/End
 * asynchronous wrappers and the TargetChanged notification from them. Begin methods hand GetTarget
 * or SetTarget to AsyncHelper with the callback and state, and End methods return the IAsyncResult
 * to AsyncHelper to complete the call. OnTargetChanged is protected and no member here calls it,
 * so raising TargetChanged is left to subclasses.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.Targets;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.Targets
{
    public abstract class SsiTargetsBase : ISsiTargets
    {
        public abstract IEnumerable<TargetType> ListSupportedTargetTypes();
        public abstract ITarget GetTarget();
        public abstract void SetTarget(ITarget target);
        public abstract ITarget CreateTarget(TargetType targetType);

        /// <summary>
        /// Calls the abstract list on every check and searches it linearly.
        /// </summary>
        public virtual bool IsSupported(TargetType type)
        {
            return ListSupportedTargetTypes().Contains(type);
        }

        #region API Software Only
        public virtual IAsyncResult BeginGetTarget(AsyncCallback callback, Object state)
        {
            return AsyncHelper.BeginMethod(GetTarget, callback, state);
        }

        public virtual IAsyncResult BeginGetTarget(AsyncCallback callback)
        {
            return BeginGetTarget(callback, null);
        }

        public virtual ITarget EndGetTarget(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<ITarget>(asyncResult);
        }

        public virtual IAsyncResult BeginSetTarget(ITarget target, AsyncCallback callback, Object state)
        {
            return AsyncHelper.BeginMethod(SetTarget, target, callback, state);
        }

        public virtual IAsyncResult BeginSetTarget(ITarget target, AsyncCallback callback)
        {
            return BeginSetTarget(target, callback, null);
        }

        public virtual void EndSetTarget(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public virtual event EventHandler<TargetChangedEventArgs> TargetChanged;

        protected virtual void OnTargetChanged(ITarget newTarget)
        {
            TargetChangedEventArgs args = new TargetChangedEventArgs(newTarget);
            // Copies the delegate to a local before the null check, so a handler removed on
            // another thread between the check and the call cannot cause a null invocation.
            EventHandler<TargetChangedEventArgs> eh = TargetChanged;
            if (eh != null)
            {
                eh(this, args);
            }
        }
        #endregion

        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeTotalStation.Target; }
        }
    }
}
