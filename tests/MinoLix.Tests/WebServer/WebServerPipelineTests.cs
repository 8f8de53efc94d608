/*
 * Builds the shared entry pipeline on TestServer in the Production environment, in the order used
 * by the program. The endpoints cover plain data, a save that needs an antiforgery token, two
 * throwing API routes, a throwing page path and a fallback page. xUnit creates a new instance for
 * each test, so InitializeAsync starts a fresh app every time and DisposeAsync tears it down. The
 * tests check virtual-url redirects, the health answers, antiforgery cookies and checks, and how
 * exceptions are turned into responses.
 */
using System.Net;
using System.Text.Json;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.TestHost;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Telvevan.WebServer.Extensions;
using Telvevan.WebServer.Middlewares;

namespace MinoLix.Tests.WebServer;

// The pipeline as 007's Program builds it: ConfigureEntryWebApplication, ConfigureLocalWebApplication,
// UseVirtualUrl, UseRouting, UseAntiforgeryToken, the endpoints and a fallback page.
public class WebServerPipelineTests : IAsyncLifetime
{
	/// <summary>
	/// Passed to ConfigureLocalWebApplication and expected back word for word in every health
	/// response body.
	/// </summary>
	private const string Version = "1.2.3.4";
	private WebApplication _app = null!;
	private HttpClient _client = null!;

	public async Task InitializeAsync()
	{
		// Production is what makes the exception handlers answer with a generic message instead of
		// the exception text.
		var builder = WebApplication.CreateBuilder(new WebApplicationOptions { EnvironmentName = Environments.Production });
		builder.WebHost.UseTestServer();
		builder.ConfigureEntryWebApplication("Test");
		// The antiforgery test sends the request token in this header.
		builder.Services.AddAntiforgery(options => options.HeaderName = "X-XSRF-TOKEN");

		_app = builder.Build().ConfigureLocalWebApplication(Version);
		_app.UseVirtualUrl();
		_app.UseRouting();
		// The cookie carrying the request token gets this name, which the antiforgery test looks
		// for.
		_app.UseAntiforgeryToken("test-xsrf-token");
		_app.MapGet("/api/data", () => "data");
		// Only this endpoint carries the metadata, so only it is rejected without a token.
		_app.MapPost("/api/save", () => "saved").WithMetadata(new RequireAntiforgeryTokenAttribute());
		_app.MapGet("/api/fail", string () => throw new InvalidOperationException("secret detail"));
		_app.MapGet("/api/bad", string () => throw new BadHttpRequestException("Wrong input", StatusCodes.Status422UnprocessableEntity));
		// The path already has a six-character virtual suffix, so it is not redirected and reaches
		// this handler as a page request.
		_app.MapGet("/page-fail~abcdef", string () => throw new InvalidOperationException("secret detail"));
		// Unmatched page paths that already carry a suffix, such as /devices~abc123, are answered
		// here with "index".
		_app.MapFallback(() => "index");
		await _app.StartAsync();
		_client = _app.GetTestClient();
	}

	public async Task DisposeAsync() => await _app.DisposeAsync();

	[Fact]
	public async Task VirtualUrl_RedirectsPagesOnly()
	{
		// "/devices~ab" has only a two-character suffix, so it is treated as bare and redirected
		// with the stem "devices"; the root path becomes "/~" plus six characters.
		foreach (var (path, kept) in new[] { ("/devices", "devices"), ("/devices~ab", "devices"), ("/", "") })
		{
			var response = await _client.GetAsync(path);
			Assert.Equal(HttpStatusCode.Redirect, response.StatusCode);
			Assert.Matches($"^https://localhost/{kept}~[a-z0-9]{{6}}$", response.Headers.Location!.ToString());
		}
		// The query string survives the redirect after the new suffix.
		Assert.Matches("^https://localhost/devices~[a-z0-9]{6}\\?tab=2$", (await _client.GetAsync("/devices?tab=2")).Headers.Location!.ToString());

		// A full suffix, API routes, health routes and a file with an extension all pass through
		// without a redirect.
		foreach (var path in new[] { "/devices~abc123", "/api/data", "/health", "/health/live", "/health/ready", "/app.js" })
		{
			Assert.NotEqual(HttpStatusCode.Redirect, (await _client.GetAsync(path)).StatusCode);
		}
	}

	[Fact]
	public async Task HealthEndpoints_AnswerStatusAndServiceVersion()
	{
		foreach (var path in new[] { "/health", "/health/live", "/health/ready" })
		{
			var response = await _client.GetAsync(path);
			Assert.Equal(HttpStatusCode.OK, response.StatusCode);
			// The raw interpolated string requires the exact JSON: status first, then the version
			// given to the pipeline.
			Assert.Equal($$"""{"status":"Healthy","version":"{{Version}}"}""", await response.Content.ReadAsStringAsync());
		}
	}

	[Fact]
	public async Task Antiforgery_IssuesCookieOnPageGet_AndRejectsPostWithoutToken()
	{
		// API and health responses set no cookie; only page requests issue the antiforgery
		// cookies.
		Assert.False((await _client.GetAsync("/api/data")).Headers.Contains("Set-Cookie"));
		Assert.False((await _client.GetAsync("/health")).Headers.Contains("Set-Cookie"));

		var page = await _client.GetAsync("/devices~abc123");
		// Only the name=value part of each Set-Cookie header is kept, which is the form a Cookie
		// request header needs.
		var cookies = page.Headers.GetValues("Set-Cookie").Select(cookie => cookie.Split(';')[0]).ToArray();
		// The cookie value is URL-escaped, so it is unescaped before going into the header.
		var requestToken = Assert.Single(cookies, cookie => cookie.StartsWith("test-xsrf-token=")).Split('=', 2)[1];

		// No cookie and no header: the request is refused with 400 as problem details naming the
		// request path.
		var rejected = await _client.PostAsync("/api/save", null);
		Assert.Equal(HttpStatusCode.BadRequest, rejected.StatusCode);
		Assert.Equal("application/problem+json", rejected.Content.Headers.ContentType!.MediaType);
		var problem = JsonDocument.Parse(await rejected.Content.ReadAsStringAsync()).RootElement;
		Assert.Equal(400, problem.GetProperty("status").GetInt32());
		Assert.Equal("/api/save", problem.GetProperty("instance").GetString());
		Assert.Equal("The antiforgery token is missing, invalid or expired", problem.GetProperty("detail").GetString());

		var request = new HttpRequestMessage(HttpMethod.Post, "/api/save");
		// Every cookie from the page goes back, because the header token is checked against the
		// antiforgery cookie token as well.
		request.Headers.Add("Cookie", string.Join("; ", cookies));
		request.Headers.Add("X-XSRF-TOKEN", Uri.UnescapeDataString(requestToken));
		var accepted = await _client.SendAsync(request);
		Assert.Equal("saved", await accepted.Content.ReadAsStringAsync());
	}

	[Fact]
	public async Task ExceptionHandlers_AnswerProblemDetailsOnApiPaths_AndPlainTextElsewhere()
	{
		// An unexpected exception on an API path gives 500 problem details with a generic detail
		// and origin "exception"; the message "secret detail" does not appear.
		var failed = await _client.GetAsync("/api/fail");
		Assert.Equal(HttpStatusCode.InternalServerError, failed.StatusCode);
		Assert.Equal("application/problem+json", failed.Content.Headers.ContentType!.MediaType);
		var problem = JsonDocument.Parse(await failed.Content.ReadAsStringAsync()).RootElement;
		Assert.Equal(500, problem.GetProperty("status").GetInt32());
		Assert.Equal("Ops! Something went wrong.", problem.GetProperty("detail").GetString());
		Assert.Equal("/api/fail", problem.GetProperty("instance").GetString());
		Assert.Equal("exception", problem.GetProperty("origin").GetString());

		// A BadHttpRequestException keeps its own status code (422) and its message as the detail.
		var bad = await _client.GetAsync("/api/bad");
		Assert.Equal(HttpStatusCode.UnprocessableEntity, bad.StatusCode);
		Assert.Equal("Wrong input", JsonDocument.Parse(await bad.Content.ReadAsStringAsync()).RootElement.GetProperty("detail").GetString());

		// The same kind of failure on a page path is answered as plain text with the generic
		// message.
		var page = await _client.GetAsync("/page-fail~abcdef");
		Assert.Equal(HttpStatusCode.InternalServerError, page.StatusCode);
		Assert.Equal("Ops! Something went wrong.", await page.Content.ReadAsStringAsync());
	}
}
