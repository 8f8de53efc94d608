using System;
using System.CodeDom.Compiler;
using System.Threading.Tasks;
using Telvevan.Components.Annotations;
using Telvevan.Components.Helpers;
using Telvevan.Components.Icons;
using Telvevan.Components.Progress;
using Telvevan.Components.Skeleton;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Buttons;

#nullable enable
[OptimizeSetParameters]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public partial class HexeButton : HexeButtonComponentBase
{
    /// <summary>
    /// The type of button: "button", "submit", or "reset".
    /// </summary>
    [Parameter]
    public string Type { get; set; } = "button";

    /// <summary>
    /// Callback invoked when the button is clicked.
    /// </summary>
    [Parameter, EditorRequired]
    public EventCallback OnClick { get; set; }

    /// <summary>
    /// Icon to show after the button's content.
    /// </summary>
    [Parameter]
    public HexeIconName EndIcon { get; set; }

    private Task InvokeOnClickAsync(MouseEventArgs args)
    {
        if (ShowLoading || IsLoading)
        {
            return Task.CompletedTask;
        }

        return OnClick.InvokeAsync();
    }

    private string GetButtonSkeletonHeight() => Size switch
    {
        ButtonSize.Small => "30.48px",
        ButtonSize.Large => "46.42px",
        _ => "37.52px"
    };
}
