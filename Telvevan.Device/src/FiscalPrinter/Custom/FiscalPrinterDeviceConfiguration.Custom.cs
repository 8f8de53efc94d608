/*
 * Settings for Custom third-generation fiscal printers: the general fiscal printer settings, plus
 * a network address and a registration number.
 */
using System.Net;

namespace Telvevan.Device.FiscalPrinter.Custom
{
  public class CustomThirdGenerationFiscalPrinterDeviceConfiguration : FiscalPrinterDeviceConfiguration, INetworkDeviceConfiguration
  {
    public string RegistrationNumber { get; private set; }
    public IPAddress IPAddress { get; set; }

    /// <summary>
    /// Outside the class this is the only way to set the number; it returns the same instance so
    /// calls can be chained.
    /// </summary>
    public CustomThirdGenerationFiscalPrinterDeviceConfiguration WithRegistrationNumber(string registrationNumber)
    {
      RegistrationNumber = registrationNumber;

      return this;
    }
  }
}
