namespace Telvevan.Components.Layout;

/// <summary>
/// Represents the direction and wrapping behavior of a layout.
/// </summary>
internal enum LayoutDirection
{
    /// <summary>
    /// Children elements are arranged horizontally from left to right.
    /// </summary>
    Row,

    /// <summary>
    /// Children elements are arranged horizontally from left to right, with wrapping if they don't fit in a single line.
    /// </summary>
    RowWrap,

    /// <summary>
    /// Children elements are arranged horizontally from right to left.
    /// </summary>
    RowReverse,

    /// <summary>
    /// Children elements are arranged horizontally from right to left, with wrapping if they don't fit in a single line.
    /// </summary>
    RowReverseWrap,

    /// <summary>
    /// Children elements are arranged vertically from top to bottom.
    /// </summary>
    Column,

    /// <summary>
    /// Children elements are arranged vertically from top to bottom, with wrapping if they don't fit vertically in the available height.
    /// </summary>
    ColumnWrap,

    /// <summary>
    /// Children elements are arranged vertically from bottom to top.
    /// </summary>
    ColumnReverse,

    /// <summary>
    /// Children elements are arranged vertically from bottom to top, with wrapping if they don't fit vertically in the available height.
    /// </summary>
    ColumnReverseWrap,

    /// <summary>
    /// Children elements are arranged horizontally from left to right with inline-flex (fits content size, doesn't take full width).
    /// </summary>
    InlineRow,

    /// <summary>
    /// Children elements are arranged horizontally from left to right with inline-flex and wrapping (fits content size).
    /// </summary>
    InlineRowWrap,

    /// <summary>
    /// Children elements are arranged horizontally from right to left with inline-flex (fits content size).
    /// </summary>
    InlineRowReverse,

    /// <summary>
    /// Children elements are arranged horizontally from right to left with inline-flex and wrapping (fits content size).
    /// </summary>
    InlineRowReverseWrap,

    /// <summary>
    /// Children elements are arranged vertically from top to bottom with inline-flex (fits content size, doesn't take full height).
    /// </summary>
    InlineColumn,

    /// <summary>
    /// Children elements are arranged vertically from top to bottom with inline-flex and wrapping (fits content size).
    /// </summary>
    InlineColumnWrap,

    /// <summary>
    /// Children elements are arranged vertically from bottom to top with inline-flex (fits content size).
    /// </summary>
    InlineColumnReverse,

    /// <summary>
    /// Children elements are arranged vertically from bottom to top with inline-flex and wrapping (fits content size).
    /// </summary>
    InlineColumnReverseWrap,
}
