/*
 * Describes one route: the component type, its url templates, the reuse criteria, an optional
 * parent route and an optional requirement check. The constructor is internal, so callers start
 * from Create and finish with the builder's Build. Only RequirementCheck can be changed after
 * construction.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Telvevan.Components.Shared;
using Telvevan.Common.Extensions;


namespace Telvevan.Components.Routing
{
    public sealed class HexeRouteDefinition
    {
        /// <summary>
        /// Marks every member of the component type as dynamically accessed, so trimming keeps
        /// them.
        /// </summary>
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        internal Type ComponentType { get; }

        internal string[] UrlTemplates { get; }

        internal RouteDefinitionReusableCriteria ReusableCriteria { get; }

        internal HexeRouteDefinition? ParentRoute { get; }

        internal Func<IClientApplicationConfiguration, bool>? RequirementCheck { get; set; }

        internal HexeRouteDefinition([DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] Type componentType, string[] urlTemplates, RouteDefinitionReusableCriteria reusableCriteria, HexeRouteDefinition? parentRoute, Func<IClientApplicationConfiguration, bool>? requirementCheck)
        {
            ComponentType = componentType;
            UrlTemplates = urlTemplates;
            ReusableCriteria = reusableCriteria;
            ParentRoute = parentRoute;
            RequirementCheck = requirementCheck;
        }

        /// <summary>
        /// Returns a new builder for TComponent, which must derive from RenbetiaRoutableComponent.
        /// </summary>
        public static HexeRouteDefinitionBuilder<TComponent> Create<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TComponent>() where TComponent : RenbetiaRoutableComponent
        {
            return new HexeRouteDefinitionBuilder<TComponent>();
        }

        /// <summary>
        /// Static and shared by all definitions. It is keyed by the source and target component
        /// types, holds the out and in effect names, and is filled by WithCustomTransitionTo.
        /// </summary>
        internal static Dictionary<(Type sourceType, Type targetType), (string outEffect, string inEffect)> CustomTransitions { get; } = [];
    }
}
