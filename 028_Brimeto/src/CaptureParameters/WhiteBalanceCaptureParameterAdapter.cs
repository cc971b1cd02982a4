/*
 * Exposes a camera's white balance setting through ICaptureParameterWhiteBalance by forwarding
 * each call to a wrapped capture-parameter proxy, fetched on each call through
 * getCaptureParameterWhiteBalance. Values cross between WhiteBalanceType and WhiteBalanceTypeProxy
 * in both directions through the nested WhiteBalanceTypeMapping table. The adapter holds only the
 * proxy reference.
 */
using System;
using System.Collections.Generic;
using Brimeto.ContractsProxy.Bridge;
using Brimeto.Ssi.DriverProxy.Common.Bridge;
using Brimeto.Ssi.DriverProxy.Vision.Wrapper;
using Brimeto.Ssi.Interfaces.Vision.CaptureParameter;
using Brimeto.Ssi.Interfaces.Vision.Image;

namespace CaptureParameters
{
	class WhiteBalanceCaptureParameterAdapter : ICaptureParameterWhiteBalance,
		IProxyObjectHolder<ICaptureParameterProxy>
	{
		private readonly ICaptureParameterProxy _mProxy;

		public WhiteBalanceCaptureParameterAdapter(ICaptureParameterProxy proxy)
		{
			_mProxy = proxy;
		}

		public CaptureParameterType Type => CaptureParameterType.WhiteBalance;

		/// <summary>
		/// Enumeration is deferred until the caller iterates, and each proxy type is translated
		/// back to WhiteBalanceType as it is yielded. The using block releases the proxy enumerator
		/// if iteration stops early.
		/// </summary>
		public IEnumerable<WhiteBalanceType> ListSupportedWhiteBalanceTypes()
		{
			var listTypes = ICaptureParameterProxy.getCaptureParameterWhiteBalance(ProxyObject).listSupportedWhiteBalanceTypes();
			using (var listTypesEnum = listTypes.GetEnumerator())
				while (listTypesEnum.MoveNext())
				{
					yield return WhiteBalanceTypeMapping.Map.MapValueToKey(listTypesEnum.Current);
				}
		}

		public bool IsSupported(WhiteBalanceType whiteBalanceType)
		{
			var isSupported = ICaptureParameterProxy.getCaptureParameterWhiteBalance(ProxyObject)
				.isSupported(WhiteBalanceTypeMapping.Map.MapKeyToValue(whiteBalanceType));

			return isSupported;
		}

		public WhiteBalanceType WhiteBalanceType
		{
			get
			{
				var whiteBalanceType = ICaptureParameterProxy.getCaptureParameterWhiteBalance(ProxyObject).getWhiteBalanceType();

				return WhiteBalanceTypeMapping.Map.MapValueToKey(whiteBalanceType);
			}
			set { ICaptureParameterProxy.getCaptureParameterWhiteBalance(ProxyObject).setWhiteBalanceType(WhiteBalanceTypeMapping.Map.MapKeyToValue(value)); }
		}

		public ICaptureParameterProxy ProxyObject => _mProxy;

		/// <summary>
		/// Nothing is cached locally, because every member reads the proxy on each call, so there
		/// is nothing to refresh here.
		/// </summary>
		public void UpdateFromProxy()
		{
		}

		private class WhiteBalanceTypeMapping : MappingTable<WhiteBalanceTypeMapping, WhiteBalanceType, WhiteBalanceTypeProxy>
		{
		}
	}
}
