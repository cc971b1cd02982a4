/*
 * Gives target-aiming drivers for total stations a shared base. Derived classes supply the
 * supported parameter types and the synchronous create, get and set operations, and this class
 * builds the support check and the Begin/End asynchronous pairs on top of them. Each Begin method
 * hands the matching synchronous method to AsyncHelper as a delegate, along with the argument,
 * callback and state. The paired End method gives the returned IAsyncResult back to AsyncHelper to
 * finish the call and, for get, to obtain the parameter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Brimeto.Ssi.Interfaces.TotalStation;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;

namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.TargetAiming
{
    public abstract class SsiTargetAimingBase : ISsiTargetAimingBeta
    {
        public InterfaceType InterfaceType
        {
            get { return InterfaceTypeTotalStation.TargetAiming; }
        }

        public abstract IEnumerable<TargetAimingParameterType> ListSupportedParameterTypes();
        public abstract 
            ITargetAimingParameter CreateParameter(TargetAimingParameterType parameterType);
        public abstract void SetTargetAimingParameter(ITargetAimingParameter parameter);
        public abstract ITargetAimingParameter GetTargetAimingParameter(TargetAimingParameterType parameter);

        /// <summary>
        /// Asks the derived class for its list on every call and searches it linearly, so the
        /// answer follows whatever that list returns at the time.
        /// </summary>
        public virtual bool IsSupported(TargetAimingParameterType type)
        {
            return ListSupportedParameterTypes().Contains(type);
        }

        #region API Software Only
        public virtual IAsyncResult BeginSetTargetAimingParameter(ITargetAimingParameter parameter, AsyncCallback callback, Object state)
        {
            return
                AsyncHelper
                    .BeginMethod<ITargetAimingParameter>(SetTargetAimingParameter,
                                                          parameter,
                                                          callback, state);
        }

        /// <summary>
        /// The two-argument overloads here and below forward to the three-argument form with a null
        /// state object.
        /// </summary>
        public virtual IAsyncResult BeginSetTargetAimingParameter(ITargetAimingParameter parameter, AsyncCallback callback)
        {
            return BeginSetTargetAimingParameter(parameter, callback, null);
        }

        public virtual void EndSetTargetAimingParameter(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public virtual IAsyncResult BeginGetTargetAimingParameter(TargetAimingParameterType parameter, AsyncCallback callback, Object state)
        {
            return
                AsyncHelper
                    .BeginMethod<TargetAimingParameterType, ITargetAimingParameter>(GetTargetAimingParameter,
                                                          parameter,
                                                          callback, state);
        }

        public virtual IAsyncResult BeginGetTargetAimingParameter(TargetAimingParameterType parameter, AsyncCallback callback)
        {
            return BeginGetTargetAimingParameter(parameter, callback, null);
        }

        /// <summary>
        /// Takes the IAsyncResult from BeginGetTargetAimingParameter and asks AsyncHelper.EndMethod
        /// for an ITargetAimingParameter, the type that Begin call was set up to return.
        /// </summary>
        public virtual ITargetAimingParameter EndGetTargetAimingParameter(IAsyncResult asyncResult)
        {
            return
                AsyncHelper
                    .EndMethod<ITargetAimingParameter>(asyncResult);
        }
        #endregion
    }
}
