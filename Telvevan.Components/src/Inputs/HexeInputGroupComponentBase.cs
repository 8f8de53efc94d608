using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public abstract class HexeInputGroupComponentBase<T> : ComponentBase, IDisposable
{
    protected bool _preventDefault;
    protected readonly string _inputElementId = ComponentHelper.CreateUniqueId("bgi");
    private readonly List<RenbetiaInputGroupItemBase<T>> _childrenInputGroupItems = [];
    private RenbetiaInputGroupItemBase<T>? _selectedInputGroupItem;
    private int? _highlightedInputGroupItemButtonIndex;
    private bool _isDisposing;
    private bool _trackParameterChanges;


    #region Dependency Injection

    private readonly IClientApplicationConfiguration _applicationConfiguration;

    #endregion


    #region Component Parameters

    [CascadingParameter(Name = "IsLoading")]
    public bool IsLoading { get; set; }

    [Parameter]
    public string? Label { get; set; }

    [Parameter]
    public string? Class { get; set; }

    [Parameter]
    public string? Style { get; set; }

    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; } = default!;

    [Parameter]
    public T Value { get; set; } = default!;

    [Parameter]
    public EventCallback<T> ValueChanged { get; set; }

    [Parameter]
    public int? TabIndex { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool IsReadOnly { get; set; }

    #endregion Component Parameters


    #region Event Handlers

    [ObserveParameterChange(nameof(Class), nameof(IsReadOnly), nameof(Disabled))]
    private void OnClassInvalidate()
    {
        UpdateClass();
    }

    [ObserveParameterChange(new string[] { })]
    private void OnParametersChanged(RenbetiaParameterChanges _)
    {
        if (!IsInitialized)
        {
            UpdateClass();
        }
    }

    [ObserveParameterChange(nameof(Value))]
    private void OnValueChanged(T _)
    {
        UpdateCheckedInputGroupItemByValue(Value);
    }

    [ObserveParameterChange(nameof(Disabled))]
    private void OnDisabledChanged(bool _)
    {
        _childrenInputGroupItems.ForEach(inputGroupItem =>
        {
            inputGroupItem.UpdateClass();

            inputGroupItem.SetHighlighted(false);

            inputGroupItem.Render();
        });
    }

    #endregion


    #region Constructors

    protected HexeInputGroupComponentBase(IClientApplicationConfiguration applicationConfiguration)
    {
        _applicationConfiguration = applicationConfiguration;
        _trackParameterChanges = true;
    }

    #endregion


    #region Methods

    protected abstract void UpdateClass();

    public void Dispose()
    {
        _isDisposing = true;
        GC.SuppressFinalize(this);
    }

    public void Focus()
    {
        HexeJsInterops.Dom.Focus(_inputElementId, false);
    }

    internal void UpdateCheckedInputGroupItemByValue(T value)
    {
        if (_selectedInputGroupItem is not null && EqualityComparer<T>.Default.Equals(_selectedInputGroupItem.Value, value))
        {
            return;
        }

        _selectedInputGroupItem = null;

        foreach (var inputGroupItem in _childrenInputGroupItems)
        {
            if (EqualityComparer<T>.Default.Equals(inputGroupItem.Value, value))
            {
                inputGroupItem.SetChecked(true);

                _selectedInputGroupItem = inputGroupItem;
                _highlightedInputGroupItemButtonIndex = null;
            }
            else
            {
                inputGroupItem.SetChecked(false);
            }
        }
    }

    internal void SelectInputGroupItem(RenbetiaInputGroupItemBase<T> inputGroupItem, bool updateValue = false)
    {
        if (_selectedInputGroupItem == inputGroupItem)
        {
            return;
        }

        _selectedInputGroupItem = inputGroupItem;

        for (int index = 0; index < _childrenInputGroupItems.Count; index++)
        {
            var currentInputGroupItem = _childrenInputGroupItems[index];
            var isCurrentItemSelectedItem = currentInputGroupItem == _selectedInputGroupItem;

            currentInputGroupItem.SetChecked(isCurrentItemSelectedItem);

            if (isCurrentItemSelectedItem)
            {
                _highlightedInputGroupItemButtonIndex = index;
            }
        }

        if (updateValue)
        {
            Value = inputGroupItem.Value;
            ValueChanged.InvokeAsync(Value).AndForget();
        }
    }

    internal void AddInputGroupItem(RenbetiaInputGroupItemBase<T> inputGroupItem)
    {
        _childrenInputGroupItems.Add(inputGroupItem);

        if (_selectedInputGroupItem is null && EqualityComparer<T>.Default.Equals(inputGroupItem.Value, Value))
        {
            SelectInputGroupItem(inputGroupItem);
        }
    }

    internal void RemoveInputGroupItem(RenbetiaInputGroupItemBase<T> inputGroupItem)
    {
        _childrenInputGroupItems.Remove(inputGroupItem);
        _highlightedInputGroupItemButtonIndex = null;

        if (_selectedInputGroupItem == inputGroupItem && !_isDisposing)
        {
            _selectedInputGroupItem = null;

            if (_childrenInputGroupItems.Count == 0)
            {
                Value = default!;
            }
            else
            {
                var index = ComponentHelper.FindItemIndexToHighlight(1, _childrenInputGroupItems, null, -1);
                SelectInputGroupItem(_childrenInputGroupItems[index]);
                Value = _childrenInputGroupItems[index].Value;
            }

            ValueChanged.InvokeAsync(Value);
        }
    }

    protected void OnFocus(FocusEventArgs args)
    {
        if (Disabled)
        {
            return;
        }

        _selectedInputGroupItem?.SetHighlighted(true);
    }

    protected void OnBlur(FocusEventArgs args)
    {
        _highlightedInputGroupItemButtonIndex = null;

        _childrenInputGroupItems.ForEach(radioButton =>
        {
            radioButton.SetHighlighted(false);
        });
    }

    protected void OnKeyDown(KeyboardEventArgs args)
    {
        _preventDefault = false;

        if (!Disabled && !IsReadOnly)
        {
            if (args.Key == _applicationConfiguration.DefaultHotKeys.Confirm.KeyEventValue ||
                args.Key == _applicationConfiguration.DefaultHotKeys.Toggle.KeyEventValue)
            {
                _preventDefault = true;

                if (!_highlightedInputGroupItemButtonIndex.HasValue)
                {
                    return;
                }

                SelectInputGroupItem(_childrenInputGroupItems[_highlightedInputGroupItemButtonIndex.Value], updateValue: true);
            }
            else if (
                args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue ||
                args.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue ||
                args.Key == _applicationConfiguration.DefaultHotKeys.MoveDown.KeyEventValue ||
                args.Key == _applicationConfiguration.DefaultHotKeys.MoveRight.KeyEventValue)
            {
                _preventDefault = true;

                if (args.Key == _applicationConfiguration.DefaultHotKeys.MoveUp.KeyEventValue ||
                    args.Key == _applicationConfiguration.DefaultHotKeys.MoveLeft.KeyEventValue)
                {
                    _highlightedInputGroupItemButtonIndex = ComponentHelper.FindItemIndexToHighlight(-1, _childrenInputGroupItems, _selectedInputGroupItem, _highlightedInputGroupItemButtonIndex);
                }
                else
                {
                    _highlightedInputGroupItemButtonIndex = ComponentHelper.FindItemIndexToHighlight(1, _childrenInputGroupItems, _selectedInputGroupItem, _highlightedInputGroupItemButtonIndex);
                }
            }

            for (int index = 0; index < _childrenInputGroupItems.Count; index++)
            {
                var currentInputGroupItem = _childrenInputGroupItems[index];

                currentInputGroupItem.SetHighlighted(_highlightedInputGroupItemButtonIndex == index);
            }
        }

        StateHasChanged();
    }

    #endregion


    #region Generated Methods

	protected bool IsInitialized { get; private set; }

    public override async Task SetParametersAsync(ParameterView parameters)
    {
        List<Task>? __invokeObserveParameterChangeMethodTasks = null;

        if (_trackParameterChanges)
        {
            Dictionary<int, Dictionary<string, object?>>? __observeParameterChangeMethodParameterChanges = null;

            // Collect parameter changes
            var renderRelevantChangeCount = 0;
            SetParametersAndTrackChanges(parameters, ref __observeParameterChangeMethodParameterChanges, ref renderRelevantChangeCount);

            // Invoke Observe Parameter Change methods
            InvokeObserveParameterChangeMethods(__observeParameterChangeMethodParameterChanges, ref __invokeObserveParameterChangeMethodTasks);
        }

        _trackParameterChanges = true;
        IsInitialized = true;

        // Wait for all Observe Parameter Change methods to finish
        if (__invokeObserveParameterChangeMethodTasks is not null)
        {
            await Task.WhenAll(__invokeObserveParameterChangeMethodTasks);
        }

        StateHasChanged();
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void SetParametersAndTrackChanges(ParameterView parameters, ref Dictionary<int, Dictionary<string, object?>>? changes, ref int renderRelevantChangeCount, int? previousIndex = null)
    {
        var __index = (previousIndex ?? -1) + 1;
        _trackParameterChanges = false;
        Dictionary<string, object?>? __observedChanges = null;

        foreach (var parameterValue in parameters)
        {
            switch (parameterValue.Name)
            {
                case nameof(IsLoading):
                    var __isLoadingNewValue = (bool)parameterValue.Value!;
                    if (!IsLoading.Equals(parameterValue.Value))
                    {
                        var __isLoadingOldValue = IsLoading;
                        IsLoading = __isLoadingNewValue!;
                        __observedChanges ??= [];
                        __observedChanges[nameof(IsLoading)] = __isLoadingOldValue;
                    }
                    break;
                case nameof(Label):
                    var __labelNewValue = (string?)parameterValue.Value;
                    if (Label is null && parameterValue.Value is null || Label is not null && Label.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __labelOldValue = Label;
                    Label = __labelNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(Label)] = __labelOldValue;
                    break;
                case nameof(Class):
                    var __classNewValue = (string?)parameterValue.Value;
                    if (Class is null && parameterValue.Value is null || Class is not null && Class.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __classOldValue = Class;
                    Class = __classNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(Class)] = __classOldValue;
                    break;
                case nameof(Style):
                    var __styleNewValue = (string?)parameterValue.Value;
                    if (Style is null && parameterValue.Value is null || Style is not null && Style.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __styleOldValue = Style;
                    Style = __styleNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(Style)] = __styleOldValue;
                    break;
                case nameof(ChildContent):
                    var __childContentNewValue = (RenderFragment)parameterValue.Value!;
                    if (ChildContent is null && parameterValue.Value is null || ChildContent is not null && ChildContent.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __childContentOldValue = ChildContent;
                    ChildContent = __childContentNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(ChildContent)] = __childContentOldValue;
                    break;
                case nameof(Value):
                    var __valueNewValue = (T)parameterValue.Value!;
                    if (Value is null && parameterValue.Value is null || Value is not null && Value.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __valueOldValue = Value;
                    Value = __valueNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(Value)] = __valueOldValue;
                    break;
                case nameof(ValueChanged):
                    var __valueChangedNewValue = (EventCallback<T>)parameterValue.Value!;
                    if (ValueChanged.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __valueChangedOldValue = ValueChanged;
                    ValueChanged = __valueChangedNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(ValueChanged)] = __valueChangedOldValue;
                    break;
                case nameof(TabIndex):
                    var __tabIndexNewValue = (int?)parameterValue.Value;
                    if (!TabIndex.HasValue && parameterValue.Value is null || TabIndex.HasValue && TabIndex.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __tabIndexOldValue = TabIndex;
                    TabIndex = __tabIndexNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(TabIndex)] = __tabIndexOldValue;
                    break;
                case nameof(Disabled):
                    var __disabledNewValue = (bool)parameterValue.Value!;
                    if (Disabled.Equals(parameterValue.Value))
                    {
                        break;
                    }
                    var __disabledOldValue = Disabled;
                    Disabled = __disabledNewValue!;
                    __observedChanges ??= [];
                    __observedChanges[nameof(Disabled)] = __disabledOldValue;
                    break;
                case nameof(IsReadOnly):
                    var __isReadOnlyNewValue = (bool)parameterValue.Value!;
                    if (!IsReadOnly.Equals(parameterValue.Value))
                    {
                        var __isReadOnlyOldValue = IsReadOnly;
                        IsReadOnly = __isReadOnlyNewValue!;
                        __observedChanges ??= [];
                        __observedChanges[nameof(IsReadOnly)] = __isReadOnlyOldValue;
                    }
                    break;
            }
        }

        if (__observedChanges is not null)
        {
            changes ??= [];
            changes[__index] = __observedChanges;
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void InvokeObserveParameterChangeMethods(Dictionary<int, Dictionary<string, object?>>? changes, ref List<Task>? invokeMethodTasks, int? previousIndex = null)
    {
        var __index = (previousIndex ?? -1) + 1;
        Dictionary<string, object?>? __changes = null;
        changes?.TryGetValue(__index, out __changes);

        if (__changes is not null)
        {
            object? __valueOldValue, __disabledOldValue;
            if (__changes.TryGetValue(nameof(Value), out __valueOldValue))
            {
                OnValueChanged((T)__valueOldValue!);
            }
            if (__changes.TryGetValue(nameof(Disabled), out __disabledOldValue))
            {
                OnDisabledChanged((bool)__disabledOldValue!);
            }

            if (__changes.ContainsKey(nameof(Class)) || __changes.ContainsKey(nameof(IsReadOnly)) || __changes.ContainsKey(nameof(Disabled)))
            {
                OnClassInvalidate();
            }
        }

        OnParametersChanged(new RenbetiaParameterChanges(__changes));
    }

    #endregion Generated Methods
}
