// Stand-in for the instrument maker's contracts-proxy bridge (namespace Brimeto.ContractsProxy.Bridge),
// which the vision proxy (028) reaches the SDK's mapping table through.
namespace Brimeto.ContractsProxy.Bridge
{
    /// <summary>The SDK's two-way mapping between a portable value and its native proxy value.</summary>
    public abstract class MappingTable<TMap, TKey, TValue> : Brimeto.Ssi.DriverCommon.MappingTable<TMap, TKey, TValue>
        where TMap : MappingTable<TMap, TKey, TValue>, new()
    {
    }
}
