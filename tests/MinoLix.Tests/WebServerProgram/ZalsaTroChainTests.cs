/*
 * Defines the xUnit collection that makes test classes sharing the program's data folder run one
 * after another. ZalsaTroChainTests then runs the whole chain through the program with no service
 * overrides, so its real ZalsaTroClient talks to the cloud at localhost:5002. A second HttpClient
 * drives that cloud's control routes. The test pairs the program, pushes two printer
 * configurations, and prints and voids a document on each printer. Work that happens in the
 * background is awaited by polling with a limit. The finally block clears the access token and the
 * test devices.
 */
using System.Net.Http.Json;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MinoLix.Common.Enums;
using MinoLix.Common.ViewModels;
using MinoLix.WebServer.Database;
using MinoLix.WebServer.Managers.Settings;

namespace MinoLix.Tests.WebServerProgram;

/// <summary>The program's data folder (above all its AccessToken setting) is shared, so these classes take turns.</summary>
[CollectionDefinition(NAME)]
public sealed class DataFolderCollection
{
    /// <summary>
    /// Both the collection definition and each member class use this constant, so the names cannot
    /// drift apart.
    /// </summary>
    public const string NAME = "MinoLix data folder";
}

/// <summary>
/// The whole ZalsaTro chain once, through the program (Development) against the stand-ins CI starts: the cloud on
/// https://localhost:5002, an Epson printer on 127.0.0.2 and a Custom one on 127.0.0.3.
/// </summary>
[Collection(DataFolderCollection.NAME)]
public sealed class ZalsaTroChainTests
{
    /// <summary>
    /// Ids far above real devices, removed again in the finally block.
    /// </summary>
    private static readonly int[] DEVICE_IDS = [990101, 990102];

    [Fact]
    public async Task Program_PairsSyncsDevicesPrintsAndVoidsOnEpsonAndCustom()
    {
        // Unlike WebServerProgramFactory, nothing is replaced, so the program's own ZalsaTro
        // client and hub connection are used.
        await using var factory = new WebApplicationFactory<ISettingsManager>();
        var agent = factory.CreateClient();
        // The base address ends with a slash, so relative URLs such as "pairings/confirm" resolve
        // beneath it.
        using var cloud = new HttpClient { BaseAddress = new Uri("https://localhost:5002/_standin/") };
        // A fresh subscription code per run keeps this run's pairing and documents apart from
        // earlier ones.
        var subscriptionCode = $"SUB-{Guid.NewGuid():N}";
        var pairUrl = $"/api/device/request-pair?subscriptionCode={subscriptionCode}";

        async Task<T> InScopeAsync<T>(Func<IServiceProvider, Task<T>> action)
        {
            await using var scope = factory.Services.CreateAsyncScope();
            return await action(scope.ServiceProvider);
        }
        async Task<JsonElement> CloudAsync(HttpMethod method, string url, object? body = null)
        {
            // Requests without a body are sent with no content rather than an empty JSON body.
            using var response = await cloud.SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : JsonContent.Create(body) });
            // A failure message names the method, URL, status and response body.
            Assert.True(response.IsSuccessStatusCode, $"{method} {url}: {(int)response.StatusCode} {await response.Content.ReadAsStringAsync()}");
            return await response.Content.ReadFromJsonAsync<JsonElement>();
        }
        // Bounded waits: the hub pushes and the agent's handlers run in the background.
        static async Task<T> PollAsync<T>(Func<Task<T>> read, Func<T, bool> done)
        {
            var value = await read();
            // After the first read there are up to 100 more reads 200 ms apart, about 20 seconds;
            // the last value is returned even if done never became true, so the caller's assertion
            // reports it.
            for (var i = 0; i < 100 && !done(value); i++)
            {
                await Task.Delay(200);
                value = await read();
            }
            return value;
        }

        try
        {
            // Pairing: a pair code until the operator confirms it, then the token is stored and the hub connects.
            var pair = await agent.GetFromJsonAsync<RequestDevicePairResultViewModel>(pairUrl);
            Assert.False(pair!.IsPaired);
            await CloudAsync(HttpMethod.Post, "pairings/confirm", new { pair.PairCode });
            Assert.True((await agent.GetFromJsonAsync<RequestDevicePairResultViewModel>(pairUrl))!.IsPaired);
            // Pairing stores a non-empty access token in the settings.
            Assert.False(string.IsNullOrEmpty(await InScopeAsync(async provider =>
                (await provider.GetRequiredService<ISettingsManager>().GetSettingsAsync(default)).Data!.AccessToken)));

            // Devices changed in the cloud reach the database through the hub's DeviceConfigurationChanged.
            object Printer(int subType, string ipAddress, string number, string cashIndex) => new
            {
                subscriptionCode, type = 2, subType, ipAddress, macAddress = "02:00:00:00:00:01",
                configurationValues = new object[]
                {
                    new { configurationParameterType = 0, value = number },
                    new { configurationParameterType = 1, value = "v" },
                    new { configurationParameterType = 2, groupId = "v.1", value = "22" },
                    new { configurationParameterType = 3, groupId = "v.1", value = "1" },
                    new { configurationParameterType = 4, value = "p" },
                    new { configurationParameterType = 5, groupId = "p.1", value = "1" },
                    new { configurationParameterType = 6, groupId = "p.1", value = cashIndex }
                }
            };
            await CloudAsync(HttpMethod.Put, $"devices/{DEVICE_IDS[0]}", Printer(15, "127.0.0.2", "99MEY012345", "0"));
            await CloudAsync(HttpMethod.Put, $"devices/{DEVICE_IDS[1]}", Printer(1, "127.0.0.3", "STMTE500271", "1"));
            // Two printers with seven values each give 14 rows once both pushes have been handled.
            Assert.Equal(14, await PollAsync(() => InScopeAsync(provider => provider.GetRequiredService<SyncDbContext>()
                .DeviceConfigurationValues.CountAsync(value => DEVICE_IDS.Contains(value.DeviceId))), count => count == 14));

            // A document printed on each printer, then voided: the cloud records both print numbers.
            foreach (var deviceId in DEVICE_IDS)
            {
                // The document has one line on VAT code 22, two items at 1.5 each, and one cash
                // payment.
                var document = await CloudAsync(HttpMethod.Post, "documents", new
                {
                    subscriptionCode,
                    vatCodes = new[] { new { vatCodeId = 22, code = "22", description = "VAT 22%", value = 22 } },
                    lines = new[] { new { description = "Coffee", quantity = 2, unitPrice = 1.5, vatCodeId = 22 } },
                    payments = new[] { new { paymentModeId = 1, description = "Cash" } }
                });
                var documentId = document.GetProperty("documentId").GetInt64();
                Task<JsonElement> PrintsAsync() => CloudAsync(HttpMethod.Get, $"documents/{documentId}/prints");

                // The cloud pushes the request to the agents on the hub: this program alone.
                var request = await CloudAsync(HttpMethod.Post, $"documents/{documentId}/print", new { fiscalPrinterDeviceId = deviceId });
                // The cloud reports how many connected agents it pushed to; 1 means only this
                // program.
                Assert.Equal(1, request.GetProperty("agents").GetInt32());
                var print = Assert.Single((await PollAsync(PrintsAsync, recorded => recorded.GetArrayLength() > 0)).EnumerateArray());
                Assert.True(print.GetProperty("isSuccess").GetBoolean() && !print.GetProperty("isVoid").GetBoolean(), print.ToString());
                // A successful print records a print number made of two four-digit groups joined
                // by a dash.
                Assert.Matches(@"^\d{4}-\d{4}$", print.GetProperty("printNumber").GetString());

                await CloudAsync(HttpMethod.Post, $"documents/{documentId}/void");
                // The void shows up as a second print entry, marked both successful and void.
                var prints = await PollAsync(PrintsAsync, recorded => recorded.GetArrayLength() > 1);
                Assert.Equal(2, prints.GetArrayLength());
                Assert.True(prints[1].GetProperty("isSuccess").GetBoolean() && prints[1].GetProperty("isVoid").GetBoolean(), prints[1].ToString());
            }
        }
        finally
        {
            await InScopeAsync(async provider =>
            {
                // Clearing the token goes first, then the configuration values, then the devices
                // they belong to.
                await provider.GetRequiredService<ISettingsManager>().EditSettingAsync(SettingType.AccessToken, null!, default);
                var context = provider.GetRequiredService<SyncDbContext>();
                await context.DeviceConfigurationValues.Where(value => DEVICE_IDS.Contains(value.DeviceId)).ExecuteDeleteAsync();
                return await context.Devices.Where(device => DEVICE_IDS.Contains(device.DeviceId)).ExecuteDeleteAsync();
            });
        }
    }
}
