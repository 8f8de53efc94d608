// Stand-in for the ZalsaTro cloud service that the MinoLix agent (MinoLix.WebServer) talks to (not a rebuild of the
// service): the four REST calls and the MinoLix SignalR hub of ZalsaTro.Shared on https://localhost:5002 (IPv4 and
// IPv6), state in memory, plus control endpoints under /_standin/ that play the operator's part.
// Usage: dotnet run --project stubs/ZalsaTro.StandIn [-- --PairCodeTtl 00:00:20]
// HTTPS uses the ASP.NET Core development certificate of the user running it (`dotnet dev-certs https`), or the PEM
// given by Kestrel__Certificates__Default__Path/KeyPath; the agent trusts only what the system store trusts.
using System.Text.Json.Serialization.Metadata;
using Microsoft.AspNetCore.SignalR;
using Telvevan.Common.Serialization.Json;
using Telvevan.MVVM.ViewModels;
using ZalsaTro.Shared;
using ZalsaTro.Shared.SignalR;
using ZalsaTro.Shared.ViewModels;
using ZalsaTro.StandIn;

var builder = WebApplication.CreateBuilder(args);
builder.WebHost.ConfigureKestrel(options => options.ListenLocalhost(5002, listenOptions => listenOptions.UseHttps()));
// The agent's JSON defaults: camelCase, case-insensitive, enums as numbers, UTC dates, nulls and empty arrays left out.
builder.Services.ConfigureHttpJsonOptions(options =>
{
    HexeJsonSerializerOptions.ApplyDefaults(options.SerializerOptions);
    options.SerializerOptions.TypeInfoResolver =
        HexeJsonSerializerOptions.ApplyDefaults(new DefaultJsonTypeInfoResolver());
});
builder.Services.AddSignalR();
builder.Services.AddSingleton<CloudState>();

var app = builder.Build();
var state = app.Services.GetRequiredService<CloudState>();
var hub = app.Services.GetRequiredService<IHubContext<MinoLixHub, IMinoLixDeviceClient>>();

// The token issued at pairing, as the REST client sends it (Authorization: Bearer) or a browser-style hub client does
// (access_token in the query string).
string? GetSubscriptionCode(HttpContext context)
{
    var authorization = context.Request.Headers.Authorization.ToString();
    var token = authorization.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
        ? authorization["Bearer ".Length..].Trim()
        : context.Request.Query["access_token"].ToString();
    return state.GetSubscriptionCode(token);
}

// The hub accepts only tokens issued at confirmation; the subscription is handed to MinoLixHub.
app.Use(async (context, next) =>
{
    if (context.Request.Path.StartsWithSegments(ZalsaTroSharedUrlsTemplates.Hub.MinoLix.Route))
    {
        var subscriptionCode = GetSubscriptionCode(context);
        if (subscriptionCode == null)
        {
            context.Response.StatusCode = StatusCodes.Status401Unauthorized;
            return;
        }
        context.Items[MinoLixHub.SUBSCRIPTION_CODE_ITEM] = subscriptionCode;
    }
    await next(context);
});

app.MapHub<MinoLixHub>(ZalsaTroSharedUrlsTemplates.Hub.MinoLix.Route,
    options => options.AllowStatefulReconnects = true);

//
// The REST calls of the agent
//
app.MapPost(ZalsaTroSharedUrlsTemplates.MinoLix.Devices.RequestPair.Route,
    (RequestDevicePairParamsViewModel requestParams) =>
        string.IsNullOrWhiteSpace(requestParams.SubscriptionCode)
            ? Results.Problem("The subscription code is required", statusCode: StatusCodes.Status400BadRequest)
            : Results.Ok(state.RequestPair(requestParams)));

app.MapGet(ZalsaTroSharedUrlsTemplates.MinoLix.Devices.Configuration.Route, (HttpContext context, int? deviceId) =>
{
    var subscriptionCode = GetSubscriptionCode(context);
    return subscriptionCode == null
        ? Results.Unauthorized()
        : Results.Ok(state.GetDevices(subscriptionCode, deviceId));
});

app.MapPost(ZalsaTroSharedUrlsTemplates.MinoLix.Documents.FiscalPrintBegin.Route,
    (HttpContext context, DocumentFiscalPrintBeginParamsViewModel beginParams) =>
    {
        var subscriptionCode = GetSubscriptionCode(context);
        if (subscriptionCode == null)
        {
            return Results.Unauthorized();
        }
        var document = state.BeginFiscalPrint(beginParams.DocumentId, subscriptionCode);
        return document == null
            ? Results.Problem($"Document {beginParams.DocumentId} not found", statusCode: StatusCodes.Status404NotFound)
            : Results.Ok(document);
    });

app.MapPost(ZalsaTroSharedUrlsTemplates.MinoLix.Documents.FiscalPrintComplete.Route,
    (HttpContext context, DocumentFiscalPrintCompleteParamsViewModel completeParams) =>
    {
        var subscriptionCode = GetSubscriptionCode(context);
        if (subscriptionCode == null)
        {
            return Results.Unauthorized();
        }
        if (!state.CompleteFiscalPrint(completeParams, subscriptionCode))
        {
            return Results.Problem($"Document {completeParams.DocumentId} not found",
                statusCode: StatusCodes.Status404NotFound);
        }
        app.Logger.LogInformation("Document {DocumentId} on device {DeviceId}: success {IsSuccess}, {PrintNumber} {Error}",
            completeParams.DocumentId, completeParams.FiscalPrinterDeviceId, completeParams.IsSuccess,
            completeParams.PrintNumber, completeParams.Error);
        return Results.Ok(new EmptyViewModel());
    });

//
// Control endpoints: what an operator does in ZalsaTro
//
var control = app.MapGroup("/_standin");

control.MapPost("/pairings/confirm", (PairCodeInput input) =>
{
    var confirmed = state.ConfirmPairCode(input.PairCode ?? string.Empty);
    return confirmed == null
        ? Results.Problem($"No pending pair code '{input.PairCode}' (unknown or expired)",
            statusCode: StatusCodes.Status404NotFound)
        : Results.Ok(confirmed);
});

control.MapPut("/devices/{deviceId:int}", async (int deviceId, DeviceInput input) =>
{
    if (string.IsNullOrWhiteSpace(input.SubscriptionCode))
    {
        return Results.Problem("The subscription code is required", statusCode: StatusCodes.Status400BadRequest);
    }
    var device = new DeviceConfigurationDataViewModel
    {
        DeviceId = deviceId,
        Type = input.Type,
        SubType = input.SubType,
        IpAddress = input.IpAddress!,
        MacAddress = input.MacAddress!,
        ConfigurationValues = input.ConfigurationValues ?? []
    };
    foreach (var subscriptionCode in state.PutDevice(input.SubscriptionCode, device))
    {
        await hub.Clients.Group(subscriptionCode)
            .DeviceConfigurationChanged(new DeviceConfigurationChangedData { DeviceId = deviceId });
    }
    return Results.Ok(device);
});

control.MapDelete("/devices/{deviceId:int}", async (int deviceId) =>
{
    var removed = state.DeleteDevice(deviceId);
    if (removed == null)
    {
        return Results.Problem($"Device {deviceId} not found", statusCode: StatusCodes.Status404NotFound);
    }
    await hub.Clients.Group(removed.SubscriptionCode)
        .DeviceConfigurationChanged(new DeviceConfigurationChangedData { DeviceId = deviceId });
    return Results.NoContent();
});

control.MapPost("/documents", (DocumentInput input) =>
{
    if (string.IsNullOrWhiteSpace(input.SubscriptionCode))
    {
        return Results.Problem("The subscription code is required", statusCode: StatusCodes.Status400BadRequest);
    }
    var (document, error) = DocumentBuilder.Build(input);
    if (document == null)
    {
        return Results.Problem(error, statusCode: StatusCodes.Status400BadRequest);
    }
    return state.AddDocument(input.SubscriptionCode, document, input.DocumentId)
        ? Results.Ok(document)
        : Results.Problem($"Document {input.DocumentId} already exists", statusCode: StatusCodes.Status409Conflict);
});

// Print, or void when the document was voided: the agent reads which from fiscal-print-begin.
async Task<IResult> RequestFiscalPrintAsync(long documentId, int? fiscalPrinterDeviceId, bool isVoid)
{
    var stored = state.GetDocument(documentId);
    if (stored == null)
    {
        return Results.Problem($"Document {documentId} not found", statusCode: StatusCodes.Status404NotFound);
    }
    // A void goes by default to the printer of the last successful print.
    var deviceId = fiscalPrinterDeviceId
        ?? state.GetPrints(stored).LastOrDefault(print => print.IsSuccess)?.FiscalPrinterDeviceId;
    if (deviceId == null)
    {
        return Results.Problem("The fiscal printer device id is required", statusCode: StatusCodes.Status400BadRequest);
    }
    // A push with no agent listening would be lost, so the caller hears it and can retry.
    var agents = state.CountConnections(stored.SubscriptionCode);
    if (agents == 0)
    {
        return Results.Problem($"No agent of subscription '{stored.SubscriptionCode}' is connected to the hub",
            statusCode: StatusCodes.Status409Conflict);
    }
    if (isVoid)
    {
        state.VoidDocument(stored);
    }
    await hub.Clients.Group(stored.SubscriptionCode).DocumentFiscalPrintRequest(new DocumentFiscalPrintRequestData
    {
        FiscalPrinterDeviceId = deviceId.Value,
        DocumentId = documentId
    });
    return Results.Accepted(value: new { documentId, fiscalPrinterDeviceId = deviceId, agents });
}

control.MapPost("/documents/{documentId:long}/print", (long documentId, FiscalPrinterInput input) =>
    RequestFiscalPrintAsync(documentId, input.FiscalPrinterDeviceId, isVoid: false));

control.MapPost("/documents/{documentId:long}/void", (long documentId, FiscalPrinterInput? input) =>
    RequestFiscalPrintAsync(documentId, input?.FiscalPrinterDeviceId, isVoid: true));

control.MapGet("/documents/{documentId:long}/prints", (long documentId) =>
{
    var stored = state.GetDocument(documentId);
    return stored == null
        ? Results.Problem($"Document {documentId} not found", statusCode: StatusCodes.Status404NotFound)
        : Results.Ok(state.GetPrints(stored));
});

app.Run();

/// <summary>Body of POST /_standin/pairings/confirm.</summary>
internal sealed record PairCodeInput(string? PairCode);

/// <summary>Body of PUT /_standin/devices/{deviceId}: the device as the agent receives it, and its subscription.</summary>
internal sealed record DeviceInput(
    string? SubscriptionCode,
    Telvevan.Device.Enums.DeviceType Type,
    int? SubType,
    string? IpAddress,
    string? MacAddress,
    EntityConfigurationRawValueViewModel[]? ConfigurationValues);

/// <summary>Body of POST /_standin/documents/{documentId}/print and …/void.</summary>
internal sealed record FiscalPrinterInput(int? FiscalPrinterDeviceId);
