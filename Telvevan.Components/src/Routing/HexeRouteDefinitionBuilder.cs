/*
 * Collects route settings through chained calls, each of which returns the same builder, then
 * produces a HexeRouteDefinition in Build. Defaults are no templates, Url reuse criteria, no
 * parent route and no requirement check. Repeating a call overwrites the earlier setting.
 * WithCustomTransitionTo is the exception: it writes into the shared static transitions table
 * right away, whether or not Build is ever called.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Routing
{
    public sealed class HexeRouteDefinitionBuilder<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] TComponent> where TComponent : RenbetiaRoutableComponent
    {
        [DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)]
        private readonly Type _componentType;

        /// <summary>
        /// Starts empty so that Build can detect when no template has been supplied.
        /// </summary>
        private string[] _urlTemplates = Array.Empty<string>();

        private RouteDefinitionReusableCriteria _reusableCriteria = RouteDefinitionReusableCriteria.Url;

        private HexeRouteDefinition? _parentRoute;

        private Func<IClientApplicationConfiguration, bool>? _requirementCheck;

        internal HexeRouteDefinitionBuilder()
        {
            _componentType = typeof(TComponent);
        }

        /// <summary>
        /// Sets the template url the component is going to represent.
        /// </summary>
        /// <param name="urls">The urls the component is going to use as template.</param>
        /// <returns><see cref="HexeRouteDefinitionBuilder{TComponent}"/></returns>
        public HexeRouteDefinitionBuilder<TComponent> WithTemplateUrls(params string[] urls)
        {
            // Leading and trailing slashes are trimmed, so "/orders/{id}/" becomes "orders/{id}"
            // and "/" becomes an empty template.
            urls = [.. urls.Select(url => url.Trim('/'))];
            // Replaces any earlier templates rather than appending to them.
            _urlTemplates = urls;
            return this;
        }

        public HexeRouteDefinitionBuilder<TComponent> WithCustomTransitionTo<TTargetComponent>(string effectOut, string effectIn) where TTargetComponent : RenbetiaRoutableComponent
        {
            // Dictionary.Add throws if the same source and target pair has already been registered
            // by any builder.
            HexeRouteDefinition.CustomTransitions.Add((_componentType, typeof(TTargetComponent)), (effectOut, effectIn));
            return this;
        }

        public HexeRouteDefinitionBuilder<TComponent> WithUrlAndParamsReusableCriteria()
        {
            _reusableCriteria = RouteDefinitionReusableCriteria.UrlAndParams;
            return this;
        }

        public HexeRouteDefinitionBuilder<TComponent> WithParentRoute(HexeRouteDefinition parentRoute)
        {
            _parentRoute = parentRoute;
            return this;
        }

        public HexeRouteDefinitionBuilder<TComponent> WithRequirement(Func<IClientApplicationConfiguration, bool> requirementCheck)
        {
            _requirementCheck = requirementCheck;
            return this;
        }

        public HexeRouteDefinition Build()
        {
            // At least one template is required. An empty template produced from "/" still counts.
            if (_urlTemplates.Length == 0)
            {
                throw new InvalidOperationException("A definition without url template cannot be created. Please be sure that '.ForUrl()' method is called or use '/' as a url template for the empty url.");
            }
            return new HexeRouteDefinition(_componentType, _urlTemplates, _reusableCriteria, _parentRoute, _requirementCheck);
        }
    }
}
