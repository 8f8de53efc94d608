using Telvevan.Components.Alerts;
using Telvevan.Components.Shared;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Collections.Generic;
using System.Linq;

namespace Telvevan.Components.Routing
{
    /// <summary>
    /// Classe base per creare un componente navigabile con requisiti
    /// </summary>
    public abstract class RenbetiaRoutableComponentWithRequirements : RenbetiaRoutableComponent
    {
        private readonly List<HexeRoutableComponentRequirement> _requirementNotSatisfied = new List<HexeRoutableComponentRequirement>();

        /// <summary>
        /// Indica se la requirement di questo componente di navigazione sono soddisfate
        /// </summary>
        public bool AreRequirementsSatisfied { get; private set; } = true;

        /// <summary>
        /// Restituisce il template di rendering utilizzato nel caso i requisiti non siano soddisfacenti
        /// </summary>
        public RenderFragment RequirementNotSatisfiedContent
        {
            // The fragment reads the list at render time, so it reflects the checks made in
            // OnInitialized.
            get => builder =>
            {
                if (_requirementNotSatisfied.Count > 0)
                {
                    // With no failed requirement nothing at all is rendered, not even the wrapper
                    // div.
                    builder.OpenElement(0, "div");
                    builder.AddAttribute(1, "class", "d-flex flex-column gap-y-8");
                    foreach (HexeRoutableComponentRequirement requirement in _requirementNotSatisfied)
                    {
                        // Every alert reuses sequence numbers 2 to 5 inside the loop; alerts are
                        // matched by position between renders.
                        builder.OpenComponent<RenbetiaAlert>(2);
                        builder.AddComponentParameter(3, nameof(RenbetiaAlert.Severity), HexeSeverity.Danger);
                        builder.AddAttribute(4, nameof(RenbetiaAlert.ChildContent),
                        (RenderFragment)((builder2) =>
                        {
                            builder2.AddContent(5, requirement.ErrorMessage);
                        }));
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                }
            };
        }

        /// <summary>
        /// Ritorna una lista di requirement di questo componente navigabile
        /// </summary>
        protected abstract List<HexeRoutableComponentRequirement> GetRequirements();

        /// <inheritdoc />
        protected override void OnInitialized()
        {
            base.OnInitialized();

            // High priority requirements are checked first; the first failing High one stops the
            // loop, so only it is reported along with nothing after it.
            foreach (var requirement in GetRequirements().OrderByDescending(requirement => requirement.Priority))
            {
                if (!requirement.Check())
                {
                    // A failing lower priority requirement does not stop the loop, so all such
                    // failures are listed together.
                    AreRequirementsSatisfied = false;
                    _requirementNotSatisfied.Add(requirement);

                    if (requirement.Priority == HexeRoutableComponentRequirementPriority.High)
                    {
                        break;
                    }
                }
            }

            // Subclass initialization runs only when every checked requirement passed; otherwise
            // it is skipped entirely.
            if (_requirementNotSatisfied.Count == 0)
            {
                OnInitializedAfterRequirementsCheck();
            }
        }

        /// <summary>
        /// Metodo invocato quando il componente supera tutti i controlli di "Requirement" definiti in <see cref="GetRequirements"/>
        /// </summary>
        protected virtual void OnInitializedAfterRequirementsCheck()
        {
        }

        /// <inheritdoc />
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
        }
    }
}
