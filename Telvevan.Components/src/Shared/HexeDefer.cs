using System.ComponentModel;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Shared
{
    /// <summary>
    /// Component that renders its child content.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public sealed class HexeDefer : ComponentBase
    {
        /// <summary>
        /// Gets or sets the content to display.
        /// </summary>
        [Parameter]
        public RenderFragment? ChildContent { get; set; }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Renders the child content as is, adding no wrapper element.
            builder.AddContent(0, ChildContent);
        }
    }
}
