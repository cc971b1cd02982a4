/*
 * Exposes a camera's video resolution setting through ICaptureParameterVideoResolution by
 * forwarding each call to a wrapped capture-parameter proxy. Each member gets the proxy's
 * resolution view through the static getCaptureParameterVideoResolution helper. Values are
 * translated between the interface's Resolution values and the proxy's ResolutionProxy values with
 * the nested mapping table. The adapter holds no state besides the proxy reference.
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
	class VideoCaptureParameterAdapter : ICaptureParameterVideoResolution,
		IProxyObjectHolder<ICaptureParameterProxy>
	{
		private readonly ICaptureParameterProxy _mProxy;

		public VideoCaptureParameterAdapter(ICaptureParameterProxy proxy)
		{
			_mProxy = proxy;
		}

		public CaptureParameterType Type => CaptureParameterType.Resolution;

		/// <summary>
		/// This is a lazy iterator, so the proxy is queried only when the caller starts
		/// enumerating, not when this method is called; each proxy value is mapped back to a
		/// Resolution as it is yielded.
		/// </summary>
		public IEnumerable<Resolution> ListSupportedResolutions()
		{
			var resolutions = ICaptureParameterProxy.getCaptureParameterVideoResolution(ProxyObject).listSupportedResolutions();
			// The using block disposes the proxy enumerator even if the caller stops enumerating
			// early.
			using (var resolutionEnum = resolutions.GetEnumerator())
				while (resolutionEnum.MoveNext())
				{
					yield return ResolutionMapping.Map.MapValueToKey(resolutionEnum.Current);
				}
		}

		public bool IsSupported(Resolution videoResolution)
		{
			return ICaptureParameterProxy.getCaptureParameterVideoResolution(ProxyObject).isSupported(ResolutionMapping.Map.MapKeyToValue(videoResolution));
		}

		public Resolution Resolution
		{
			get
			{
				var resolution = ICaptureParameterProxy.getCaptureParameterVideoResolution(ProxyObject).getResolution();

				return ResolutionMapping.Map.MapValueToKey(resolution);
			}
			// For example, assigning Resolution.VGA640x480 passes ResolutionProxy.R_VGA to
			// setResolution.
			set { ICaptureParameterProxy.getCaptureParameterVideoResolution(ProxyObject).setResolution(ResolutionMapping.Map.MapKeyToValue(value)); }
		}

		public ICaptureParameterProxy ProxyObject => _mProxy;

		public void UpdateFromProxy()
		{
		}

		private class ResolutionMapping : MappingTable<ResolutionMapping, Resolution, ResolutionProxy>
		{
			protected override void Fill()
			{
				Add(Resolution.FiveMP2592x1944, ResolutionProxy.R_FiveMP);
				Add(Resolution.QXGA2048x1536, ResolutionProxy.R_QXGA);
				Add(Resolution.QVGA320x240, ResolutionProxy.R_QVGA320x240);
				Add(Resolution.XGA1024x768, ResolutionProxy.R_XGA);
				Add(Resolution.WVGA752x480, ResolutionProxy.R_WVGA752x480);
				Add(Resolution.XGA4TH512x384, ResolutionProxy.R_XGA4TH);
				Add(Resolution.WVGA4TH376x240, ResolutionProxy.R_WVGA4TH376x240);
				Add(Resolution.XGA16TH256x192, ResolutionProxy.R_XGA16TH);
				Add(Resolution.VGA640x480, ResolutionProxy.R_VGA);
				Add(Resolution.WVGA16TH184x120, ResolutionProxy.R_WVGA16TH184x120);
				Add(Resolution.QQVGA160x120, ResolutionProxy.R_QQVGA160x120);
			}
		}
	}
}
