using System.Text;
using Telvevan.Components.Services.Window;
using Telvevan.Components.Shared;
using Telvevan.Components.Helpers;
using Telvevan.Components.Interops;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.Layout;

/// <summary>
/// Creates a div that acts as a container using flexbox to lay out its contents. A container’s child
/// is always rendered to a different line if the width of the container gets smaller than the child’s width
/// or smaller than its flex basis (If the flex basis is greater than the width). The content can also be aligned
/// vertically and horizontally within its container.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeContainer : ComponentBase, IDisposable
{
    #region Constants

    /// <summary>
    /// Default layout container value.
    /// </summary>
    private const LayoutDirection LAYOUT_DEFAULT_VALUE = LayoutDirection.Row;

    /// <summary>
    /// Default value for align main.
    /// </summary>
    private const LayoutAlignMain ALIGN_MAIN_DEFAULT_VALUE = Telvevan.Components.Layout.LayoutAlignMain.Start;

    /// <summary>
    /// Default value for align cross.
    /// </summary>
    private const LayoutAlignCross ALIGN_CROSS_DEFAULT_VALUE = Telvevan.Components.Layout.LayoutAlignCross.Stretch;

    /// <summary>
    /// Default value for flex align self.
    /// </summary>
    private const FlexAlignSelf FLEX_ALIGN_SELF_DEFAULT_VALUE = Telvevan.Components.Layout.FlexAlignSelf.None;

    /// <summary>
    /// Default value for flex.
    /// </summary>
    private const string FLEX_DEFAULT_VALUE = "";

    #endregion

    #region FieldsProperties

    private string? _style;
    private string? _class;
    private HexeWindowBreakpoint _breakpoint;
    private readonly IHexeWindowService _windowService;

    /// <summary>
    /// Gets or sets the layout of the container.
    /// </summary>
    [Parameter]
    public string? Layout { get; set; }

    /// <summary>
    /// Gets or sets the alignment of content.
    /// </summary>
    [Parameter]
    public string? LayoutAlignMain { get; set; }

    /// <summary>
    /// Gets or sets the alignment of the cross items.
    /// </summary>
    [Parameter]
    public string? LayoutAlignCross { get; set; }

    /// <summary>
    /// Gets or sets the flex align self.
    /// </summary>
    [Parameter]
    public string? FlexAlignSelf { get; set; }

    /// <summary>
    /// Gets or sets the flex.
    /// </summary>
    [Parameter]
    public string? Flex { get; set; }

    /// <summary>
    /// Gets or sets the flex offset.
    /// </summary>
    [Parameter]
    public string? FlexOffset { get; set; }

    /// <summary>
    /// Gets or sets the flex order.
    /// </summary>
    [Parameter]
    public string? FlexOrder { get; set; }

    /// <summary>
    /// Gets or sets value indicating whether or not this container should fill 100% of its parent's size.
    /// </summary>
    [Parameter]
    public bool FlexFill { get; set; }

    /// <summary>
    /// Gets or sets value indicating whether or not this container should hide its content.
    /// </summary>
    [Parameter]
    public string? Hide { get; set; }

    /// <summary>
    /// Gets or sets the class attribute of the container.
    /// </summary>
    [Parameter]
    public string? Class { get; set; }

    /// <summary>
    /// Gets or sets the style attribute of the container.
    /// </summary>
    [Parameter]
    public string? Style { get; set; }

    /// <summary>
    /// Gets or sets the content of the container.
    /// </summary>
    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the Layout parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, LayoutDirection> _layoutBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the LayoutAlignMain parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, LayoutAlignMain> _layoutAlignMainBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the LayoutAlignCross parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, LayoutAlignCross> _layoutAlignCrossBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the FlexAlignSelf parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, FlexAlignSelf> _flexAlignSelfBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the Flex parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, string> _flexBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the FlexOffset parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, string?> _flexOffsetBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the FlexOrder parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, int?> _flexOrderBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the Hide parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, bool> _hideBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the Class parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, string?> _classBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Gets a dictionary containing each breakpoint value for the Style parameter.
    /// </summary>
    private readonly Dictionary<HexeWindowBreakpoint, string?> _styleBreakpointValues = new(capacity: 6);

    /// <summary>
    /// Indicates whether the component state has changed.
    /// </summary>
    private bool _shouldRender = true;

    /// <summary>
    /// Indicates whether the parent container is a horizontal flow (flex) container.
    /// </summary>
    /// <remarks>
    /// This value is <see langword="true"/> when the parent <c>HexeContainer</c> is
    /// oriented in a horizontal direction (for example, <c>Row</c>), and
    /// <see langword="false"/> when the parent is oriented vertically
    /// (for example, <c>Column</c>).
    ///
    /// The value is resolved after the container is rendered, as it depends
    /// on the computed layout of the parent element.
    /// </remarks>
    private bool _isHorizontalFlow = true;

    /// <summary>
    /// Used to stores the final applied style.
    /// </summary>
    private readonly StringBuilder _styleBuilder = new(64);

    /// <summary>
    /// Gets a unique identifier for the container element.
    /// </summary>
    private readonly string _elementId = ComponentHelper.CreateUniqueId("cnt");

    #endregion

    /// <summary>
    /// Initializes a new instance of the <see cref="HexeContainer"/> class.
    /// </summary>
    public HexeContainer(IHexeWindowService windowService)
    {
        _windowService = windowService;
        // Every dictionary gets all six breakpoints up front, so UpdateStyle can index by any
        // breakpoint without a missing key exception.
        SetupBreakpointValueDictionary(_layoutBreakpointValues, LAYOUT_DEFAULT_VALUE);
        SetupBreakpointValueDictionary(_layoutAlignMainBreakpointValues, ALIGN_MAIN_DEFAULT_VALUE);
        SetupBreakpointValueDictionary(_layoutAlignCrossBreakpointValues, ALIGN_CROSS_DEFAULT_VALUE);
        SetupBreakpointValueDictionary(_flexAlignSelfBreakpointValues, FLEX_ALIGN_SELF_DEFAULT_VALUE);
        SetupBreakpointValueDictionary(_flexBreakpointValues, FLEX_DEFAULT_VALUE);
        SetupBreakpointValueDictionary<string?>(_flexOffsetBreakpointValues, null);
        SetupBreakpointValueDictionary<int?>(_flexOrderBreakpointValues, null);
        SetupBreakpointValueDictionary(_hideBreakpointValues, false);
        SetupBreakpointValueDictionary<string?>(_classBreakpointValues, null);
        SetupBreakpointValueDictionary<string?>(_styleBreakpointValues, null);
    }

    [ObserveParameterChange(nameof(Layout))]
    private void OnLayoutChanged(string? _)
    {
        // A null parameter resets every breakpoint to the default, so values from an earlier parse
        // do not remain.
        if (Layout is null)
        {
            SetupBreakpointValueDictionary(_layoutBreakpointValues, LAYOUT_DEFAULT_VALUE);
        }
        else
        {
            BreakpointValueHelper.Parse(Layout, LAYOUT_DEFAULT_VALUE, EnumDashCaseHelper<LayoutDirection>.Instance.ToEnum, _layoutBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(LayoutAlignMain))]
    private void OnLayoutAlignMainChanged(string? _)
    {
        if (LayoutAlignMain is null)
        {
            SetupBreakpointValueDictionary(_layoutAlignMainBreakpointValues, ALIGN_MAIN_DEFAULT_VALUE);
        }
        else
        {
            BreakpointValueHelper.Parse(LayoutAlignMain, ALIGN_MAIN_DEFAULT_VALUE, EnumDashCaseHelper<LayoutAlignMain>.Instance.ToEnum, _layoutAlignMainBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(LayoutAlignCross))]
    private void OnLayoutAlignCrossChanged(string? _)
    {
        if (LayoutAlignCross is null)
        {
            SetupBreakpointValueDictionary(_layoutAlignCrossBreakpointValues, ALIGN_CROSS_DEFAULT_VALUE);
        }
        else
        {
            BreakpointValueHelper.Parse(LayoutAlignCross, ALIGN_CROSS_DEFAULT_VALUE, EnumDashCaseHelper<LayoutAlignCross>.Instance.ToEnum, _layoutAlignCrossBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(FlexAlignSelf))]
    private void OnFlexAlignSelfChanged(string? _)
    {
        if (FlexAlignSelf is null)
        {
            SetupBreakpointValueDictionary(_flexAlignSelfBreakpointValues, FLEX_ALIGN_SELF_DEFAULT_VALUE);
        }
        else
        {
            BreakpointValueHelper.Parse(FlexAlignSelf, FLEX_ALIGN_SELF_DEFAULT_VALUE, EnumDashCaseHelper<FlexAlignSelf>.Instance.ToEnum, _flexAlignSelfBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(Flex))]
    private void OnFlexChanged(string? _)
    {
        if (Flex is null)
        {
            SetupBreakpointValueDictionary(_flexBreakpointValues, FLEX_DEFAULT_VALUE);
        }
        else
        {
            BreakpointValueHelper.Parse(Flex, FLEX_DEFAULT_VALUE, value => value, _flexBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(FlexOffset))]
    private void OnFlexOffsetChanged(string? _)
    {
        if (FlexOffset is null)
        {
            SetupBreakpointValueDictionary<string?>(_flexOffsetBreakpointValues, null);
        }
        else
        {
            BreakpointValueHelper.Parse<string?>(FlexOffset, null, value => value, _flexOffsetBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(FlexOrder))]
    private void OnFlexOrderChanged(string? _)
    {
        if (FlexOrder is null)
        {
            SetupBreakpointValueDictionary<int?>(_flexOrderBreakpointValues, null);
        }
        else
        {
            // A value that is not an integer becomes null, which writes no order at all.
            BreakpointValueHelper.Parse<int?>(FlexOrder, null, value => int.TryParse(value, out var result) ? result : null, _flexOrderBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(Hide))]
    private void OnHideChanged(string? _)
    {
        if (Hide is null)
        {
            SetupBreakpointValueDictionary(_hideBreakpointValues, false);
        }
        else
        {
            // A value that cannot be parsed as a boolean becomes false, which means not hidden.
            BreakpointValueHelper.Parse(Hide, false, value => bool.TryParse(value, out var result) ? result : false, _hideBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(Class))]
    private void OnClassChanged(string? _)
    {
        if (Class is null)
        {
            SetupBreakpointValueDictionary<string?>(_classBreakpointValues, null);
        }
        else
        {
            BreakpointValueHelper.Parse<string?>(Class, null, value => value, _classBreakpointValues);
        }
    }

    [ObserveParameterChange(nameof(Style))]
    private void OnStyleChanged(string? _)
    {
        if (Style is null)
        {
            SetupBreakpointValueDictionary<string?>(_styleBreakpointValues, null);
        }
        else
        {
            BreakpointValueHelper.Parse<string?>(Style, null, value => value, _styleBreakpointValues);
        }
    }

    [ObserveParameterChange([])]
    private void OnParametersChanged(RenbetiaParameterChanges parametersChanged)
    {
        // On initialization tasks.
        if (!IsInitialized)
        {
            // The first breakpoint must be read before UpdateStyle runs, because every dictionary
            // lookup is keyed by it. The event subscription is made once here and removed in
            // Dispose.
            _breakpoint = _windowService.Breakpoint;
            _windowService.OnBreakpointChanged += WindowService_OnBreakpointChanged;
        }

        // The first pass always builds the style. Later passes rebuild it only when a parameter
        // actually changed.
        if (IsInitialized is false || parametersChanged.Count > 0)
        {
            UpdateStyle();
        }
        _shouldRender = true;
    }

    /// <inheritdoc />
    protected override bool ShouldRender()
    {
        // Rendering is allowed only once per request. The flag is set by parameter changes,
        // breakpoint changes and direction flips, and cleared here.
        var rendered = _shouldRender;
        _shouldRender = false;
        return rendered;
    }

    /// <inheritdoc />
    protected override void OnAfterRender(bool firstRender)
    {
        // The parent's direction is read after every render, because it is only known once the
        // element exists in the DOM. A null or empty result counts as a row.
        string? direction = HexeJsInterops.Dom.GetParentContainerDirection(_elementId);
        bool prevIsHorizontalFlow = _isHorizontalFlow;
        _isHorizontalFlow = string.IsNullOrEmpty(direction) || direction.IndexOf("row") > -1;

        // no need to update anything.
        if (prevIsHorizontalFlow == _isHorizontalFlow)
        {
            return;
        }

        UpdateStyle();
        _shouldRender = true;
        StateHasChanged();
    }

    /// <summary>
    /// Sets up the Breakponit dictionary to hold the values of a given parameter.
    /// </summary>
    /// <typeparam name="T">The parameter type.</typeparam>
    /// <param name="dictionary">The dictionary to hold the values.</param>
    /// <param name="defaultValue">The default value when not informed.</param>
    private static void SetupBreakpointValueDictionary<T>(Dictionary<HexeWindowBreakpoint, T> dictionary, T defaultValue)
    {
        // This writes by indexer, so it works both when first filling the dictionary and when
        // resetting existing keys.
        dictionary[HexeWindowBreakpoint.Xs] = defaultValue;
        dictionary[HexeWindowBreakpoint.Sm] = defaultValue;
        dictionary[HexeWindowBreakpoint.Md] = defaultValue;
        dictionary[HexeWindowBreakpoint.Lg] = defaultValue;
        dictionary[HexeWindowBreakpoint.Xl] = defaultValue;
        dictionary[HexeWindowBreakpoint.Xxl] = defaultValue;
    }

    /// <summary>
    /// Called whenever the breakpoint is changed.
    /// </summary>
    /// <param name="breakpoint">The current breakpoint.</param>
    private void WindowService_OnBreakpointChanged(HexeWindowBreakpoint breakpoint)
    {
        // The component ignores notifications for the breakpoint it already has, so it avoids a
        // needless restyle and render.
        if (_breakpoint == breakpoint)
        {
            return;
        }

        _breakpoint = breakpoint;
        UpdateStyle();
        _shouldRender = true;
        // StateHasChanged is needed because the event comes from the window service rather than
        // from a Blazor parameter update.
        StateHasChanged();
    }

    /// <inheritdoc />
    public void Dispose()
    {
        _windowService.OnBreakpointChanged -= WindowService_OnBreakpointChanged;
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// Updates the container style.
    /// </summary>
    private void UpdateStyle()
    {
        // 1. Model-level styles (layout behavior)
        AppendLayoutDirectionStyle(_layoutBreakpointValues[_breakpoint], _styleBuilder);
        AppendLayoutAlignMainStyle(_layoutAlignMainBreakpointValues[_breakpoint], _styleBuilder);
        AppendLayoutAlignCrossStyle(_layoutAlignCrossBreakpointValues[_breakpoint], _styleBuilder);
        AppendFlexAlignSelfStyle(_flexAlignSelfBreakpointValues[_breakpoint], _styleBuilder);

        // 2. Item-level styles (child behavior)
        AppendOrderStyle(_flexOrderBreakpointValues[_breakpoint], _styleBuilder);
        AppendFlexSizeStyle(_flexBreakpointValues[_breakpoint], _isHorizontalFlow, _styleBuilder);
        AppendOffsetStyle(_flexOffsetBreakpointValues[_breakpoint], _isHorizontalFlow, _styleBuilder);
        AppendHideStyle(_hideBreakpointValues[_breakpoint], _styleBuilder);

        // 3. User override styles
        _styleBuilder.Append(_styleBreakpointValues[_breakpoint]);

        // 4. Component metastyles
        AppendFillStyle(FlexFill, _styleBuilder);

        // 5. Build style
        _style = _styleBuilder.ToString();
        _class = _classBreakpointValues[_breakpoint];
        // The builder is a reused field, so it must be cleared after each build, or the next style
        // would include the previous one.
        _styleBuilder.Clear();
    }

    /// <summary>
    /// Appends the layout direction-related CSS to the style buffer.
    /// This defines how children are laid out inside the container.
    /// </summary>
    private static void AppendLayoutDirectionStyle(LayoutDirection layoutDirection, StringBuilder builder)
    {
        switch (layoutDirection)
        {
            case LayoutDirection.RowWrap:
                builder.Append("display:flex; flex-direction:row; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.RowReverse:
                builder.Append("display:flex; flex-direction:row-reverse; box-sizing:border-box;");
                break;
            case LayoutDirection.RowReverseWrap:
                builder.Append("display:flex; flex-direction:row-reverse; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.Column:
                builder.Append("display:flex; flex-direction:column; box-sizing:border-box;");
                break;
            case LayoutDirection.ColumnWrap:
                builder.Append("display:flex; flex-direction:column; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.ColumnReverse:
                builder.Append("display:flex; flex-direction:column-reverse; box-sizing:border-box;");
                break;
            case LayoutDirection.ColumnReverseWrap:
                builder.Append("display:flex; flex-direction:column-reverse; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.InlineRow:
                builder.Append("display:inline-flex; flex-direction:row; box-sizing:border-box;");
                break;
            case LayoutDirection.InlineRowWrap:
                builder.Append("display:inline-flex; flex-direction:row; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.InlineRowReverse:
                builder.Append("display:inline-flex; flex-direction:row-reverse; box-sizing:border-box;");
                break;
            case LayoutDirection.InlineRowReverseWrap:
                builder.Append("display:inline-flex; flex-direction:row-reverse; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.InlineColumn:
                builder.Append("display:inline-flex; flex-direction:column; box-sizing:border-box;");
                break;
            case LayoutDirection.InlineColumnWrap:
                builder.Append("display:inline-flex; flex-direction:column; box-sizing:border-box; flex-wrap:wrap;");
                break;
            case LayoutDirection.InlineColumnReverse:
                builder.Append("display:inline-flex; flex-direction:column-reverse; box-sizing:border-box;");
                break;
            case LayoutDirection.InlineColumnReverseWrap:
                builder.Append("display:inline-flex; flex-direction:column-reverse; box-sizing:border-box; flex-wrap:wrap;");
                break;

            // An undefined enum value falls back to the same output as Row.
            default:
                builder.Append("display:flex; flex-direction:row; box-sizing:border-box;");
                break;
        }
    }

    /// <summary>
    /// Appends the alignment-related CSS on the axis that is the layout direction.
    /// This controls how children are distributed along the main axis.
    /// </summary>
    private static void AppendLayoutAlignMainStyle(LayoutAlignMain layoutAlignMain, StringBuilder builder)
    {
        switch (layoutAlignMain)
        {
            case Telvevan.Components.Layout.LayoutAlignMain.Center:
                builder.Append("justify-content:center;");
                break;
            case Telvevan.Components.Layout.LayoutAlignMain.End:
                builder.Append("justify-content:flex-end;");
                break;
            case Telvevan.Components.Layout.LayoutAlignMain.SpaceAround:
                builder.Append("justify-content:space-around;");
                break;
            case Telvevan.Components.Layout.LayoutAlignMain.SpaceBetween:
                builder.Append("justify-content:space-between;");
                break;
            case Telvevan.Components.Layout.LayoutAlignMain.SpaceEvenly:
                builder.Append("justify-content:space-evenly;");
                break;

            default:
                builder.Append("justify-content: flex-start;");
                break;
        }
    }

    /// <summary>
    /// Appends the alignment-related CSS of the cross alignment axis, which is always perpendicular to
    /// the layout direction.
    /// </summary>
    private static void AppendLayoutAlignCrossStyle(LayoutAlignCross layoutAlignCross, StringBuilder builder)
    {
        switch (layoutAlignCross)
        {
            case Telvevan.Components.Layout.LayoutAlignCross.Start:
                builder.Append("align-items:flex-start; align-content:flex-start;");
                break;
            case Telvevan.Components.Layout.LayoutAlignCross.Center:
                builder.Append("align-items:center; align-content:center;");
                break;
            case Telvevan.Components.Layout.LayoutAlignCross.End:
                builder.Append("align-items:flex-end; align-content:flex-end;");
                break;
            case Telvevan.Components.Layout.LayoutAlignCross.SpaceAround:
                // With space distribution on the cross axis, the items themselves stretch, and
                // only the lines are spaced.
                builder.Append("align-items:stretch; align-content:space-around;");
                break;
            case Telvevan.Components.Layout.LayoutAlignCross.SpaceBetween:
                builder.Append("align-items:stretch; align-content:space-between;");
                break;
            case Telvevan.Components.Layout.LayoutAlignCross.Baseline:
                builder.Append("align-items:baseline; align-content:stretch;");
                break;

            default:
                builder.Append("align-items:stretch; align-content:stretch;");
                break;
        }
    }

    /// <summary>
    /// Appends a style to align a specific item within the parent flex direction.
    /// </summary>
    private static void AppendFlexAlignSelfStyle(FlexAlignSelf flexAlignSelf, StringBuilder builder)
    {
        // None, the default, adds nothing, so the parent's align-items still applies.
        switch (flexAlignSelf)
        {
            case Telvevan.Components.Layout.FlexAlignSelf.Start:
                builder.Append("align-self:flex-start;");
                break;
            case Telvevan.Components.Layout.FlexAlignSelf.Center:
                builder.Append("align-self:center;");
                break;
            case Telvevan.Components.Layout.FlexAlignSelf.End:
                builder.Append("align-self:flex-end;");
                break;
            case Telvevan.Components.Layout.FlexAlignSelf.Stretch:
                builder.Append("align-self:stretch;");
                break;
            case Telvevan.Components.Layout.FlexAlignSelf.Baseline:
                builder.Append("align-self:baseline;");
                break;
        }
    }

    /// <summary>
    /// Appends a style to order this container/item within its parent.
    /// </summary>
    private static void AppendOrderStyle(int? order, StringBuilder builder)
    {
        if (order is null)
        {
            return;
        }

        // The order value is written as-is, so negative values stay valid and can move the item
        // before its siblings.
        builder.AppendFormat("order:").Append(order).Append(';');
    }

    /// <summary>
    /// Appends a style that makes this container fill
    /// 100% of the width and height of its parent, without margin.
    /// </summary>
    private static void AppendFillStyle(bool fill, StringBuilder builder)
    {
        if (!fill)
        {
            return;
        }

        builder.Append("margin:0; width:100%; height:100%; min-width:100%; min-height:100%;");
    }

    /// <summary>
    /// Applies the flex formatted value to the given style builder
    /// </summary>
    private static void AppendFlexSizeStyle(string flex, bool isHorizontalFlow, StringBuilder builder)
    {
        string maxFlexDimensionName = (isHorizontalFlow) ? "max-width" : "max-height";
        string minFlexDimensionName = (isHorizontalFlow) ? "min-width" : "min-height";

        Span<Range> rangeParts = stackalloc Range[3];
        ReadOnlySpan<char> flexSource = flex.AsSpan();
        // Split fills at most three ranges, so "1 1 100px" gives 3 parts; any other count keeps
        // the whole string as the basis with grow and shrink at their default of 1. For example,
        // "50" gives 1 part and a basis of "50".
        int partsCount = flexSource.Split(rangeParts, ' ');

        ReadOnlySpan<char> flexBasis = flexSource;
        int flexGrow = 1;
        int flexShrink = 1;

        if (partsCount == 3)
        {
            Range rng = rangeParts[0];
            int flexGrowStart = rng.Start.GetOffset(flexSource.Length);
            int flexGrowLength = rng.End.GetOffset(flexSource.Length) - flexGrowStart;

            // If grow fails to parse, TryParse leaves flexGrow at 0, not 1, and the basis stays
            // the whole string. So "x 1 10px" is treated as grow 0 with a basis of "x 1 10px".
            if (int.TryParse(flexSource.Slice(flexGrowStart, flexGrowLength), out flexGrow))
            {
                rng = rangeParts[1];
                flexGrowLength = flexSource.Length;
                int flexShrinkStart = rng.Start.GetOffset(flexGrowLength);
                int flexShrinkLength = rng.End.GetOffset(flexGrowLength) - flexShrinkStart;

                // The same applies to shrink: a failed parse sets flexShrink to 0 and keeps the
                // whole string as the basis.
                if (int.TryParse(flexSource.Slice(flexShrinkStart, flexShrinkLength), out flexShrink))
                {
                    rng = rangeParts[2];
                    flexShrinkLength = flexSource.Length;
                    int flexBasisStart = rng.Start.GetOffset(flexShrinkLength);
                    int flexBasisLength = rng.End.GetOffset(flexShrinkLength) - flexBasisStart;
                    flexBasis = flexSource.Slice(flexBasisStart, flexBasisLength);
                }
            }
        }

        // These flags are computed from the raw basis before the keyword switch below rewrites
        // flexBasisStr. They therefore describe the text the user wrote, not the final basis.
        bool containsCalculation = flexBasis.IndexOf("calc".AsSpan()) > -1;
        bool isAuto = containsCalculation || flexBasis == "auto";
        bool isPercentageBased = flexBasis.IndexOf('%') > -1 && !containsCalculation;
        // This is plain substring matching, so "em" also matches inside "rem", and any text
        // containing "px", "em", "vw" or "vh" counts as sized.
        bool hasSizeReference = flexBasis.IndexOf("px".AsSpan()) > -1 || flexBasis.IndexOf("rem".AsSpan()) > -1
            || flexBasis.IndexOf("em".AsSpan()) > -1 || flexBasis.IndexOf("vw".AsSpan()) > -1 || flexBasis.IndexOf("vh".AsSpan()) > -1;
        bool hasKnownSizeReference = containsCalculation || hasSizeReference;

        // Min and max are pinned to the basis only when the item can neither grow nor shrink. For
        // example, "0 0 200px" sets both min and max to 200px.
        bool shouldSetMinMaxWidthHeight = flexGrow <= 0 && flexShrink <= 0;
        Dictionary<string, string> properties = new(3);

        string flexBasisStr = flexBasis.ToString();

        switch (flexBasisStr)
        {
            // An empty basis, which is the default Flex, means share the space equally in a row,
            // or size to content in a column.
            case "":
                flexBasisStr = isHorizontalFlow ? "0%" : "auto";
                break;
            case "initial":
            case "nogrow":
                flexGrow = 0;
                flexBasisStr = "auto";
                break;
            case "grow":
                flexBasisStr = "100%";
                break;
            case "noshrink":
                flexShrink = 0;
                flexBasisStr = "auto";
                break;
            case "none":
                flexGrow = 0;
                flexShrink = 0;
                flexBasisStr = "auto";
                break;
            case "auto":
                break;
            default:
                // A bare number is read as a percentage, so "50" becomes "50%". An empty basis
                // cannot reach here because "" is handled by its own case.
                if (!hasKnownSizeReference)
                {
                    if (!isPercentageBased && !string.IsNullOrEmpty(flexBasisStr))
                    {
                        // alright, so one problem here is that, when zero is passed as a Flex parameter, it really means 0 (without the unit).
                        // that may not be appliable to em or other unit > 0.
                        // however it also may mean a user mistake.
                        // we're therefore adding a percentage unit to all milimeter reference scenarios,
                        // in that specific case, it's internally inferred so it really means 0%.
                        flexBasisStr += '%';
                    }
                }

                // A zero percentage counts as a known size so that it is written as the flex basis
                // instead of the "100%" fallback. "0px" is normalised to "0%" so the min/max step
                // below skips it.
                if (flexBasisStr == "0%")
                {
                    hasKnownSizeReference = true;
                }
                else if (flexBasisStr == "0px")
                {
                    flexBasisStr = "0%";
                }

                // A calc() basis is written as separate longhand properties, avoiding the
                // shorthand for calc values.
                if (containsCalculation)
                {
                    properties["flex-grow"] = $"{flexGrow}";
                    properties["flex-shrink"] = $"{flexShrink}";
                    properties["flex-basis"] = hasKnownSizeReference ? flexBasisStr : "100%";
                }
                else
                {
                    // A basis without a recognised unit or percentage falls back to 100%. For
                    // example, "33%" gives "flex:1 1 100%" while "200px" gives "flex:1 1 200px".
                    properties["flex"] = $"{flexGrow} {flexShrink} {(hasKnownSizeReference ? flexBasisStr : "100%")}";
                }
                break;
        }

        // Only the keyword cases reach this block, because the default case always sets "flex" or
        // "flex-grow" itself.
        if (!properties.ContainsKey("flex") && !properties.ContainsKey("flex-grow"))
        {
            if (containsCalculation)
            {
                properties["flex-grow"] = $"{flexGrow}";
                properties["flex-shrink"] = $"{flexShrink}";
                properties["flex-basis"] = $"{flexBasisStr}";
            }
            else
            {
                properties["flex"] = $"{flexGrow} {flexShrink} {flexBasisStr}";
            }
        }

        if (flexBasisStr != "0%" && flexBasisStr != "0px" && flexBasisStr != "auto")
        {
            // A min size is set only for a unit-sized basis that may grow, so the item never gets
            // smaller than its basis. For example, "1 1 200px" gives min-width:200px in a row.
            if (shouldSetMinMaxWidthHeight || (hasKnownSizeReference && flexGrow > 0))
            {
                properties[minFlexDimensionName] = flexBasisStr;
            }

            // A max size is set whenever the item may shrink and the basis is not auto or calc, so
            // the item never gets larger than its basis. For example, "33%" gives max-width:33%.
            if (shouldSetMinMaxWidthHeight || (!isAuto && flexShrink > 0))
            {
                properties[maxFlexDimensionName] = flexBasisStr;
            }
        }

        // If neither a min nor a max was added, the flex values are written again. This overwrites
        // the earlier entry under the same key, so no property appears twice.
        if (!properties.ContainsKey(minFlexDimensionName) && !properties.ContainsKey(maxFlexDimensionName))
        {
            if (containsCalculation)
            {
                properties["flex-grow"] = $"{flexGrow}";
                properties["flex-shrink"] = $"{flexShrink}";
                properties["flex-basis"] = $"{flexBasisStr}";
            }
            else
            {
                properties["flex"] = $"{flexGrow} {flexShrink} {flexBasisStr}";
            }
        }

        // Properties come out in insertion order. A later write to an existing key keeps that
        // key's original position.
        foreach (var kvp in properties)
        {
            builder.Append(kvp.Key).Append(':').Append(kvp.Value).Append(';');
        }
    }

    /// <summary>
    /// Appends a style to offset this container within its parent.
    /// </summary>
    private static void AppendOffsetStyle(string? offset, bool isHorizontalFlow, StringBuilder builder)
    {
        if (string.IsNullOrEmpty(offset))
        {
            return;
        }

        bool isPercentage = offset.IndexOf('%') > -1;

        // An offset without "px" or "%" is read as a percentage, so "10" becomes margin-left:10%.
        // Other units such as "rem" also get "%" appended.
        if (offset.IndexOf("px") <= -1 && !isPercentage)
        {
            offset += "%";
        }

        // The offset is applied as a margin on the start side of the parent's axis, so it follows
        // the parent's direction and not this container's own layout.
        if (isHorizontalFlow)
        {
            builder.Append("margin-left:").Append(offset).Append(';');
        }
        else
        {
            builder.Append("margin-top:").Append(offset).Append(';');
        }
    }

    /// <summary>
    /// Appends a style to hide this container.
    /// </summary>
    private static void AppendHideStyle(bool hide, StringBuilder builder)
    {
        if (!hide)
        {
            return;
        }

        // !important is used so that display:none beats the display:flex written earlier in the
        // same style and any user style.
        builder.Append("display:none !important;");
    }

    /// <summary>
    /// Gets the current container's breakpoint direction.
    /// </summary>
    /// <returns>Current direction</returns>
    private string GetCurrentDirection()
    {
        return _layoutBreakpointValues[_breakpoint] switch
        {
            LayoutDirection.Column => "column",
            LayoutDirection.ColumnReverse => "column",
            LayoutDirection.ColumnReverseWrap => "column",
            LayoutDirection.ColumnWrap => "column",
            LayoutDirection.InlineColumn => "column",
            LayoutDirection.InlineColumnReverse => "column",
            LayoutDirection.InlineColumnReverseWrap => "column",
            LayoutDirection.InlineColumnWrap => "column",
            _ => "row",
        };
    }

    /// <inheritdoc />
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        // The id is unique per instance and is what the parent direction lookup uses to find this
        // element.
        builder.AddAttribute(1, "id", _elementId);
        builder.AddAttribute(2, "style", _style);
        builder.AddAttribute(3, "class", _class);
        // data-direction exposes this container's own direction so that child containers can read
        // it as their parent direction.
        builder.AddAttribute(4, "data-direction", GetCurrentDirection());
        builder.AddContent(5, ChildContent);
        builder.CloseElement();
    }
}
