using Telvevan.Components.Annotations;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace  Telvevan.Components.Tags;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
/// <summary>
/// Use a HexeTag component to show a tag in an arbitrary content
/// </summary>
public partial class HexeTag : ComponentBase
{

  [Parameter] public string Class { get; set; }
  [Parameter] public string Style { get; set; }
    
  /// <summary>
  /// This is the text display in the tag 
  /// </summary>
  [Parameter, EditorRequired] public RenderFragment? ChildContent { get; set; }
      
  /// <summary>
  /// The color to apply to the tab
  /// </summary>
  [Parameter] public HexeColor Color { get; set; }
      
  private string _internalClass;

  /// <summary>
  /// Class or Color changing rebuilds the combined class string used by the root div.
  /// </summary>
  [ObserveParameterChange("Class", "Color")]
  private void OnClassRelatedParametersChanged()
  {
    UpdateCssClass();
  }

  [ObserveParameterChange] private void OnParametersChanged(RenbetiaParameterChanges _)
  {
    // Before initialisation the class is built here, so the first render has a class even when
    // neither observed parameter fires.
    if (!IsInitialized)
    {
      UpdateCssClass();
    }
  }

  private void UpdateCssClass()
  {
    // With Color giving "x" and Class "y", this yields "hexe-tag x y"; a null Class leaves a
    // trailing space.
    _internalClass = $"hexe-tag {Color.ToStringColor()} {Class}";
  }

  protected override void BuildRenderTree(RenderTreeBuilder builder)
  {
    builder.OpenElement(0, "div");
    builder.AddAttribute(1, "class", _internalClass);
    builder.AddAttribute(2, "style", Style);
    builder.OpenElement(3, "span");
    builder.AddAttribute(4, "class", "tag-text");
    builder.AddContent(5, ChildContent);
    builder.CloseElement();
    builder.CloseElement();
  }
}
