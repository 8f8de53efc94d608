/*
 * Tests HexeNavigationService over a TestNavigationManager that keeps every navigation it is asked
 * for and, unless the load is forced, moves its own Uri and raises LocationChanged as a browser
 * would. Each test calls Create, which sets up the manager and the options and calls Initialize
 * before any use. The tests then read the service's CurrentUri, its events and the manager's
 * Navigations list. They cover address parsing, keeping the tab's virtual identifier, route
 * template matching and the tree of navigations in progress.
 */
using System.Reflection;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Options;
using Telvevan.Components.Routing;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Shared;

namespace MinoLix.Tests.Components;

// The navigation service of 006 over a NavigationManager that records where it is sent, with the
// virtual URL identifier the server gives each tab ("home~a1b2c3", 022 UseVirtualUrl).
public class NavigationServiceTests
{
	/// <summary>
	/// Shared by the manager and by the service's WebServerBaseUrl, so "home~a1b2c3" appended to it
	/// is an address inside the app.
	/// </summary>
	private const string Base = "https://localhost:5001/";

	private sealed class TestNavigationManager : NavigationManager
	{
		/// <summary>
		/// NavigationManager must be initialized before its Uri or BaseUri can be read, so the
		/// constructor sets both at once.
		/// </summary>
		public TestNavigationManager(string uri) => Initialize(Base, uri);

		/// <summary>
		/// Every request in order, forced ones included; tests read [^1] for the latest.
		/// </summary>
		public List<(string Uri, bool ForceLoad, bool Replace)> Navigations { get; } = [];

		protected override void NavigateToCore(string uri, NavigationOptions options)
		{
			// Forced loads are recorded too, so a test can see an address outside the app even
			// though the current Uri does not move.
			Navigations.Add((uri, options.ForceLoad, options.ReplaceHistoryEntry));

			// A forced load would leave the page, so here the current address stays where it was
			// and no LocationChanged is raised.
			if (!options.ForceLoad)
			{
				// ToAbsoluteUri resolves a relative address against Base, so "orders~a1b2c3"
				// becomes Base + "orders~a1b2c3".
				Uri = ToAbsoluteUri(uri).ToString();
				NotifyLocationChanged(false);
			}
		}
	}

	/// <summary>
	/// FallbackRoute "home" is where RemoveAllNavigationsInProgress ends up in the last test, and
	/// the given route definitions form the service's RouteTable.
	/// </summary>
	private static (HexeNavigationService Service, TestNavigationManager Manager) Create(string uri, params HexeRouteDefinition[] routes)
	{
		var manager = new TestNavigationManager(uri);
		var options = new RenbetiaComponentOptions
		{
			WebServerBaseUrl = Base,
			ApplicationName = "minolix",
			ApplicationVersion = "1.0.0.0",
			AntiforgeryTokenCookieName = "minolix-xsrf-token",
			FallbackRoute = "home",
			Routes = [.. routes]
		};
		var service = new HexeNavigationService(manager, Options.Create(options));
		service.Initialize();

		return (service, manager);
	}

	// HexeRouteData is built only by the router (internal constructor).
	private static HexeRouteData RouteData(NavigationUri uri) => (HexeRouteData)Activator.CreateInstance(typeof(HexeRouteData),
		BindingFlags.Instance | BindingFlags.NonPublic, null, [uri, null, new Dictionary<string, object>(), false], null)!;

	[Fact]
	public void ParseUri_SplitsPathQueryAndVirtualIdentifier()
	{
		// Trace: LocationPath keeps the encoded "%20" while Segments are decoded, and the
		// "~a1b2c3" marker is cut from AbsoluteUri but kept in OriginalRelativeUri. A key with no
		// "=", such as "flag", maps to null.
		var (service, _) = Create(Base + "home~a1b2c3");

		var uri = service.ParseUri(Base + "devices/new%20one~a1b2c3?tab=2&flag");
		Assert.Equal("devices/new%20one", uri.LocationPath);
		Assert.Equal(new[] { "devices", "new one" }, uri.Segments);
		Assert.Equal("a1b2c3", uri.VirtualUrlIdentifier);
		Assert.Equal(Base + "devices/new%20one?tab=2&flag", uri.AbsoluteUri);
		Assert.Equal("devices/new%20one~a1b2c3?tab=2&flag", uri.OriginalRelativeUri);
		Assert.Equal("2", uri.QueryStringTokens!["tab"]);
		Assert.Null(uri.QueryStringTokens["flag"]);

		// A relative address resolves against the base; a bare marker gives no identifier and goes.
		Assert.Equal(Base + "home", service.ParseUri("home").AbsoluteUri);
		// A "~" with nothing after it yields no identifier and is dropped, even from
		// OriginalAbsoluteUri.
		var bare = service.ParseUri(Base + "home~");
		Assert.Null(bare.VirtualUrlIdentifier);
		Assert.Equal(Base + "home", bare.OriginalAbsoluteUri);

		// The same page in two tabs is the same address; an address outside the app is refused.
		Assert.Equal(service.ParseUri("home~a1b2c3"), service.ParseUri("home~zzzzzz"));
		Assert.NotEqual(service.ParseUri("home"), service.ParseUri("home?x=1"));
		Assert.Throws<ArgumentException>(() => service.ParseUri("https://example.org/home"));
	}

	[Fact]
	public void NavigateTo_KeepsTheVirtualIdentifierOfTheTab()
	{
		// Trace: current query page=2&sort=name, new address orders~zzzzzz?page=5. Sort is
		// excepted and dropped, page takes 5 from the new address, and "zzzzzz" becomes this tab's
		// "a1b2c3".
		var (service, manager) = Create(Base + "home~a1b2c3?page=2&sort=name");
		var changes = new List<NavigationChangedEventArgs>();
		service.OnNavigationChanged += changes.Add;

		// Another tab's identifier is replaced; the query is kept but for the excepted parameter,
		// and the new address's own value wins.
		service.NavigateTo("orders~zzzzzz?page=5", keepQueryString: true, exceptParams: ["sort"]);
		Assert.Equal(Base + "orders~a1b2c3?page=5", manager.Navigations[^1].Uri);
		Assert.Equal("orders", service.CurrentUri.LocationPath);
		Assert.Equal("a1b2c3", service.CurrentUri.VirtualUrlIdentifier);

		// preventNavigationInProgress turns into ReplaceHistoryEntry true, visible in the recorded
		// tuple and in the second change's IsReplacement. The leading "/" does not survive into
		// the result.
		service.NavigateTo("/devices?x=1", preventNavigationInProgress: true);
		Assert.Equal((Base + "devices~a1b2c3?x=1", false, true), manager.Navigations[^1]);
		Assert.Equal(new[] { false, true }, changes.Select(change => change.IsReplacement));
		Assert.Equal(Base + "devices~a1b2c3?x=1", changes[^1].Location);

		// A forced load outside the app goes as it is.
		service.NavigateTo("https://example.org/login", forceLoad: true);
		// A forced load gets no "~a1b2c3" appended and does not replace the history entry.
		Assert.Equal(("https://example.org/login", true, false), manager.Navigations[^1]);
	}

	[Fact]
	public void NavigateTo_AnAddressWithARepeatedQueryKeyKeepsItsFirstValue()
	{
		var (service, manager) = Create(Base + "home~a1b2c3");

		// The address sent keeps both values, but the parsed query keeps only the first one,
		// "open".
		service.NavigateTo("orders?status=open&status=closed");
		Assert.Equal(Base + "orders~a1b2c3?status=open&status=closed", manager.Navigations[^1].Uri);
		Assert.Equal("orders", service.CurrentUri.LocationPath);
		Assert.Equal("open", service.CurrentUri.QueryStringTokens!["status"]);
	}

	[Fact]
	public void RouteTable_MatchesTemplatesAndParsesParameters()
	{
		// The template's leading "/" does not stop "HOME?x=1" from matching below, so matching is
		// case-insensitive and ignores the query.
		var home = HexeRouteDefinition.Create<RenbetiaRoutableComponentDeny>().WithTemplateUrls("/home").Build();
		var device = HexeRouteDefinition.Create<RenbetiaRoutableComponentDeny>().WithTemplateUrls("devices/{id:int}/{tab?}").Build();
		var (service, _) = Create(Base + "home~a1b2c3", home, device);

		// {id:int} converts "42" to the int 42, and an optional {tab?} with no segment is absent
		// from the dictionary rather than null.
		Assert.Same(device, service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("devices/42~a1b2c3"), out var parameters));
		Assert.Equal(42, parameters!["id"]);
		Assert.False(parameters.ContainsKey("tab"));
		service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("devices/42/info"), out parameters);
		Assert.Equal("info", parameters!["tab"]);

		Assert.Same(home, service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("HOME?x=1"), out _));
		// "abc" fails the int constraint, so there is no match and the out dictionary is null. An
		// extra segment, or a missing required id, also finds nothing.
		Assert.Null(service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("devices/abc"), out parameters));
		Assert.Null(parameters);
		Assert.Null(service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("devices/42/info/more"), out _));
		Assert.Null(service.RouteTable.FindDefinitionByNavigationUri(service.ParseUri("devices"), out _));

		// Query values read as the page asks for them.
		Assert.True(UrlValueParser.TryGetByTargetType(typeof(int?), out var parser) && parser.TryParse("7", out var number) && (int)number == 7);
		Assert.True(UrlValueParser.TryGetByTargetType(typeof(DayOfWeek), out parser) && parser.TryParse("monday", out var day) && (DayOfWeek)day == DayOfWeek.Monday);
		Assert.False(parser.TryParse("someday", out _));
		Assert.False(UrlValueParser.TryGetByTargetType(typeof(Uri), out _));
	}

	[Fact]
	public void NavigationsInProgress_JoinTheirParentAndRemovalGoesBackToIt()
	{
		var devices = HexeRouteDefinition.Create<RenbetiaRoutableComponentDeny>().WithTemplateUrls("devices").Build();
		var (service, manager) = Create(Base + "devices~a1b2c3", devices);
		var urlChanges = new List<UrlChangedEventArgs>();
		service.OnUrlChanged += urlChanges.Add;

		// A null parent makes "Devices" a top-level entry.
		service.AddNavigationInProgress("Devices", [], RouteData(service.CurrentUri), null, service.CurrentUri.OriginalRelativeUri, false);
		service.NavigateTo("devices/5");
		// Parent "devices" files "Device 5" under the "Devices" entry, so only two entries are top
		// level.
		service.AddNavigationInProgress("Device 5", [], RouteData(service.CurrentUri), "devices", service.CurrentUri.OriginalRelativeUri, false);
		service.NavigateTo("orders");
		service.AddNavigationInProgress("Orders", [], RouteData(service.CurrentUri), null, service.CurrentUri.OriginalRelativeUri, false);

		Assert.Equal(new[] { "Devices", "Orders" }, service.NavigationsInProgress.Select(navigation => navigation.Title));
		var child = Assert.Single(service.NavigationsInProgress[0].ChildrenNavigations);
		// Lookup ignores the tab identifier, so "~zzzzzz" still finds the child.
		Assert.Same(child, service.FindNavigationInProgressByUri(service.ParseUri("devices/5~zzzzzz")));

		// Back on the child page, a replacement takes its place and reports the new address.
		service.NavigateTo("devices/5");
		// Trace: a replacing navigation from devices/5 to devices/6, followed by an Add with the
		// same parent, updates the existing child object in place. It raises OnUrlChanged once,
		// with old devices/5 and new devices/6.
		service.NavigateTo("devices/6", preventNavigationInProgress: true);
		service.AddNavigationInProgress("Device 6", [], RouteData(service.CurrentUri), "devices", service.CurrentUri.OriginalRelativeUri, false);
		Assert.Equal("Device 6", child.Title);
		Assert.Equal(("devices/5", "devices/6"), (urlChanges.Single().Old.LocationPath, urlChanges.Single().New.LocationPath));

		// Removing the current page goes back to its parent; removing a page elsewhere stays put.
		service.RemoveNavigationInProgress(child.RouteData.Uri, false, null);
		Assert.Empty(service.NavigationsInProgress[0].ChildrenNavigations);
		Assert.Equal(Base + "devices~a1b2c3", manager.Navigations[^1].Uri);
		var navigationsCount = manager.Navigations.Count;
		// The current page is devices and "orders" is elsewhere, so no navigation is recorded.
		service.RemoveNavigationInProgress(service.ParseUri("orders"), false, null);
		Assert.Equal(navigationsCount, manager.Navigations.Count);

		// With nothing left, the service goes to FallbackRoute "home" with this tab's identifier.
		service.RemoveAllNavigationsInProgress();
		Assert.Empty(service.NavigationsInProgress);
		Assert.Equal(Base + "home~a1b2c3", manager.Navigations[^1].Uri);
	}
}
