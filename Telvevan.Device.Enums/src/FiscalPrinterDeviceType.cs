/*
 * Lists the supported fiscal printer models and turns each into a display label. Unknown is 0, so
 * an unset value reads as it. GetDescription switches on the model and returns a fixed upper-case
 * name. Any value without a label falls back to the enum's own text.
 */
namespace Telvevan.Device.Enums
{
    /// <summary>
    /// Fiscal printer device type
    /// </summary>
    public enum FiscalPrinterDeviceType
    {
        /// <summary>
        /// Zero is the enum default, so an uninitialised field of this type reads as Unknown.
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Each label in GetDescription is upper-cased, and each underscore in the name becomes
        /// either a space or a hyphen, so CUSTOM_K3_F_RT gives "CUSTOM K3-F RT".
        /// </summary>
        CUSTOM_JSmart_RT = 1,
        CUSTOM_JSmart_N_RT = 2,
        CUSTOM_Big_Plus_RT = 3,
        CUSTOM_Big_Plus_N_RT = 4,
        CUSTOM_K3_F_RT = 5,
        CUSTOM_K3_N_RT = 6,
        CUSTOM_Q3X_F_RT = 7,
        CUSTOM_Q3X_N_RT = 8,
        CUSTOM_KubeX_F_RT = 9,
        CUSTOM_KubeX_N_RT = 10,
        CUSTOM_VKP80III_F_RT = 11,
        CUSTOM_P3_N_RT = 12,
        CUSTOM_Fusion_K = 13,
        CUSTOM_Fusion_N = 14,
        EPSON_FP_81_II = 15,
        EPSON_FP_90_III = 16
    }

    /// <summary>
    /// Extension methods for FiscalPrinterDeviceType
    /// </summary>
    public static class FiscalPrinterDeviceTypeExtensions
    {
        /// <summary>
        /// Gets the description of the fiscal printer device type
        /// </summary>
        /// <param name="deviceType">The device type</param>
        /// <returns>The description string</returns>
        public static string GetDescription(this FiscalPrinterDeviceType deviceType)
        {
            // Every named model except Unknown has its own arm. Unknown and any cast integer
            // outside the list go to the default arm, so Unknown gives "Unknown" and
            // (FiscalPrinterDeviceType)99 gives "99".
            return deviceType switch
            {
                FiscalPrinterDeviceType.CUSTOM_JSmart_RT => "CUSTOM JSMART RT",
                FiscalPrinterDeviceType.CUSTOM_JSmart_N_RT => "CUSTOM JSMART-N RT",
                FiscalPrinterDeviceType.CUSTOM_Big_Plus_RT => "CUSTOM BIG PLUS RT",
                FiscalPrinterDeviceType.CUSTOM_Big_Plus_N_RT => "CUSTOM BIG PLUS-N RT",
                FiscalPrinterDeviceType.CUSTOM_K3_F_RT => "CUSTOM K3-F RT",
                FiscalPrinterDeviceType.CUSTOM_K3_N_RT => "CUSTOM K3-N RT",
                FiscalPrinterDeviceType.CUSTOM_Q3X_F_RT => "CUSTOM Q3X-F RT",
                FiscalPrinterDeviceType.CUSTOM_Q3X_N_RT => "CUSTOM Q3X-N RT",
                FiscalPrinterDeviceType.CUSTOM_KubeX_F_RT => "CUSTOM KUBEX-F RT",
                FiscalPrinterDeviceType.CUSTOM_KubeX_N_RT => "CUSTOM KUBEX-N RT",
                FiscalPrinterDeviceType.CUSTOM_VKP80III_F_RT => "CUSTOM VKP80III-F RT",
                FiscalPrinterDeviceType.CUSTOM_P3_N_RT => "CUSTOM P3-N RT",
                FiscalPrinterDeviceType.CUSTOM_Fusion_K => "CUSTOM FUSION-K",
                FiscalPrinterDeviceType.CUSTOM_Fusion_N => "CUSTOM FUSION-N",
                FiscalPrinterDeviceType.EPSON_FP_81_II => "EPSON FP-81 II",
                FiscalPrinterDeviceType.EPSON_FP_90_III => "EPSON FP-90 III",
                _ => deviceType.ToString()
            };
        }
    }
}
