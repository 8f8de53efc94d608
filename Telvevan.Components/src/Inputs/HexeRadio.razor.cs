/*
 * A radio item that extends the input group item base and adds its own CSS class.
 */
using System.Text;
using Telvevan.Components.Helpers;
using Telvevan.Components.Skeleton;
using Telvevan.Components.Typography;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;

namespace Telvevan.Components.Inputs;

public partial class HexeRadio<T> : RenbetiaInputGroupItemBase<T>
{
    /// <summary>
    /// Created once per instance with the "rdb" prefix.
    /// </summary>
    readonly string? _elementId = ComponentHelper.CreateUniqueId("rdb");

    protected override StringBuilder AddComponentClasses(StringBuilder cssClassBuilder)
    {
        // The trailing space keeps the next appended class separate.
        return cssClassBuilder.Append("hexe-radio ");
    }
}
