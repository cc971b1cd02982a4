/*
 * Opens the system settings as one SystemSettingPoco and saves an edited copy, returning a
 * NamePoco.
 */
using App.Services.Poco;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface ISystemSettingService : IService
    {
        SystemSettingPoco Open();
        NamePoco Save(SystemSettingPoco setting);
    }
}
