#pragma warning disable CS8618
using System.CodeDom.Compiler;
using System.Text;
using Telvevan.Components.Annotations;
using Telvevan.Components.Progress;
using Microsoft.AspNetCore.Components;
using Helper = Telvevan.Components.Helpers.ComponentHelper;

namespace Telvevan.Components.Buttons;

/// <summary>
/// Base class for HexeButton, containing parameters and logic without the Blazor rendering logic.
/// </summary>
[OptimizeSetParameters(SkipCallBaseImpl = true)]
[GeneratedCode("Telvevan.Components.SourceGenerator.OptimizeSetParametersSourceGenerator", "2026.11.10.1")]
public abstract partial class HexeButtonComponentBase: ComponentBase
{
    private readonly StringBuilder _cssClassBuilder = new();

    protected readonly string _elementId = Helper.CreateUniqueId("btn");

    [Parameter]
    public ButtonSize Size { get; set; } = ButtonSize.Medium;

    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Icon to show before the button's content.
    /// </summary>
    [Parameter]
    public HexeIconName StartIcon { get; set; }

    [Parameter]
    public string Class { get; set; }

    [Parameter]
    public ButtonColor Color { get; set; }

    [Parameter]
    public ButtonVariant Variant { get; set; }

    [Parameter]
    public bool Disabled { get; set; }

    [Parameter]
    public bool ShowLoading { get; set; }

    [Parameter]
    public int? TabIndex { get; set; }

    [ObserveParameterChange(nameof(Color), nameof(Variant), nameof(Size), nameof(Disabled), nameof(ShowLoading), nameof(Class))]
    private void OnClassInvalidate()
    {
        UpdateClass();
    }

    [ObserveParameterChange(nameof(Color), nameof(Variant), nameof(Size))]
    private void OnProgressInvalidate()
    {
        UpdateProgress();
    }

    [ObserveParameterChange]
    private void OnParametersChanged(RenbetiaParameterChanges changes)
    {
        if (!IsInitialized)
        {
            UpdateClass();
            UpdateProgress();
        }
    }

    private void UpdateClass()
    {
        _cssClassBuilder
            .Clear()
            .Append("hexe-button-root hexe-button")
            .Append(' ')
            .Append(ButtonVariantHelper.ToStringVariant(Variant))
            .Append(' ')
            .Append(ButtonColorHelper.ToStringColor(Color))
            .Append(" size-")
            .Append(ButtonSizeHelper.ToStringSize(Size));

        if (!Disabled && !ShowLoading)
        {
            _cssClassBuilder.Append(" hexe-ripple");
        }

        if (ShowLoading)
        {
            _cssClassBuilder.Append(" cursor-default");
        }

        _cssClassBuilder.Append(' ').Append(Class);
        _cssClass = _cssClassBuilder.ToString();
    }

    private void UpdateProgress()
    {
        _progressSize = Size switch
        {
            ButtonSize.Medium => 24,
            ButtonSize.Large => 32,
            _ => 15
        };

        if (Variant == ButtonVariant.Filled)
        {
            _progressColor = ProgressColor.Light;
            return;
        }

        switch (Color)
        {
            case ButtonColor.Primary:
                _progressColor = ProgressColor.Primary;
                break;
            case ButtonColor.Neutral:
                _progressColor = ProgressColor.Neutral;
                break;
            case ButtonColor.Danger:
                _progressColor = ProgressColor.Danger;
                break;
            case ButtonColor.Warning:
                _progressColor = ProgressColor.Warning;
                break;
            case ButtonColor.Success:
                _progressColor = ProgressColor.Success;
                break;
        }
    }
}
