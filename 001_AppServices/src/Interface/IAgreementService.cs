/*
 * Contract for reading and storing the agreement version-check record.
 */
using App.Services.Poco;
using Brimeto.Ems.Lsi;

namespace App.Services.Interface
{
    public interface IAgreementService : IService
    {
        AgreementCheckPoco GetVersionCheck();
        bool SetVersionCheck(AgreementCheckPoco agreementCheckPoco);
    }
}
