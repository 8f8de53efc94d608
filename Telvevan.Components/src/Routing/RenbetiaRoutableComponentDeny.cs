/*
 * Routable page shown when access to a route is denied. Activating it sets the navigation title.
 * It renders a danger alert with a fixed message above a bottom app bar that holds a single
 * back-arrow button. The button calls the inherited RemoveFromNavigation, so leaving goes through
 * the navigation service and not through a plain link.
 */
using Telvevan.Components.Alerts;
using Telvevan.Components.BottomAppBar;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components.Rendering;

namespace Telvevan.Components.Routing
{
    /// <summary>
    /// Componente navigabile built-in del framework `Telvevan.Components` da utilizzare per forzare la de-navigazione sull'url specificato
    /// </summary>
    public class RenbetiaRoutableComponentDeny : RenbetiaRoutableComponent
    {
        /// <inheritdoc />
        protected override void OnRouteActivate()
        {
            base.OnRouteActivate();
            // SetLocalizedTitle dereferences RouteData.Uri, so RouteData must already be set when
            // activation runs; it also pushes the title to the navigation service's in-progress
            // entry.
            SetLocalizedTitle("Non autorizzato");
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            // Sequence numbers are fixed literals so the renderer can match elements across
            // renders; each number must stay unique within this method.
            __builder.OpenComponent<RenbetiaAlert>(0);
            __builder.AddComponentParameter(1, "Severity", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Shared.HexeSeverity>(HexeSeverity.Danger));
            __builder.AddAttribute(2, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.AddMarkupContent(3, "    Non si dispone dei requisiti richiesti per poter visualizzare questa pagina\r\n");
            }));
            __builder.CloseComponent();
            __builder.AddMarkupContent(4, "\r\n\r\n");
            __builder.OpenComponent<HexeBottomAppBar>(5);
            // Height is read from RenbetiaTheme.CURRENT on every render, so the bar follows the
            // current theme's value.
            __builder.AddComponentParameter(6, "Height", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<string>(RenbetiaTheme.CURRENT.BottomAppBarHeight));
            __builder.AddAttribute(7, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder2) => {
                __builder2.OpenComponent<HexeBottomAppBarDefinition>(8);
                __builder2.AddComponentParameter(9, "Position", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.BottomAppBar.HexeBottomAppBarPosition>(HexeBottomAppBarPosition.Left));
                __builder2.AddAttribute(10, "ChildContent", (global::Microsoft.AspNetCore.Components.RenderFragment)((__builder3) => {
                    __builder3.OpenComponent<HexeIconButton>(11);
                    // The parameterless RemoveFromNavigation overload is bound, which passes null
                    // and so reuses RouteData.ParameterValues. It sets _isRemovedFromNavigation,
                    // so the following deactivation skips StoreState. Because that overload is
                    // virtual, a subclass override changes what this button does.
                    __builder3.AddComponentParameter(12, "OnClick", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<global::Microsoft.AspNetCore.Components.EventCallback>(global::Microsoft.AspNetCore.Components.EventCallback.Factory.Create(this, RemoveFromNavigation)));
                    __builder3.AddComponentParameter(13, "Icon", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Icons.HexeIconName>(new HexeIconName(HexeWellKnownIconType.ArrowBack)));
                    __builder3.AddComponentParameter(14, "Color", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Telvevan.Components.Buttons.ButtonColor>(ButtonColor.Neutral));
                    __builder3.AddComponentParameter(15, "TabIndex", global::Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<int?>(130));
                    __builder3.CloseComponent();
                }));
                __builder2.CloseComponent();
            }));
            __builder.CloseComponent();
        }
    }
}
