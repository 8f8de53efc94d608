/*
 * Binds one printer model to CustomThirdGenerationFiscalPrinterDeviceBase, adding only a fixed
 * device type and a constructor that passes both factories to the base.
 */
using System.Net.Http;
using Telvevan.Device.Enums;
using Microsoft.Extensions.Logging;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	internal sealed class CustomFusionNFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		public CustomFusionNFiscalPrinterDevice(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{ }

		public override FiscalPrinterDeviceType FiscalPrinterDeviceType
		{
			// The value is constant, so every instance reports this model.
			get { return FiscalPrinterDeviceType.CUSTOM_Fusion_N; }
		}
	}
}
