using Microsoft.AspNetCore.Components;
using System.Collections.Generic;
using System.Threading.Tasks;
using Telvevan.Components.Layout;
using System.Linq;
using Telvevan.Components.Annotations;

namespace Telvevan.Components.ExpansionPanels;

[OptimizeSetParameters(SkipCallBaseImpl = true)]
public partial class HexeExpansionPanels : ComponentBase
{
    /// <summary>
    /// Registration order. A panel's ListIndex always equals its position here.
    /// </summary>
    private readonly List<HexeExpansionPanel> _expansionPanels = new();

    private bool _trackParameterChanges = true;

    /// <summary>
    /// Gets or sets the child content of the component.
    /// </summary>
    [Parameter, EditorRequired]
    public RenderFragment ChildContent { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether it is allowed to open more than one panel at the same time.
    /// </summary>
    [Parameter]
    public bool AllowMultiPanel { get; set; }

    /// <summary>
    /// Gets or sets the style of the expansion panels.
    /// </summary>
    [Parameter]
    public HexeExpansionPanelsStyle Style { get; set; }

    /// <summary>
    /// Gets or sets the CSS class(es) to be applied to the panels container.
    /// </summary>
    [Parameter]
    public string Class { get; set; }

    /// <summary>
    /// Set and cleared by the panels around a toggle. While true, every panel in the group ignores
    /// toggles.
    /// </summary>
    internal bool ToggleInProgress { get; set; }

    internal void AddPanel(HexeExpansionPanel expansionPanel)
    {
        // Appended at the end, with the index taken before the add. For example, the third panel
        // gets 2.
        expansionPanel.ListIndex = _expansionPanels.Count;
        _expansionPanels.Add(expansionPanel);

        // The previous panel's rounding depends on this new neighbour, so its class is rebuilt and
        // rendered.
        if (Style == HexeExpansionPanelsStyle.IsolatedCard)
        {
            GetExpansionPanel(expansionPanel.ListIndex - 1)?.UpdateClass();
        }

        expansionPanel.UpdateClass(skipRender: true);
    }

    internal void RemovePanel(HexeExpansionPanel expansionPanel)
    {
        _expansionPanels.Remove(expansionPanel);

        // Renumbers so each ListIndex keeps matching the list position. For example, removing
        // index 1 of 3 moves index 2 to 1.
        for (int i = 0; i < _expansionPanels.Count; i++)
        {
            _expansionPanels[i].ListIndex = i;
        }
    }

    internal TransitionState? GetPanelTransitionState(int panelIndex)
    {
        return GetExpansionPanel(panelIndex)?.CurrentState;
    }

    internal async ValueTask UpdateSiblingPanelsClassesAsync(int panelIndex)
    {
        // Only isolated cards depend on their neighbours' state.
        if (Style != HexeExpansionPanelsStyle.IsolatedCard)
        {
            return;
        }

        // Puede ser gracioso agregar algún delay para que haya más efecto con la elevación del panel actual
        // y la gradual reducción de la elevación de los demás todavía abiertos
        await Task.Delay(100);

        // After the 100 ms delay, both neighbours recompute their rounding from the current
        // states.
        GetExpansionPanel(panelIndex - 1)?.UpdateClass();
        GetExpansionPanel(panelIndex + 1)?.UpdateClass();
    }

    internal Task OnPanelOpeningAsync(string panelElementId)
    {
        // With multiple panels allowed, opening a panel never closes the others.
        if (AllowMultiPanel)
        {
            return Task.CompletedTask;
        }

        List<Task> tasks = new(_expansionPanels.Count);

        foreach (var panel in _expansionPanels)
        {
            // ElementId is unique per panel, so only the opening panel is skipped.
            if (panel.ElementId == panelElementId)
            {
                continue;
            }

            tasks.Add(panel.CloseAsync());
        }

        return Task.WhenAll(tasks);
    }

    private string GetStyleClass()
    {
        return Style switch
        {
            HexeExpansionPanelsStyle.Bordered => "bordered",
            HexeExpansionPanelsStyle.IsolatedCard => "isolated-card",
            _ => null
        };
    }

    /// <summary>
    /// True when multiple panels are allowed or no panel is open or opening.
    /// </summary>
    internal bool AllowExpansionPanelStartOpen()
    {
        return AllowMultiPanel 
            || !_expansionPanels.Any(panel => 
                panel.CurrentState is TransitionState.Open or TransitionState.Opening);
    }

    private HexeExpansionPanel GetExpansionPanel(int index)
    {
        // Out-of-range indexes give null, so the first and last panels can ask for neighbours that
        // don't exist.
        if (index < 0 || index >= _expansionPanels.Count)
        {
            return null;
        }
        return _expansionPanels[index];
    }
}
