using System.Net.NetworkInformation;
using System.Net.Sockets;
using MinoLix.Common.Enums;
using MinoLix.Common.Shared;
using MinoLix.Common.ViewModels;
using MinoLix.WebServer.Http;
using MinoLix.WebServer.Managers.Settings;
using MinoLix.WebServer.SignalR;
using ZalsaTro.Shared;
using ZalsaTro.Shared.ViewModels;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.Hosting;
using RequestDevicePairResultViewModel = MinoLix.Common.ViewModels.RequestDevicePairResultViewModel;
using ZalsaTroRequestDevicePairResultViewModel = ZalsaTro.Shared.ViewModels.RequestDevicePairResultViewModel;

namespace MinoLix.WebServer.Endpoints;

/// <summary>
/// The API the Blazor client calls (018 <see cref="ProjectUrlsTemplates.Api"/>). Errors are
/// answered as problem details, whose detail the client shows.
/// </summary>
public static class ApplicationEndpointsExtensions
{
    public static IEndpointRouteBuilder MapApplicationEndpoints(this IEndpointRouteBuilder endpoints)
    {
        var api = endpoints.MapGroup(ProjectUrlsTemplates.Api.Route);

        api.MapGet(ProjectUrlsTemplates.Api.Configuration.RelativeRoute, GetConfigurationAsync);

        api.MapGroup(ProjectUrlsTemplates.Api.Device.RelativeRoute)
            .MapGet(ProjectUrlsTemplates.Api.Device.RequestPair.RelativeRoute, RequestDevicePairAsync);

        return endpoints;
    }

    /// <summary>
    /// A stored access token means the agent is paired; without one it is still to configure.
    /// </summary>
    private static async Task<IResult> GetConfigurationAsync(ISettingsManager settingsManager, CancellationToken cancellationToken)
    {
        var settingsResult = await settingsManager.GetSettingsAsync(cancellationToken);
        if (settingsResult.HasNonSuccessCode)
        {
            return TypedResults.Problem(detail: settingsResult.Message, statusCode: StatusCodes.Status500InternalServerError);
        }

        return TypedResults.Ok(new GetConfigurationResultViewModel
        {
            Status = string.IsNullOrEmpty(settingsResult.Data!.AccessToken) ? ConfigurationStatus.ToConfigure : ConfigurationStatus.Paired
        });
    }

    /// <summary>
    /// Asks ZalsaTro to pair this machine with the subscription. Until the pair code is confirmed
    /// there, the answer is the code and its expiry, and the client asks again; once confirmed,
    /// ZalsaTro answers with the access token, which is stored before the hub connection starts.
    /// </summary>
    private static async Task<IResult> RequestDevicePairAsync([FromQuery] string subscriptionCode, ISettingsManager settingsManager,
        ZalsaTroClient zalsaTroClient, MinoLixSignalRService signalRService, IHostApplicationLifetime applicationLifetime,
        CancellationToken cancellationToken)
    {
        var settingsResult = await settingsManager.GetSettingsAsync(cancellationToken);
        if (settingsResult.HasNonSuccessCode)
        {
            return TypedResults.Problem(detail: settingsResult.Message, statusCode: StatusCodes.Status500InternalServerError);
        }

        if (!string.IsNullOrEmpty(settingsResult.Data!.AccessToken))
        {
            return TypedResults.Ok(new RequestDevicePairResultViewModel { IsPaired = true });
        }

        // The machine is named by its first working network interface other than loopback.
        var networkInterface = NetworkInterface.GetAllNetworkInterfaces()
            .FirstOrDefault(networkInterface => networkInterface.OperationalStatus == OperationalStatus.Up
                && networkInterface.NetworkInterfaceType != NetworkInterfaceType.Loopback);

        var requestPairResult = await zalsaTroClient.PostAsync<RequestDevicePairParamsViewModel, ZalsaTroRequestDevicePairResultViewModel>(
            ZalsaTroSharedUrls.MinoLix.Devices.RequestPair,
            new RequestDevicePairParamsViewModel
            {
                SubscriptionCode = subscriptionCode,
                MacAddress = networkInterface is null
                    ? null
                    : string.Join(':', networkInterface.GetPhysicalAddress().GetAddressBytes().Select(addressByte => addressByte.ToString("X2"))),
                MachineName = Environment.MachineName,
                IpAddress = networkInterface?.GetIPProperties().UnicastAddresses
                    .FirstOrDefault(unicastAddress => unicastAddress.Address.AddressFamily == AddressFamily.InterNetwork)?.Address.ToString()
            }, cancellationToken);

        if (requestPairResult.HasNonSuccessCode)
        {
            return TypedResults.Problem(detail: requestPairResult.Message, statusCode: StatusCodes.Status400BadRequest);
        }

        var requestPairData = requestPairResult.Data!;
        if (string.IsNullOrEmpty(requestPairData.AccessToken))
        {
            return TypedResults.Ok(new RequestDevicePairResultViewModel
            {
                PairCode = requestPairData.PairCode,
                PairCodeExpirationDateTime = requestPairData.PairCodeExpirationDateTime
            });
        }

        var editSettingResult = await settingsManager.EditSettingAsync(SettingType.AccessToken, requestPairData.AccessToken, cancellationToken);
        if (editSettingResult.HasNonSuccessCode)
        {
            return TypedResults.Problem(detail: editSettingResult.Message, statusCode: StatusCodes.Status500InternalServerError);
        }

        // The hub connection was skipped at start for want of a token. Its reconnect loop lives as
        // long as the application, so it takes the application's token, not the request's.
        await signalRService.InitializeAsync(applicationLifetime.ApplicationStopping);

        return TypedResults.Ok(new RequestDevicePairResultViewModel { IsPaired = true });
    }
}
