#region Using Directives

using App.Services.Poco;
using Brimeto.Ems.Lsi;

#endregion

namespace App.Services.Interface {
    /// <summary>
    /// 升级
    /// </summary>
    public interface IUpdateService : IService {
        /// <summary>
        /// 获取版本Check结果
        /// </summary>
        VersionCheckPoco GetVersionCheck();
        /// <summary>
        /// 保存版本Check结果
        /// </summary>
        /// <param name="versionCheckPoco"></param>
        bool SetVersionCheck(VersionCheckPoco versionCheckPoco);
    }
}
