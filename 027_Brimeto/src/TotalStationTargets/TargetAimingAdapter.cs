/*
 * Adapts the device's target-aiming interface to the public base class. Parameter types and knob
 * speed modes are translated between public and proxy enums through two private mapping tables.
 * The constructor requires a connected sensor and resolves the aiming proxy once. Reads and writes
 * share a private lock and follow the same pattern: fetch the device's current parameter proxy for
 * a type, then copy one value to or from a locally built parameter object. Among the parameter
 * methods, CreateParameter alone makes no device call.
 */
using System.Collections.Generic;
using Brimeto.Ssi;
using Brimeto.Ssi.Connection;
using Brimeto.Ssi.DriverCommon;
using Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.TargetAiming;
using Brimeto.Ssi.DriverProxy.Common.Wrapper;
using Brimeto.Ssi.DriverProxy.TotalStation.Wrapper;
using Brimeto.Ssi.Interfaces.TotalStation.TargetAiming;

namespace TotalStationTargets
{
    internal class TargetAimingAdapter : SsiTargetAimingBase
    {
        private readonly InterfaceProvidingSensor proxySensor;
        private readonly ISsiTargetAimingProxy targetAiming;
        /// <summary>
        /// This lock is shared by SetTargetAimingParameter and GetTargetAimingParameter. It keeps a
        /// fetch-modify-write on one thread from interleaving with another get or set on the same
        /// adapter.
        /// </summary>
        private readonly object instance = new object();

        public TargetAimingAdapter(InterfaceProvidingSensor proxySensor, ISsiInterfaceProxy interfaceProxy)
        {
            this.proxySensor = proxySensor;
            // The check runs before the aiming proxy is resolved, so a disconnected sensor never
            // yields an adapter.
            if (proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }

            targetAiming = ISsiTargetAimingProxy.getTargetAiming(interfaceProxy);
        }

        /// <summary>
        /// Because this method uses yield return, none of its body runs until enumeration starts,
        /// including the connection check. A disconnected sensor therefore throws
        /// NotConnectedException from the first MoveNext, not from the call itself.
        /// </summary>
        public override IEnumerable<TargetAimingParameterType> ListSupportedParameterTypes()
        {
            // Check
            if (proxySensor.ConnectionState != ConnectionState.Connected)
            {
                throw new NotConnectedException();
            }
            
            // return from vector
            TargetAimingParameterTypeVector vector = targetAiming.listSupportedParameterTypes();
            // The using block disposes the native enumerator even when the caller stops early,
            // because disposing the iterator runs its pending using blocks.
            using (TargetAimingParameterTypeVector.TargetAimingParameterTypeVectorEnumerator enumerator = vector.GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    TargetAimingParameterTypeProxy proxyType = enumerator.Current;
                    yield return MappingTable<ParameterTypeMap, TargetAimingParameterType, TargetAimingParameterTypeProxy>.Map.MapValueToKey(proxyType);
                }
            }
        }

        /// <summary>
        /// Builds a fresh parameter object without touching the device. GetTargetAimingParameter
        /// casts the result, relying on each supported type producing its matching interface. Any
        /// other type throws ArgumentException.
        /// </summary>
        public override ITargetAimingParameter CreateParameter(TargetAimingParameterType parameterType)
        {
            if (parameterType == TargetAimingParameterType.LostTargetFollowTimeInSeconds)
            {
                // These are fixed starting values; GetTargetAimingParameter afterwards assigns the
                // device's follow time to the returned object.
                double cur = 0;
                double max = 10;
                return new TargetAimingParameterLostTargetFollowTime(cur, max);
            }

            if (parameterType == TargetAimingParameterType.KnobSpeed)
            {
                return new TargetAimingParameterKnobSpeed(KnobSpeedMode.Normal);
            }

            throw new System.ArgumentException("Unsupported parameter type. Use ListSupportedParameterTypes to see which are supported");
        }

        public override void SetTargetAimingParameter(ITargetAimingParameter parameter)
        {
            lock (instance)
            {
                // Check
                if (proxySensor.ConnectionState != ConnectionState.Connected)
                {
                    throw new NotConnectedException();
                }
                // This check runs after the connection check, so a null parameter on a
                // disconnected sensor reports NotConnectedException.
                if (parameter == null)
                {
                    throw new System.ArgumentNullException("parameter");
                }

                // The type tests run in order, so an object implementing both parameter interfaces
                // is handled as a follow time.
                if (parameter is ITargetAimingParameterLostTargetFollowTime)
                {
                    ITargetAimingParameterLostTargetFollowTime t = parameter as ITargetAimingParameterLostTargetFollowTime;
                    // The device's current parameter proxy is fetched and changed in place, so the
                    // object written back is one the device handed out.
                    ITargetAimingParameterLostTargetFollowTimeProxy pProxy = ITargetAimingParameterProxy.getTargetAimingParameterLostTargetFollowTime(
                        targetAiming.getTargetAimingParameter(TargetAimingParameterTypeProxy.TAPT_LostTargetFollowTime));
                    pProxy.setLostTargetFollowTime(t.LostTargetFollowTime);

                    targetAiming.setTargetAimingParameter(pProxy);
                    return;
                }

                if (parameter is ITargetAimingParameterKnobSpeed)
                {
                    ITargetAimingParameterKnobSpeed t = parameter as ITargetAimingParameterKnobSpeed;
                    ITargetAimingParameterKnobSpeedProxy pProxy = ITargetAimingParameterProxy.getTargetAimingParameterKnobSpeed(
                        targetAiming.getTargetAimingParameter(TargetAimingParameterTypeProxy.TAPT_KnobSpeed));
                    // The public knob speed becomes a proxy enum here; only Normal and ConstSpeed
                    // have pairs in the map.
                    pProxy.setKnobSpeedMode(MappingTable<KnobSpeedModeMap, KnobSpeedMode, KnobSpeedModeProxy>.Map.MapKeyToValue(t.KnobSpeed));

                    targetAiming.setTargetAimingParameter(pProxy);
                    return;
                }

                throw new System.ArgumentException("Invalid TargetAiming.", "parameter");
            }
        }

        public override ITargetAimingParameter GetTargetAimingParameter(TargetAimingParameterType parameter)
        {
            lock (instance)
            {
                // Check
                if (proxySensor.ConnectionState != ConnectionState.Connected)
                {
                    throw new NotConnectedException();
                }

                if (parameter == TargetAimingParameterType.LostTargetFollowTimeInSeconds)
                {
                    // The cast holds because CreateParameter returns a follow-time object for this
                    // type; its value is then replaced by the device's.
                    ITargetAimingParameterLostTargetFollowTime t = (ITargetAimingParameterLostTargetFollowTime)CreateParameter(parameter);
                    ITargetAimingParameterLostTargetFollowTimeProxy proxy = ITargetAimingParameterProxy.getTargetAimingParameterLostTargetFollowTime(
                        targetAiming.getTargetAimingParameter(TargetAimingParameterTypeProxy.TAPT_LostTargetFollowTime));

                    t.LostTargetFollowTime = proxy.getLostTargetFollowTime();
                    return t;
                }

                if (TargetAimingParameterType.KnobSpeed == parameter)
                {
                    ITargetAimingParameterKnobSpeed t = (ITargetAimingParameterKnobSpeed)CreateParameter(parameter);
                    ITargetAimingParameterKnobSpeedProxy proxy = ITargetAimingParameterProxy.getTargetAimingParameterKnobSpeed(
                        targetAiming.getTargetAimingParameter(TargetAimingParameterTypeProxy.TAPT_KnobSpeed));

                    // The device's mode is translated back to the public enum with the same map
                    // the setter uses.
                    t.KnobSpeed = MappingTable<KnobSpeedModeMap, KnobSpeedMode, KnobSpeedModeProxy>.Map.MapValueToKey(proxy.getKnobSpeedMode());
                    return t;
                }

                throw new System.ArgumentException("Unsupported parameter type. Use ListSupportedParameterTypes to see which are supported.");
            }
        }

        #region NonPublic Stuff
        /// <summary>
        /// Pairs the public and proxy parameter types; ListSupportedParameterTypes uses it to
        /// translate each type the device reports.
        /// </summary>
        private class ParameterTypeMap : MappingTable<ParameterTypeMap, TargetAimingParameterType, TargetAimingParameterTypeProxy>
        {
            protected override void Fill()
            {
                Add(TargetAimingParameterType.LostTargetFollowTimeInSeconds, TargetAimingParameterTypeProxy.TAPT_LostTargetFollowTime);
                Add(TargetAimingParameterType.KnobSpeed, TargetAimingParameterTypeProxy.TAPT_KnobSpeed);
            }
        }

        private class KnobSpeedModeMap : MappingTable<KnobSpeedModeMap, KnobSpeedMode, KnobSpeedModeProxy>
        {
            protected override void Fill()
            {
                Add(KnobSpeedMode.Normal, KnobSpeedModeProxy.KSM_Normal);
                Add(KnobSpeedMode.ConstSpeed, KnobSpeedModeProxy.KSM_ConstantSpeed);
            }
        }
        #endregion
    }
}
