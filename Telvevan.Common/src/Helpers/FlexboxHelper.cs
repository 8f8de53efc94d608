/*
 * Turns column widths given as percentages, blanks or pixel values into pixel strings keyed by
 * column id that together fill the container. Percentage and blank columns become shares of the
 * container width, then every column, fixed ones included, is rescaled so the widths sum to
 * containerSizeInPx.
 */
using System.Collections.Immutable;
using System.Globalization;

namespace Telvevan.Common.Helpers;

public static class FlexboxHelper
{
    /// <summary>
    /// Получить CSS-ширину колонок из их некорректных ключей. Некоррекность определена тем, что браузер переносит элементы flex-контейнера, даже если их сумма не превышает 100%<br />
    /// Например: 1%, 33%, 33% => 100% tr:width
    /// </summary>
    /// <param name="columns">Ширина колонок</param>
    /// <param name="containerSizeInPx">Ширина контейнера, на размер которого проверка будет проводиться</param>
    /// <returns></returns>
    public static Dictionary<int, string> ComputeColumnsWidth(IEnumerable<(int id, string? width)> columns, int containerSizeInPx)
    {
        var percentageColumns = ImmutableArray.CreateBuilder<(int id, float percentageWidth)>();
        var fixedWidthColumns = ImmutableArray.CreateBuilder<(int id, float fixedWidth)>();

        var totalPercentageWidth = 0f;
        foreach (var (id, width) in columns)
        {
            if (string.IsNullOrEmpty(width) || width.EndsWith('%'))
            {
                // A blank width counts as 0 here and gets a share later.
                var percentageWidth = string.IsNullOrEmpty(width) == false ? float.Parse(width.AsSpan().TrimEnd('%').Trim(), NumberStyles.Number, CultureInfo.InvariantCulture) : 0;

                percentageColumns.Add((id, percentageWidth));

                totalPercentageWidth += percentageWidth;
            }
            else
            {
                // Trailing 'x' and 'p' characters are trimmed, so "120px" parses as 120.
                var fixedWidth = float.Parse(width.AsSpan().TrimEnd(['x', 'p']), NumberStyles.Number, CultureInfo.InvariantCulture);
                fixedWidthColumns.Add((id, fixedWidth));
            }
        }

        var zeroPercentageColumnsCount = percentageColumns.Count(percentageColumn => percentageColumn.percentageWidth == 0);

        if (zeroPercentageColumnsCount > 0)
        {
            // Zero-width columns split what remains of 100%, with at least 10 each. For example, a
            // total of 70 with two blanks gives 15 each, while a total of 95 with one blank gives
            // 10 and raises the total to 105.
            var newWidth = Math.Max(10, (100f - totalPercentageWidth) / zeroPercentageColumnsCount);

            for (var index = 0; index < percentageColumns.Count; index++)
            {
                if (percentageColumns[index].percentageWidth != 0)
                    continue;

                percentageColumns[index] = (percentageColumns[index].id, newWidth);
                totalPercentageWidth += newWidth;
            }
        }

        foreach (var (id, percentageWidth) in percentageColumns)
        {
            // Each share is taken against the actual total, not 100, so totals above 100 shrink
            // proportionally.
            var ratio = percentageWidth / totalPercentageWidth;

            fixedWidthColumns.Add((id, ratio * containerSizeInPx));
        }

        var totalFixedWidth = fixedWidthColumns.Sum(fixedWidthColumn => fixedWidthColumn.fixedWidth);

        // Scaling by containerSizeInPx / totalFixedWidth makes all widths sum to the container
        // width before rounding to two digits.
        return fixedWidthColumns.ToDictionary(fixedWidthColumn => fixedWidthColumn.id,
            fixedWidthColumn => $"{NumberHelper.Round(containerSizeInPx / totalFixedWidth * fixedWidthColumn.fixedWidth, 2, NumberRoundingType.Mathematic).ToString(CultureInfo.InvariantCulture)}px");
    }
}
