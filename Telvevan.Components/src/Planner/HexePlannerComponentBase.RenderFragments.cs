/*
 * Builds the planner's Blazor render fragments: the mode dropdown, the year and month tab strip,
 * the navigation toolbar with its filter badge and date-picker popover, and the content of simple
 * and row-title cells. Each fragment reads component state such as
 * `_displayableFiltersInformation`, `_isPlannerInitialized`, `ItemsProvider.AreRowsLoading` and
 * `Disabled` when it runs, not when it is created, so it always reflects the latest render. The
 * popover reference captured in the toolbar fragment is what the calendar button toggles. A change
 * in the number of set filters can also trigger a vertical view notification.
 */
#pragma warning disable CA1308 // Normalize strings to uppercase
#nullable enable annotations
using Telvevan.Components.Badges;
using Telvevan.Components.Buttons;
using Telvevan.Components.Components.Planner;
using Telvevan.Components.Dividers;
using Telvevan.Components.DropdownMenus;
using Telvevan.Components.Filters;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Popovers;
using Telvevan.Components.Shared;
using Telvevan.Components.Tabs;
using Telvevan.Components.Typography;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System;
using System.Threading.Tasks;


namespace Telvevan.Components.Planner;


public partial class HexePlannerComponentBase<TItem, TItemIdentifier, TRowIdentifier, TRowFilters, TRowFiltersSidenavContentComponent> : HexeInteractableSvgComponentBase, IDisposable
    where TItem : HexePlannerItemBase<TItemIdentifier, TRowIdentifier>
    where TRowIdentifier : struct
    where TRowFilters : class, ICloneableFilters<TRowFilters>, IDisplayableFilters
    where TRowFiltersSidenavContentComponent : RenbetiaFiltersSidenavContentComponentBase<TRowFilters>
{
    /// <summary>
    /// The Reference slot shows the active mode's icon as a button that opens and closes the menu.
    /// The Content slot lists every entry of `Configuration.ModeDefinitions` and starts a new group
    /// header each time `GroupLabel` differs from the previous entry's.
    /// </summary>
    private RenderFragment CreateModeDropdownMenu(HexePlannerWorkingConfiguration plannerConfiguration) => builder =>
    {
        builder.OpenComponent<HexeDropdownMenu>(0);
        // The Reference fragment receives the dropdown menu itself as `context`, which is how the
        // button can call `Toggle()` on the same menu.
        builder.AddComponentParameter(1, "Reference", (RenderFragment<HexeDropdownMenu>)(context => referenceBuilder =>
        {
            referenceBuilder.OpenComponent<HexeIconButton>(0);
            referenceBuilder.AddComponentParameter(1, "Icon", plannerConfiguration.ActiveMode.Icon);
            referenceBuilder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, () => context.Toggle()));
            referenceBuilder.CloseComponent();
        }));
        builder.AddComponentParameter(2, "Content", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(0, "div");
            contentBuilder.AddAttribute(1, "class", "d-flex flex-column");

            // Headers appear only where the label changes. For labels A, A, B this gives a divider
            // and caption before the first A and another before B. Entries with the same label
            // that are not next to each other get separate headers. Because this starts as null, a
            // leading entry with a null `GroupLabel` gets no header.
            string? previousGroupLabel = null;
            foreach (HexePlannerModeDefinition modeDefinition in Configuration.ModeDefinitions)
            {
                if (previousGroupLabel != modeDefinition.GroupLabel)
                {
                    // Sequence numbers 2 to 11 repeat on every loop pass. Blazor sequence numbers
                    // mark a position in the source, not an instance, so reusing them keeps
                    // diffing stable.
                    contentBuilder.OpenComponent<HexeDivider>(2);
                    contentBuilder.AddComponentParameter(3, "Class", "my-8");
                    contentBuilder.CloseComponent();

                    previousGroupLabel = modeDefinition.GroupLabel;

                    contentBuilder.OpenComponent<HexeText>(4);
                    contentBuilder.AddComponentParameter(5, "Type", HexeTextType.Caption);
                    contentBuilder.AddComponentParameter(6, "Class", "hexe-typography-uppercase hexe-typography-muted ml-4");
                    contentBuilder.AddComponentParameter(7, "ChildContent", (RenderFragment)(textBuilder => textBuilder.AddContent(0, modeDefinition.GroupLabel)));
                    contentBuilder.CloseComponent();
                }

                contentBuilder.OpenComponent<HexeDropdownMenuItem>(8);
                // `modeDefinition` is a fresh variable on each foreach pass, so each menu item's
                // callback switches to its own mode.
                contentBuilder.AddComponentParameter(9, "OnClick", EventCallback.Factory.Create(this, () => ChangeModeAsync(modeDefinition)));
                // The entry equal to the active mode gets the extra `selected` class. All entries
                // get `no-border`.
                contentBuilder.AddComponentParameter(10, "Class", plannerConfiguration.ActiveMode == modeDefinition ? "selected no-border" : "no-border");
                contentBuilder.AddComponentParameter(11, "ChildContent", (RenderFragment)(itemBuilder =>
                {
                    itemBuilder.OpenComponent<HexeIcon>(0);
                    itemBuilder.AddComponentParameter(1, "Icon", modeDefinition.Icon);
                    itemBuilder.AddComponentParameter(2, "Variant", HexeIconVariantType.Filled);
                    itemBuilder.AddComponentParameter(3, "Class", "mr-8");
                    itemBuilder.CloseComponent();
                    // A literal space separates the icon from the description text.
                    itemBuilder.AddMarkupContent(4, " ");
                    itemBuilder.AddContent(5, modeDefinition.Description);
                }));
                contentBuilder.CloseComponent();
            }

            contentBuilder.CloseElement();
        }));
        builder.CloseComponent();
    };

    /// <summary>
    /// The count is read before the update and compared after it, with a missing info object
    /// counted as 0. For example, going from 0 to 2 set filters notifies the vertical view.
    /// Changing which filters are set while keeping 2 does not. Nothing is notified before the
    /// planner is initialized.
    /// </summary>
    private async Task UpdateRowFiltersDisplayableInformationAndSearchTextAsync()
    {
        int oldFiltersSetCount = _displayableFiltersInformation?.FiltersSetCount ?? 0;

        UpdateRowFiltersDisplayableInformationAndSearchText();

        if (oldFiltersSetCount != (_displayableFiltersInformation?.FiltersSetCount ?? 0)
            && _isPlannerInitialized)
        {
            NotifyVerticalViewChange();
        }
    }

    /// <summary>
    /// Produces 14 tabs with ids 0 to 13. Id 0 is titled with the year before `currentYear`, ids 1
    /// to 12 are the months, and id 13 is titled with the year after. Each month id is cast
    /// straight to `PlannerTabId`, so those enum values must line up with month numbers. Year
    /// titles use `ToString()` with the current culture.
    /// </summary>
    RenderFragment BuildMonthTabRenderFragment(int currentYear) => builder =>
    {
        builder.OpenComponent<HexeTab>(0);
        builder.AddComponentParameter(1, "Id", 0);
        builder.AddComponentParameter(2, "Disabled", IsTabDisabled(PlannerTabId.PreviousYear));
        builder.AddComponentParameter(3, "Title", (currentYear - 1).ToString());
        builder.CloseComponent();

        for (int i = 1; i <= 12; i++)
        {
            int localI = i;
            // All twelve month tabs share sequence numbers 4 to 7, as they come from one source
            // position inside the loop.
            builder.OpenComponent<HexeTab>(4);
            builder.AddComponentParameter(5, "Id", localI);
            builder.AddComponentParameter(6, "Disabled", IsTabDisabled((PlannerTabId)localI));
            builder.AddComponentParameter(7, "Title", GetMonthTabTitle(localI));
            builder.CloseComponent();
        }

        builder.OpenComponent<HexeTab>(8);
        builder.AddComponentParameter(9, "Id", 13);
        builder.AddComponentParameter(10, "Disabled", IsTabDisabled(PlannerTabId.NextYear));
        builder.AddComponentParameter(11, "Title", (currentYear + 1).ToString());
        builder.CloseComponent();
    };


    RenderFragment BuildNavigationFragment(HexePlannerWorkingConfiguration plannerConfiguration) => builder =>
    {
        // Shows the number of filters set only when they are actually in use
        builder.OpenComponent<HexeBadge>(0);
        // If `_displayableFiltersInformation` is null, the lifted comparison with 0 is false, so
        // the badge dot stays visible.
        builder.AddComponentParameter(1, "IsHidden", _displayableFiltersInformation?.FiltersSetCount == 0);
        builder.AddComponentParameter(2, "Color", HexeColor.Primary);
        builder.AddComponentParameter(3, "OffsetX", -8);
        builder.AddComponentParameter(4, "OffsetY", -8);
        builder.AddComponentParameter(5, "Dot", true);
        builder.AddComponentParameter(6, "ChildContent", (RenderFragment)(badgeBuilder =>
        {
            badgeBuilder.OpenComponent<HexeIconButton>(0);
            badgeBuilder.AddComponentParameter(1, "Icon", new HexeIconName(HexeWellKnownIconType.FilterAlt));
            badgeBuilder.AddComponentParameter(2, "OnClick", EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenConfigurationSidenavAsync)));
            badgeBuilder.AddComponentParameter(3, "Color", ButtonColor.Neutral);
            // Unlike the navigation buttons below, the filter button is also disabled until the
            // planner is initialized.
            badgeBuilder.AddComponentParameter(4, "Disabled", !_isPlannerInitialized || ItemsProvider.AreRowsLoading || Disabled);
            badgeBuilder.AddComponentParameter(5, "TabIndex", (int?)-1);
            badgeBuilder.CloseComponent();
        }));
        builder.CloseComponent();

        builder.OpenComponent<HexeIconButton>(7);
        // Multiplying `ScrollTimeUnit` by -1 moves back by one scroll unit. The right chevron
        // button uses the same amount forward.
        builder.AddComponentParameter(8, "OnClick", EventCallback.Factory.Create(this, () => OffsetDate(plannerConfiguration.ScrollTimeUnit * -1)));
        builder.AddComponentParameter(9, "Disabled", ItemsProvider.AreRowsLoading || Disabled);
        builder.AddComponentParameter(10, "Variant", ButtonVariant.Flat);
        builder.AddComponentParameter(11, "Icon", new HexeIconName(HexeWellKnownIconType.ChevronLeft));
        builder.CloseComponent();

        builder.OpenComponent<HexeIconButton>(12);
        builder.AddComponentParameter(13, "Icon", new HexeIconName(HexeWellKnownIconType.Today));
        builder.AddComponentParameter(14, "Disabled", ItemsProvider.AreRowsLoading || Disabled);
        // Jumps to the planner's own notion of today, taken from `GetPlannerTodayDate()`.
        builder.AddComponentParameter(15, "OnClick", EventCallback.Factory.Create(this, () => NavigateToDateAsync(GetPlannerTodayDate())));
        // The label comes from the string localizer, looked up by its resource key.
        builder.AddComponentParameter(16, "ChildContent", (RenderFragment)(todayBuilder => todayBuilder.AddContent(0, _stringLocalizer["Oggi"].Value)));
        builder.CloseComponent();

        builder.OpenComponent<HexeIconButton>(17);
        builder.AddComponentParameter(18, "Icon", new HexeIconName(HexeWellKnownIconType.CalendarMonth));
        builder.AddComponentParameter(19, "Disabled", ItemsProvider.AreRowsLoading || Disabled);
        // `_popoverRef` is read only when the button is clicked. By then the reference capture on
        // the popover below has assigned it during render.
        builder.AddComponentParameter(20, "OnClick", EventCallback.Factory.Create(this, () => _popoverRef.Toggle(true)));
        builder.AddComponentParameter(21, "TabIndex", (int?)-1);
        builder.CloseComponent();

        builder.OpenComponent<HexePopover>(22);
        builder.AddComponentParameter(23, "ChildContent", (RenderFragment)(popoverBuilder =>
        {
            popoverBuilder.OpenComponent<HexeDatePicker>(0);
            // The picker opens on the planner's current start date.
            popoverBuilder.AddComponentParameter(1, "Value", (DateOnly?)_startDate);
            // With no `PeriodLimit`, every day can be picked. With a limit, only the days it
            // contains can be picked.
            popoverBuilder.AddComponentParameter(2, "IsDayDisabled", (Func<DateOnly, bool>)(date => Configuration.PeriodLimit is not null && !Configuration.PeriodLimit.Contains(date)));
            // A date picked in the popover flows into `InternalDatePickerValueChangedAsync`.
            popoverBuilder.AddComponentParameter(3, "ValueChanged", EventCallback.Factory.Create<DateOnly?>(this, InternalDatePickerValueChangedAsync));
            popoverBuilder.CloseComponent();
        }));
        builder.AddComponentReferenceCapture(24, popover => _popoverRef = (HexePopover)popover);
        builder.CloseComponent();

        builder.OpenComponent<HexeIconButton>(25);
        builder.AddComponentParameter(26, "OnClick", EventCallback.Factory.Create(this, () => OffsetDate(plannerConfiguration.ScrollTimeUnit)));
        builder.AddComponentParameter(27, "Disabled", ItemsProvider.AreRowsLoading || Disabled);
        builder.AddComponentParameter(28, "Icon", new HexeIconName(HexeWellKnownIconType.ChevronRight));
        builder.CloseComponent();
    };

    /// <summary>
    /// Renders the primary text and, only when the secondary text is non-empty, a muted second line
    /// beneath it.
    /// </summary>
    RenderFragment RenderSimpleCell(HexePlannerColumnRenderValue renderDefinition, int columnWidth, int textPaddingLeft) => builder =>
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "class", "d-flex flex-column");

        builder.OpenElement(2, "span");
        builder.AddContent(3, renderDefinition.Text);
        builder.CloseElement();

        if (!string.IsNullOrEmpty(renderDefinition.SecondaryText))
        {
            builder.OpenElement(4, "span");
            builder.AddAttribute(5, "class", "hexe-typography-muted");
            builder.AddContent(6, renderDefinition.SecondaryText);
            builder.CloseElement();
        }

        builder.CloseElement();
    };

    /// <summary>
    /// Lays out a row title in one of two shapes. In single-line mode, an optional secondary icon
    /// sits before the text in a row and the secondary text is never shown. Otherwise the text sits
    /// above a row holding the optional icon and the secondary text.
    /// </summary>
    RenderFragment RenderRowTitleRenderData(HexePlannerColumnRenderValue renderDefinition, int columnWidth, int textPaddingLeft, HexePlannerWorkingConfiguration plannerConfiguration, bool isSingleLineMode) => builder =>
    {
        builder.OpenElement(0, "div");
        // The width is capped so the text fits inside its column after left padding. For example,
        // a 200px column with 16px padding allows 184px. The height matches the configured cell
        // height.
        builder.AddAttribute(1, "style", $"max-width: {columnWidth - textPaddingLeft}px; height: {plannerConfiguration.CellHeight}px;");
        builder.AddAttribute(2, "class", $"planner-row-title d-flex {(isSingleLineMode ? "flex-row align-center" : "flex-column justify-center")}");

        if (isSingleLineMode)
        {
            if (!renderDefinition.SecondaryIcon.IsEmpty)
            {
                builder.OpenComponent<HexeIcon>(3);
                builder.AddComponentParameter(4, "Icon", renderDefinition.SecondaryIcon);
                builder.AddComponentParameter(5, "Class", "mr-4 mt-1 secondary-text");
                builder.AddComponentParameter(6, "Variant", HexeIconVariantType.Filled);
                builder.AddComponentParameter(7, "Size", (HexeIconSizeType?)HexeIconSizeType.ExtraSmall);
                builder.CloseComponent();
            }
        }

        builder.OpenElement(8, "span");
        // `Color` is inserted into the inline style exactly as given.
        builder.AddAttribute(9, "style", $"color: {renderDefinition.Color};");
        builder.AddAttribute(10, "class", "hexe-typography-ellipsis");
        builder.AddContent(11, renderDefinition.Text);
        builder.CloseElement();

        // In multi-line mode this wrapper row is rendered even when both the icon and the
        // secondary text are empty.
        if (!isSingleLineMode)
        {
            builder.OpenElement(12, "div");
            builder.AddAttribute(13, "class", "d-flex flex-row align-center gap-x-4");

            if (!renderDefinition.SecondaryIcon.IsEmpty)
            {
                builder.OpenComponent<HexeIcon>(14);
                builder.AddComponentParameter(15, "Icon", renderDefinition.SecondaryIcon);
                builder.AddComponentParameter(16, "Class", "mt-1 secondary-text");
                builder.AddComponentParameter(17, "Variant", HexeIconVariantType.Filled);
                builder.AddComponentParameter(18, "Size", (HexeIconSizeType?)HexeIconSizeType.ExtraSmall);
                builder.CloseComponent();
            }

            if (!string.IsNullOrEmpty(renderDefinition.SecondaryText))
            {
                builder.OpenElement(19, "span");
                builder.AddAttribute(20, "class", "secondary-text hexe-typography-ellipsis");
                builder.AddContent(21, renderDefinition.SecondaryText);
                builder.CloseElement();
            }

            builder.CloseElement();
        }

        builder.CloseElement();
    };

    /// <summary>
    /// An action is visible unless its `IsHidden` predicate exists and returns true for the item
    /// the context menu is open on. A null predicate, or a false result, keeps it visible.
    /// </summary>
    private bool IsContextMenuActionVisible(HexePlannerContextMenuItemDefinition<TItem> action)
        => action.IsHidden?.Invoke(_contextMenuItem) is not true;
}
