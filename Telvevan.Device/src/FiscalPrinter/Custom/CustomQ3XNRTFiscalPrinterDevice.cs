/*
 * Binds one printer model to the shared behavior of CustomThirdGenerationFiscalPrinterDeviceBase,
 * adding only a fixed device type and pass-through construction.
 */
using System.Net.Http;
using Telvevan.Device.Enums;
using Microsoft.Extensions.Logging;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	internal sealed class CustomQ3XNRTFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		public CustomQ3XNRTFiscalPrinterDevice(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{ }

		public override FiscalPrinterDeviceType FiscalPrinterDeviceType
		{
			// The value is constant, so every instance of this class reports this model.
			get { return FiscalPrinterDeviceType.CUSTOM_Q3X_N_RT; }
		}
	}
}
