/*
 * Boots the real program in Development through WebApplicationFactory, using the ISettingsManager
 * assembly as its entry point. The factory replaces the primary HTTP handler of ZalsaTroClient
 * with CloudHandler, which returns fixed JSON and records the bodies of fiscal-print completions.
 * Every helper opens its own async scope, so scoped services such as SyncDbContext and the
 * managers are fresh for each step. The test class shares one factory through IClassFixture and
 * joins the data-folder collection so it never runs alongside the chain tests. Any test that
 * writes a setting or a device removes it again in a finally block.
 */
using System.Net;
using System.Text;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Mvc.Testing;
using Microsoft.AspNetCore.TestHost;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using MinoLix.Common.Enums;
using MinoLix.Common.ViewModels;
using MinoLix.WebServer.Database;
using MinoLix.WebServer.Database.Models;
using DeviceEntity = MinoLix.WebServer.Database.Models.Device;
using MinoLix.WebServer.Helpers;
using MinoLix.WebServer.Http;
using MinoLix.WebServer.Managers.Device;
using MinoLix.WebServer.Managers.Settings;
using Telvevan.Device.Enums;

namespace MinoLix.Tests.WebServerProgram;

/// <summary>
/// The program as its Main builds it (Development), on the test server. Its data folder is the
/// real one (/var/lib/Telvevan/MinoLix), so every test leaves no token, window or test device
/// behind. The ZalsaTro calls go to <see cref="CloudHandler"/>.
/// </summary>
public sealed class WebServerProgramFactory : WebApplicationFactory<ISettingsManager>
{
    /// <summary>
    /// The lambda below returns this same instance every time, so Completions gathers bodies from
    /// every test in the class.
    /// </summary>
    public CloudHandler Cloud { get; } = new();

    /// <summary>
    /// ConfigureTestServices runs after the program's own registrations, so this primary handler is
    /// the one the typed client ends up using.
    /// </summary>
    protected override void ConfigureWebHost(IWebHostBuilder builder) =>
        builder.ConfigureTestServices(services =>
            services.AddHttpClient<ZalsaTroClient>().ConfigurePrimaryHttpMessageHandler(() => Cloud));

    /// <summary>
    /// A new scope per call means each step sees fresh scoped services, and the scope is disposed
    /// before the result is returned.
    /// </summary>
    public async Task<T> InScopeAsync<T>(Func<IServiceProvider, Task<T>> action)
    {
        await using var scope = Services.CreateAsyncScope();
        return await action(scope.ServiceProvider);
    }

    /// <summary>
    /// A null value is passed through with the null-forgiving operator to clear the setting; the
    /// result is true when the manager reports no non-success code.
    /// </summary>
    public Task<bool> EditSettingAsync(SettingType type, string? value) => InScopeAsync(async provider =>
        !(await provider.GetRequiredService<ISettingsManager>().EditSettingAsync(type, value!, default)).HasNonSuccessCode);

    /// <summary>
    /// Data is assumed present, so this helper fits only calls that succeed.
    /// </summary>
    public Task<SettingsViewModel> GetSettingsAsync() => InScopeAsync(async provider =>
        (await provider.GetRequiredService<ISettingsManager>().GetSettingsAsync(default)).Data!);

    /// <summary>Answers fiscal-print-begin with one line on VAT code 22 and records the completions.</summary>
    public sealed class CloudHandler : HttpMessageHandler
    {
        public List<string> Completions { get; } = [];

        protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            // The path picks the answer: fiscal-print-begin gets a one-line document on VAT code
            // 22, a query for device 990005 gets a fiscal printer (type 2, subType 1), and
            // anything else gets an empty object.
            var body = request.RequestUri!.AbsolutePath.EndsWith("fiscal-print-begin")
                ? """{"documentId":7,"documentType":{"description":"Receipt"},"toPayTotalAmount":1.5,"details":[{"description":"Coffee","quantity":1,"grossUnitPrice":1.5,"grossTotalAmount":1.5,"vatCode":{"vatCodeId":22,"value":22}}]}"""
                : request.RequestUri.Query == "?deviceId=990005"
                    ? """[{"deviceId":990005,"type":2,"subType":1,"ipAddress":"127.0.0.2","macAddress":"00:00:00:00:00:05"}]"""
                    : "{}";
            // Only completion requests are recorded, which lets the device test count the failure
            // reports that were sent.
            if (request.RequestUri.AbsolutePath.EndsWith("fiscal-print-complete"))
            {
                Completions.Add(await request.Content!.ReadAsStringAsync(cancellationToken));
            }

            return new HttpResponseMessage(HttpStatusCode.OK) { Content = new StringContent(body, Encoding.UTF8, "application/json") };
        }
    }
}

[Collection(DataFolderCollection.NAME)]
public sealed class WebServerProgramTests(WebServerProgramFactory factory) : IClassFixture<WebServerProgramFactory>
{
    [Fact]
    public async Task Program_StartsAndServesConfigurationStatusHealthAndPages()
    {
        // Redirects are not followed, so the 302 and its Location can be checked directly.
        var client = factory.CreateClient(new WebApplicationFactoryClientOptions { AllowAutoRedirect = false });

        // With no access token stored, the configuration status is 2; once a token is stored it
        // becomes 1.
        Assert.True(await factory.EditSettingAsync(SettingType.AccessToken, null));
        Assert.Equal("""{"status":2}""", await client.GetStringAsync("/api/configuration"));
        try
        {
            Assert.True(await factory.EditSettingAsync(SettingType.AccessToken, "token-1"));
            Assert.Equal("""{"status":1}""", await client.GetStringAsync("/api/configuration"));
        }
        finally
        {
            // The token is cleared even if an assertion fails, because the data folder is shared.
            await factory.EditSettingAsync(SettingType.AccessToken, null);
        }

        // The health body carries the version of the program assembly.
        Assert.Contains(typeof(ISettingsManager).Assembly.GetName().Version!.ToString(), await client.GetStringAsync("/health"));

        // A page path gets its virtual url, which answers the page and the antiforgery cookie.
        var redirect = await client.GetAsync("/devices");
        Assert.Equal(HttpStatusCode.Redirect, redirect.StatusCode);
        Assert.Matches("^https://localhost/devices~[0-9a-z]{6}$", redirect.Headers.Location!.ToString());
        // The redirect is followed by hand using its path, since the client does not follow it
        // automatically.
        var page = await client.GetAsync(redirect.Headers.Location.PathAndQuery);
        Assert.Equal("text/html", page.Content.Headers.ContentType!.MediaType);
        // The program names its antiforgery cookie minolix-xsrf-token, unlike the name set up in
        // the pipeline tests.
        Assert.Contains(page.Headers.GetValues("Set-Cookie"), cookie => cookie.StartsWith("minolix-xsrf-token="));
        // An unknown API path gets 404 instead of the fallback page.
        Assert.Equal(HttpStatusCode.NotFound, (await client.GetAsync("/api/unknown")).StatusCode);
    }

    [Fact]
    public async Task SettingsManager_AddsUpdatesAndClearsASetting()
    {
        var type = SettingType.UpdateMaintenanceWindowStart;
        // The test starts from no stored row, whatever earlier runs left behind.
        Assert.True(await factory.EditSettingAsync(type, null));
        // Clearing a setting that is not stored changes nothing.
        Assert.True(await factory.EditSettingAsync(type, ""));
        Assert.Null((await factory.GetSettingsAsync()).UpdateMaintenanceWindowStart);

        // The stored text is read back as a TimeOnly; the second edit updates the same setting.
        Assert.True(await factory.EditSettingAsync(type, "02:00"));
        Assert.Equal(new TimeOnly(2, 0), (await factory.GetSettingsAsync()).UpdateMaintenanceWindowStart);
        Assert.True(await factory.EditSettingAsync(type, "03:30"));
        Assert.Equal(new TimeOnly(3, 30), (await factory.GetSettingsAsync()).UpdateMaintenanceWindowStart);

        // An empty value deletes the row.
        Assert.True(await factory.EditSettingAsync(type, ""));
        Assert.Null((await factory.GetSettingsAsync()).UpdateMaintenanceWindowStart);
        // Counting rows confirms that the empty value removed the row and did not just store an
        // empty string.
        Assert.Equal(0, await factory.InScopeAsync(provider =>
            provider.GetRequiredService<SyncDbContext>().Settings.CountAsync(setting => setting.Type == type)));
    }

    [Fact]
    public async Task DeviceManager_RefusesUnknownDeviceWrongTypeBadSubTypeAndMissingMapping()
    {
        // The ids are far above real devices and are removed both before and after the test.
        int[] ids = [990001, 990002, 990003, 990004];
        await RemoveDevicesAsync(ids);
        await factory.InScopeAsync(provider =>
        {
            var context = provider.GetRequiredService<SyncDbContext>();
            // Each device trips a different refusal; 990004 is a complete fiscal printer with a
            // configuration value but no VAT mapping for code 22.
            context.Devices.AddRange(
                new DeviceEntity { DeviceId = 990001, Type = DeviceType.MinoLix },
                new DeviceEntity { DeviceId = 990002, Type = DeviceType.FiscalPrinter, SubType = null },
                new DeviceEntity { DeviceId = 990003, Type = DeviceType.FiscalPrinter, SubType = 0 },
                new DeviceEntity { DeviceId = 990004, Type = DeviceType.FiscalPrinter, SubType = 1, IpAddress = "127.0.0.2",
                    ConfigurationValues = [new DeviceConfigurationValue { ConfigurationParameterType = 0, Value = "99MEY000001" }] });
            return context.SaveChangesAsync();
        });
        try
        {
            // Only the result message is compared.
            Task<string?> PrintAsync(int deviceId) => factory.InScopeAsync(async provider =>
                (await provider.GetRequiredService<IDeviceManager>().FiscalPrintDocumentAsync(
                    new FiscalPrintDocumentParams { FiscalPrinterDeviceId = deviceId, DocumentId = 7 }, default)).Message);

            Assert.Equal("Device '990009' not found", await PrintAsync(990009));
            Assert.Equal("Device '990001' isn't of type 'FiscalPrinter'", await PrintAsync(990001));
            Assert.Equal("Invalid device sub type ''", await PrintAsync(990002));
            Assert.Equal("Invalid device sub type '0'", await PrintAsync(990003));
            // None of these four refusals reached the cloud, so no completion was recorded.
            Assert.Empty(factory.Cloud.Completions);

            // A printer without a mapping for the document's VAT code refuses the print, and the
            // failure is reported to ZalsaTro with its error.
            Assert.Equal("'Print fiscal document' error: Unable to map fiscal printer vat index for vat code '22'", await PrintAsync(990004));
            var completion = Assert.Single(factory.Cloud.Completions);
            Assert.Contains("\"isSuccess\":false", completion);
            Assert.Contains("\"error\":\"Unable to map fiscal printer vat index for vat code \\u002722\\u0027\"", completion);
        }
        finally
        {
            await RemoveDevicesAsync(ids);
        }
    }

    [Fact]
    public async Task DeviceManager_SyncRefreshesTypeAndSubTypeOfAKnownDevice()
    {
        // This id matches the query that CloudHandler answers with a fiscal printer.
        int[] ids = [990005];
        await RemoveDevicesAsync(ids);
        await factory.InScopeAsync(provider =>
        {
            var context = provider.GetRequiredService<SyncDbContext>();
            // The device is stored first with the wrong type and no subtype.
            context.Devices.Add(new DeviceEntity { DeviceId = 990005, Type = DeviceType.MinoLix });
            return context.SaveChangesAsync();
        });
        try
        {
            // Sync fetches the device from the cloud handler and overwrites the stored type and
            // subtype.
            Assert.False((await factory.InScopeAsync(provider =>
                provider.GetRequiredService<IDeviceManager>().SyncConfigurationAsync(990005, default))).HasNonSuccessCode);
            var device = await factory.InScopeAsync(provider => provider.GetRequiredService<SyncDbContext>().Devices
                .AsNoTracking().SingleAsync(device => device.DeviceId == 990005));
            // Cloud type 2 is stored as FiscalPrinter, and subType 1 is kept as it is.
            Assert.Equal((DeviceType.FiscalPrinter, (int?)1), (device.Type, device.SubType));
        }
        finally
        {
            await RemoveDevicesAsync(ids);
        }
    }

    [Fact]
    public void MaintenanceWindow_InsideOutsideAcrossMidnightAndUnset()
    {
        static TimeOnly At(int hour, int minute = 0) => new(hour, minute);

        // The start is inclusive and the end exclusive: 2:00 is inside, 4:00 is outside.
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(3), At(2), At(4)));
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(2), At(2), At(4)));
        Assert.False(MaintenanceWindowEvaluator.IsInWindow(At(4), At(2), At(4)));
        Assert.False(MaintenanceWindowEvaluator.IsInWindow(At(12), At(2), At(4)));

        // A start later than the end wraps past midnight: 23:30 and 3:00 are inside, 12:00 is
        // outside.
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(23, 30), At(22), At(4)));
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(3), At(22), At(4)));
        Assert.False(MaintenanceWindowEvaluator.IsInWindow(At(12), At(22), At(4)));

        // If either bound is missing, every time counts as inside the window.
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(12), null, null));
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(12), At(22), null));
        Assert.True(MaintenanceWindowEvaluator.IsInWindow(At(12), null, At(4)));
    }

    /// <summary>
    /// ExecuteDeleteAsync runs straight in the database; configuration values go first because they
    /// reference the devices being deleted.
    /// </summary>
    private Task<int> RemoveDevicesAsync(int[] ids) => factory.InScopeAsync(async provider =>
    {
        var context = provider.GetRequiredService<SyncDbContext>();
        await context.DeviceConfigurationValues.Where(value => ids.Contains(value.DeviceId)).ExecuteDeleteAsync();
        return await context.Devices.Where(device => ids.Contains(device.DeviceId)).ExecuteDeleteAsync();
    });
}
