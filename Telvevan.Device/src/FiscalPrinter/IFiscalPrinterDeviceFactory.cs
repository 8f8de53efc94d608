/*
 * Contract for building a fiscal printer device for a given model type.
 */
using System;
using Telvevan.Device.Enums;

namespace Telvevan.Device.FiscalPrinter
{
  public interface IFiscalPrinterDeviceFactory
  {
		/// <summary>
		/// The configuration is supplied through a callback, not as a ready value.
		/// </summary>
		public IFiscalPrinterDevice CreateDevice(FiscalPrinterDeviceType deviceType, Func<FiscalPrinterDeviceConfiguration> getConfiguration);
	}
}
