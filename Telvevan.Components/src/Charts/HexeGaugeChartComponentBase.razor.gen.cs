/*
 * Holds the colour and label pair UpdateLegendItems builds for each user-supplied segment.
 */
namespace Telvevan.Components.Charts;

using Microsoft.AspNetCore.Components;

#nullable disable
#pragma warning disable 1591

public partial class HexeGaugeChartComponentBase
{
    protected class LegendItem
    {
        public string HexColor { get; set; }
    
        public string Name { get; set; }
    }
    
    #nullable restore
    #pragma warning restore 1591
}
