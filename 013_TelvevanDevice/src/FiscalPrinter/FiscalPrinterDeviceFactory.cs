using Telvevan.Device.Enums;
using Telvevan.Device.FiscalPrinter.Custom;
using Telvevan.Device.FiscalPrinter.Epson;

using Microsoft.Extensions.DependencyInjection;
using Telvevan.Common.Models;

namespace Telvevan.Device.FiscalPrinter;

/// <summary>
/// Resolves the driver class for a model and checks its configuration before handing the driver
/// out.
/// </summary>
internal class FiscalPrinterDeviceFactory(IServiceProvider serviceProvider) : IFiscalPrinterDeviceFactory
{
    public IFiscalPrinterDevice CreateDevice(
        FiscalPrinterDeviceType deviceType,
        Func<FiscalPrinterDeviceConfiguration> getConfiguration
    )
    {
        // Any enum value without a case here throws, including models listed in DEVICES, so this
        // switch and DEVICES have to be kept in step.
        var type = deviceType switch
        {
            FiscalPrinterDeviceType.CustomJSmartRT => typeof(CustomJSmartRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomJSmartNRT => typeof(CustomJSmartNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomBigPlusRT => typeof(CustomBigPlusRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomBigPlusNRT => typeof(CustomBigPlusNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomK3FRT => typeof(CustomK3FRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomK3NRT => typeof(CustomK3NRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomQ3XFRT => typeof(CustomQ3XFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomQ3XNRT => typeof(CustomQ3XNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomKubeXFRT => typeof(CustomKubeXFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomKubeXNRT => typeof(CustomKubeXNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomVKP80IIIFRT => typeof(CustomVKP80IIIFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomP3NRT => typeof(CustomP3NRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomFusionK => typeof(CustomFusionKFiscalPrinterDevice),
            FiscalPrinterDeviceType.CustomFusionN => typeof(CustomFusionNFiscalPrinterDevice),
            FiscalPrinterDeviceType.EpsonFP81II => typeof(EpsonFP81IIFiscalPrinterDevice),
            FiscalPrinterDeviceType.EpsonFP90III => typeof(EpsonFP90IIIFiscalPrinterDevice),
            _ => throw new InvalidOperationException($"Unable to create fiscal printer device for type '{deviceType}'")
        };

        // ActivatorUtilities fills the driver's constructor parameters from the service provider,
        // so the driver types do not need to be registered themselves.
        var result = (IFiscalPrinterDevice)ActivatorUtilities
            .CreateInstance(serviceProvider, type);

        // The configuration is only requested after the driver instance exists. If building the
        // driver throws, getConfiguration is never called.
        var configuration = getConfiguration();

        Result communicationResult;

        communicationResult = result.SetAndValidateConfiguration(configuration);

        // Any non-success code turns into an exception carrying the result's message, so callers
        // never receive a driver that failed validation.
        if (communicationResult.HasNonSuccessCode)
        {
            throw new InvalidOperationException(communicationResult.Message);
        }

        return result;
    }
}
