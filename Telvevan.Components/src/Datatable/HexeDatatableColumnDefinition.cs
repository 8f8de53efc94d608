/*
 * Describes one datatable column: its title, width, visibility, ordering and alignment. It also
 * builds the CSS class string for the column's header cell or body cell. The generic subclass adds
 * RenderContent, which renders a row's cell and by default wraps the caller's Content in a div.
 * Subclasses and the column builder swap RenderContent for other renderers.
 */
using System.Text;
using Microsoft.AspNetCore.Components;

using Telvevan.MVVM.Enums;

namespace Telvevan.Components.Datatable;

public abstract class HexeDatatableColumnDefinition
{
    private const string COL_WIDTH_CSS_VAR = "--col-width-";
    /// <summary>
    /// Static and shared by every column and type argument, so GetCssClasses holds a lock on it
    /// while building the class string.
    /// </summary>
    private static readonly StringBuilder _cssClassBuilder = new StringBuilder(32);

    internal string? RenderWidth { get; set; }
    /// <summary>
    /// The CSS variable name adds the column Id to the prefix, so Id 3 gives "--col-width-3". Names
    /// stay distinct only while column Ids are distinct.
    /// </summary>
    internal string CssColumnWidthVariable => $"{COL_WIDTH_CSS_VAR}{Id}";
    public int Id { get; init; }
    public string? Title { get; init; }
    public string? Width { get; init; }
    public bool IsOrderable { get; init; }
    public bool IsDefaultHidden { get; init; }
    public Func<bool>? IsHidden { get; init; }
    public DatatableCellContentAlignment Alignment { get; init; }
    public bool NoGrow { get; set; } = false;

    /// <summary>
    /// Starts from the header or body base class, then appends space-prefixed flags. For example, a
    /// header call on an orderable, right-aligned, NoGrow column returns
    /// "hexe-datatable-header-cell is-orderable align-right flex-grow-0". A body call on a
    /// left-aligned column returns just "hexe-datatable-cell".
    /// </summary>
    internal string GetCssClasses(bool isWithinHeader = false)
    {
        lock (_cssClassBuilder)
        {
            // The builder is shared by all columns, so without Clear the text from the previous
            // call would prefix this one.
            _cssClassBuilder.Clear();
            if (isWithinHeader)
            {
                _cssClassBuilder.Append("hexe-datatable-header-cell");
                if (IsOrderable)
                {
                    _cssClassBuilder.Append(" is-orderable"); // Leading space intentional
                }
            }
            else
            {
                _cssClassBuilder.Append("hexe-datatable-cell");
            }
            // Alignments other than Center and Right map to null, and appending a null string adds
            // nothing.
            _cssClassBuilder.Append(Alignment switch  // Leading space intentional
            {
                DatatableCellContentAlignment.Center => " align-center",
                DatatableCellContentAlignment.Right => " align-right",
                _ => null
            });
            if (NoGrow)
            {
                _cssClassBuilder.Append(" flex-grow-0"); // Leading space intentional
            }
            return _cssClassBuilder.ToString();
        }
    }
}

public class HexeDatatableColumnDefinition<TItem> : HexeDatatableColumnDefinition
{
    public RenderFragment<TItem>? Content { get; init; }
    /// <summary>
    /// This is the fragment actually rendered for a cell; the default set in the constructor only
    /// wraps Content. Boolean and progress columns replace it in their constructors. The builder
    /// replaces it for custom renders that need no padding.
    /// </summary>
    internal RenderFragment<TItem> RenderContent { get; set; }

    public HexeDatatableColumnDefinition()
    {
        RenderContent = context => builder =>
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "hexe-datatable-cell-content");
            builder.AddContent(2, Content, context);
            builder.CloseElement();
        };
    }
}
