/*
 * Holds a chart margin that is either a fraction of a size or a fixed value, and the setters
 * switch between the two modes. GetMargin resolves the margin against a size and floors it at min:
 * 0.1 of 300 gives 30, or 40 when min is 40.
 */
namespace Telvevan.Components.Charts;

internal class ChartMarginConfiguration
{
    public float Margin { get; private set; }
    public bool IsPercentage { get; private set; }

    public void SetPercentageMargin(float marginPercentage)
    {
        Margin = marginPercentage;
        IsPercentage = true;
    }

    public void SetValueMargin(float marginValue)
    {
        Margin = marginValue;
        IsPercentage = false;
    }

    public float GetMargin(float size, float min = 0f)
    {
        if (IsPercentage)
        {
            return Math.Max(min, size * Margin);
        }
        else
        {
            return Math.Max(min, Margin);
        }
    }

    public void Reset()
    {
        Margin = 0f;
        IsPercentage = false;
    }
}
