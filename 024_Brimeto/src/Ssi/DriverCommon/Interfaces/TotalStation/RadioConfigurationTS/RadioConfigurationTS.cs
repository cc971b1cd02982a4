/*
 * Describes a total station's radio settings and the driver base class that reads and writes them.
 * RadioConfiguration fixes the mode and the inclusive channel and network-id limits at
 * construction; after that only the current channel and network id can change, and their setters
 * reject values outside those limits. SsiRadioConfigurationTSBase leaves listing modes and
 * creating, reading and writing configurations to derived drivers. On top of those it builds
 * IsSupported and Begin/End pairs that pass the synchronous Get and Set methods to AsyncHelper.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS;


namespace Brimeto.Ssi.DriverCommon.Interfaces.TotalStation.RadioConfigurationTS
{
    /// <summary>
    /// Immutable ranges plus a mutable channel and network id; the range properties have private
    /// setters, so the limits cannot change after construction.
    /// </summary>
    public class RadioConfiguration : IRadioConfigurationTS
    {
        private Int32 m_Channel;
        private Int32 m_networkId;
        private RadioMode m_mode;
        private Int32 m_channelMinimum;
        private Int32 m_channelMaximum;
        private Int32 m_networkIdMinimum;
        private Int32 m_networkIdMaximum;
        /// <summary>
        /// The limits are assigned before anything else so that later calls to the Channel and
        /// NetworkId setters have bounds to check against.
        /// </summary>
        public RadioConfiguration(RadioMode mode, Int32 channelMin, Int32 channelMax, Int32 networkMin, Int32 networkMax, Int32 channel, Int32 networkId)
        {
            this.Mode = mode;
            this.ChannelMinimum = channelMin;
            this.ChannelMaximum = channelMax;
            this.NetworkIdMinimum = networkMin;
            this.NetworkIdMaximum = networkMax;
            // The initial channel and network id are written to the fields, not through the
            // properties, so the range check does not apply to these two arguments.
            this.m_Channel = channel;
            this.m_networkId = networkId;
        }
        public virtual Int32 Channel
        {
            get
            {
                return this.m_Channel;
            }
            set
            {
                // The bounds are inclusive. With minimum 1 and maximum 16, the values 1 and 16 are
                // stored, while 0 and 17 throw. If the minimum were above the maximum, every value
                // would throw.
                if (value < this.ChannelMinimum || value > this.ChannelMaximum)
                {
                    throw new ArgumentOutOfRangeException("value", string.Format("Channel must be between {0} and {1}; observed: {2}", this.ChannelMinimum, this.ChannelMaximum, value));
                }
                this.m_Channel = value;
            }
        }

        public virtual Int32 NetworkId
        {
            get
            {
                return this.m_networkId;
            }
            set
            {
                if (value < this.NetworkIdMinimum || value > this.NetworkIdMaximum)
                {
                    // Unlike the channel message, this one reports only the allowed range and not
                    // the rejected value.
                    throw new ArgumentOutOfRangeException("value", string.Format("NetworkId must be between {0} and {1}.", this.NetworkIdMinimum, this.NetworkIdMaximum));
                }
                this.m_networkId = value;
            }
        }

        /// <summary>
        /// The private setter is called only by the constructor, so the mode stays the one the
        /// instance was created for.
        /// </summary>
        public Brimeto.Ssi.Interfaces.TotalStation.RadioConfigurationTS.RadioMode Mode
        {
            get
            {
                return this.m_mode;
            }
            private set
            {
                this.m_mode = value;
            }
        }

        public Int32 ChannelMinimum
        {
            get
            {
                return this.m_channelMinimum;
            }
            private set
            {
                this.m_channelMinimum = value;
            }
        }

        public Int32 ChannelMaximum
        {
            get
            {
                return this.m_channelMaximum;
            }
            private set
            {
                this.m_channelMaximum = value;
            }
        }

        public Int32 NetworkIdMinimum
        {
            get
            {
                return this.m_networkIdMinimum;
            }
            private set
            {
                this.m_networkIdMinimum = value;
            }
        }

        public Int32 NetworkIdMaximum
        {
            get
            {
                return this.m_networkIdMaximum;
            }
            private set
            {
                this.m_networkIdMaximum = value;
            }
        }
    }

    /// <summary>
    /// Derived drivers implement the four abstract operations, and the base supplies the query and
    /// asynchronous wrappers around them.
    /// </summary>
    public abstract class SsiRadioConfigurationTSBase : ISsiRadioConfigurationTS
    {
        public abstract IEnumerable<RadioMode> ListSupportedRadioModes();

        public abstract IRadioConfigurationTS CreateRadioConfiguration(RadioMode mode);

        public abstract IRadioConfigurationTS GetRadioConfiguration();

        public abstract void SetRadioConfiguration(IRadioConfigurationTS radioConfiguration);

        public virtual Boolean IsSupported(RadioMode mode)
        {
            // Calls the abstract ListSupportedRadioModes again on every query and scans the result
            // with LINQ Contains, so a derived list that changes over time is reflected at once.
            return this.ListSupportedRadioModes().Contains(mode);
        }

        public virtual IAsyncResult BeginGetRadioConfiguration(AsyncCallback asyncCallback, Object state)
        {
            // The pending call runs GetRadioConfiguration through AsyncHelper, and its result is
            // collected by passing the returned IAsyncResult to EndGetRadioConfiguration.
            return AsyncHelper.BeginMethod<IRadioConfigurationTS>(GetRadioConfiguration, asyncCallback, state);
        }

        public virtual IAsyncResult BeginGetRadioConfiguration(AsyncCallback asyncCallback)
        {
            // Convenience overload that passes a null state object.
            return this.BeginGetRadioConfiguration(asyncCallback, null);
        }

        public virtual IRadioConfigurationTS EndGetRadioConfiguration(IAsyncResult asyncResult)
        {
            return AsyncHelper.EndMethod<IRadioConfigurationTS>(asyncResult);
        }

        public virtual IAsyncResult BeginSetRadioConfiguration(IRadioConfigurationTS radioConfiguration, AsyncCallback asyncCallback, Object state)
        {
            // The configuration is forwarded as the single argument of SetRadioConfiguration, and
            // EndSetRadioConfiguration completes the call without returning a value.
            return AsyncHelper.BeginMethod<IRadioConfigurationTS>(SetRadioConfiguration, radioConfiguration, asyncCallback, state);
        }

        public virtual IAsyncResult BeginSetRadioConfiguration(IRadioConfigurationTS radioConfiguration, AsyncCallback asyncCallback)
        {
            return this.BeginSetRadioConfiguration(radioConfiguration, asyncCallback, null);
        }

        public virtual void EndSetRadioConfiguration(IAsyncResult asyncResult)
        {
            AsyncHelper.EndMethod(asyncResult);
        }

        public Brimeto.Ssi.InterfaceType InterfaceType
        {
            get
            {
                // Fixed identifier reported by every instance, whatever its derived type.
                return Brimeto.Ssi.Interfaces.TotalStation.InterfaceTypeTotalStation.RadioConfigurationTS;
            }
        }

        protected SsiRadioConfigurationTSBase()
        {
        }
    }
}
