/*
 * Binds one printer model to the shared behavior of CustomThirdGenerationFiscalPrinterDeviceBase,
 * adding only a fixed device type and pass-through construction.
 */
using System.Net.Http;
using Telvevan.Device.Enums;
using Microsoft.Extensions.Logging;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	internal sealed class CustomBigPlusNRTFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		public CustomBigPlusNRTFiscalPrinterDevice(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{ }

		public override FiscalPrinterDeviceType FiscalPrinterDeviceType
		{
			// The value is constant, so every instance of this class reports the same model type.
			get { return FiscalPrinterDeviceType.CUSTOM_Big_Plus_N_RT; }
		}
	}
}
