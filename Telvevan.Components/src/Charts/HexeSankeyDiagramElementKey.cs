namespace Telvevan.Components.Charts;

/// <summary>
/// Being a record struct, two keys are equal when both Id and Level match, so the key can be used
/// for dictionary lookup.
/// </summary>
public record struct HexeSankeyDiagramElementKey
{
    /// <summary>The ID of the element. It must be unique among all elements that have the same level.</summary>
    public required int Id { get; set; }

    /// <summary>The level of the element. It must be unique among all elements.</summary>
    public required int Level { get; set; }

    /// <summary>
    /// Formats as "Id-Level". For example, Id 3 at Level 2 gives "3-2".
    /// </summary>
    public override readonly string ToString() => $"{Id}-{Level}";
}
