/*
 * Edits a datatable display configuration in place from a sidenav, covering grouping and sorting
 * entries, column visibility, and drag-and-drop column order. Tab switches and tab-content renders
 * share two flags. The JS sortable is attached only after the visualization tab's content has
 * rendered, and it is disposed when another tab is chosen. Finished drags come back through
 * OnSortableEnd, which renumbers the column Order values. GetResult returns the edited
 * Configuration.
 */
using System.Linq;
using Telvevan.Components.Annotations;
using Telvevan.Components.Buttons;
using Telvevan.Components.Datatable;
using Telvevan.Components.Helpers;
using Telvevan.Components.Inputs;
using Telvevan.Components.Interops;
using Telvevan.Components.Resources;
using Telvevan.Components.Sidenavs;
using Telvevan.Components.Tabs;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.Localization;

namespace Telvevan.Components.Datatable;

[OptimizeSetParameters]
[HexeInteropBundleType(HexeInteropBundleType.Full)]
public partial class HexeDatatableConfigurationSidenavContentComponent
  : HexeSidenavContentComponentBase,
    IHexeSidenavContentWithResult<HexeDatatableConfigurationSidenavResult>,
    ISortableOnEndListenerComponent
{
    /// <summary>
    /// Set when the visualization tab is selected and the sortable still has to be attached on the
    /// next content render.
    /// </summary>
    bool _isSortableToInitialize;
    /// <summary>
    /// True while the sortable is attached to the columns container.
    /// </summary>
    bool _isSortableInitialized;

    readonly string _columnsContainerElementId;
    HexeTabs _tabs;
    readonly IStringLocalizer<Translations> _stringLocalizer;

    public HexeDatatableConfigurationSidenavContentComponent(IStringLocalizer<Translations> stringLocalizer)
    {
        // Each instance gets a unique id, so several open sidenavs never share one sortable
        // container.
        _columnsContainerElementId = ComponentHelper.CreateUniqueId("dtcc");
        _stringLocalizer = stringLocalizer;
        _trackParameterChanges = true;
    }

    private enum HexeDatatableConfigurationSidenavTabType
    {
        Visualization = 10,
    };

    [Parameter]
    public DatatableDisplayConfiguration Configuration { get; set; }

    protected virtual RenderFragment AdditionalTabs { get; }

    HexeDatatableConfigurationSidenavResult IHexeSidenavContentWithResult<HexeDatatableConfigurationSidenavResult>.GetResult()
    {
        return new HexeDatatableConfigurationSidenavResult
        {
            Configuration = Configuration,
        };
    }

    /// <summary>
    /// Order values serve as sortable positions. Moving from 1 to 3 sets Order 1 to 3 and shifts
    /// Orders 2 and 3 down to 1 and 2. Moving from 3 to 1 sets Order 3 to 1 and shifts Orders 1 and
    /// 2 up to 2 and 3.
    /// </summary>
    void ISortableOnEndListenerComponent.OnSortableEnd(int from, int to, string _, string __)
    {
        // A drop at the same position changes no Order.
        if (from == to)
        {
            return;
        }

        bool isMovedToDown = from < to;

        Configuration.ColumnVisibilities.ForEach(columnVisibility =>
        {
            if (columnVisibility.Order == from)
            {
                columnVisibility.Order = to;
                return;
            }

            if (isMovedToDown)
            {
                if (columnVisibility.Order > from && columnVisibility.Order <= to)
                {
                    columnVisibility.Order -= 1;
                }
            }
            else
            {
                if (columnVisibility.Order < from && columnVisibility.Order >= to)
                {
                    columnVisibility.Order += 1;
                }
            }
        });
    }

    private void Tabs_CurrentTabIdChanged(int id)
    {
        // Only a request is made here, because the container element may not exist until the tab
        // content renders. If the sortable is already attached, no second request is made.
        if (id == (int) HexeDatatableConfigurationSidenavTabType.Visualization)
        {
            _isSortableToInitialize = !_isSortableInitialized;
            return;
        }

        // Any other tab detaches the sortable and clears both flags, so returning to visualization
        // attaches it again.
        if (_isSortableInitialized)
        {
            HexeJsInterops.Sortable.Dispose(_columnsContainerElementId);
            _isSortableToInitialize = false;
            _isSortableInitialized = false;
        }
    }

    /// <summary>
    /// Runs after the current tab content renders, which is when the container element can be
    /// found.
    /// </summary>
    private void Tabs_OnCurrentContentRender()
    {
        StateHasChanged();

        if (_isSortableToInitialize)
        {
            HexeJsInterops.Sortable.Initialize(_columnsContainerElementId, this);
            _isSortableToInitialize = false;
            _isSortableInitialized = true;
        }
    }

    private void AddGrouping()
    {
        // -1 adds an entry with no grouping chosen yet.
        Configuration.SelectedGroupings.Add(-1);
    }

    private void RemoveGrouping(int groupingIndex)
    {
        Configuration.SelectedGroupings.RemoveAt(groupingIndex);
        // Removing or changing an entry re-runs the configuration's integrity check.
        Configuration.CheckIntegrityAndUpdateDataIfNeeded();
    }

    private void OnSelectedGroupingChanged(int groupingIndex, int selectedGrouping)
    {
        Configuration.SelectedGroupings[groupingIndex] = selectedGrouping;
        Configuration.CheckIntegrityAndUpdateDataIfNeeded();
    }

    private void AddSorting()
    {
        // ColumnId -1 adds a sorting entry with no column chosen yet.
        Configuration.SelectedOrdering.Add(new DatatableConfigurationOrdering
        {
            ColumnId = -1,
        });
    }

    private void RemoveSorting(int sortingIndex)
    {
        Configuration.SelectedOrdering.RemoveAt(sortingIndex);
        Configuration.CheckIntegrityAndUpdateDataIfNeeded();
    }

    private void OnSelectedSortingChanged(int sortingIndex, int selectedSorting)
    {
        Configuration.SelectedOrdering[sortingIndex].ColumnId = selectedSorting;
        Configuration.CheckIntegrityAndUpdateDataIfNeeded();
    }

    private void ChangeColumnVisibility(DatatableConfigurationColumnVisibility columnVisibility, bool isVisible)
    {
        columnVisibility.IsVisible = isVisible;
        // The positive button stays enabled only while at least one column is visible. A column
        // turned visible settles this without scanning the list.
        SidenavInstance.SetPositiveButtonEnabled(isVisible ||
                                                 Configuration.ColumnVisibilities.Any(visibility => visibility.IsVisible));
    }
}
