/*
 * Bit flags for editor features, combinable with | and tested with HasFlag.
 */
namespace Telvevan.Components.Inputs;

[Flags]
public enum HexeMarkdownEditorFeature
{
    None = 0,
    Bold = 1 << 0,
    Italic = 1 << 1,
    Strikethrough = 1 << 2,
    Headings = 1 << 3,
    BulletList = 1 << 4,
    OrderedList = 1 << 5,
    TaskList = 1 << 6,
    Links = 1 << 7,
    BlockQuote = 1 << 8,
    HorizontalRule = 1 << 9,
    Table = 1 << 10,
    /// <summary>
    /// Sets the eleven low bits, giving 2047, which covers Bold through Table.
    /// </summary>
    All = (1 << 11) - 1,
}
