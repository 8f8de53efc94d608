/*
 * Base for single-selection sidenav content: GetResult returns whatever a derived class has stored
 * in _result, which stays null until then.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Telvevan.MVVM.Abstractions;
using Telvevan.MVVM.Filters;

namespace Telvevan.Components.Inputs;

[EditorBrowsable(EditorBrowsableState.Never)]
public abstract class RenbetiaSingleLookupSidenavContentComponentBase<TLookupItem, TFilters, TIdentifier>
    : HexeLookupSidenavContentComponentBase<TLookupItem, TFilters, TLookupItem, TIdentifier>
    where TLookupItem : class, ILookupItem<TIdentifier>
    where TFilters : IFilters
{
    protected TLookupItem _result;

    /// <inheritdoc/>
    protected override void OnInitialized()
    {
        base.OnInitialized();
        // The positive button starts enabled only when an initial Selection exists.
        SidenavInstance.SetPositiveButtonEnabled(Selection is not null);
    }

    /// <inheritdoc/>
    public override TLookupItem GetResult()
    {
        return _result;
    }
}
