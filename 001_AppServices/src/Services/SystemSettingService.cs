/*
 * Stores one system settings record in the configuration manager as a serialized string. The
 * record holds units, decimal counts, precision limits and display options, under a key built from
 * SettingConfigHead and a fixed id. Open reads the record, and first creates and stores defaults
 * when it is missing; Save overwrites it.
 */
using App.Services.Interface;
using App.Services.Poco;
using App.Services.Utils;
using System;
using System.Composition;
using Brimeto.Ems.Cross;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Lsi;
using Brimeto.Ems.Units;

namespace App.Services.Services
{
    [Export(typeof(ISystemSettingService)), Shared]
    public class SystemSettingService : ServiceBase, ISystemSettingService
    {
        private IConfigureManager configManager;

        /// <summary>
        /// Key suffix for the single settings record, so the key is SettingConfigHead followed by
        /// 999. Open and Save build the key from this field, and Create builds it from setting.Id,
        /// which matches only because the defaults set Id to this value.
        /// </summary>
        private int SETTING_ID = 999;

        [ImportingConstructor]
        public SystemSettingService(IConfigureManager configManager)
        {
            this.configManager = configManager;
        }

        /// <summary>
        /// Returns ReturnCode.Unknown after logging when serialization or the add throws; otherwise
        /// it returns the configuration manager's own code.
        /// </summary>
        private ReturnCode Create(SystemSettingPoco setting)
        {
            try
            {
                var key = ConfigTags.SettingConfigHead + setting.Id;
                var value = ServiceMethod.SerialContent<SystemSettingPoco>(setting);
                return configManager.Add(key, value, false);

            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return ReturnCode.Unknown;
            }
        }

        private SystemSettingPoco GetDefaultSettingPoco()
        {
            var initSetting = new SystemSettingPoco();
            initSetting.Id = SETTING_ID;
            initSetting.Unit = new Unit();
            initSetting.Unit.Length = DistanceType.Meter;
            initSetting.Unit.Angle = AngleType.DD;
            initSetting.Unit.Area = AreaType.SquareMeter;
            initSetting.Unit.Temperature = TemperatureType.Celsius;
            initSetting.Unit.Pressure = PressureType.Millibar;

            initSetting.DecimalCount = new DecimalCount();
            initSetting.DecimalCount.Distance = 4;
            initSetting.DecimalCount.Area = 4;
            initSetting.DecimalCount.Angle = 10;
            initSetting.DecimalCount.Temperature = 2;
            initSetting.DecimalCount.Pressure = 2;

            initSetting.Precision = new Precision();
            // The horizontal, vertical and slope distance limits are divided by 1000, e.g. 15
            // becomes 0.015 and 20 becomes 0.02.
            initSetting.Precision.HPrecision = 15.0 / 1000;
            initSetting.Precision.VPrecision = 20.0 / 1000;
            initSetting.Precision.PDOP = 6.0;
            initSetting.Precision.HorizontalAngle = 0.0139;
            initSetting.Precision.VerticalAngle = 0.0139;
            initSetting.Precision.SlopDistance = 20.0 / 1000;

            initSetting.Miscellaneous = new Miscellaneous();
            initSetting.Miscellaneous.FilterInstrumentName = true;
            initSetting.Miscellaneous.DataOrderDesending = false;
            initSetting.Miscellaneous.GridCoordinateDisplayOrder = GridCoordinateDisplayOrder.NEE;


            return initSetting;
        }


        /// <summary>
        /// When the key is missing, this stores defaults and reads them back into value, so the
        /// defaults are deserialized from the stored string rather than returned directly. Null
        /// comes back when creation or read-back fails, when deserialization yields null, or after
        /// any logged exception. A failed read-back leaves the created key in place.
        /// </summary>
        public SystemSettingPoco Open()
        {
            try
            {
                var key = ConfigTags.SettingConfigHead + SETTING_ID;
                string value;
                var ret = configManager.TryGetValue(key, out value);
                if (!ret.IsSuccess())
                {
                    var create = GetDefaultSettingPoco();
                    var result = this.Create(create);
                    if (result.IsSuccess())
                    {
                        var check = configManager.TryGetValue(key, out value);
                        if (!check.IsSuccess())
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return null;
                    }
                }
                SystemSettingPoco settings = ServiceMethod.DeserialContent<SystemSettingPoco>(value);

                if (settings != null)
                    return settings;
            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
            }
            return null;
        }

        /// <summary>
        /// Always writes under the SETTING_ID key, whatever Id the passed setting carries, and
        /// reports Success or Unknown in a NamePoco.
        /// </summary>
        public NamePoco Save(SystemSettingPoco setting)
        {
            try
            {
                string key = ConfigTags.SettingConfigHead + SETTING_ID;
                string value = ServiceMethod.SerialContent<SystemSettingPoco>(setting);
                ReturnCode ret = configManager.Update(key, value);
                if (ret.IsSuccess())
                    return new NamePoco(ReturnCode.Success);
                else
                    return new NamePoco(ReturnCode.Unknown);

            }
            catch (Exception e)
            {
                this.Logger().Error(e.ToString());
                return new NamePoco(ReturnCode.Unknown);
            }
        }

    }
}
