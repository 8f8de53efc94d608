/*
 * Turns a fiscal printer model into a configured device object. The model picks a concrete device
 * class, the service provider builds that class with its dependencies, and then the configuration
 * is applied and checked before the device is returned. The configuration is read through a
 * callback only after the device has been created. A failed check throws instead of returning a
 * half-configured device.
 */
using Telvevan.Device.Enums;
using Telvevan.Device.FiscalPrinter.Custom;
using Telvevan.Device.FiscalPrinter.Epson;

using Microsoft.Extensions.DependencyInjection;
using Telvevan.Common.Models;

namespace Telvevan.Device.FiscalPrinter;

internal class FiscalPrinterDeviceFactory(IServiceProvider serviceProvider) : IFiscalPrinterDeviceFactory
{
    public IFiscalPrinterDevice CreateDevice(
        FiscalPrinterDeviceType deviceType,
        Func<FiscalPrinterDeviceConfiguration> getConfiguration
    )
    {
        // A model without a case here throws InvalidOperationException before anything is built,
        // so every model added to the enum needs a case as well.
        var type = deviceType switch
        {
            FiscalPrinterDeviceType.CUSTOM_JSmart_RT => typeof(CustomJSmartRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_JSmart_N_RT => typeof(CustomJSmartNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Big_Plus_RT => typeof(CustomBigPlusRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Big_Plus_N_RT => typeof(CustomBigPlusNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_K3_F_RT => typeof(CustomK3FRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_K3_N_RT => typeof(CustomK3NRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Q3X_F_RT => typeof(CustomQ3XFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Q3X_N_RT => typeof(CustomQ3XNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_KubeX_F_RT => typeof(CustomKubeXFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_KubeX_N_RT => typeof(CustomKubeXNRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_VKP80III_F_RT => typeof(CustomVKP80IIIFRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_P3_N_RT => typeof(CustomP3NRTFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Fusion_K => typeof(CustomFusionKFiscalPrinterDevice),
            FiscalPrinterDeviceType.CUSTOM_Fusion_N => typeof(CustomFusionNFiscalPrinterDevice),
            FiscalPrinterDeviceType.EPSON_FP_81_II => typeof(EpsonFP81IIFiscalPrinterDevice),
            FiscalPrinterDeviceType.EPSON_FP_90_III => typeof(EpsonFP90IIIFiscalPrinterDevice),
            _ => throw new InvalidOperationException($"Unable to create fiscal printer device for type '{deviceType}'")
        };

        // ActivatorUtilities fills the constructor parameters from the provider, so only the
        // device's dependencies need to be registered, not the device class itself.
        var result = (IFiscalPrinterDevice)ActivatorUtilities
            .CreateInstance(serviceProvider, type);

        var configuration = getConfiguration();

        Result communicationResult;

        communicationResult = result.SetAndValidateConfiguration(configuration);

        // Any non-success code aborts creation, not only an outright error, and the result's
        // Message becomes the exception text.
        if (communicationResult.HasNonSuccessCode)
        {
            throw new InvalidOperationException(communicationResult.Message);
        }

        return result;
    }
}
