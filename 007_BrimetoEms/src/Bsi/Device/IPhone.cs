/*
 * Phone contract: read-only cellular and SIM state, plus three actions that take a number or
 * address and text (dial, SMS and email), each returning nothing.
 */
using Brimeto.Ems.Cross;
namespace Brimeto.Ems.Bsi.Device
{
    [Code(Developers.Peter)]
    public interface IPhone
    {
        string CellularProvider { get; }
        bool IsCellularDataEnabled { get; }
        bool IsCellularDataRoaming { get; }
        bool IsSimCardAvailable { get; }

        string ICC { get; }
        string MCC { get; }

        string MOC { get; }

        void DialNumber(string number);
        void SendSMS(string number, string text);
        void Email(string to, string subject, string body);
    }
    
}
