using Telvevan.Common.Models;
using Telvevan.Components.Annotations;
using Telvevan.Components.Badges;
using Telvevan.Components.Buttons;
using Telvevan.Components.Extensions;
using Telvevan.Components.Filters;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Inputs;
using Telvevan.Components.Resources;
using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Services.Dialog;
using Telvevan.Components.Services.HotKeys;
using Telvevan.Components.Services.Http;
using Telvevan.Components.Services.Sidenav;
using Telvevan.Components.Services.Toast;
using Telvevan.Components.Shared;
using Telvevan.Components.Tooltips;
using Telvevan.MVVM.Filters;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Microsoft.Extensions.Options;
using R3;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Components.Datatable;

[OptimizeRender]
[OptimizeSetParameters]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public class HexeFilterableDatatable<TIdentifier, TItem, TFilters, [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TFiltersComponent> : HexeDatatable<TIdentifier, TItem, TFilters>, IDisposable
    where TItem : class, IIdentificable<TIdentifier>
    where TFilters : class, ICloneableFilters<TFilters>
    where TFiltersComponent : RenbetiaFiltersSidenavContentComponentBase<TFilters>
{
    [PreserveState]
    private readonly ComponentStateReference<string?> _currentSearchText = new(null);

    private bool _showSearchInput = false;
    private HexeInputText _searchInputRef = null!;
    private IDisposable _searchTextSubscription = null!;
    private readonly Subject<string> _searchTextSubject = new();

    private DisplayableFiltersInformation _displaybleFiltersInformation = null!;

    private readonly IHexeHotKeysService _hotKeysService;
    private readonly IDisplayableFiltersInformationBuilder _displayableFiltersInformationBuilder;

    private bool _trackParameterChanges;

    public HexeFilterableDatatable(
        IStringLocalizer<Translations> stringLocalizer,
        IClientApplicationConfiguration applicationConfiguration,
        IHexeDialogService dialogService,
        WebServerHttpClient httpClient,
        IHexeToastService toastService,
        IHexeSidenavService sidenavService,
        IHexeHotKeysService hotKeysService,
        IDisplayableFiltersInformationBuilder displayableFiltersInformationBuilder,
        IOptions<RenbetiaComponentOptions> options) : base(stringLocalizer, applicationConfiguration, dialogService, httpClient, toastService, sidenavService, options)
    {
        _hotKeysService = hotKeysService;
        _displayableFiltersInformationBuilder = displayableFiltersInformationBuilder;

        _trackParameterChanges = true;
    }

    [Parameter]
    public EventCallback OnFiltersChanged { get; set; }

    public override void Dispose()
    {
        base.Dispose();

        GC.SuppressFinalize(this);

        _hotKeysService.Dispose();

        _searchTextSubject.Dispose();
        _searchTextSubscription?.Dispose();
    }

    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        if (firstRender && _showSearchInput)
        {
            _hotKeysService.Initialize(_tableElementId);
            _hotKeysService.Add(_applicationConfiguration.DefaultHotKeys.Search,
                action: () =>
                {
                    _searchInputRef.Focus(false);
                },
                HotKeysExclude.None,
                overrideLocalizedDescription: _stringLocalizer["SearchInTable"]);
        }
    }

    internal protected override void Initialize()
    {
        base.Initialize();

        if (ItemsProvider.Filters is IFuzzySearchFilter)
        {
            _showSearchInput = true;
            _searchTextSubscription = _searchTextSubject.Debounce(TimeSpan.FromMilliseconds(300))
                .Subscribe(searchText =>
                {
                    ((IFuzzySearchFilter)ItemsProvider.Filters).SearchText = searchText;

                    if (!string.IsNullOrEmpty(searchText) && searchText.Length <= 1)
                    {
                        return;
                    }

                    ItemsProvider.Invalidate();
                });
        }

        UpdateDisplayableFiltersInformation();
    }

    private void OnSearchInputTextChange(string? searchText)
    {
        _currentSearchText.Set(searchText);
        _searchTextSubject.OnNext(searchText);
    }

    private async Task OpenConfigurationAsync()
    {
        RenbetiaSidenavResult<HexeFilterableDatatableConfigurationSidenavResult<TFilters>> result = await _sidenavService.ShowAsync<HexeFilterableDatatableConfigurationSidenavContentComponent<TFiltersComponent, TFilters>, HexeFilterableDatatableConfigurationSidenavResult<TFilters>>(new RenbetiaSidenavOptions() { Title = _stringLocalizer["TableConfiguration"], PositiveButtonText = _stringLocalizer["Apply"], Width = "30%" }, new Dictionary<string, object?>() { ["Filters"] = ItemsProvider.Filters.Clone(), ["Configuration"] = _displayConfiguration.Clone() });
        if (result.Kind is not HexeSidenavResultKind.Positive)
        {
            return;
        }

        HandleDatatableConfigurationSidenavResultData(result.Data!);

        ItemsProvider.Filters = result.Data.Filters;

        if (ItemsProvider.Filters is IFuzzySearchFilter fuzzySearchFilter)
        {
            _currentSearchText.Set(fuzzySearchFilter.SearchText);
        }

        UpdateDisplayableFiltersInformation();

        OnFiltersChanged.InvokeAsync().AndForget();

        RequireRender();
        StateHasChanged();

        ItemsProvider.Invalidate();
        CheckHttpItemsProviderInitialization();
    }

    private void UpdateDisplayableFiltersInformation()
    {
        if (ItemsProvider.Filters is IDisplayableFilters displayableFilters)
        {
            _displaybleFiltersInformation = _displayableFiltersInformationBuilder.GetDisplayableInformation(displayableFilters);
        }
    }

    protected internal override RenderFragment ToolbarContent => _ => ToolbarBody(_);

    private void ToolbarBody(RenderTreeBuilder __builder)
    {
        _isToolbarVisible = true;

        if (!_isToolbarVisible)
        {
            return;
        }
        __builder.OpenElement(0, "div");
        __builder.AddAttribute(1, "class", "hexe-datatable-toolbar mb-8 d-flex flex-row align-center justify-space-between");
        __builder.OpenElement(2, "div");
        __builder.AddAttribute(3, "class", "d-flex flex-row flex-grow-1 align-center");
        if (_showSearchInput)
        {
            __builder.OpenComponent<HexeInputText>(4);
            __builder.AddComponentParameter(5, "Class", "hexe-datatable-search-text");
            __builder.AddComponentParameter(6, "Placeholder", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>($"{_stringLocalizer["Search"]}...")));
            __builder.AddComponentParameter(7, "TabIndex", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1)));
            __builder.AddComponentParameter(8, "BindEvent", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeInputBindEventType>(HexeInputBindEventType.OnInput)));
            __builder.AddComponentParameter(9, "RightIcon", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeIconName>(HexeIconName.Search)));
            __builder.AddComponentParameter(10, "Value", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(_currentSearchText.Get())));
            __builder.AddComponentParameter(11, "ValueChanged", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback<string?>>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create<string?>(this, global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.CreateInferredEventCallback(this, __value => OnSearchInputTextChange(__value), _currentSearchText.Get())))));
            __builder.AddComponentParameter(12, "ValueExpression", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::System.Linq.Expressions.Expression<global::System.Func<string?>>>(() => _currentSearchText.Get())));
            __builder.AddComponentReferenceCapture(13, __value => _searchInputRef = (HexeInputText)__value);
            __builder.CloseComponent();
        }
        __builder.CloseElement();

        __builder.AddMarkupContent(14, "\r\n\r\n            ");
        __builder.OpenElement(15, "div");
        __builder.AddAttribute(16, "class", "d-flex flex-row align-center justify-end");
        foreach (HexeDatatableAction toolbarAction in Configuration.ToolbarActions)
        {
            if (toolbarAction.IsHidden?.Invoke() is not true)
            {
                __builder.OpenComponent<HexeTooltip>(17);
                __builder.AddComponentParameter(18, "Text", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(toolbarAction.Description)));
                __builder.AddAttribute(19, "ChildContent", (RenderFragment)((__builder2) =>
                {
                    __builder2.OpenComponent<HexeIconButton>(20);
                    __builder2.AddComponentParameter(21, "Icon", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeIconName>(toolbarAction.Icon)));
                    __builder2.AddComponentParameter(22, "Disabled", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(toolbarAction.IsDisabled?.Invoke() is true)));
                    __builder2.AddComponentParameter(23, "OnClick", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(toolbarAction.Action)))));
                    __builder2.AddComponentParameter(24, "TabIndex", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1)));
                    __builder2.CloseComponent();
                }));
                __builder.CloseComponent();
            }
        }

        if (Configuration.AllowExportForEntity is not null)
        {
            __builder.AddContent(25, ExportContent);
        }

        __builder.OpenComponent<HexeTooltip>(26);
        __builder.AddComponentParameter(27, "Text", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string?>(_stringLocalizer["Filters"])));
        __builder.AddAttribute(28, "ChildContent", (RenderFragment)((__builder2) =>
        {
            __builder2.OpenComponent<HexeBadge>(29);
            __builder2.AddComponentParameter(30, "IsHidden", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(_displaybleFiltersInformation?.FiltersSetCount == 0)));
            __builder2.AddComponentParameter(31, "Color", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeColor>(HexeColor.Primary)));
            __builder2.AddComponentParameter(32, "OffsetX", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(-8)));
            __builder2.AddComponentParameter(33, "OffsetY", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int>(-8)));
            __builder2.AddComponentParameter(34, "Dot", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<bool>(true)));
            __builder2.AddAttribute(35, "ChildContent", (RenderFragment)((__builder3) =>
            {
                __builder3.OpenComponent<HexeIconButton>(36);
                __builder3.AddComponentParameter(37, "Icon", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<HexeIconName>(HexeIconName.Filter)));
                __builder3.AddComponentParameter(38, "OnClick", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, EventHelper.AsNonRenderingEventHandler(OpenConfigurationAsync)))));
                __builder3.AddComponentParameter(39, "Color", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<ButtonColor>(ButtonColor.Neutral)));
                __builder3.AddComponentParameter(40, "TabIndex", (object?)(global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(-1)));
                __builder3.CloseComponent();
            }));
            __builder2.CloseComponent();
        }));
        __builder.CloseComponent();

        __builder.CloseElement();

        __builder.CloseElement();
    }

    protected internal override RenderFragment? BottombarInformationContent => _ => BottombarInformationContentBody(_);

    private void BottombarInformationContentBody(RenderTreeBuilder __builder)
    {
        if (ItemsProvider.ItemsCount == 1)
        {
            __builder.AddContent(41, $"{ItemsProvider.ItemsCount} {_stringLocalizer["Item"]}");
        }
        else
        {
            __builder.AddContent(42, $"{ItemsProvider.ItemsCount} {_stringLocalizer["Items"]}");
        }
        if (_displaybleFiltersInformation is not null)
        {
            __builder.AddContent(43, $" - {_stringLocalizer["Filters"]}: ");
            __builder.AddContent(44, _displaybleFiltersInformation.Description);
        }
    }


    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeMethodTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? changes = null;
            int renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, null);

            if (!IsInitialized || renderRelevantChangeCount > 0)
            {
                RequireRender();
            }

            InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, null);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeMethodTasks is not null)
        {
            Task whenAll = Task.WhenAll(invokeMethodTasks);
            if (!whenAll.IsCompletedSuccessfully && !whenAll.IsCanceled)
            {
                await whenAll;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        int index = previousIndex ?? -1;
        ++index;

        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, index);

        Dictionary<string, object?>? componentChanges = null;
        foreach (ParameterValue parameter in parameters)
        {
            switch (parameter.Name)
            {
                case "OnFiltersChanged":
                {
                    EventCallback typedValue = (EventCallback)parameter.Value!;
                    if (!OnFiltersChanged.Equals(parameter.Value))
                    {
                        EventCallback oldValue = OnFiltersChanged;
                        OnFiltersChanged = typedValue;

                        componentChanges ??= new();
                        componentChanges["OnFiltersChanged"] = oldValue;

                        ++renderRelevantChangeCount;
                    }
                    break;
                }
            }
        }

        if (componentChanges is not null)
        {
            changes ??= new();
            changes[index] = componentChanges;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        int index = previousIndex ?? -1;
        ++index;
        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
    }
}
