/*
 * Describes the items a planner draws, each with areas and a hit test that decides whether a point
 * falls on it. Disabled periods and value elements test against a rectangle, while polygon
 * elements use ray casting over stored vertices. Every item gets a random six-character Id when it
 * is created.
 */
using System.Drawing;

namespace Telvevan.Components.Planner;

internal abstract class RenderItemBase
{
    public string Id { get; } = Common.ShortUniqueId.ShortUniqueIdGenerator.SharedAlphaNumberLower.Value.GenerateRandom(6);
    public Rectangle Area { get; set; }
    public Rectangle VisibleArea { get; set; }

    public bool IsHighlighted { get; set; }
    internal abstract bool IsPointInPolygon(Point point);
}

internal class RenderItemDisabledPeriod<TRowIdentifier> : RenderItemBase
    where TRowIdentifier : struct
{
    public required HexePlannerDisabledPeriod<TRowIdentifier> DisabledPeriod { get; set; }

    public RenderAreaId RenderAreaId { get; set; }

    /// <summary>
    /// Only the visible part of the period counts as a hit, not the full Area.
    /// </summary>
    internal override bool IsPointInPolygon(Point point) => VisibleArea.Contains(point);
}

internal abstract class RenderItemElementBase<TItem> : RenderItemBase
{
    public required TItem Item { get; set; }
    public bool OverflowStart { get; set; }
    public bool OverflowEnd { get; set; }

    public required string BackgroundColor { get; set; }
    public required string ForegroundColor { get; set; }

    public string? SecondaryColor { get; set; }
    public string? SecondaryForegroundColor { get; set; }

    /// <summary>
    /// Identifies the constant shape of <see cref="RenderItemElement{TItem}.RenderItemPolygon"/>.
    /// </summary>
    public RenderItemElementPathKey PathKey { get; set; }
}

internal readonly record struct RenderItemElementPathKey
{
    public int Length { get; init; }
    public bool TruncateRight { get; init; }
    public bool TruncateLeft { get; init; }
}

internal class RenderItemElement<TItem> : RenderItemElementBase<TItem>
{
    /// <summary>
    /// Must be assigned before hit testing, since it starts as null.
    /// </summary>
    public PointF[] RenderItemPolygon { get; set; } = null!;

    internal override bool IsPointInPolygon(Point point)
    {

        // Ray casting algorithm
        bool inside = false;
        int numVertices = RenderItemPolygon.Length;

        // j trails i, so each pass checks the edge from vertex j to vertex i, starting with the
        // closing edge from the last vertex back to the first.
        for (int i = 0, j = numVertices - 1; i < numVertices; j = i++)
        {
            PointF vertexI = RenderItemPolygon[i];
            PointF vertexJ = RenderItemPolygon[j];

            // Check if point lies exactly on the line segment
            if (IsPointOnLineSegment(point, vertexI, vertexJ))
            {
                // Points on the border count as inside.
                return true;
            }

            // Check if the point crosses the edge
            if (((vertexI.Y > point.Y) != (vertexJ.Y > point.Y)) &&
                (point.X < (vertexJ.X - vertexI.X) * (point.Y - vertexI.Y) / (vertexJ.Y - vertexI.Y) + vertexI.X))
            {
                // The edge spans the point's row and crosses it to the right of the point, so an
                // odd number of crossings means inside. The Y check rules out a zero divisor.
                inside = !inside;
            }
        }

        return inside;
    }

    private static bool IsPointOnLineSegment(PointF point, PointF start, PointF end)
    {
        // A zero cross product means the three points lie on one line; the range checks keep the
        // point between the endpoints.
        return (((point.X - start.X) * (end.Y - start.Y)) == ((end.X - start.X) * (point.Y - start.Y)))
            && (Math.Min(start.X, end.X) <= point.X && point.X <= Math.Max(start.X, end.X))
            && (Math.Min(start.Y, end.Y) <= point.Y && point.Y <= Math.Max(start.Y, end.Y));
    }
}

internal class RenderValueElement<TItem> : RenderItemElementBase<TItem>
{
    public Rectangle RenderItemArea { get; set; }

    /// <summary>
    /// Hits are tested against RenderItemArea rather than Area or VisibleArea.
    /// </summary>
    internal override bool IsPointInPolygon(Point point) => RenderItemArea.Contains(point);
}
