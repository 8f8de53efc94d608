using System;
using System.Collections;
using System.Collections.Generic;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Popovers;
using Telvevan.Components.Progress;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.Web;
using R3;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public abstract class RenbetiaAutocompleteComponentBase<TItem, TValue> : HexeInputComponentBase<TValue>, IDisposable
{


    [Parameter]
    public RenderFragment<TItem> ItemTemplate { get; set; } = null!;

    /// <summary>Holds the search result items.</summary>
    protected readonly List<TItem> _searchResultItems = [];

    protected string? _inputText;

    /// <summary>
    /// The input text to search for. Optionally, a value can be provided instead.
    /// </summary>
    [Parameter]
    public string? InputText { get; set; }

    /// <summary>
    /// Gets or sets a callback that will be invoked when <see cref="InputText"/> changes.
    /// Used for two-way binding.
    /// </summary>
    [Parameter, OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback<string> InputTextChanged { get; set; }


    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        if (parametersChanged.Contains(nameof(InputText)))
        {
            // this must happen before we explicitly reset _inputText
            // to InputText because in case we didn't define a `Value`
            // the `InputText` is the value ("free form" use-case)
            if (Value == null)
            {
                // set InputText manually because `Value == null`
                // won't toggle dropdown; this is only for the
                // "free form" use-case
                _inputText = InputText;
            }
        }
    }

    protected bool _hasFocus;
    protected bool _isLoading;
    protected int? _highlightedListItemIndex;

    /// <summary>
    /// The <see cref="RenbetiaPopover"/> reference.
    /// </summary>
    protected HexePopover? _popover;
    protected bool _preventDefault;

    /// <summary>
    /// The method provided by the user used for searching.
    /// </summary>
    [Parameter]
    public Func<string, CancellationToken, Task<IEnumerable<TItem>>> SearchFunc { get; set; } = DEFAULT_SEARCH_DELEGATE;
    private static readonly Func<string, CancellationToken, Task<IEnumerable<TItem>>> DEFAULT_SEARCH_DELEGATE =
        (_, _) => Task.FromResult(Enumerable.Empty<TItem>());


    /// <summary>
    /// Func to use when converting typed <typeparamref name="TItem"/> into
    /// a string for displaying as text.
    /// If not provided, the default ToString method of <typeparamref name="TItem"/> will be used.
    /// </summary>
    [Parameter]
    public Func<TItem, string> ToStringFunc { get; set; } = x => x!.ToString()!;

    /// <summary>
    /// The minimum number of characters that need to be typed to trigger the search.
    ///
    /// Set to <c>0</c> to allow empty search inputs.
    ///
    /// Default value: <c>2</c>
    /// </summary>
    [Parameter]
    public int MinCharacters { get; set; } = 2;

    /// <summary>
    /// When set to <c>true</c>, prevents the <see cref="_inputText"/> from being cleared when the
    /// <see cref="Value"/> goes from any value to <c>null</c>.
    /// </summary>
    private bool _skipSyncInputTextWithValue;

    private readonly Subject<string> _searchTextSubject = new();

    private bool _trackParameterChanges = true;

    /// <summary>
    /// Clears the items from the dropdown.
    /// </summary>
    public void ClearSearchResults()
    {
        _searchResultItems.Clear();
        _highlightedListItemIndex = null;
    }

    private IDisposable? _searchTextSubscription;
    protected readonly IClientApplicationConfiguration _applicationConfiguration;

    public RenbetiaAutocompleteComponentBase(IClientApplicationConfiguration applicationConfiguration)
    {
        _applicationConfiguration = applicationConfiguration;
        var tItemType = typeof(TItem);
        var tValueType = typeof(TValue);

        // throw an exception if TItem and TValue types are not setup correctly:
        // essentially, TItem must be of the same type as TValue, unless TValue
        // is IEnumerable<TItem>
        var wrongTItemTValueCombination = false;

        if (tValueType.IsAssignableTo(typeof(IEnumerable)) && tValueType != typeof(string))
        {
            // Value provided is an interface assignable to IEnumerable
            // therefore TValue must be IEnumerable<TItem>
            var tValueGenericArguments = tValueType.GetGenericArguments();
            if (tValueGenericArguments.Length == 0)
            {
                // for some weird reason, TValue implements
                // IEnumerable but it doesn't have generic
                // arguments, so we consider the combination
                // to be wrong (basically TItem must always
                // be the same type as TValue OR contained
                // into a direct IEnumerable<TItem> but nothing
                // else is allowed)
                wrongTItemTValueCombination = true;
            }
            else
            {                // override TValue to the item inside IEnumerable<TItem>
                tValueType = tValueGenericArguments.FirstOrDefault()!;
            }
        }

        // if, after inspection, tItemType != tValueType,
        // throw an exception
        if (tItemType != tValueType)
        {
            wrongTItemTValueCombination = true;
        }

        // throw exception if the combination is wrong as detected above
        if (wrongTItemTValueCombination)
        {
            throw new InvalidCastException("TLookupItem and TValue must be of the same type OR value could be an IEnumerable<TLookupItem>. Other combinations aren't allowed.");
        }
    }

    protected override void OnInitialized()
    {
        base.OnInitialized();

        _searchTextSubscription = _searchTextSubject
            .DistinctUntilChanged()
            .Debounce(TimeSpan.FromMilliseconds(150))
            .SubscribeAwait(OnSearchAsync, AwaitOperation.Switch);
    }

    protected internal override void OnValueChanged()
    {
        if (Value is not null)
        {
            _inputText = ToStringFunc((TItem)(object)Value);
        }
        else if (!_skipSyncInputTextWithValue)
        {
            _inputText = null;
        }

        _skipSyncInputTextWithValue = false;
    }

    /// <summary>
    /// Invoked when the input text changes.
    ///
    /// If the input text triggers <see cref="InputTextChanged"/> to get invoked,
    /// the <see cref="Value"/> and <see cref="ValueChanged"/> will be automatically
    /// cleared.
    /// </summary>
    protected internal void OnInputTextChangeInternal()
    {
        _highlightedListItemIndex = null;

        if (OnInputTextChange())
        {
            if (Value is not null)
            {
                // prevents rendering the updated value unnecessarily
                _skipSyncInputTextWithValue = true;

                // we need to empty the previous value bound to this
                // autocomplete we don't want a consumer that's actively
                // "chasing" the ValueChanged event to figure out
                // if a null value comes because the input got cleared
                // or if it comes from remote wiping or whatever
                ValueChanged.InvokeAsync(default!).AndForget();
            }
        }

        InputTextChanged.InvokeAsync(_inputText).AndForget();
        _searchTextSubject.OnNext(_inputText!);
        RequireRender();
    }

    /// <summary>
    /// Protected method invoked when <see cref="OnInputTextChangeInternal"/> is invoked,
    /// which is a method that handles <c>oninput</c> of the underlying input element,
    /// but simply returns <c>true</c> by default and allows the consumer to override this
    /// behavior setting the return value to <c>false</c>.
    /// </summary>
    /// <returns><c>True</c> if the Value must be updated, typically wiped out.</returns>
    protected internal virtual bool OnInputTextChange()
    {
        return true;
    }

    protected internal void OnFocusInternal(FocusEventArgs _)
    {
        _hasFocus = true;

        if (_searchResultItems.Count == 0 || string.IsNullOrEmpty(_inputText))
        {
            // don't render the dropdown if there are no results and no search has been made already
            return;
        }

        var alreadyHasEnumerableValue = Value is not null;
        if (alreadyHasEnumerableValue)
        {
            alreadyHasEnumerableValue = Value is not IEnumerable enumerableValue || enumerableValue.GetEnumerator().MoveNext();
        }

        if (!alreadyHasEnumerableValue)
        {
            // we don't have a value selected already, in this case
            // we want to show the dropdown; the element might have
            // lost the focus the first time the user clicked- it
            // then regained focus when the user clicked again to
            // select an item from the dropdown, so we want to
            // avoid the dropdown of popping back up
            ToggleDropdown(true);
        }

        OnFocus();
    }

    /// <summary>
    /// Invoked when the component goes <c>onfocus</c>,
    /// do not directly use this method from a consumer,
    /// it's just an extensibility requirement to allow
    /// inheritors to do something custom instead of this
    /// default behavior.
    /// </summary>
    protected internal virtual void OnFocus()
    {
    }

    protected internal async Task OnBlurInternalAsync(FocusEventArgs _)
    {
        _hasFocus = false;

        if (_inputText?.Length > 0)
        {
            // when the component is focused again,
            // it's highly possible an item of the
            // autocomplete could have been selected
            // by the user by clicking it in the dropdown.
            // we typically handle the `Value` changing
            // when the dropdown item is clicked, however
            // this element might lose the focus momentarily
            // before the dropdown item is clicked and we're
            // okay with it (otherwise the dropdown is immediately
            // gone on the first click), however because sometimes
            // REALLY lose focus, we need to wait until the dropped
            // losed its visible state, hence the below logic

            if (_popover.IsVisible)
            {
                await Task.Delay(150);
            }

            if (!_popover.IsVisible)
            {
                if (Value is null)
                {
                    // the value was possibly not selected- note that sometimes
                    // the input won't get cleared on focus lost- this can happen
                    // in a few situations- like when the user clicks on the
                    // dropdown list allowing an item to be selected, but the
                    // click isn't immediate- the element will lose the focus
                    // hence the element will be cleared, however in this case
                    // the value will eventually be updated with the clicked item
                    // from the dropdown list.
                    if (!InputTextChanged.HasDelegate)
                    {
                        // if no InputText provided explicitly,
                        // we clear the entered text
                        _inputText = string.Empty;
                        OnInputTextChange();
                        RequireRender();
                        StateHasChanged();
                    }
                }

                NotifyEditContextFieldChanged();
            }
        }

        await OnBlurAsync();
    }


    /// <summary>
    /// Invoked when the component goes <c>onblur</c>,
    /// do not directly use this method from a consumer,
    /// it's just an extensibility requirement to allow
    /// inheritors to do something custom instead of this
    /// default behavior.
    /// </summary>
    protected internal virtual Task OnBlurAsync() => Task.CompletedTask;

    protected internal void OnInputKeyDownInternal(KeyboardEventArgs args)
    {
        _preventDefault = false;

        if (!OnInputKeyDown(args))
        {
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue && _popover.IsVisible)
            {
                _preventDefault = true;

                // a highlighted item is being confirmed => select
                SetCurrentHighlightedItemAsSelected();
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.NavigateNext.KeyEventValue && _popover.IsVisible)
            {
                if (!SetCurrentHighlightedItemAsSelected())
                {
                    ToggleDropdown(false);
                }
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue && _popover.IsVisible)
            {
                _preventDefault = true;
                HighlightNextItem(1);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue && _popover.IsVisible)
            {
                _preventDefault = true;
                HighlightNextItem(-1);
            }
            else if (args.Key == _applicationConfiguration.DefaultHotKeys.Close.KeyEventValue && _popover.IsVisible)
            {
                _preventDefault = true;
                ToggleDropdown(false);
            }
        }

        RequireRender();
    }

    protected internal virtual bool OnInputKeyDown(KeyboardEventArgs args)
    {
        if (Disabled || IsReadOnly)
        {
            return true;
        }
        return false;
    }

    protected internal void ToggleDropdown(bool? forceVisible = null)
    {
        if (Disabled || IsReadOnly)
        {
            // never make the dropdown visible if the component
            // is either disabled or set as read only... just don't
            return;
        }

        var willBeVisible = forceVisible ?? !_popover.IsVisible;

        if (_popover.IsVisible == willBeVisible)
        {
            // it's already in the desired state
            return;
        }

        _popover.Toggle(willBeVisible);
    }

    private async ValueTask OnSearchAsync(string searchText, CancellationToken cancellationToken)
    {
        if (MinCharacters > 0 && (string.IsNullOrWhiteSpace(searchText) || searchText.Length < MinCharacters))
        {
            // reset results and return early
            ClearSearchResults();
            _isLoading = false;
            RequireRender();
            StateHasChanged();
            ToggleDropdown(false);
            return;
        }

        if (!_isLoading)
        {
            _isLoading = true;
            RequireRender();
            StateHasChanged();
        }

        try
        {
            var results = await SearchFunc(searchText, cancellationToken);

            if (!cancellationToken.IsCancellationRequested)
            {
                ClearSearchResults();
                _searchResultItems.AddRange(results);
            }
        }
        catch
        {
            if (!cancellationToken.IsCancellationRequested)
            {
                ClearSearchResults();
            }
        }

        if (cancellationToken.IsCancellationRequested)
        {
            return;
        }

        if (_isLoading)
        {
            _isLoading = false;
            RequireRender();
            StateHasChanged();
        }

        if (_searchResultItems.Count > 0 && _hasFocus)
        {
            ToggleDropdown(true);
        }
    }

    public virtual void Dispose()
    {
        GC.SuppressFinalize(this);

        _searchTextSubject.Dispose();
        _searchTextSubscription?.Dispose();
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
    }

    protected RenderFragment RenderLoader => builder =>
    {
        if (!_isLoading)
        {
            return;
        }

        builder.OpenComponent<HexeProgressLinear>(0);
        builder.AddComponentParameter(1, "IsIndeterminate", true);
        builder.AddComponentParameter(2, "Size", 4);
        builder.AddComponentParameter(3, "Style", "position:absolute; width:100%; bottom:0; overflow:hidden; border-bottom-right-radius:6px; border-bottom-left-radius:6px;");
        builder.CloseComponent();
    };

    private void SelectItem(int index)
    {
        _highlightedListItemIndex = index;
        OnItemSelected(_searchResultItems[_highlightedListItemIndex.Value]);
        ToggleDropdown(false);
    }

    protected internal virtual void OnItemSelected(TItem item)
    {
        ValueChanged.InvokeAsync((TValue)(object)item).AndForget();
    }

    private void SetItemAsHighlighted(int index)
    {
        _highlightedListItemIndex = index;
        RequireRender();
        StateHasChanged();
    }

    private void HighlightNextItem(int increment)
    {
        if (_searchResultItems.Count == 0)
        {
            // no items
            return;
        }

        var nextHighlightedItemIndex = !_highlightedListItemIndex.HasValue
            ? 0
            : Math.Max(0, Math.Min(_searchResultItems.Count - 1, _highlightedListItemIndex.Value + increment));

        if (nextHighlightedItemIndex != _highlightedListItemIndex)
        {
            _highlightedListItemIndex = nextHighlightedItemIndex;
            Interops.HexeJsInterops.Dom.ScrollToElementWhenHidden(GetListItemHtmlId(_highlightedListItemIndex.Value));
            RequireRender();
            StateHasChanged();
        }
    }

    private bool SetCurrentHighlightedItemAsSelected()
    {
        if (_searchResultItems.Count == 0)
        {
            return false;
        }

        if (!_highlightedListItemIndex.HasValue
            || _highlightedListItemIndex.Value < 0
            || _highlightedListItemIndex.Value >= _searchResultItems.Count)
        {
            return false;
        }

        SelectItem(_highlightedListItemIndex.Value);
        return true;
    }

    protected RenderFragment RenderDropdown => builder =>
    {
        builder.OpenComponent<HexePopover>(4);
        builder.AddComponentParameter(5, "ReferenceElementId", InputElementId);
        builder.AddComponentParameter(6, "SameWidthAsReference", true);
        builder.AddComponentParameter(7, "Class", "renbetia-elevation-3");
        builder.AddAttribute(8, "Content", (RenderFragment)(contentBuilder =>
        {
            contentBuilder.OpenElement(9, "div");
            contentBuilder.AddAttribute(10, "class", "renbetia-autocomplete-dropdown-items");

            foreach (var (index, item) in _searchResultItems.Index())
            {
                contentBuilder.OpenElement(11, "div");
                contentBuilder.AddAttribute(12, "id", GetListItemHtmlId(index));
                contentBuilder.AddAttribute(13, "class", $"renbetia-selectable-list-item renbetia-ripple {(index == _highlightedListItemIndex ? "highlighted" : null)}");
                contentBuilder.AddAttribute(14, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => SelectItem(index))));
                contentBuilder.AddAttribute(15, "onmouseenter", EventCallback.Factory.Create<MouseEventArgs>(this, EventHelper.AsNonRenderingEventHandler(() => SetItemAsHighlighted(index))));

                if (ItemTemplate is null)
                {
                    contentBuilder.OpenElement(16, "p");
                    contentBuilder.AddAttribute(17, "class", "renbetia-typography renbetia-typography-body1");
                    contentBuilder.AddContent(18, ToStringFunc(item));
                    contentBuilder.CloseElement();
                }
                else
                {
                    contentBuilder.AddContent(19, ItemTemplate(item));
                }

                contentBuilder.CloseElement();
            }

            contentBuilder.CloseElement();
            contentBuilder.AddContent(21, RenderDropdownAdditionalContent);
        }));
        builder.AddComponentReferenceCapture(22, value => _popover = (HexePopover)value);
        builder.CloseComponent();
    };

    private string GetListItemHtmlId(int index)
    {
        // must be different from `input` DOM element not to conflict with it
        return $"{InputElementId}_item_{index}";
    }

    protected internal virtual RenderFragment? RenderDropdownAdditionalContent { get; } = null;

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? invokeObserveParameterChangeMethodsTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>?>? parameterChanges = null;
            var renderRelevantParameterChangesOccurred = 0;
            SetParametersAndTrackChanges(parameters, ref parameterChanges, ref renderRelevantParameterChangesOccurred);
            if (!IsInitialized || renderRelevantParameterChangesOccurred > 0)
            {
                RequireRender();
            }
            InvokeObserveParameterChangeMethods(parameterChanges, ref invokeObserveParameterChangeMethodsTasks);
        }

        await base.SetParametersAsync(parameters);

        _trackParameterChanges = true;

        if (invokeObserveParameterChangeMethodsTasks is not null)
        {
            var invokeObserveParameterChangeMethodsTask = Task.WhenAll(invokeObserveParameterChangeMethodsTasks);
            if (invokeObserveParameterChangeMethodsTask.Status != TaskStatus.RanToCompletion
                && invokeObserveParameterChangeMethodsTask.Status != TaskStatus.Canceled)
            {
                await invokeObserveParameterChangeMethodsTask;
                StateHasChanged();
            }
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>?>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var changesIndex = previousIndex == null ? 0 : previousIndex.GetValueOrDefault() + 1;
        _trackParameterChanges = false;
        base.SetParametersAndTrackChanges(parameters, ref changes, ref renderRelevantChangeCount, changesIndex);
        Dictionary<string, object?>? changed = null;
        var enumerator = parameters.GetEnumerator();
        while (enumerator.MoveNext())
        {
            var parameter = enumerator.Current;
            switch (parameter.Name)
            {
                case nameof(ToStringFunc):
                    {
                        var __value = (Func<TItem, string>)parameter.Value;
                        if (!(ToStringFunc == null && parameter.Value == null || ToStringFunc != null && ToStringFunc.Equals(parameter.Value)))
                        {
                            var previousValue = ToStringFunc;
                            ToStringFunc = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(ToStringFunc)] = previousValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    continue;
                case nameof(SearchFunc):
                    {
                        var __value = (Func<string, CancellationToken, Task<IEnumerable<TItem>>>)parameter.Value;
                        if (!(SearchFunc == null && parameter.Value == null || SearchFunc != null && SearchFunc.Equals(parameter.Value)))
                        {
                            var previousValue = SearchFunc;
                            SearchFunc = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(SearchFunc)] = previousValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    continue;
                case nameof(MinCharacters):
                    {
                        var __value = (int)parameter.Value;
                        if (!MinCharacters.Equals(parameter.Value))
                        {
                            int previousValue = MinCharacters;
                            MinCharacters = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(MinCharacters)] = previousValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    continue;
                case nameof(ItemTemplate):
                    {
                        var __value = (RenderFragment<TItem>)parameter.Value;
                        if (!(ItemTemplate == null && parameter.Value == null || ItemTemplate != null && ItemTemplate.Equals(parameter.Value)))
                        {
                            var previousValue = ItemTemplate;
                            ItemTemplate = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(ItemTemplate)] = previousValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    continue;
                case nameof(InputText):
                    {
                        var __value = (string)parameter.Value;
                        if (!(InputText == null && parameter.Value == null || InputText != null && InputText.Equals(parameter.Value)))
                        {
                            string? previousValue = InputText;
                            InputText = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(InputText)] = previousValue;
                            renderRelevantChangeCount++;
                        }
                    }
                    continue;
                case nameof(InputTextChanged):
                    {
                        var __value = (EventCallback<string>)parameter.Value;
                        if (!InputTextChanged.Equals(parameter.Value))
                        {
                            EventCallback<string> previousValue = InputTextChanged;
                            InputTextChanged = __value;
                            (changed ??= new Dictionary<string, object?>())[nameof(InputTextChanged)] = previousValue;
                        }
                    }
                    continue;
            }
        }
        if (changed is not null)
        {
            (changes ?? (changes = new Dictionary<int, Dictionary<string, object?>?>()))[changesIndex] = changed;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected override void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>?>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        var index = previousIndex == null ? 0 : previousIndex.GetValueOrDefault() + 1;
        base.InvokeObserveParameterChangeMethods(changes, ref invokeMethodTasks, index);
        Dictionary<string, object?>? parameterChanges = null;
        changes?.TryGetValue(index, out parameterChanges);
        OnParametersChanged(new(parameterChanges));
    }
}
