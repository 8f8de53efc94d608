/*
 * Shows a boolean column as a disabled, read-only checkbox. It replaces the base div wrapper, so
 * Content is not rendered.
 */
using Telvevan.Components.Inputs;

namespace Telvevan.Components.Datatable;

public class HexeDatatableColumnDefinitionBoolean<TItem> : HexeDatatableColumnDefinition<TItem>
{
    public Func<TItem, bool>? Value { get; init; }

    public HexeDatatableColumnDefinitionBoolean()
    {
        RenderContent = context => builder =>
        {
            // Value
            builder.OpenComponent<HexeCheckBox>(0);
            // Value must be set before the first render. It is evaluated per row on every render.
            builder.AddAttribute(1, "Checked", Value!(context));
            builder.AddAttribute(2, "Disabled", true);
            builder.CloseComponent();
        };
    }
}
