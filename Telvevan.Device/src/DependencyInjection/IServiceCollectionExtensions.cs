/*
 * Registers fiscal printer support for dependency injection: the HTTP client factory, plus one
 * shared factory that builds fiscal printer devices.
 */
using Telvevan.Device.FiscalPrinter;
using Microsoft.Extensions.DependencyInjection;

namespace Telvevan.Device.DependencyInjection
{
  public static class IServiceCollectionExtensions
  {
    public static IServiceCollection AddFiscalPrinterDevice(this IServiceCollection services)
    {
      return services
        .AddHttpClient()
        .AddSingleton<IFiscalPrinterDeviceFactory, FiscalPrinterDeviceFactory>();
    }
  }
}
