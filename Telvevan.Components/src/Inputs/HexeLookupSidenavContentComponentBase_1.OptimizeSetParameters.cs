using Telvevan.MVVM.Filters;


namespace Telvevan.Components.Inputs;

public abstract partial class HexeLookupSidenavContentComponentBase<TLookupItem, TFilters, TValue, TIdentifier>
{
    /// <summary>
    /// Updates the current selection state based on the user's input or interaction.
    /// </summary>
    /// <remarks>Call this method after the user interacts with the UI to ensure the selection state is
    /// accurately reflected. The method is intended to be used as part of the component's internal update cycle and may
    /// need to be called explicitly in scenarios where automatic updates are not triggered.</remarks>
    protected internal abstract void UpdateSelection();

    /// <summary>
    /// Invoked when the selected item changes to update the selection state accordingly.
    /// </summary>
    /// <param name="oldValue">The previously selected value. May be null if no item was selected.</param>
    protected override void OnSelectionChanged(TValue? oldValue)
    {
        // The oldValue argument is ignored; the selection state is rebuilt from the current
        // Selection.
        UpdateSelection();
    }

    /// <summary>
    /// Performs additional actions after the component has rendered the first time or after a subsequent render.
    /// </summary>
    /// <param name="firstRender">true if this is the first time the component has been rendered; otherwise, false.</param>
    protected override async void OnAfterRender(bool firstRender)
    {
        base.OnAfterRender(firstRender);

        if (firstRender)
        {
            // A selection already present at first render does not go through OnSelectionChanged,
            // so it is applied here once. A null selection is skipped.
            if (Selection is not null)
            {
                UpdateSelection();
            }
        }
    }
}
