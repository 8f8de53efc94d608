/*
 * Lays out and renders a Sankey-style diagram as an SVG Blazor component, with elements placed in
 * columns by their key's level and links drawn as curved bands from a source's right edge to a
 * target's left edge. UpdateRenderSize reads the parent width through JS interop and derives the
 * column count, item width, gap and total height, then UpdateRenderElements rebuilds two caches:
 * positioned elements per level, and link shapes. BuildRenderTree and the mouse handlers only read
 * or flag these caches, so the layout must run first. Within this class, re-layout happens after
 * initialization when Elements changes and on every parent resize. Mouse movement hit-tests the
 * cache to highlight one element, its connectors and its links, and leaving the SVG clears every
 * flag.
 */
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using Telvevan.Common.Helpers;
using Telvevan.Components.Annotations;
using Telvevan.Components.InteractableSvg;
using Telvevan.Components.Interops;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Charts;

[OptimizeSetParameters]
public partial class HexeSankeyDiagram : HexeInteractableSvgComponentBase
{
    /// <summary>
    /// Layout constants in SVG user units; PADDING frames the drawing and separates stacked items,
    /// while the title, subtitle and description values place text rows inside an item.
    /// </summary>
    public const int VERTICAL_GAP = 12;
    public const int PADDING = 12;
    public const int ITEM_TITLE_HEIGHT = 26;
    public const int SUBTITLE_ITEM_HEIGHT = 20;
    public const int DESCRIPTION_MARGIN_TOP = 10;
    public const float DESCRIPTION_ROW_HEIGHT = 17.2f;
    /// <summary>
    /// Width of the connector bars on an item's sides; titles on levels above 0 are shifted right
    /// by it to clear the left bar.
    /// </summary>
    const int CONNECTOR_WIDTH = 6;
    private int _totalWidth;
    private int _totalHeight;
    private int _horizontalGap;
    private int _itemWidth;
    private int _levelsCount;
    /// <summary>
    /// Key of the element under the pointer, or null when none; compared on each move so the tree
    /// is only re-rendered when it changes.
    /// </summary>
    private HexeSankeyDiagramElementKey? _highlightedElementKey;
    /// <summary>
    /// One slot per entry in Links; a link whose source or target is not placed is skipped, so
    /// trailing slots stay null and every reader null-checks.
    /// </summary>
    private HexeSankeyDiagramLinkRenderElement[] _linkRenderElementsCache;
    /// <summary>
    /// After layout, holds one dictionary for every level from 0 to _levelsCount - 1, empty levels
    /// included; within a level, a repeated element key keeps only the last element.
    /// </summary>
    private readonly Dictionary<int, Dictionary<HexeSankeyDiagramElementKey, HexeSankeyDiagramRenderElement>> _renderElementsCacheByLevel;
    private readonly IClientApplicationConfiguration _applicationConfiguration;

    /// <summary>
    /// Until the first layout these defaults give a single 250-wide column with a 12-unit gap and
    /// empty caches.
    /// </summary>
    public HexeSankeyDiagram(IClientApplicationConfiguration applicationConfiguration)
    {
        this.Elements = new List<HexeSankeyDiagramElement>();
        this.Links = new List<HexeSankeyDiagramElementLink>();
        this._horizontalGap = VERTICAL_GAP;
        this._itemWidth = 250;
        this._levelsCount = 1;
        this._linkRenderElementsCache = [];
        this._renderElementsCacheByLevel = new Dictionary<int, Dictionary<HexeSankeyDiagramElementKey, HexeSankeyDiagramRenderElement>>();
        this._applicationConfiguration = applicationConfiguration;

        this._trackParameterChanges = true;
    }

    [Parameter] public List<HexeSankeyDiagramElement> Elements { get; set; }
    [Parameter] public List<HexeSankeyDiagramElementLink> Links { get; set; }

    /// <summary>
    /// Rebuilds the layout for a new element list; before initialization it returns early and no
    /// layout is computed here.
    /// </summary>
    [ObserveParameterChange(nameof(Elements))]
    void OnElementsChanged(List<HexeSankeyDiagramElement> _)
    {
        if (!this.IsInitialized)
            return;

        this.UpdateRenderSize();
        this.StateHasChanged();
    }

    /// <summary>
    /// The layout depends on the measured parent width, so every resize recomputes sizes and all
    /// cached positions.
    /// </summary>
    protected override void OnParentElementResize()
    {
        base.OnParentElementResize();

        this.UpdateRenderSize();
        this.StateHasChanged();
    }

    /// <summary>
    /// Finds the column from x and hit-tests only that column's elements, then refreshes highlight
    /// flags if the hovered element changed.
    /// </summary>
    protected override void OnMouseMove(float x, float y)
    {
        base.OnMouseMove(x, y);

        // The stride is item width plus gap, ignoring the left padding; for example, with width
        // 300 and gap 376, x = 700 gives 700 / 676 = level 1.
        int levelIndex = (int)(x / (this._itemWidth + this._horizontalGap));
        Point positionPoint = new((int)x, (int)y);

        // A level with no cache entry, or a point outside every rectangle, yields null, meaning
        // nothing is hovered.
        var sourceElement = this._renderElementsCacheByLevel.TryGetValue(levelIndex, out var levelElements)
            ? levelElements.Values.FirstOrDefault(element => new Rectangle(element.Position, element.Size).Contains(positionPoint))
            : null;

        var mustRedraw = this._highlightedElementKey != sourceElement?.Element.Key;

        if (mustRedraw)
        {
            this._highlightedElementKey = sourceElement?.Element.Key;
            var renderElements = this._renderElementsCacheByLevel.Values.SelectMany(elementByLevel => elementByLevel.Values);

            foreach (var element in renderElements)
            {
                // Each element is first reset to plain or highlighted, and the link loop below may
                // then switch on one of its connectors.
                element.IsHighlighted = element.Element.Key == this._highlightedElementKey;
                element.IsLeftConnectorHighlighted = element.IsHighlighted;
                element.IsRightConnectorHighlighted = element.IsHighlighted;

                foreach (HexeSankeyDiagramLinkRenderElement? linkElement in this._linkRenderElementsCache)
                {
                    if (linkElement is null)
                        continue;

                    if (linkElement.Link.FirstElementId != element.Element.Key && linkElement.Link.SecondElementId != element.Element.Key)
                        continue;

                    // A link follows the state of the element being visited, but is forced on when
                    // either end is the hovered element, so visiting its other end later cannot
                    // turn it off.
                    linkElement.IsHighlighted = element.IsHighlighted;

                    // When the hovered element is the source, the target's left connector lights,
                    // since links enter there; when it is the target, the source's right connector
                    // lights.
                    if (linkElement.Link.FirstElementId == this._highlightedElementKey)
                    {
                        linkElement.IsHighlighted = true;
                        element.IsLeftConnectorHighlighted = true;
                    }
                    else if (linkElement.Link.SecondElementId == this._highlightedElementKey)
                    {
                        linkElement.IsHighlighted = true;
                        element.IsRightConnectorHighlighted = true;
                    }

                }
            }

            this.StateHasChanged();
        }
    }

    /// <summary>
    /// Clears every highlight flag and re-renders, so no element stays lit after the pointer
    /// leaves.
    /// </summary>
    protected override void OnMouseLeave()
    {
        base.OnMouseLeave();

        this._highlightedElementKey = null;

        var renderElements = this._renderElementsCacheByLevel.Values.SelectMany(elementByLevel => elementByLevel.Values);

        foreach (var element in renderElements)
        {
            element.IsHighlighted = false;
            element.IsLeftConnectorHighlighted = false;
            element.IsRightConnectorHighlighted = false;
        }

        foreach (HexeSankeyDiagramLinkRenderElement? linkElement in this._linkRenderElementsCache)
        {
            if (linkElement is null)
                continue;

            linkElement.IsHighlighted = false;
        }

        this.StateHasChanged();
    }

    /// <summary>
    /// Recomputes every size from the parent width and the elements, then rebuilds positions, which
    /// depend on the values set here.
    /// </summary>
    private void UpdateRenderSize()
    {
        // Column count is the highest level plus one; an empty list gives 0 + 1 = 1 column.
        this._levelsCount = this.Elements.Select(element => element.Key.Level).DefaultIfEmpty(0).Max() + 1;

        // Subtracts 8 from the measured parent width and floors the result at 0; a zero width
        // later suppresses all drawing.
        this._totalWidth = Math.Max(0, (int)HexeJsInterops.Dom.GetParentWidth(this.SvgId, true, 1) - 8);
        // Each item takes 60% of an equal column share, capped at 400; for example, width 1000
        // with 2 levels gives 500 * 0.6 = 300.
        this._itemWidth = (int)Math.Min(this._totalWidth / this._levelsCount * 0.60M, 400);
        // The width not used by items and the two paddings is split evenly between the column pairs.
        // Example: 1000 - 12 - 12 - 2 * 300 = 376. With one level the gap is never used to place anything.
        this._horizontalGap = (this._totalWidth - PADDING - PADDING - (this._itemWidth * this._levelsCount)) / Math.Max(1, this._levelsCount - 1);

        // Height is the tallest column, where each item adds its margins, its height and PADDING,
        // plus top and bottom padding; no elements gives 100 + 24 = 124.
        this._totalHeight = this.Elements.GroupBy(element => element.Key.Level).Select(elementGroup => elementGroup.Sum(element => element.MarginBottom.GetValueOrDefault() + element.MarginTop.GetValueOrDefault() + element.Height + PADDING)).DefaultIfEmpty(100).Max() + PADDING + PADDING;

        this.UpdateRenderElements();
    }

    /// <summary>
    /// Rebuilds both caches; elements whose level falls outside 0 to _levelsCount - 1 are never
    /// placed.
    /// </summary>
    private void UpdateRenderElements()
    {
        this._renderElementsCacheByLevel.Clear();

        for (int levelIndex = 0; levelIndex < this._levelsCount; ++levelIndex)
        {
            // Each column is stacked from the top in the order elements appear in Elements.
            int currentY = PADDING;
            this._renderElementsCacheByLevel[levelIndex] = new Dictionary<HexeSankeyDiagramElementKey, HexeSankeyDiagramRenderElement>();
            var levelElements = this.Elements.Where(element => element.Key.Level == levelIndex);

            foreach (var element in levelElements)
            {
                // With width 300 and gap 376, level 1 starts at 676 + 12 = 688, and its item ends
                // at 988, leaving the final 12-unit padding of a 1000 width.
                int posX = (levelIndex * (this._itemWidth + this._horizontalGap)) + PADDING;
                int posY = currentY + element.MarginTop.GetValueOrDefault();

                HexeSankeyDiagramRenderElement renderElement = new()
                {
                    Element = element,
                    Position = new Point(posX, posY),
                    Size = new Size(this._itemWidth, element.Height)
                };

                this._renderElementsCacheByLevel[levelIndex][element.Key] = renderElement;

                // The next item starts below this one plus PADDING and this item's bottom margin;
                // its own top margin is added when it is placed.
                currentY = renderElement.Position.Y + renderElement.Size.Height + PADDING + element.MarginBottom.GetValueOrDefault();
            }
        }

        // Advances only for links that get placed, so placed links fill the array from the front.
        int linkElementIndex = 0;

        this._linkRenderElementsCache = new HexeSankeyDiagramLinkRenderElement[this.Links.Count];

        // OrderBy is stable and GroupBy keeps first appearance order, so links from one source
        // stay in list order, and that order stacks their bands down the source edge.
        var sortedLinks = this.Links.OrderBy(link => link.FirstElementId.Level);
        var linksByElementKey = sortedLinks.GroupBy(link => link.FirstElementId);

        foreach (var linkGroup in linksByElementKey)
        {
            // The level indexer throws KeyNotFoundException when a link's source level has no
            // cache entry, so link endpoints must use levels found among Elements.
            if (!this._renderElementsCacheByLevel[linkGroup.Key.Level].TryGetValue(linkGroup.Key, out var sourceRenderElement))
                continue;

            // Running offset down the source's right edge, so each link from this source starts
            // where the previous band ended.
            float heightOffsetSourceElement = 0;

            foreach (var link in linkGroup)
            {
                if (!this._renderElementsCacheByLevel[link.SecondElementId.Level].TryGetValue(link.SecondElementId, out var targetRenderElement))
                    continue;

                var leftX = sourceRenderElement.Position.X + this._itemWidth;
                var leftY = sourceRenderElement.Position.Y + heightOffsetSourceElement;

                // Band thickness at the source comes from the source height and the link
                // percentage, through NumberHelper.CalculateValuePercentage.
                var leftHeight = (float)NumberHelper.CalculateValuePercentage(sourceRenderElement.Size.Height, link.Percentage);

                var rightX = targetRenderElement.Position.X;
                var rightY = targetRenderElement.Position.Y;
                // The target end is never thicker than the target item, and it is centered
                // vertically; for example, height 100 and band 40 give an offset of 30, so all
                // links into one target share that centered spot.
                var rightHeight = Math.Min(leftHeight, targetRenderElement.Size.Height);

                rightY += (int)(targetRenderElement.Size.Height - rightHeight) / 2;

                // The clip polygon trims a line stroked LineHeight wide to the band's true tapered
                // outline; LineLength is the straight distance between the band mid-points plus
                // 10, and it feeds the dash rule in the style block.
                this._linkRenderElementsCache[linkElementIndex] = new HexeSankeyDiagramLinkRenderElement()
                {
                    Link = link,
                    ClippingPath = GenerateSShapePolygon(leftX, leftY, leftHeight, rightX, rightY, rightHeight),
                    LinePath = GenerateSShapeLine(leftX, leftY, leftHeight, rightX, rightY, rightHeight),
                    LineHeight = (int)Math.Max(leftHeight, rightHeight),
                    LineLength = (int)Math.Sqrt(Math.Pow(rightX - leftX, 2) + Math.Pow((rightY + (rightHeight / 2)) - (leftY + (leftHeight / 2)), 2)) + DESCRIPTION_MARGIN_TOP,
                    TextPosition = new Point(leftX + PADDING, (int)(leftY + (leftHeight / 2) + 4))
                };

                heightOffsetSourceElement += leftHeight;

                ++linkElementIndex;
            }
        }
    }

    /// <summary>
    /// Builds a closed SVG path: a cubic curve along the top from source to target, a straight drop
    /// at the target, a cubic curve back along the bottom, then a close. Intensity is clamped to
    /// 0.1 to 1, and control points sit that share of the horizontal distance in from each end; for
    /// example, distance 376 at 0.4 gives 150.4.
    /// </summary>
    public static string GenerateSShapePolygon(float leftX, float leftY, float leftHeight, float rightX, float rightY, float rightHeight, float curveIntensity = 0.4f)
    {
        curveIntensity = Math.Max(0.1f, Math.Min(1.0f, curveIntensity));

        var topLeft = new PointF(leftX, leftY);
        var bottomLeft = new PointF(leftX, leftY + leftHeight);
        var topRight = new PointF(rightX, rightY);
        var bottomRight = new PointF(rightX, rightY + rightHeight);

        var xDiff = Math.Abs(rightX - leftX);

        var controlOffset = xDiff * curveIntensity;

        var topControl1 = new PointF(leftX + controlOffset, leftY);
        var topControl2 = new PointF(rightX - controlOffset, rightY);
        var bottomControl1 = new PointF(leftX + controlOffset, leftY + leftHeight);
        var bottomControl2 = new PointF(rightX - controlOffset, rightY + rightHeight);

        var pathData = new StringBuilder();

        // Invariant culture keeps '.' as the decimal separator that SVG path data requires,
        // whatever the current locale.
        pathData.AppendFormat(CultureInfo.InvariantCulture, "M {0:F2},{1:F2} ", topLeft.X, topLeft.Y);
        pathData.AppendFormat(CultureInfo.InvariantCulture, "C {0:F2},{1:F2} {2:F2},{3:F2} {4:F2},{5:F2} ", topControl1.X, topControl1.Y, topControl2.X, topControl2.Y, topRight.X, topRight.Y);
        pathData.AppendFormat(CultureInfo.InvariantCulture, "L {0:F2},{1:F2} ", bottomRight.X, bottomRight.Y);
        // The bottom edge runs from right to left, so its two control points are given in reverse
        // order.
        pathData.AppendFormat(CultureInfo.InvariantCulture, "C {0:F2},{1:F2} {2:F2},{3:F2} {4:F2},{5:F2} ", bottomControl2.X, bottomControl2.Y, bottomControl1.X, bottomControl1.Y, bottomLeft.X, bottomLeft.Y); ;
        pathData.Append("Z");

        return pathData.ToString();
    }

    /// <summary>
    /// Builds the same S-curve through the mid-points of both ends as an open path, which is
    /// stroked to form the band.
    /// </summary>
    public static string GenerateSShapeLine(float leftX, float leftY, float leftHeight, float rightX, float rightY, float rightHeight, float curveIntensity = 0.4f)
    {
        curveIntensity = Math.Max(0.1f, Math.Min(1.0f, curveIntensity));

        var leftMiddleY = leftHeight / 2;
        var rightMiddleY = rightHeight / 2;

        var left = new PointF(leftX, leftY + leftMiddleY);
        var right = new PointF(rightX, rightY + rightMiddleY);

        var xDiff = Math.Abs(rightX - leftX);

        var controlOffset = xDiff * curveIntensity;

        var control1 = new PointF(leftX + controlOffset, leftY + leftMiddleY);
        var control2 = new PointF(rightX - controlOffset, rightY + rightMiddleY);

        StringBuilder pathData = new StringBuilder();

        pathData.AppendFormat(CultureInfo.InvariantCulture, "M {0:F2},{1:F2} ", left.X, left.Y);
        pathData.AppendFormat(CultureInfo.InvariantCulture, "C {0:F2},{1:F2} {2:F2},{3:F2} {4:F2},{5:F2} ", control1.X, control1.Y, control2.X, control2.Y, right.X, right.Y);

        return pathData.ToString();
    }

    /// <summary>
    /// Emits one style rule per distinct link length, then the SVG with column backgrounds, items,
    /// links and border. Sequence numbers are fixed at each call site, which Blazor diffing relies
    /// on, and keyed groups let items match across renders.
    /// </summary>
    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "style");

        // Null slots map to 0 and are skipped below; with dasharray and dashoffset both equal to
        // the length, the stroke starts fully offset.
        foreach (int lineLength in this._linkRenderElementsCache.Select(link => link?.LineLength ?? 0).Distinct())
        {
            if (lineLength == 0)
                continue;

            builder.AddMarkupContent(1, $"\n.path-{lineLength} {{\n    stroke-dasharray: {lineLength};\n    stroke-dashoffset: {lineLength};\n}}\n");
        }

        builder.CloseElement();

        builder.OpenElement(2, "svg");
        builder.AddAttribute(3, "xmlns", "http://www.w3.org/2000/svg");
        builder.AddAttribute(4, "width", this._totalWidth);
        builder.AddAttribute(5, "height", this._totalHeight);
        builder.AddAttribute(6, "viewBox", $"0 0 {this._totalWidth} {this._totalHeight}");
        builder.AddAttribute(7, "id", this.SvgId);
        builder.AddAttribute(8, "class", "hexe-sankey-diagram");
        builder.AddAttribute(9, "fill", "transparent");

        // With no usable width, only an empty SVG shell is rendered.
        if (this._totalWidth > 0)
        {
            builder.OpenElement(10, "defs");
            // A horizontal gradient, from x1 = 0 to x2 = 1, whose colors follow the dark or light
            // theme setting.
            builder.OpenElement(11, "linearGradient");
            builder.AddAttribute(12, "id", "section_background");
            builder.AddAttribute(13, "x1", "0");
            builder.AddAttribute(14, "y1", "0");
            builder.AddAttribute(15, "x2", "1");
            builder.AddAttribute(16, "y2", "0");

            if (this._applicationConfiguration.UseDarkTheme)
                builder.AddMarkupContent(17, "<stop stop-color=\"#2b2c2d\" offset=\"0\"></stop><stop stop-color=\"#252525\" offset=\"1\"></stop>");
            else
                builder.AddMarkupContent(18, "<stop stop-color=\"#ffffff\" offset=\"0\"></stop><stop stop-color=\"#f4f4f4\" offset=\"1\"></stop>");

            builder.CloseElement();
            builder.CloseElement();

            for (int levelIndex = 0; levelIndex < this._levelsCount; ++levelIndex)
            {
                // Column bands cover padding and gaps; with item 300, gap 376 and 2 levels, level
                // 0 spans 0 to 312 and level 1 spans 312 to 1000.
                int sectionX = levelIndex * this._itemWidth;
                int sectionWidth = this._itemWidth;

                if (levelIndex == 0 || levelIndex == this._levelsCount - 1)
                    sectionWidth += PADDING;

                if (levelIndex > 0)
                {
                    sectionWidth += this._horizontalGap;
                    sectionX += PADDING + ((levelIndex - 1) * this._horizontalGap);
                }

                builder.OpenElement(19, "g");
                builder.SetKey(levelIndex);

                builder.OpenElement(20, "rect");
                builder.AddAttribute(21, "x", sectionX);
                builder.AddAttribute(22, "y", "0");
                builder.AddAttribute(23, "height", this._totalHeight);
                builder.AddAttribute(24, "width", sectionWidth);
                builder.AddAttribute(25, "fill", "url(#section_background)");
                builder.CloseElement();

                builder.OpenElement(26, "rect");
                builder.AddAttribute(27, "x", sectionX);
                builder.AddAttribute(28, "y", "0");
                builder.AddAttribute(29, "height", this._totalHeight);
                builder.AddAttribute(30, "width", sectionWidth);
                builder.AddAttribute(31, "class", "section-darken-background");
                // Each later column gets another 0.03 of darkening opacity.
                builder.AddAttribute(32, "fill-opacity", ChartHelper.FormatNumber(levelIndex * 0.03f));
                builder.CloseElement();

                // A separator is drawn on the right edge of every column except the last.
                if (levelIndex < this._levelsCount - 1)
                {
                    builder.OpenElement(33, "line");
                    builder.AddAttribute(34, "x1", sectionX + sectionWidth - 1);
                    builder.AddAttribute(35, "x2", sectionX + sectionWidth - 1);
                    builder.AddAttribute(36, "y1", "0");
                    builder.AddAttribute(37, "y2", this._totalHeight);
                    builder.AddAttribute(38, "class", "section-separator");
                    builder.CloseElement();
                }

                builder.CloseElement();

                foreach (var renderElement in this._renderElementsCacheByLevel[levelIndex].Values)
                {
                    int textOffsetY = ITEM_TITLE_HEIGHT;
                    int textOffsetX = PADDING;

                    if (levelIndex > 0)
                        textOffsetX += CONNECTOR_WIDTH;

                    string? highlightedClass = renderElement.IsHighlighted ? "highlighted" : null;
                    // Clip ids come from the element key so each item's text is clipped to its own
                    // rectangle, PADDING narrower than the item.
                    string clippingPathId = "item-clipping-path-" + renderElement.Element.Key.ToString();

                    builder.OpenElement(39, "g");
                    builder.SetKey(renderElement.Element.Key);

                    builder.OpenElement(40, "defs");
                    builder.OpenElement(41, "clipPath");
                    builder.AddAttribute(42, "id", clippingPathId);
                    builder.OpenElement(43, "rect");
                    builder.AddAttribute(44, "x", renderElement.Position.X);
                    builder.AddAttribute(45, "y", renderElement.Position.Y);
                    builder.AddAttribute(46, "height", renderElement.Size.Height);
                    builder.AddAttribute(47, "width", renderElement.Size.Width - PADDING);
                    builder.CloseElement();
                    builder.CloseElement();
                    builder.CloseElement();

                    builder.OpenElement(48, "rect");
                    builder.AddAttribute(49, "x", renderElement.Position.X);
                    builder.AddAttribute(50, "y", renderElement.Position.Y);
                    builder.AddAttribute(51, "height", renderElement.Size.Height);
                    builder.AddAttribute(52, "width", renderElement.Size.Width);
                    // A null class appends nothing, leaving only the base class and a trailing
                    // space.
                    builder.AddAttribute(53, "class", "diagram-item " + highlightedClass);
                    builder.AddAttribute(54, "rx", "8");
                    builder.CloseElement();

                    builder.OpenElement(55, "text");
                    builder.AddAttribute(56, "class", "diagram-item-title " + highlightedClass);
                    builder.AddAttribute(57, "x", renderElement.Position.X + textOffsetX);
                    builder.AddAttribute(58, "y", renderElement.Position.Y + textOffsetY);
                    builder.AddAttribute(59, "clip-path", "url(#" + clippingPathId + ")");
                    builder.AddContent(60, renderElement.Element.Title);
                    builder.CloseElement();

                    if (!string.IsNullOrEmpty(renderElement.Element.Subtitle))
                    {
                        textOffsetY += SUBTITLE_ITEM_HEIGHT;

                        builder.OpenElement(61, "text");
                        builder.AddAttribute(62, "class", "diagram-item-subtitle " + highlightedClass);
                        builder.AddAttribute(63, "x", renderElement.Position.X + textOffsetX);
                        builder.AddAttribute(64, "y", renderElement.Position.Y + textOffsetY);
                        builder.AddAttribute(65, "clip-path", "url(#" + clippingPathId + ")");
                        builder.AddContent(66, renderElement.Element.Subtitle);
                        builder.CloseElement();
                    }

                    // The description is added as raw markup, not encoded text, inside a
                    // foreignObject sized to the space left below the title rows.
                    if (!string.IsNullOrEmpty(renderElement.Element.Description))
                    {
                        textOffsetY += DESCRIPTION_MARGIN_TOP;

                        builder.OpenElement(67, "foreignObject");
                        builder.AddAttribute(68, "x", renderElement.Position.X + textOffsetX);
                        builder.AddAttribute(69, "y", renderElement.Position.Y + textOffsetY);
                        builder.AddAttribute(70, "width", this._itemWidth - PADDING - PADDING - CONNECTOR_WIDTH);
                        builder.AddAttribute(71, "height", renderElement.Size.Height - PADDING - textOffsetY);
                        builder.OpenElement(72, "p");
                        builder.AddAttribute(73, "class", "diagram-item-body-text " + highlightedClass);
                        builder.AddContent(74, (MarkupString)renderElement.Element.Description);
                        builder.CloseElement();
                        builder.CloseElement();
                    }

                    // Left connectors appear on items of every column except the first, and right
                    // connectors on every column except the last; each is nudged 0.3 outward.
                    if (levelIndex > 0)
                    {
                        builder.OpenElement(75, "rect");
                        builder.AddAttribute(76, "x", ChartHelper.FormatNumber(renderElement.Position.X - 0.3f));
                        builder.AddAttribute(77, "y", renderElement.Position.Y);
                        builder.AddAttribute(78, "height", renderElement.Size.Height);
                        builder.AddAttribute(79, "width", CONNECTOR_WIDTH);
                        builder.AddAttribute(80, "class", "diagram-item-connector " + (renderElement.IsLeftConnectorHighlighted ? "highlighted" : null));
                        builder.CloseElement();
                    }

                    if (levelIndex < this._levelsCount - 1)
                    {
                        builder.OpenElement(81, "rect");
                        builder.AddAttribute(82, "x", ChartHelper.FormatNumber(renderElement.Position.X + this._itemWidth - CONNECTOR_WIDTH + 0.3f));
                        builder.AddAttribute(83, "y", renderElement.Position.Y);
                        builder.AddAttribute(84, "height", renderElement.Size.Height);
                        builder.AddAttribute(85, "width", CONNECTOR_WIDTH);
                        builder.AddAttribute(86, "class", "diagram-item-connector " + (renderElement.IsRightConnectorHighlighted ? "highlighted" : null));
                        builder.CloseElement();
                    }

                    builder.CloseElement();
                }
            }

            // Links are drawn after all items, so bands overlay the columns and item rectangles.
            foreach (HexeSankeyDiagramLinkRenderElement? linkElement in this._linkRenderElementsCache)
            {
                if (linkElement is null)
                    continue;

                builder.OpenElement(87, "g");

                builder.OpenElement(88, "defs");
                builder.OpenElement(89, "clipPath");
                builder.AddAttribute(90, "id", linkElement.Link.LinkId);
                builder.OpenElement(91, "path");
                builder.AddAttribute(92, "d", linkElement.ClippingPath);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(93, "path");
                builder.AddAttribute(94, "d", linkElement.LinePath);
                // The path-{length} class picks up the matching dash rule from the style block.
                builder.AddAttribute(95, "class", "diagram-items-link " + (linkElement.IsHighlighted ? "highlighted" : null) + " path-" + linkElement.LineLength.ToString());
                builder.AddAttribute(96, "stroke-width", linkElement.LineHeight);
                builder.AddAttribute(97, "clip-path", "url(#" + linkElement.Link.LinkId.ToString() + ")");
                builder.CloseElement();

                builder.OpenElement(98, "text");
                builder.AddAttribute(99, "x", linkElement.TextPosition.X);
                builder.AddAttribute(100, "y", linkElement.TextPosition.Y);
                builder.AddAttribute(101, "class", "diagram-items-link-label");
                // The label shows the raw percentage value followed by " %".
                builder.AddContent(102, linkElement.Link.Percentage);
                builder.AddMarkupContent(103, " %");
                builder.CloseElement();

                builder.CloseElement();
            }

            // Border inset by 1 on each side so its stroke stays inside the SVG bounds.
            builder.OpenElement(104, "rect");
            builder.AddAttribute(105, "x", "1");
            builder.AddAttribute(106, "y", "1");
            builder.AddAttribute(107, "rx", "6");
            builder.AddAttribute(108, "width", this._totalWidth - 2);
            builder.AddAttribute(109, "height", this._totalHeight - 2);
            builder.AddAttribute(110, "class", "outer-border");
            builder.CloseElement();
        }

        builder.CloseElement();
    }

    /// <summary>
    /// Placed element with its rectangle and the highlight flags that the mouse handlers set and
    /// BuildRenderTree reads.
    /// </summary>
    private sealed class HexeSankeyDiagramRenderElement
    {
        public required HexeSankeyDiagramElement Element { get; set; }
        public Point Position { get; set; }
        public Size Size { get; set; }
        public bool IsHighlighted { get; set; }
        public bool IsLeftConnectorHighlighted { get; set; }
        public bool IsRightConnectorHighlighted { get; set; }
    }

    /// <summary>
    /// Precomputed link geometry and its highlight flag, rebuilt on each layout.
    /// </summary>
    private sealed class HexeSankeyDiagramLinkRenderElement
    {
        public required HexeSankeyDiagramElementLink Link { get; set; }
        public required string LinePath { get; set; }
        public required int LineHeight { get; set; }
        public required int LineLength { get; set; }
        public required string ClippingPath { get; set; }
        public Point TextPosition { get; set; }
        public bool IsHighlighted { get; set; }
    }
}
