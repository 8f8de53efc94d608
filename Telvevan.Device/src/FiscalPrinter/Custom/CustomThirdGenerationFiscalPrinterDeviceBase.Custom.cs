/*
 * Defines the concrete device for one Custom third-generation model; it hands both factories
 * unchanged to the shared base class and only adds its model type.
 */
using System.Text.Json;
using Telvevan.Device.Enums;
using Telvevan.Entity.Configuration.DTO;
using Microsoft.Extensions.Logging;
using System.Net.Http;

namespace Telvevan.Device.FiscalPrinter.Custom
{
	internal sealed class CustomVKP80IIIFRTFiscalPrinterDevice : CustomThirdGenerationFiscalPrinterDeviceBase
	{
		/// <summary>
		/// The class is internal and sealed, so only code in this assembly can create it.
		/// </summary>
		public CustomVKP80IIIFRTFiscalPrinterDevice(
			IHttpClientFactory httpClientFactory,
			ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{
		}

		/// <summary>
		/// Reported as CUSTOM_VKP80III_F_RT, the model the factory creates this class for.
		/// </summary>
		public override FiscalPrinterDeviceType FiscalPrinterDeviceType => FiscalPrinterDeviceType.CUSTOM_VKP80III_F_RT;
	}
}
