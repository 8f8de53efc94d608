/*
 * Generic base for input components that takes UI, two-way binding and helper parameters and
 * reacts to parameter changes through methods marked with ObserveParameterChange. When Value
 * changes, the validation message store is cleared, the subclass hook runs and the edit context is
 * notified. After the first render the container is told its validation state changed. Field names
 * come from ValueExpression, which must be set.
 */
using Telvevan.Components.Annotations;
using Telvevan.Components.Extensions;
using Microsoft.AspNetCore.Components;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Telvevan.Components.Inputs;

[OptimizeSetParameters]
public abstract partial class HexeInputComponentBase<TValue> : HexeInputComponentBase
{
    /// <summary>
    /// May be null, so every use goes through the null-conditional operator.
    /// </summary>
    protected HexeInputContainer _inputContainerRef;
        
    #region UI Properties
    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public string Style { get; set; }

    [Parameter]
    public string Placeholder { get; set; }
    
    [Parameter]
    public string Label { get; set; }
    
    [Parameter]
    public bool Disabled { get; set; }
    
    [Parameter]
    public string HelperText { get; set; }
    
    [Parameter]
    public int? TabIndex { get; set; }

    #endregion
    
    #region Value Properties Definition

    [Parameter]
    public TValue Value { get; set; }
    
    [Parameter]
    [OptimizeSetParametersMember(IgnoreForRender = true)]
    public EventCallback<TValue> ValueChanged { get; set; }
    
    [Parameter]
    [OptimizeSetParametersMember(IgnoreForRender = true)]
    public Expression<Func<TValue>> ValueExpression { get; set; }

    #endregion

    #region Helpers Properties Definition

    [Parameter]
    public bool IsMandatory { get; set; }
    
    [Parameter]
    public bool IsReadOnly { get; set; }

    #endregion

    
    #region Helpers

    /// <summary>
    /// Subclass hook run by the private Value observer, after the message store is cleared and
    /// before the edit context is notified.
    /// </summary>
    protected internal abstract void OnValueChanged();
    
    #endregion
}

public abstract partial class HexeInputComponentBase<TValue>
{
    [ObserveParameterChange(nameof(Placeholder))]
    protected virtual void OnPlaceholderChanged(string oldPlaceholder)
    {
    }

    [ObserveParameterChange(nameof(Value))]
    private void OnValueChanged(TValue oldValue)
    {
        // Runs first, so the hook and the later notification see no messages left from the old
        // value.
        _validationMessageStore?.Clear();
        OnValueChanged();

        // Always notifies once the component is initialized, so clearing the value to null is
        // validated too; while initializing, only a non-null value notifies.
        if (IsInitialized || Value is not null)
            NotifyEditContextFieldChanged();
    }
    
    protected override void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);
        // Only on the first render, so the container's validation state is refreshed once after
        // the initial render.
        if (firstRender)
            _inputContainerRef?.ValidationStateChanged();
    }

    protected internal override string GetFieldNameFromValueExpression()
    {
        // Without ValueExpression no field name can be derived, so this throws instead of
        // returning a default.
        if (ValueExpression == null)
        {
            throw new InvalidOperationException(
                $"'{GetType()}' requires a value for the " + $"'{nameof(ValueExpression)}' " +
                $"parameter. Normally this is provided automatically when using 'bind-Value'.");
        }

        return ValueExpression.GetAllMembersFieldIdentifier();
    }
}
