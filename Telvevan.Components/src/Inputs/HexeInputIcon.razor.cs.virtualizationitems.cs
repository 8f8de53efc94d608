/*
 * Holds the data the icon picker renders: a row with its render id and item list, and an item that
 * keeps its glyph and name and rebuilds its CSS class whenever its highlighted or selected state
 * changes.
 */
using System.Collections.Generic;

namespace Telvevan.Components.Inputs;

internal class IconPickerRenderRow : Virtualization.IHexeVirtualizeRenderItem
{
    #region Public properties

    public string RenderId { get; init; }

    /// <summary>
    /// Required by the virtualize item contract and not set by the picker's own code.
    /// </summary>
    public bool RenderAsPlaceholder { get; set; }

    public List<IconPickerRenderRowItem> Items { get; set; }

    #endregion Public properties
}

internal class IconPickerRenderRowItem
{
    #region Private members

    private readonly string _baseClass;

    #endregion Private members

    #region Public properties

    public string RenderId { get; init; }

    public int Index { get; init; }

    public string IconName { get; init; }

    public string Glyph { get; }

    public bool IsHighlited { get; private set; }

    public bool IsSelected { get; private set; }

    public string Class { get; private set; }

    #endregion Public properties

    #region Constructor

    public IconPickerRenderRowItem(string baseClass, string glyph)
    {
        _baseClass = baseClass;
        Glyph      = glyph;
        UpdateClass();
    }

    #endregion Constructor

    #region Public methods

    public void SetHighlighted(bool isHighlighted)
    {
        IsHighlited = isHighlighted;
        UpdateClass();
    }

    public void SetSelected(bool isSelected)
    {
        IsSelected = isSelected;
        UpdateClass();
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// Starts from the base class each time, so flags never stack, e.g. highlighted and selected
    /// gives "icon-picker-item {base} highlighted selected".
    /// </summary>
    private void UpdateClass()
    {
        Class = $"icon-picker-item {_baseClass}";

        if(IsHighlited)
        {
            Class += $" highlighted";
        }

        if(IsSelected)
        {
            Class += $" selected";
        }
    }

    #endregion Private methods
}
