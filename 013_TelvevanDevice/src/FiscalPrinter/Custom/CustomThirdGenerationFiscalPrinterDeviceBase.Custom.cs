using System.Text.Json;
using Telvevan.Device.DTO;
using Telvevan.Device.Enums;
using Telvevan.Device.Exceptions;
using Telvevan.Device.FiscalPrinter.DTO;
using Telvevan.Device.FiscalPrinter.Enums;
using Telvevan.Entity.Configuration.DTO;
using Microsoft.Extensions.Logging;
using System.Net.Http;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	/// <summary>
	/// Adds nothing but its device type; all printing, voiding and daily-close behaviour comes from
	/// the third-generation base class.
	/// </summary>
	internal sealed class CustomVKP80IIIFRTFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		public CustomVKP80IIIFRTFiscalPrinterDevice(
			IHttpClientFactory httpClientFactory,
			ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{
		}

		/// <summary>
		/// Reported as CustomHungary, which is the value callers see when choosing a device type.
		/// </summary>
		public override FiscalPrinterDeviceType FiscalPrinterDeviceType => FiscalPrinterDeviceType.CustomHungary;
	}
}
