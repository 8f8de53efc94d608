/*
 * Extends the shared printer configuration with a settable IP address and a serial number that can
 * be set only through WithSerialNumber.
 */
using System.Net;

namespace Telvevan.Device.FiscalPrinter.Epson
{
	public class EpsonFiscalPrinterDeviceConfiguration : FiscalPrinterDeviceConfiguration, INetworkDeviceConfiguration
	{
		public string SerialNumber { get; private set; }

		public IPAddress? IPAddress { get; set; }

		public EpsonFiscalPrinterDeviceConfiguration WithSerialNumber(string serialNumber)
		{
			SerialNumber = serialNumber;

			// Returning the same instance lets configuration calls be chained.
			return this;
		}
	}
}
