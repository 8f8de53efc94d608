/*
 * Renders Telvevan components with bunit and drives them through DOM events, parameter re-renders
 * and calls on the renderer's dispatcher, asserting on markup and on the callbacks the components
 * raise. The constructor registers services before any render, and xUnit builds a new instance for
 * each test, so no state carries from one test to another. Nested types give the components their
 * models: Row for lists and an edit page, Rule for the rule builder, Order, Address and Customer
 * for validation. TestApplicationConfiguration supplies the fixed date, time and number formats
 * the inputs show. Dialog and popover tests render the matching provider, because its markup is
 * where those elements appear.
 */
using System.Diagnostics.CodeAnalysis;
using System.Numerics;
using System.Reflection;
using Bunit;
using FluentValidation;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using Telvevan.Common.Models;
using Telvevan.Components.Badges;
using Telvevan.Components.BottomAppBar;
using Telvevan.Components.Buttons;
using Telvevan.Components.Cards;
using Telvevan.Components.Charts;
using Telvevan.Components.Datatable;
using Telvevan.Components.DependencyInjection;
using Telvevan.Components.Dialogs;
using Telvevan.Components.Forms;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.MaterialIcons.DependencyInjection;
using Telvevan.Components.Pages;
using Telvevan.Components.Popovers;
using Telvevan.Components.RuleBuilder;
using Telvevan.Components.Resources;
using Telvevan.Components.Routing;
using Telvevan.Components.Services;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Navigation;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.Components.Tabs;
using Telvevan.Components.Typography;
using Telvevan.MVVM.Formatters;
using Telvevan.MVVM.ViewModels;
using Telvevan.Validation.Abstractions;
using Telvevan.Validation.Validators;

namespace MinoLix.Tests.Components;

// Components of 006 rendered by bunit with the services registered as the app registers them:
// AddTelleVo (017 Program.cs) and the Material icons of 011. Outside the browser the [JSImport]
// wrappers of 006 return at once under its feature switch HexeJsInterops.IsStubbed, which the test
// project sets (RuntimeHostConfigurationOption), and bunit's IJSRuntime is loose.
public class ComponentRenderingTests : BunitContext
{
	public ComponentRenderingTests()
	{
		JSInterop.Mode = JSRuntimeMode.Loose;
		// Registered in the constructor because bunit builds its service provider at the first
		// render and accepts no registrations after that.
		Services.AddTelleVo<TestApplicationConfiguration>(options =>
		{
			options.WebServerBaseUrl = "https://localhost:5001/";
			options.ApplicationName = "minolix";
			options.ApplicationVersion = "1.0.0.0";
			options.AntiforgeryTokenCookieName = "minolix-xsrf-token";
			options.FallbackRoute = "home";
		});
		Services.AddRenbetiaMaterialIcons();
	}

	/// <summary>
	/// Minimal entity with an int Id, used by the datatable, the card selector and the edit page.
	/// </summary>
	public sealed class Row : IIdentificable<int>
	{
		public int Id { get; set; }

		public string Name { get; set; } = "";
	}

	public enum Junction { And, Or }

	/// <summary>
	/// A node of the rule tree; RenderRuleBuilder treats a rule that has children as a group.
	/// </summary>
	public sealed class Rule : IHexeRuleBuilderRule<Junction, Rule>, IIdentificable<int>
	{
		public int Id { get; set; }

		public string Name { get; set; } = "";

		public int Order { get; set; }

		public Junction ConditionType { get; set; }

		public List<Rule> ChildrenRules { get; set; } = [];

		public bool IsDisabled { get; set; }
	}

	[Fact]
	public void ButtonAndIcon_RenderTheMaterialGlyphAndRaiseClicks()
	{
		var clicks = 0;
		var cut = Render<HexeButton>(parameters => parameters
			.Add(p => p.StartIcon, new HexeIconName(HexeWellKnownIconType.Minus))
			.Add(p => p.Color, ButtonColor.Danger)
			.Add(p => p.OnClick, () => clicks++)
			.AddChildContent("Delete"));

		var icon = cut.Find("i.hexe-button-icon-start");
		// 011 maps the well-known icon to its Material Symbols name ("Minus" is "Remove" there).
		Assert.Equal("remove", icon.TextContent);
		Assert.Contains("material-symbols-outlined", icon.ClassName);
		Assert.Contains("Delete", cut.Find("button").TextContent);

		cut.Find("button").Click();
		Assert.Equal(1, clicks);

		// While loading, clicks are dropped.
		cut.Render(parameters => parameters.Add(p => p.ShowLoading, true));
		cut.Find("button").Click();
		Assert.Equal(1, clicks);
	}

	[Fact]
	public void InputText_BindsTheValueBothWays()
	{
		var value = "first";
		// Value, ValueChanged and ValueExpression together are what @bind-Value supplies; the
		// lambda writes the new value back into the local variable.
		var cut = Render<HexeInputText>(parameters => parameters
			.Add(p => p.Value, value)
			.Add(p => p.ValueChanged, newValue => value = newValue)
			.Add(p => p.ValueExpression, () => value)
			.Add(p => p.Label, "Name"));

		var input = cut.Find("input");
		Assert.Equal("first", input.GetAttribute("value"));

		// Change raises onchange, which must reach ValueChanged with the new text.
		input.Change("second");
		Assert.Equal("second", value);

		// A new Value parameter from the parent replaces the text shown in the input.
		cut.Render(parameters => parameters.Add(p => p.Value, "third"));
		Assert.Equal("third", cut.Find("input").GetAttribute("value"));
	}

	[Fact]
	public async Task InputNumber_KeepsTheValueWhenTheTextIsNotANumber()
	{
		int? value = 5;
		var cut = Render<HexeInputNumber<int?>>(parameters => parameters
			.Add(p => p.Value, value)
			.Add(p => p.ValueChanged, newValue => value = newValue)
			.Add(p => p.ValueExpression, () => value));

		// Text that does not parse as an int must not reach ValueChanged, so the bound 5 remains.
		await cut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "abc" });
		Assert.Equal(5, value);
	}

	[Fact]
	public async Task InputDate_KeepsTheDateWhenTheTextIsNotADate()
	{
		DateOnly? value = new DateOnly(2025, 3, 1);
		var cut = Render<HexeInputDate>(parameters => parameters
			.Add(p => p.Value, value)
			.Add(p => p.ValueChanged, newValue => value = newValue)
			.Add(p => p.ValueExpression, () => value));

		await cut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "abc" });
		Assert.Equal(new DateOnly(2025, 3, 1), value);
		// The input re-renders asynchronously with the kept date, formatted as dd/MM/yyyy by
		// TestApplicationConfiguration.FormatDate.
		cut.WaitForAssertion(() => Assert.Equal(new DateOnly(2025, 3, 1).ToString("dd/MM/yyyy"), cut.Find("input").GetAttribute("value")));

		// Emptying the text still clears the date.
		await cut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "" });
		Assert.Null(value);
	}

	[Fact]
	public async Task InputTimeAndRanges_KeepTheValueWhenTheTextIsNotATimeOrADate()
	{
		TimeOnly? time = new TimeOnly(12, 30);
		var timeCut = Render<HexeInputTime>(parameters => parameters
			.Add(p => p.Value, time)
			.Add(p => p.ValueChanged, newValue => time = newValue)
			.Add(p => p.ValueExpression, () => time));
		await timeCut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "abc" });
		Assert.Equal(new TimeOnly(12, 30), time);
		// Shown as FormatTime writes it, with the HH:mm pattern.
		timeCut.WaitForAssertion(() => Assert.Equal("12:30", timeCut.Find("input").GetAttribute("value")));

		var range = new DateRange { Start = new DateOnly(2025, 3, 1), End = new DateOnly(2025, 3, 9) };
		var rangeCut = Render<HexeInputDateRange>(parameters => parameters
			.Add(p => p.Value, range)
			.Add(p => p.ValueChanged, newValue => range = newValue)
			.Add(p => p.ValueExpression, () => range));
		await rangeCut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "abc" });
		// The date range keeps its start after unparsable text, and the first input shows that
		// start.
		Assert.Equal(new DateOnly(2025, 3, 1), range?.Start);
		rangeCut.WaitForAssertion(() => Assert.Equal(new DateOnly(2025, 3, 1).ToString("dd/MM/yyyy"), rangeCut.Find("input").GetAttribute("value")));

		var times = new TimeRange { Start = new TimeOnly(8, 0), End = new TimeOnly(18, 0) };
		var timesCut = Render<HexeInputTimeRange>(parameters => parameters
			.Add(p => p.Value, times)
			.Add(p => p.ValueChanged, newValue => times = newValue)
			.Add(p => p.ValueExpression, () => times));
		await timesCut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "abc" });
		// The time range also keeps its start, shown as 08:00.
		Assert.Equal(new TimeOnly(8, 0), times?.Start);
		timesCut.WaitForAssertion(() => Assert.Equal("08:00", timesCut.Find("input").GetAttribute("value")));
	}

	/// <summary>
	/// Starts with a quantity, so the NotNullValidator passes until the input clears it.
	/// </summary>
	public sealed class Order : IValidatable
	{
		public int? Quantity { get; set; } = 5;

		public IEnumerable<KeyValuePair<string, IValidator[]>> GetValidators() =>
			[new(nameof(Quantity), [new NotNullValidator<Order, int?>(order => order.Quantity)])];
	}

	[Fact]
	public async Task Input_ClearedByTheUserIsValidatedByTheForm()
	{
		var order = new Order();
		// The EditContext cascades to both children: RenbetiaValidator, which supplies the
		// messages for the Order rules, and the input.
		var editContext = new EditContext(order);
		var cut = Render<CascadingValue<EditContext>>(parameters => parameters
			.Add(p => p.Value, editContext)
			.AddChildContent<RenbetiaValidator>()
			.AddChildContent<HexeInputNumber<int?>>(input => input
				.Add(p => p.Value, order.Quantity)
				.Add(p => p.ValueChanged, newValue => order.Quantity = newValue)
				.Add(p => p.ValueExpression, () => order.Quantity)
				.Add(p => p.IsMandatory, true)));

		await cut.Find("input").ChangeAsync(new Microsoft.AspNetCore.Components.ChangeEventArgs { Value = "" });
		// Empty text clears the nullable value instead of being refused.
		Assert.Null(order.Quantity);
		// The form passes the cleared value back, as @bind-Value does.
		cut.FindComponent<HexeInputNumber<int?>>().Render(parameters => parameters.Add(p => p.Value, order.Quantity));

		// The NotNullValidator message is stored under the Quantity field of the order.
		Assert.NotEmpty(editContext.GetValidationMessages(editContext.Field(nameof(Order.Quantity))));
	}

	public sealed class Address : IValidatable
	{
		public string Street { get; set; } = "Main Street";

		public IEnumerable<KeyValuePair<string, IValidator[]>> GetValidators() =>
			[new(nameof(Street), [new NotEmptyValidator<Address, string>(address => address.Street)])];
	}

	/// <summary>
	/// Its only rule hands Address to a ChildValidator, so Street is checked by the rules of
	/// Address.
	/// </summary>
	public sealed class Customer : IValidatable
	{
		public Address Address { get; set; } = new();

		public IEnumerable<KeyValuePair<string, IValidator[]>> GetValidators() =>
			[new(nameof(Address), [new ChildValidator<Customer, Address>(customer => customer.Address)])];
	}

	[Fact]
	public async Task Input_OnAChildFieldIsValidatedByTheFormWithTheChildRules()
	{
		var customer = new Customer();
		var editContext = new EditContext(customer);
		var cut = Render<CascadingValue<EditContext>>(parameters => parameters
			.Add(p => p.Value, editContext)
			.AddChildContent<RenbetiaValidator>()
			.AddChildContent<HexeInputText>(input => input
				.Add(p => p.Value, customer.Address.Street)
				.Add(p => p.ValueChanged, newValue => customer.Address.Street = newValue)
				.Add(p => p.ValueExpression, () => customer.Address.Street)));
		// Child messages are keyed on the root model with the dotted path Address.Street, not on
		// the Address instance.
		var street = new FieldIdentifier(customer, "Address.Street");

		cut.Find("input").Change("");
		// The form passes the new value back, as @bind-Value does.
		cut.FindComponent<HexeInputText>().Render(parameters => parameters.Add(p => p.Value, customer.Address.Street));
		Assert.NotEmpty(editContext.GetValidationMessages(street));

		// Validating the whole form fails and keeps the child message; Validate runs on the
		// dispatcher because it can cause renders.
		Assert.False(await cut.InvokeAsync(editContext.Validate));
		Assert.NotEmpty(editContext.GetValidationMessages(street));
	}

	[Fact]
	public async Task DialogService_ShowsAnAlertInTheProviderAndReturnsTheChosenButton()
	{
		var provider = Render<HexeDialogProvider>();
		var dialogs = Services.GetRequiredService<IHexeDialogService>();

		// Assigned inside the dispatcher call below.
		Task<HexeDialogResultKind> result = null!;
		// The dialog is opened on the renderer's dispatcher so the provider can render it; the
		// task completes when a button is pressed.
		await provider.InvokeAsync(() => { result = dialogs.ShowWarningAlertAsync("Delete the order?", "Orders", negativeButtonText: "No", positiveButtonText: "Yes"); });
		provider.WaitForAssertion(() => Assert.Contains("Delete the order?", provider.Markup));
		Assert.Contains("Orders", provider.Markup);

		provider.FindAll("button").Single(button => button.TextContent.Contains("Yes")).Click();
		// WaitAsync bounds the wait, so a task that never completes fails the test instead of
		// hanging it.
		Assert.Equal(HexeDialogResultKind.Positive, await result.WaitAsync(TimeSpan.FromSeconds(5)));
		// Closing removes the dialog from the provider's markup.
		provider.WaitForAssertion(() => Assert.DoesNotContain("Delete the order?", provider.Markup));
	}

	[Fact]
	public async Task DialogService_ShowsTheAlertTextAsTextNotAsMarkup()
	{
		var provider = Render<HexeDialogProvider>();
		var dialogs = Services.GetRequiredService<IHexeDialogService>();

		// As a server message that quotes what a user typed.
		await provider.InvokeAsync(() => { _ = dialogs.ShowErrorAlertAsync("Name <img src=x onerror=alert(1)> is taken"); });
		provider.WaitForAssertion(() => Assert.Contains("is taken", provider.Markup));
		// No img element exists and the angle brackets appear encoded, so the message was rendered
		// as text.
		Assert.Empty(provider.FindAll("img"));
		Assert.Contains("Name &lt;img src=x onerror=alert(1)&gt; is taken", provider.Markup);
	}

	[Fact]
	public async Task DeleteRefusedDialog_ListsTheReferencesItIsGiven()
	{
		var provider = Render<HexeDialogProvider>();
		var dialogs = Services.GetRequiredService<IHexeDialogService>();

		// As HexeEntityOperationService shows it when the server refuses a delete.
		await provider.InvokeAsync(() => { _ = dialogs.ShowAsync<DeleteEntityReferncesDialogContent>(new HexeDialogOptions { Title = "Warning" },
			new Dictionary<string, object?>
			{
				[nameof(DeleteEntityReferncesDialogContent.EntityDescription)] = "VAT 22%",
				[nameof(DeleteEntityReferncesDialogContent.EntityReferences)] = new[] { "Department 1", "Receipt 1234" }
			}); });

		// The parameters are passed by name in a dictionary, and the dialog must list each
		// reference it was given.
		provider.WaitForAssertion(() => Assert.Contains("Department 1", provider.Markup));
		Assert.Contains("Receipt 1234", provider.Markup);
	}

	[Fact]
	public void Badge_ShowsItsCappedCountInItsColour()
	{
		// A count above the cap, 150 here, is shown as 99+.
		var cut = Render<HexeBadge>(parameters => parameters
			.Add(p => p.Content, 150)
			.Add(p => p.Color, HexeColor.Primary)
			.AddChildContent("Orders"));

		var badge = cut.Find("span");
		Assert.Equal("99+", badge.TextContent.Trim());
		Assert.Contains("primary", badge.ClassName);
	}

	[Fact]
	public void BottomAppBar_ShowsTheItemsDefinedInsideIt()
	{
		var cut = Render<HexeBottomAppBar>(parameters => parameters
			.Add(p => p.Height, "56px")
			.Add(p => p.ChildContent, builder =>
			{
				// Two definitions are built by hand: the first keeps the default position and the
				// second sets Left. Each supplies its content as a RenderFragment.
				builder.OpenComponent<HexeBottomAppBarDefinition>(0);
				builder.AddComponentParameter(1, nameof(HexeBottomAppBarDefinition.ChildContent), (Microsoft.AspNetCore.Components.RenderFragment)(item => item.AddContent(0, "Save")));
				builder.CloseComponent();
				builder.OpenComponent<HexeBottomAppBarDefinition>(2);
				builder.AddComponentParameter(3, nameof(HexeBottomAppBarDefinition.Position), HexeBottomAppBarPosition.Left);
				builder.AddComponentParameter(4, nameof(HexeBottomAppBarDefinition.ChildContent), (Microsoft.AspNetCore.Components.RenderFragment)(item => item.AddContent(0, "Back")));
				builder.CloseComponent();
			}));

		// Waited for, since the items may appear in a later render than the bar's first one.
		cut.WaitForAssertion(() => Assert.Contains("Save", cut.Find(".hexe-bottom-app-bar").TextContent));
		Assert.Contains("Back", cut.Find(".hexe-bottom-app-bar").TextContent);
	}

	[Fact]
	public void Tabs_SelectTheFirstVisibleTabAndMoveOnHeaderClick()
	{
		var current = 0;
		var cut = Render<HexeTabs>(parameters => parameters
			.Add(p => p.Name, "settings")
			.Add(p => p.TransitionDuration, 0)
			.Add(p => p.CurrentTabIdChanged, id => current = id)
			.AddChildContent<HexeTab>(tab => tab.Add(p => p.Id, 1).Add(p => p.Title, "General").Add(p => p.Disabled, true).AddChildContent("general form"))
			.AddChildContent<HexeTab>(tab => tab.Add(p => p.Id, 2).Add(p => p.Title, "Printers").AddChildContent("printers form"))
			.AddChildContent<HexeTab>(tab => tab.Add(p => p.Id, 3).Add(p => p.Title, "Users").AddChildContent("users form")));

		// The disabled first tab is skipped on setup.
		cut.WaitForAssertion(() => Assert.Equal("Printers", cut.Find(".hexe-tab.selected .hexe-tab-header-title").TextContent));
		Assert.Contains("disabled", cut.FindAll(".hexe-tab")[0].ClassName);

		// Selection is driven by the header's mousedown event.
		cut.FindAll(".hexe-tab")[2].MouseDown();
		cut.WaitForAssertion(() => Assert.Equal(3, current));
		// The tab and its content render after the change event, once the switch has yielded.
		cut.WaitForAssertion(() => Assert.Equal("Users", cut.Find(".hexe-tab.selected .hexe-tab-header-title").TextContent));
		// The page places CurrentContent where the tab's content goes.
		cut.WaitForAssertion(() => Assert.Equal("users form", Render(cut.Instance.CurrentContent).Find(".hexe-tabs-content").TextContent.Trim()));

		// A disabled tab's header does nothing.
		cut.FindAll(".hexe-tab")[0].MouseDown();
		// Checked at once: a disabled header raises no change, so current stays 3.
		Assert.Equal(3, current);
	}

	[Fact]
	public void SimpleDatatable_RendersARowPerItemAndReportsRowClicks()
	{
		Row? clicked = null;
		var configuration = new HexeSimpleDatatableConfiguration<Row>
		{
			VisibleItemsCount = 5,
			ColumnDefinitions =
			[
				new HexeDatatableColumnDefinition<Row> { Id = 1, Title = "Name", Content = row => builder => builder.AddContent(0, row.Name) }
			]
		};
		var cut = Render<HexeSimpleDatatable<int, Row>>(parameters => parameters
			.Add(p => p.Name, "rows")
			.Add(p => p.Configuration, configuration)
			.Add(p => p.Items, [new Row { Id = 1, Name = "Alpha" }, new Row { Id = 2, Name = "Beta" }])
			.Add(p => p.OnRowClick, row => clicked = row));

		Assert.Contains("Name", cut.Find(".hexe-datatable-header-cell").TextContent);
		var cells = cut.FindAll(".hexe-datatable-cell-content").Select(cell => cell.TextContent).ToList();
		Assert.Equal(["Alpha", "Beta"], cells);

		// With one column, each row has one cell, so index 1 is Beta's cell and the click reports
		// Id 2.
		cut.FindAll(".hexe-datatable-cell-content")[1].Click();
		Assert.Equal(2, clicked?.Id);
	}

	[Fact]
	public void CardSelector_RendersTheItemsGivenOnTheFirstRender()
	{
		// SelectedItem is a separate instance that matches Beta only in its values, so the
		// selected class on the second card shows the match is not by reference.
		var cut = Render<HexeCardSelector<Row, int>>(parameters => parameters
			.Add(p => p.Items, [new Row { Id = 1, Name = "Alpha" }, new Row { Id = 2, Name = "Beta" }])
			.Add(p => p.ItemTemplate, row => builder => builder.AddMarkupContent(0, $"<b>{row.Name}</b>"))
			.Add(p => p.SelectedItem, new Row { Id = 2, Name = "Beta" }));

		var cards = cut.FindAll(".hexe-data-card-container");
		Assert.Equal(["Alpha", "Beta"], cards.Select(card => card.QuerySelector("b")?.TextContent).ToList());
		Assert.Contains("selected", cards[1].ClassName);
	}

	[Fact]
	public void Select_ConfirmsTheHighlightedItemAfterAnEarlierItemIsRemoved()
	{
		// Hot keys are set on the shared DefaultHotKeys before rendering; the select reacts to the
		// keys bound here, with Enter confirming and ArrowDown moving down.
		var hotKeys = Services.GetRequiredService<IClientApplicationConfiguration>().DefaultHotKeys;
		hotKeys.Confirm = new HotKey(HotKeysModKey.None, HotKeysKey.Enter, "Confirm");
		hotKeys.Toggle = new HotKey(HotKeysModKey.None, HotKeysKey.Space, "Toggle");
		hotKeys.NavigateNext = new HotKey(HotKeysModKey.None, HotKeysKey.Tab, "Next");
		hotKeys.MoveDown = new HotKey(HotKeysModKey.None, HotKeysKey.ArrowDown, "Down");
		// Builds the select's children; SetKey ties each HexeSelectItem to its value, so removing
		// item 2 drops that instance instead of shifting the others.
		RenderFragment Items(params int[] values) => builder =>
		{
			foreach (var value in values)
			{
				builder.OpenComponent<HexeSelectItem<int>>(0);
				builder.SetKey(value);
				builder.AddComponentParameter(1, nameof(HexeSelectItem<int>.Value), value);
				builder.AddComponentParameter(2, nameof(HexeSelectItem<int>.ChildContent), (RenderFragment)(content => content.AddContent(3, $"Item {value}")));
				builder.CloseComponent();
			}
		};
		var selected = 0;
		var cut = Render<RenbetiaSelect<int>>(parameters => parameters
			.Add(p => p.ValueChanged, value => selected = value)
			.Add(p => p.ChildContent, Items(1, 2, 3)));

		// Open, then move the highlight down to item 3.
		cut.Find(".hexe-select").Click();
		// Opening is confirmed through the expansion icon's class.
		cut.WaitForAssertion(() => Assert.Contains("expanded", cut.Find(".select-expansion-icon").ClassName));
		cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });
		cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "ArrowDown" });

		// Item 2 goes away while item 3 stays highlighted.
		cut.Render(parameters => parameters.Add(p => p.ChildContent, Items(1, 3)));
		cut.Find("input").KeyDown(new KeyboardEventArgs { Key = "Enter" });

		// Before the removal, the highlight was on the third of three items, a position the two
		// remaining items no longer have. Confirming 3 therefore shows that the highlight follows
		// the item, not its position.
		Assert.Equal(3, selected);
	}

	[Fact]
	public async Task Popover_ClosedByANavigationTellsItsParent()
	{
		// As the user menu of the layout, which stays open while a page navigates.
		Services.GetRequiredService<HexeNavigationService>().Initialize();
		var changes = 0;
		var cut = Render<HexePopover>(parameters => parameters
			.Add(p => p.Content, builder => builder.AddContent(0, "menu"))
			.Add(p => p.OnVisibilityChange, () => changes++));

		// Toggle runs on the dispatcher, and showing the popover raises one visibility change.
		await cut.InvokeAsync(() => cut.Instance.Toggle(true));
		Assert.Equal(1, changes);

		// NavigateTo goes through bunit's NavigationManager on the dispatcher, as a page would.
		await cut.InvokeAsync(() => Services.GetRequiredService<Microsoft.AspNetCore.Components.NavigationManager>().NavigateTo("orders"));
		Assert.False(cut.Instance.IsVisible);
		// The second notification may arrive in a later render pass, hence the wait.
		cut.WaitForAssertion(() => Assert.Equal(2, changes));
	}

	[Fact]
	public void TemporizedChart_StacksAVisibleLineOnlyOnVisibleSeries()
	{
		// Builds daily points starting on 1 January 2024, one point per value.
		HexeChartTemporizedPoint[] Points(params decimal[] values) =>
			[.. values.Select((value, index) => new HexeChartTemporizedPoint { Date = new DateTime(2024, 1, 1).AddDays(index), Value = value })];
		HexeChartTemporizedSeries Series(string name, string color, params decimal[] values) =>
			new() { Name = name, Color = color, RenderType = HexeChartRenderType.Line, Points = Points(values) };
		// StakedSeries turns stacking on, so a visible series sits on the values of the series
		// drawn before it.
		var options = new HexeChartOptions { ShowLegend = true, PlotOptions = new HexeChartPlotOptions { StakedSeries = true } };

		// Sales drawn alone gives the reference path.
		var alone = Render<RenbetiaTemporizedChart>(parameters => parameters
			.Add(p => p.Options, options)
			.Add(p => p.Data, [Series("Sales", "#000080", 5, 8, 6)]));
		// The brighter series is drawn first, so it is the stack base of the darker one.
		var cut = Render<RenbetiaTemporizedChart>(parameters => parameters
			.Add(p => p.Options, options)
			.Add(p => p.Data, [Series("Returns", "#FFEE00", 10, 20, 30), Series("Sales", "#000080", 5, 8, 6)]));

		// Clicking the first legend entry hides Returns. The first series path left must then
		// match Sales drawn alone, so a hidden series no longer lifts the stack.
		cut.FindAll(".legend-item-content")[0].Click();

		Assert.Equal(alone.Find("path.line-chart-series").GetAttribute("d"), cut.Find("path.line-chart-series").GetAttribute("d"));
	}

	[Fact]
	public void TemporizedChart_RendersANullDataAsEmpty()
	{
		// A null Data parameter renders without throwing and draws no series path.
		var cut = Render<RenbetiaTemporizedChart>(parameters => parameters.Add(p => p.Data, null));

		Assert.Empty(cut.FindAll("path.line-chart-series"));
	}

	[Fact]
	public void Text_AddsAnAlignClassForEveryAlignmentButTheInheritedDefault()
	{
		// The inherited default adds no align class, while Left adds hexe-typography-align-left.
		Assert.DoesNotContain("hexe-typography-align", Render<HexeText>().Markup);
		Assert.Contains("hexe-typography-align-left", Render<HexeText>(parameters => parameters.Add(p => p.Align, HexeTextAlign.Left)).Markup);
	}

	/// <summary>
	/// Renders a rule builder over the given list. RulesChanged receives the updated list and
	/// OnSelectedItem passes the chosen rule. Each rule shows its name in bold, a rule with
	/// children counts as a group, and two condition types are offered.
	/// </summary>
	private IRenderedComponent<HexeRuleBuilder<Rule, Junction, int>> RenderRuleBuilder(List<Rule> rules, Action<List<Rule>> rulesChanged, Action<Rule> selected) =>
		Render<HexeRuleBuilder<Rule, Junction, int>>(parameters => parameters
			.Add(p => p.Name, "filters")
			.Add(p => p.Rules, rules)
			.Add(p => p.RulesChanged, rulesChanged)
			.Add(p => p.OnSelectedItem, selection => selected(selection!.Value.Rule))
			.Add(p => p.ItemContent, rule => builder => builder.AddMarkupContent(0, $"<b>{rule.Name}</b>"))
			.Add(p => p.IsGroup, rule => rule.ChildrenRules.Count > 0)
			.Add(p => p.Configuration, new RenbetiaRuleBuilderConfiguration<Junction>
			{
				ConditionsTypes = [new(Junction.And, "#336699", "and"), new(Junction.Or, "#993366", "or")]
			}));

	[Fact]
	public async Task RuleBuilder_AddsANewRuleAndUpdatesItWhenEdited()
	{
		List<Rule>? changed = null;
		Rule? selected = null;
		var cut = RenderRuleBuilder([new Rule { Id = 1, Name = "Stock" }], rules => changed = rules, rule => selected = rule);

		// "Add" selects a new empty rule; the host fills it in and hands it back.
		cut.Find(".rule-group-actions button").Click();
		selected!.Name = "Price";
		// A rule whose Id is not yet in the list is appended, and the whole list is reported
		// through RulesChanged.
		await cut.InvokeAsync(() => cut.Instance.AddOrUpdateRuleAsync(selected));
		Assert.Equal(["Stock", "Price"], changed?.Select(rule => rule.Name));

		// The new rule, not saved yet, keeps the default Id; handed back edited, it is updated in place.
		cut.FindAll(".rule-element")[1].Click();
		// A different instance with the same Id replaces the entry in place, so rules are matched
		// by Id.
		await cut.InvokeAsync(() => cut.Instance.AddOrUpdateRuleAsync(new Rule { Id = selected.Id, Name = "Cost" }));
		Assert.Equal(["Stock", "Cost"], changed?.Select(rule => rule.Name));
	}

	[Fact]
	public async Task RuleBuilder_OffersMovesAfterANewGroupIsAdded()
	{
		// The split button's menu and the rule menus render in this provider, so it is rendered
		// first and searched for their items.
		var popovers = Render<HexePopoverProvider>();
		Rule? selected = null;
		var cut = RenderRuleBuilder([new Rule { Id = 1, Name = "Stock" }], _ => { }, rule => selected = rule);

		cut.Find(".hexe-split-button-toggle").Click();
		popovers.FindAll(".hexe-selectable-list-item").Single(item => item.TextContent.Contains("Add group")).Click();
		// The host gives the new group an Id and a name before handing it back.
		selected!.Id = 2;
		selected.Name = "Price";
		await cut.InvokeAsync(() => cut.Instance.AddOrUpdateRuleAsync(selected));

		// "Stock" is no longer last and has the new group below it.
		cut.Find(".rule-element button").Click();
		var menu = popovers.FindAll(".hexe-dropdown-menu-content").Last().TextContent;
		Assert.Contains("Move down", menu);
		Assert.Contains("Sposta nel gruppo sotto", menu);
	}

	// A page that stays open after saving, with the server's answer in place of the web API.
	public sealed class EditRowPage(WebServerHttpClient httpClient, IStringLocalizer<Translations> stringLocalizer, IHexeToastService toastService,
		HexeEntityOperationService entityOperationService, IClientApplicationConfiguration applicationConfiguration)
		: EditEntityPageBase<Row, int>(httpClient, stringLocalizer, toastService, entityOperationService, applicationConfiguration)
	{
		/// <summary>
		/// The Id of the entity at each save, in order.
		/// </summary>
		public List<int> SavedIds { get; } = [];

		/// <summary>
		/// Exposes the protected save path so the test can trigger it.
		/// </summary>
		public Task SaveAsync() => EditEntityAsync();

		protected override string EntityIdRouteParameterName => "id";
		protected override int GetEntityIdentifier(Row entity) => entity.Id;
		protected override string GetEntityDescriptionForTitle() => _entity.Name;
		protected override string GetEntityDescriptionForDeletion() => _entity.Name;
		protected override string GetEntityDeletionConfirmMessage() => "Delete?";
		protected override string GetLoadEntityApiUrl() => "rows/get";
		protected override string GetEditEntityApiUrl() => "rows/edit";
		protected override string GetDeleteEntityApiUrl() => "rows/delete";

		/// <summary>
		/// Records the Id each save sends and answers with EntityId 7.
		/// </summary>
		protected override Task<Result<EditEntityResultViewModel<int>>> ExecuteEditEntityRequestAsync()
		{
			SavedIds.Add(_entity.Id);
			return Task.FromResult(Result.Success(new EditEntityResultViewModel<int> { EntityId = 7 }));
		}

		protected override void OnAfterEntityEdited()
		{
		}

		/// <summary>
		/// Renders only a HexeForm over the entity and stores it in the base's _entityFormRef
		/// through reference capture.
		/// </summary>
		protected override void BuildRenderTree(RenderTreeBuilder builder)
		{
			builder.OpenComponent<HexeForm<Row>>(0);
			builder.AddComponentParameter(1, nameof(HexeForm<Row>.Model), _entity);
			builder.AddComponentParameter(2, nameof(HexeForm<Row>.ChildContent), (RenderFragment)(_ => { }));
			builder.AddComponentReferenceCapture(3, form => _entityFormRef = (HexeForm<Row>)form);
			builder.CloseComponent();
		}
	}

	[Fact]
	public async Task EditEntityPage_SavingANewEntityTwiceUpdatesTheRecordItCreated()
	{
		var navigation = Services.GetRequiredService<HexeNavigationService>();
		// HexeRouteData has a non-public constructor, so it is created by reflection from the
		// parsed rows/new URI and the other constructor arguments.
		var routeData = (HexeRouteData)Activator.CreateInstance(typeof(HexeRouteData), BindingFlags.Instance | BindingFlags.NonPublic, null,
			[navigation.ParseUri("rows/new"), null, new Dictionary<string, object>(), false], null)!;
		var cut = Render<EditRowPage>(parameters => parameters.Add(p => p.RouteData, routeData));

		await cut.InvokeAsync(cut.Instance.SaveAsync);
		await cut.InvokeAsync(cut.Instance.SaveAsync);

		// The first save sends the new entity's default Id 0, and the second sends 7, the Id the
		// first save returned. The second save thus updates the created record instead of making
		// another one.
		Assert.Equal([0, 7], cut.Instance.SavedIds);
	}

	// The configuration the app supplies (017 ClientApplicationConfiguration), with plain formats.
	public sealed class TestApplicationConfiguration : IClientApplicationConfiguration
	{
		public event ApplicationConfigurationChange? OnChange;

		public bool IsInitialized => true;

		/// <summary>
		/// Only Close is bound at construction.
		/// </summary>
		public DefaultHotKeys DefaultHotKeys { get; } = new() { Close = new HotKey(HotKeysModKey.None, HotKeysKey.Escape, "Close") };

		/// <summary>
		/// Raises OnChange with a default argument and reports success at once.
		/// </summary>
		public ValueTask<bool> InitializeAsync()
		{
			OnChange?.Invoke(default);
			return ValueTask.FromResult(true);
		}

		/// <summary>
		/// Fixed patterns the inputs are checked against: dd/MM/yyyy for dates, dd/MM/yyyy HH:mm
		/// for date-times and HH:mm for times.
		/// </summary>
		public string? FormatDate(DateOnly? date) => date?.ToString("dd/MM/yyyy");

		public string FormatDateRange(DateRange dateRange, DateRangeDaysCountFormatType dateRangeDaysCountFormatType = DateRangeDaysCountFormatType.None) => dateRange.ToString()!;

		public string? FormatDateTime(DateTime? dateTime) => dateTime?.ToString("dd/MM/yyyy HH:mm");

		public string FormatDateTimeRange(DateTimeRange dateTimeRange) => dateTimeRange.ToString()!;

		public string? FormatTime(TimeOnly? time) => time?.ToString("HH:mm");

		public string FormatTimeRange(TimeRange timeRange) => timeRange.ToString()!;

		/// <summary>
		/// Ignores decimals and appends the suffix to the value's default text.
		/// </summary>
		public string? FormatNumber<T>(T? value, int? decimals = null, string? suffix = null) => value is null ? null : $"{value}{suffix}";

		public string FormatNumberRange<T>(IRange<T> range, int? decimals = null, string? suffix = null) where T : struct, INumber<T> => range.ToString()!;

		/// <summary>
		/// Uses N2 under the current culture and ignores the symbol arguments.
		/// </summary>
		public string? FormatCurrency(decimal? value, int? decimals = null, bool showSymbol = false, string? symbol = null) => value?.ToString("N2");

		public string FormatCurrencyRange(RangeBase<decimal> range, int? decimals = null, bool showSymbol = false, string? symbol = null) => range.ToString()!;

		/// <summary>
		/// Reports every text as not a number and leaves number at its default.
		/// </summary>
		public bool TryParseStringNumber<T>(string? text, [NotNullWhen(true)] out T? number)
		{
			number = default;
			return false;
		}
	}
}
