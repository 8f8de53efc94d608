/*
 * Renders a bottom app bar for manage pages that holds caller content plus an optional filled
 * Create button and an optional back icon button. Each button is emitted only when its callback
 * has a delegate, so a parent that binds neither gets a bar with just its own content. The Create
 * button can also stay in the tree while hidden through IsCreateButtonHidden. The bar height comes
 * from the current theme and the button label from the injected localizer.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.Extensions.Localization;
using Telvevan.Components.Annotations;
using Telvevan.Components.BottomAppBar;
using Telvevan.Components.Buttons;
using Telvevan.Components.Icons;
using Telvevan.Components.Resources;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Pages;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class ManagePageBottomAppBar : ComponentBase
{
    /// <summary>
    /// Injected through the constructor and read on each render to localize the Create label.
    /// </summary>
    private readonly IStringLocalizer<Translations> _stringLocalizer;

    [Parameter]
    public EventCallback CreateButtonClick { get; set; }

    /// <summary>
    /// Has effect only when CreateButtonClick has a delegate; it marks that definition hidden
    /// rather than removing it.
    /// </summary>
    [Parameter]
    public bool IsCreateButtonHidden { get; set; }

    [Parameter]
    public EventCallback BackButtonClick { get; set; }

    [Parameter]
    public RenderFragment? ChildContent { get; set; }

    public ManagePageBottomAppBar(IStringLocalizer<Translations> stringLocalizer)
    {
        this._stringLocalizer = stringLocalizer;
    }

    protected override void BuildRenderTree(RenderTreeBuilder __builder)
    {
        __builder.OpenComponent<HexeBottomAppBar>(0);
        __builder.AddComponentParameter(1, "Height", RenbetiaTheme.CURRENT.BottomAppBarHeight);
        __builder.AddComponentParameter(2, "ChildContent", (RenderFragment)(appBarBuilder =>
        {
            // Caller content is added before the built-in definitions inside the bar.
            appBarBuilder.AddContent(3, ChildContent);

            // An unbound EventCallback has no delegate, in which case no create definition is
            // rendered at all.
            if (CreateButtonClick.HasDelegate)
            {
                appBarBuilder.OpenComponent<HexeBottomAppBarDefinition>(4);
                // The create definition gets Order 10 and the back definition Order 30, and only
                // the back one is given the Left position.
                appBarBuilder.AddComponentParameter(5, "Order", 10);
                appBarBuilder.AddComponentParameter(6, "IsHidden", IsCreateButtonHidden);
                appBarBuilder.AddComponentParameter(7, "ChildContent", (RenderFragment)(definitionBuilder =>
                {
                    definitionBuilder.OpenComponent<HexeButton>(8);
                    definitionBuilder.AddComponentParameter(9, "OnClick", CreateButtonClick);
                    definitionBuilder.AddComponentParameter(10, "Variant", ButtonVariant.Filled);
                    definitionBuilder.AddComponentParameter(11, "Color", ButtonColor.Primary);
                    definitionBuilder.AddComponentParameter(12, "StartIcon", new HexeIconName(HexeWellKnownIconType.Add));
                    definitionBuilder.AddComponentParameter(13, "TabIndex", (int?)110);
                    definitionBuilder.AddComponentParameter(14, "ChildContent", (RenderFragment)(buttonBuilder =>
                    {
                        // Value takes the localized string; if the resource key is missing, the
                        // localizer returns the key text "Create".
                        buttonBuilder.AddContent(15, this._stringLocalizer["Create"].Value);
                    }));
                    definitionBuilder.CloseComponent();
                }));
                appBarBuilder.CloseComponent();
            }

            // Same rule as for create: without a delegate there is no back button.
            if (BackButtonClick.HasDelegate)
            {
                appBarBuilder.OpenComponent<HexeBottomAppBarDefinition>(16);
                appBarBuilder.AddComponentParameter(17, "Order", 30);
                appBarBuilder.AddComponentParameter(18, "Position", HexeBottomAppBarPosition.Left);
                appBarBuilder.AddComponentParameter(19, "ChildContent", (RenderFragment)(definitionBuilder =>
                {
                    definitionBuilder.OpenComponent<HexeIconButton>(20);
                    definitionBuilder.AddComponentParameter(21, "OnClick", BackButtonClick);
                    definitionBuilder.AddComponentParameter(22, "Icon", new HexeIconName(HexeWellKnownIconType.ArrowBack));
                    definitionBuilder.AddComponentParameter(23, "Color", ButtonColor.Neutral);
                    definitionBuilder.AddComponentParameter(24, "TabIndex", (int?)130);
                    definitionBuilder.CloseComponent();
                }));
                appBarBuilder.CloseComponent();
            }
        }));
        __builder.CloseComponent();
    }
}
