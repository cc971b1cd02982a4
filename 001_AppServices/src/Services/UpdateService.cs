/*
 * Keeps a version-check record in the configuration manager under the VersionCheck key.
 * GetVersionCheck reads the stored string together with its timestamps, deserializes it and
 * creates a default record when the key is missing. SetVersionCheck serializes the record and
 * overwrites it.
 */
using System;
using System.Composition;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using App.Services.Utils;
using Brimeto.Ems.Lsi;
using App.Services.Interface;
using App.Services.Poco;

namespace App.Services.Services
{
    [Shared]
    [Export(typeof(IUpdateService))]
    public class UpdateService : ServiceBase,IUpdateService
    {
        private IConfigureManager configManager;
        [ImportingConstructor]
        public UpdateService(IConfigureManager configManager)
        {
            this.configManager = configManager;
        }

        public VersionCheckPoco GetVersionCheck()
        {
            try
            {
                Tuple<string, DateTime, DateTime> t;

                var ret = configManager.TryGetValueWithTime(ConfigTags.VersionCheck, out t);
                if (!ret.IsSuccess())
                {
                    return CreateVersionCheck();
                }

                var settings = ServiceMethod.DeserialContent<VersionCheckPoco>(t.Item1);
                // CheckDateTime comes from the third tuple item returned with the stored value and
                // replaces whatever the serialized string held. A null deserialization result
                // throws here and ends in the logged null return.
                settings.CheckDateTime = t.Item3;
                return settings;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return null;
            }
        }

        public bool SetVersionCheck(VersionCheckPoco versionCheckPoco)
        {
            try
            {
                var key = ConfigTags.VersionCheck;
                string value = ServiceMethod.SerialContent<VersionCheckPoco>(versionCheckPoco);

                var ret = configManager.Update(key, value);

                return ret.IsSuccess();
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Seeds a record whose CheckDateTime is default(DateTime), i.e. DateTime.MinValue, and
        /// confirms it can be read back. A failed read-back removes the key and returns null, as
        /// does a failed Add. On success the in-memory record is returned, so its CheckDateTime
        /// stays MinValue instead of the stored timestamp.
        /// </summary>
        private VersionCheckPoco CreateVersionCheck()
        {
            var key = ConfigTags.VersionCheck;

            var setting = new VersionCheckPoco { CheckDateTime = default(DateTime) };

            string value = ServiceMethod.SerialContent<VersionCheckPoco>(setting);

            var ret = configManager.Add(key, value, false);

            if (ret.IsSuccess())
            {
                Tuple<string, DateTime, DateTime> t;
                var ret2 = configManager.TryGetValueWithTime(key, out t);

                if (!ret2.IsSuccess())
                {
                    configManager.Remove(key);
                    return null;
                }
                else
                    return setting;
            }
            return null;
        }


    }
}
