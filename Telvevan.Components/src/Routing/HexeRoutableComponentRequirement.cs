using System;

#nullable enable
namespace Telvevan.Components.Routing
{
    /// <summary>
    /// Represents the requirements of a <see cref="HexeRoutableComponent"/>
    /// </summary>
    public class HexeRoutableComponentRequirement
    {
        /// <summary>
        /// Gets or sets the conditional check.
        /// </summary>
        /// <value>
        /// The function that defines the conditional check.
        /// </value>
        public required Func<bool> Check { get; set; }

        /// <summary>
        /// Gets or sets the error message.
        /// </summary>
        /// <value>
        /// The error message to be displayed if the requirements are not met.
        /// </value>
        public required string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or sets the priority of the requirement.
        /// </summary>
        /// <value>
        /// The priority of the requirement.
        /// </value>
        public HexeRoutableComponentRequirementPriority Priority { get; set; }
    }
}
