/*
 * Binds one printer model to CustomThirdGenerationFiscalPrinterDeviceBase, adding only a fixed
 * device type and a constructor that passes its factories straight to the base.
 */
using System.Net.Http;
using Telvevan.Device.Enums;
using Microsoft.Extensions.Logging;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	internal sealed class CustomBigPlusRTFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		public CustomBigPlusRTFiscalPrinterDevice(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{ }

		public override FiscalPrinterDeviceType FiscalPrinterDeviceType
		{
			// The value is constant, so every instance reports the same model type.
			get { return FiscalPrinterDeviceType.CUSTOM_Big_Plus_RT; }
		}
	}
}
