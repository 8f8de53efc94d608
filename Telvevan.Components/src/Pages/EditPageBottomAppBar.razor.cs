/*
 * Renders a bottom app bar for an entity edit page, offering optional Save, Delete and Back
 * buttons. Each button appears only when its click callback has a delegate. A default-valued
 * EntityId is taken to mean a new entity: Save then reads Create with an Add icon, and Delete is
 * hidden. The RequestInProgressTracker parameter drives the loading and disabled states, and this
 * component re-renders whenever the tracker raises OnChange.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.BottomAppBar;
using Telvevan.Components.Buttons;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Pages;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class EditPageBottomAppBar<TIdentifier> : ComponentBase, IDisposable
{
    /// <summary>
    /// Cached result of comparing EntityId with default(TIdentifier). OnEntityIdChanged refreshes
    /// it, so rendering does not have to repeat the comparison.
    /// </summary>
    private bool _isEntityIdDefault;
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    [Parameter]
    public TIdentifier EntityId { get; set; } = default!;

    [Parameter]
    public EventCallback SaveButtonClick { get; set; }

    [Parameter]
    public bool IsSaveButtonHidden { get; set; } = default!;

    [Parameter]
    public EventCallback DeleteButtonClick { get; set; }

    [Parameter]
    public bool IsDeleteButtonHidden { get; set; } = default!;

    [Parameter]
    public bool SaveButtonDisabled { get; set; } = default!;

    [Parameter]
    public bool DeleteButtonDisabled { get; set; } = default!;

    [Parameter]
    public EventCallback BackButtonClick { get; set; } = default!;

    [Parameter]
    public RequestInProgressTracker RequestInProgressTracker { get; set; } = default!;

    [Parameter]
    public RenderFragment ChildContent { get; set; } = default!;

    #region On Parameter Change Methods
    /// <summary>
    /// Moves the StateHasChanged subscription from the old tracker to the new one. Without removing
    /// it from the old tracker, that tracker would keep re-rendering this component.
    /// </summary>
    [ObserveParameterChange(nameof(RequestInProgressTracker))]
    private void OnRequestInProgressTrackerChanged(RequestInProgressTracker? oldRequestInProgressTracker)
    {
        // The old value is null the first time a tracker is supplied.
        if (oldRequestInProgressTracker is not null)
            oldRequestInProgressTracker.OnChange -= StateHasChanged;

        if (RequestInProgressTracker is not null)
            RequestInProgressTracker.OnChange += StateHasChanged;
    }
    
    [ObserveParameterChange(nameof(EntityId))]
    private void OnEntityIdChanged(TIdentifier _)
    {
        // For example, with TIdentifier as int, an EntityId of 0 sets this to true. Save then
        // shows Create and Delete is hidden.
        _isEntityIdDefault = EqualityComparer<TIdentifier>.Default.Equals(EntityId, default);
    }
    #endregion
    
    public void Dispose()
    {
        // Detaches from the tracker so it no longer calls StateHasChanged on this component after
        // disposal.
        if (RequestInProgressTracker is not null)
            RequestInProgressTracker.OnChange -= StateHasChanged;
        GC.SuppressFinalize(this);
    }

    #region Rendering
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HexeBottomAppBar>(0);
        builder.AddComponentParameter(1, "Height", RenbetiaTheme.CURRENT.BottomAppBarHeight);
        builder.AddComponentParameter(2, "ChildContent", (RenderFragment)RenderLoadingScope);
        builder.CloseComponent();
    }

    private void RenderLoadingScope(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<bool>>(0);
        builder.AddComponentParameter(1, "Name", "IsLoading");
        // Descendants receive a cascaded bool named IsLoading. It holds the tracker's HasValueFor
        // result for Get.
        builder.AddComponentParameter(2, "Value", RequestInProgressTracker.HasValueFor(HexePageRequestInProgress.Get));
        builder.AddComponentParameter(3, "ChildContent", (RenderFragment)RenderButtons);
        builder.CloseComponent();
    }

    private void RenderButtons(RenderTreeBuilder builder)
    {
        // Caller-supplied content is rendered before the built-in button definitions.
        builder.AddContent(0, ChildContent);

        // Sequence numbers differ across the three branches and stay fixed per branch, so the
        // renderer can diff each button definition independently.
        if (SaveButtonClick.HasDelegate)
        {
            builder.OpenComponent<HexeBottomAppBarDefinition>(1);
            // Order values 10, 20 and 30 place Save before Delete before Back.
            builder.AddComponentParameter(2, "Order", 10);
            builder.AddComponentParameter(3, "IsHidden", IsSaveButtonHidden);
            builder.AddComponentParameter(4, "ChildContent", (RenderFragment)RenderSaveButton);
            builder.CloseComponent();
        }

        if (DeleteButtonClick.HasDelegate)
        {
            builder.OpenComponent<HexeBottomAppBarDefinition>(5);
            builder.AddComponentParameter(6, "Order", 20);
            // Delete is hidden for an entity that is not yet created, even when
            // IsDeleteButtonHidden is false.
            builder.AddComponentParameter(7, "IsHidden", IsDeleteButtonHidden || _isEntityIdDefault);
            builder.AddComponentParameter(8, "ChildContent", (RenderFragment)RenderDeleteButton);
            builder.CloseComponent();
        }

        if (BackButtonClick.HasDelegate)
        {
            builder.OpenComponent<HexeBottomAppBarDefinition>(9);
            builder.AddComponentParameter(10, "Order", 30);
            // Back goes on the left side and has no hidden flag, so it shows whenever
            // BackButtonClick has a delegate.
            builder.AddComponentParameter(11, "Position", HexeBottomAppBarPosition.Left);
            builder.AddComponentParameter(12, "ChildContent", (RenderFragment)RenderBackButton);
            builder.CloseComponent();
        }
    }

    private void RenderSaveButton(RenderTreeBuilder builder)
    {
        // A new entity shows the Add icon; an existing one shows the Save icon.
        var startIcon = _isEntityIdDefault ? HexeWellKnownIconType.Add : HexeWellKnownIconType.Save;

        builder.OpenComponent<HexeButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create(this, SaveButtonClick));
        builder.AddComponentParameter(2, "Variant", ButtonVariant.Filled);
        builder.AddComponentParameter(3, "Color", ButtonColor.Primary);
        builder.AddComponentParameter(4, "StartIcon", new HexeIconName(startIcon));
        // Tab indices 110, 120 and 130 give Save, Delete, Back keyboard order.
        builder.AddComponentParameter(5, "TabIndex", (int?)110);
        // Save is disabled while a Delete request is tracked, so the two operations cannot
        // overlap.
        builder.AddComponentParameter(6, "Disabled", SaveButtonDisabled || RequestInProgressTracker.HasValueFor(HexePageRequestInProgress.Delete));
        // The spinner appears only for this button's own Edit request.
        builder.AddComponentParameter(7, "ShowLoading", RequestInProgressTracker.HasValueFor(HexePageRequestInProgress.Edit));
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content =>
        {
            // The label is looked up at render time, so it follows the current value of
            // _isEntityIdDefault.
            string text = _isEntityIdDefault ? _stringLocalizer["Create"] : _stringLocalizer["Save"];
            content.AddContent(0, text);
        }));
        builder.CloseComponent();
    }

    private void RenderDeleteButton(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HexeButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create(this, DeleteButtonClick));
        builder.AddComponentParameter(2, "Variant", ButtonVariant.Filled);
        builder.AddComponentParameter(3, "Color", ButtonColor.Danger);
        builder.AddComponentParameter(4, "StartIcon", new HexeIconName(HexeWellKnownIconType.Delete));
        builder.AddComponentParameter(5, "TabIndex", (int?)120);
        // This mirrors Save: Delete is disabled during an Edit request and shows its spinner only
        // during its own Delete request.
        builder.AddComponentParameter(6, "Disabled", DeleteButtonDisabled || RequestInProgressTracker.HasValueFor(HexePageRequestInProgress.Edit));
        builder.AddComponentParameter(7, "ShowLoading", RequestInProgressTracker.HasValueFor(HexePageRequestInProgress.Delete));
        builder.AddComponentParameter(8, "ChildContent", (RenderFragment)(content =>
        {
            string text = _stringLocalizer["Delete"];
            content.AddContent(0, text);
        }));
        builder.CloseComponent();
    }

    private void RenderBackButton(RenderTreeBuilder builder)
    {
        builder.OpenComponent<HexeIconButton>(0);
        builder.AddComponentParameter(1, "OnClick", EventCallback.Factory.Create(this, BackButtonClick));
        builder.AddComponentParameter(2, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowBack));
        builder.AddComponentParameter(3, "Color", ButtonColor.Neutral);
        builder.AddComponentParameter(4, "TabIndex", (int?)130);
        builder.CloseComponent();
    }
    #endregion
}
