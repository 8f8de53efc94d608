/*
 * Translates parsed user-agent details between the web-layer UserAgentInfo and its gRPC message in
 * both directions. Each direction copies the nine properties one to one, from the browser, device
 * and operating-system fields through to the raw string. Unlike the other mappers here, both
 * directions accept a null source and return null.
 */
using Telvevan.Common.Web.UserAgent;
using Telvevan.Grpc.Models;

namespace Telvevan.Grpc.Mappers
{
    public static class UserAgentInfoMapperExtensions
    {
        /// <summary>
        /// An extension method can be called on a null reference, so this check maps a missing
        /// user-agent message to null instead of throwing, which is why the return type is
        /// nullable.
        /// </summary>
        public static UserAgentInfo? ToManagerModel(this UserAgentInfoGrpc userAgentInfoGrpc)
        {
            if (userAgentInfoGrpc == null)
            {
                return null;
            }
            return new UserAgentInfo
            {
                BrowserMajorVersion = userAgentInfoGrpc.BrowserMajorVersion,
                BrowserName = userAgentInfoGrpc.BrowserName,
                BrowserVersion = userAgentInfoGrpc.BrowserVersion,
                Kind = userAgentInfoGrpc.Kind,
                DeviceType = userAgentInfoGrpc.DeviceType,
                FormFactor = userAgentInfoGrpc.FormFactor,
                OSName = userAgentInfoGrpc.OSName,
                OSVersion = userAgentInfoGrpc.OSVersion,
                Raw = userAgentInfoGrpc.Raw
            };
        }

        /// <summary>
        /// Mirrors ToManagerModel, including the early null return, so a null UserAgentInfo gives a
        /// null message.
        /// </summary>
        public static UserAgentInfoGrpc? ToGrpcModel(this UserAgentInfo userAgentInfo)
        {
            if (userAgentInfo == null)
            {
                return null;
            }
            return new UserAgentInfoGrpc
            {
                BrowserMajorVersion = userAgentInfo.BrowserMajorVersion,
                BrowserName = userAgentInfo.BrowserName,
                BrowserVersion = userAgentInfo.BrowserVersion,
                Kind = userAgentInfo.Kind,
                DeviceType = userAgentInfo.DeviceType,
                FormFactor = userAgentInfo.FormFactor,
                OSName = userAgentInfo.OSName,
                OSVersion = userAgentInfo.OSVersion,
                Raw = userAgentInfo.Raw
            };
        }
    }
}
