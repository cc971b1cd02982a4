/*
 * Reads and writes one agreement-check record, held as serialized text under a single
 * configuration key, through the injected configuration manager. GetVersionCheck deserializes the
 * stored text. When the key cannot be read, it creates and stores a default record with version 0
 * and not agreed. SetVersionCheck serializes the given record and updates the same key. Both
 * public methods log exceptions and return null or false rather than throwing.
 */
using App.Services.Interface;
using System;
using System.Collections.Generic;
using System.Composition;
using Brimeto.Ems.Lsi;
using App.Services.Utils;
using Brimeto.Ems.Definition;
using Brimeto.Ems.Cross;
using App.Services.Poco;

namespace App.Services.Services
{
    /// <summary>
    /// 合約版本與確認功能
    /// </summary>
    [Shared, Export(typeof(IAgreementService))]
    public class AgreementService : ServiceBase, IAgreementService
    {

        IConfigureManager configManager;

        /// <summary>
        /// 合約檢查
        /// </summary>
        /// <param name="configManager"></param>
        [ImportingConstructor]
        public AgreementService(IConfigureManager configManager)
        {
            this.configManager = configManager;
        }
        /// <summary>
        /// 查詢合約準備內容功能
        /// </summary>
        /// <returns></returns>
        public AgreementCheckPoco GetVersionCheck()
        {
            string key = ConfigTags.AgreementCheck;
            try
            {
                // Only Item1, the stored text, is used; the two timestamps in the tuple are
                // ignored.
                if (configManager.TryGetValueWithTime(key, out Tuple<string, DateTime, DateTime> itemCM).IsSuccess())
                {
                    return ServiceMethod.DeserialContent<AgreementCheckPoco>(itemCM.Item1);
                }
                // A failed read is not treated as an error: a default record is written and
                // returned, so the first call on an empty configuration yields version 0, not
                // agreed.
                return CreateAgreementCheck();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                // Callers must handle null, which comes from here and also from a failed
                // CreateAgreementCheck.
                return default(AgreementCheckPoco);
            }
        }

        /// <summary>
        /// 設定合約準備內容功能
        /// </summary>
        /// <returns></returns>
        public bool SetVersionCheck(AgreementCheckPoco agreementCheckPoco)
        {
            try
            {
                string key = ConfigTags.AgreementCheck;
                string content = ServiceMethod.SerialContent<AgreementCheckPoco>(agreementCheckPoco);
                // Success depends only on the manager's Update result.
                return this.configManager.Update(key, content).IsSuccess();
            }
            catch (Exception ex)
            {
                this.Logger().Error(ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 建立合約檢
        /// </summary>
        /// <returns></returns>
        private AgreementCheckPoco CreateAgreementCheck()
        {
            string key = ConfigTags.AgreementCheck;
            // 建立預設合約檢查配置
            AgreementCheckPoco defaultAgreementCheck = new AgreementCheckPoco
            {
                VersionNo = 0,
                Agreed = false,
            };
            var defaultvalue = ServiceMethod.SerialContent<AgreementCheckPoco>(defaultAgreementCheck);
            if (configManager.Add(key, defaultvalue, false).IsSuccess())
            {
                // Reads the key back to confirm the add. If it cannot be read, the entry is
                // removed so a later GetVersionCheck tries to create it again.
                if (!configManager.TryGetValueWithTime(key, out Tuple<string, DateTime, DateTime> itemCM).IsSuccess())
                {
                    configManager.Remove(key);
                    return null;
                }
                // Returns the in-memory default, not the read-back value.
                return defaultAgreementCheck;
            }
            return null;
        }
    }
}
