/*
 * Binds one printer model to the shared behavior of EpsonFiscalPrinterDeviceBase, adding only a
 * fixed device type and pass-through construction.
 */
using Microsoft.Extensions.Logging;
using System.Net.Http;
using Telvevan.Device.Enums;

namespace Telvevan.Device.FiscalPrinter.Epson
{
	internal sealed class EpsonFP81IIFiscalPrinterDevice : EpsonFiscalPrinterDeviceBase
	{
		public EpsonFP81IIFiscalPrinterDevice(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
			: base(httpClientFactory, loggerFactory)
		{ }

		public override FiscalPrinterDeviceType FiscalPrinterDeviceType
		{
			// The value is constant, so every instance reports the same model type.
			get { return FiscalPrinterDeviceType.EPSON_FP_81_II; }
		}
	}
}
