using Telvevan.Components.Annotations;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using System.Text;

namespace Telvevan.Components.Tabs;

[OptimizeSetParameters(SkipCallBaseImpl = true)]

/// <summary>
/// Use HexeTab to define a tab for a <see cref="HexeTabs"/> component
/// </summary>
/// <remarks>The content of the Tab will be defined in the <see cref="HexePage"/>'s ... component</remarks>
public partial class HexeTab : ComponentBase, IDisposable
{

  /// <summary>
  /// The TabBar that is the parent of this component
  /// </summary>
  [CascadingParameter] public HexeTabs ParentTabs { get; set; }

  /// <summary>
  /// Special content to show below the title of the Tab
  /// </summary>
  [Parameter] public RenderFragment? ChildContent { get; set; }

  /// <summary>
  /// Special content to show on the top-right corner of the tab
  /// </summary>
  /// <remarks>The content should be short</remarks>
  [Parameter] public string? IndicatorContent { get; set; }

  /// <summary>
  /// Special icon to dislay to de left of the IndicatorContent
  /// </summary>
  [Parameter] public HexeIconName IndicatorIcon { get; set; }

  /// <summary>
  /// The Id of the tab. 
  /// Should be a unique integer value. In the <see cref="HexePage"/> the integer value is used to define the visiblity of
  /// the Tab with some special code like
  /// <code>
  ///&lt;TabContent Id="1"&gt;
  ///&lt;/TabContent&gt;
  /// </code>
  /// </summary>
  [Parameter, EditorRequired] public int Id { get; set; }

  /// <summary>
  /// The Name of the tab. This will be shown in the <see cref="HexeTabs"/>
  /// </summary>
  [Parameter, EditorRequired] public string Title { get; set; }

  /// <summary>
  /// A second line of text to be shown in the tab
  /// </summary>
  [Parameter] public string? Subtitle { get; set; }

  /// <summary>
  /// If true, the tab is disabled
  /// </summary>
  [Parameter] public bool Disabled { get; set; }

  /// <summary>
  /// Extra css class being applied to the HexeTab root element
  /// </summary>
  [Parameter] public string? Class { get; set; }

  /// <summary>
  /// If true, the BadgeContent is shown in the tab
  /// </summary>
  [Parameter] public bool ShowBadge { get; set; }

  /// <summary>
  /// Special content to show in a little badge at the right of title
  /// </summary>
  [Parameter] public string? BadgeContent { get; set; }

  /// <summary>
  /// Some special content to show below the Text and Subtitle in the tab
  /// </summary>
  [Parameter] public RenderFragment? AdditionalContent { get; set; }

  /// <summary>
  /// If true, the tab is not shown at all
  /// </summary>
  [Parameter] public bool IsHidden { get; set; }

  /// <summary>
  /// The order in which tabs are shown. From low to high number
  /// </summary>
  [Parameter] public int? Order { get; set; }

  internal bool IsSelected
  { 
    get => _isSelected;
    set
    {
      _isSelected = value;
      // Setting selection rebuilds CssClass at once, so the parent can change it without waiting
      // for a parameter pass.
      UpdateClass();
    }
  }

  internal string CssClass { get; private set; }

  private readonly StringBuilder _cssClassBuilder = new();
  private bool _isSelected;
  /// <summary>
  /// Created once per instance, so the element id stays the same across re-renders.
  /// </summary>
  internal string ElementId { get; } = Helpers.ComponentHelper.CreateUniqueId("tab");

  [ObserveParameterChange("ParentTabs")]
  private void OnParentTabsChanged(HexeTabs _)
  {
    // The tab registers with the cascading parent whenever that parameter changes; Dispose below
    // removes it again.
    ParentTabs.AddTab(this);
  }

  [ObserveParameterChange]
  private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
  {
    // Changes to ChildContent or AdditionalContent alone skip the class rebuild and parent render
    // once initialised; any other changed parameter, or the first pass, rebuilds both.
    if (IsInitialized && parametersChanged.CountExcept(nameof(ChildContent), nameof(AdditionalContent)) == 0)
    {
      return;
    }
    UpdateClass();
    // The parent bar is asked to re-render because it draws this tab's title, badge and class.
    ParentTabs.Render();
  }

  /// <inheritdoc/>
  public void Dispose()
  {
    // Removing from the parent keeps a disposed tab from staying in the bar's list.
    ParentTabs.RemoveTab(this);
    GC.SuppressFinalize(this);
  }

  internal bool IsVisible()
  {
    // A disabled tab counts as not visible, the same as a hidden one.
    return !IsHidden && !Disabled;
  }

  internal void UpdateClass()
  {
    _cssClassBuilder.Clear().Append("hexe-tab");
    // While the parent is loading, the disabled and selected classes are left out so the tab looks
    // neutral, and it is marked not-clickable.
    if (ParentTabs.DisableStepperClickNavigation || ParentTabs.IsLoading)
    {
      _cssClassBuilder.Append(" not-clickable");
    }
    if (!ParentTabs.IsLoading)
    {
      if (Disabled)
      {
        _cssClassBuilder.Append(" disabled");
      }
      if (IsSelected)
      {
        _cssClassBuilder.Append(" selected");
      }
    }
    // Class is always appended after a space, so a null Class leaves a trailing space, e.g.
    // "hexe-tab selected ".
    _cssClassBuilder.Append(' ').Append(Class);
    CssClass = _cssClassBuilder.ToString();
  }
}
