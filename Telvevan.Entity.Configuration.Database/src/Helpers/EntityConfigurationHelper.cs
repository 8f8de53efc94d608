using Telvevan.Common.Helpers;
using Telvevan.Entity.Configuration.Database.Models;
using Telvevan.Entity.Configuration.DTO;
using Microsoft.EntityFrameworkCore;
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace Telvevan.Entity.Configuration.Helpers
{
    /// <summary>
    /// Provides helper methods for managing entity configuration values.
    /// </summary>
    public static class EntityConfigurationHelper
    {
        public const int DIVIDER_LENGTH = 1;
        public const char DEFAULT_DIVIDER = '.';

        /// <summary>
        /// Validates whether an integer value is a positive number.
        /// </summary>
        /// <param name="value">The integer value to validate.</param>
        /// <returns><c>true</c> if the value is greater than zero; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool PositiveNumberValidator(int value)
            => value > 0;

        /// <summary>
        /// Validates whether a nullable integer value is a positive number.
        /// </summary>
        /// <param name="value">The nullable integer value to validate.</param>
        /// <returns><c>true</c> if the value is greater than zero; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool PositiveNumberValidator(int? value)
            => value > 0;

        /// <summary>
        /// Validates whether a string value is neither null nor empty.
        /// </summary>
        /// <param name="value">The string value to validate.</param>
        /// <returns><c>true</c> if the value is not null or empty; otherwise, <c>false</c>.</returns>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        public static bool ValidateString(string? value)
            => !string.IsNullOrEmpty(value);

        /// <summary>
        /// Creates configuration value models from configuration value entities based on the provided parameter definitions.
        /// Only entities that match configuration parameter definitions are included.
        /// </summary>
        /// <typeparam name="TConfigurationValueEntity">The type of configuration value entity, derived from <see cref="EntityConfigurationValueEntityBase"/>.</typeparam>
        /// <typeparam name="TConfigurationValue">The type of configuration value to create, must implement <see cref="EntityConfigurationValue"/> and have a parameterless constructor.</typeparam>
        /// <param name="configurationValueEntities">The collection of configuration value entities to process.</param>
        /// <param name="configurationParameterDefinitions">The parameter definitions used to validate and populate the configuration values.</param>
        /// <param name="onConfigureModel">An optional action to configure each created model (e.g., set additional properties).</param>
        /// <returns>An array of tuples containing the created configuration value models and a boolean indicating whether each parameter is internal.</returns>
        public static (TConfigurationValue model, bool isInternal)[] CreateConfigurationValueModels<TConfigurationValueEntity, TConfigurationValue>(
            IEnumerable<TConfigurationValueEntity> configurationValueEntities,
            EntityConfigurationParameterDefinition[] configurationParameterDefinitions,
            Action<TConfigurationValue>? onConfigureModel = null)
            where TConfigurationValueEntity : EntityConfigurationValueEntityBase
            where TConfigurationValue : EntityConfigurationValue, new()
        {
            // ToDictionary throws on a duplicate parameter type, so every type must be unique
            // across all folder levels. Folder definitions are included alongside their children.
            Dictionary<int, EntityConfigurationParameterDefinition> configurationParameterDefinitionsByType
                = LinearizeParameterDefinitions(configurationParameterDefinitions).ToDictionary(configurationParameterDefinition => configurationParameterDefinition.ConfigurationParameterType);
            ImmutableArray<(TConfigurationValue model, bool isInternal)>.Builder configurationValueListBuilder = ImmutableArray.CreateBuilder<(TConfigurationValue model, bool isInternal)>();

            // Entities whose parameter type has no definition are skipped silently. Output order
            // follows the entity order, and an empty input gives an empty array.
            foreach (TConfigurationValueEntity configurationValueEntity in configurationValueEntities)
            {
                if (!configurationParameterDefinitionsByType.TryGetValue(configurationValueEntity.ConfigurationParameterType, out EntityConfigurationParameterDefinition? configurationParameterDefinition))
                    continue;

                TConfigurationValue configurationValue = new TConfigurationValue()
                {
                    ConfigurationParameterType = configurationParameterDefinition.ConfigurationParameterType,
                    ValueType = configurationParameterDefinition.ValueType,
                    GroupId = configurationValueEntity.GroupId,
                    Value = configurationValueEntity.Value
                };

                // This runs after the base properties are set, so the callback can read or
                // override them before the model is stored.
                onConfigureModel?.Invoke(configurationValue);

                configurationValueListBuilder.Add((configurationValue, configurationParameterDefinition.IsInternal));
            }

            return configurationValueListBuilder.ToArray();
        }

        /// <summary>
        /// Filters configuration value queries to exclude internal parameters when required.
        /// </summary>
        /// <typeparam name="TConfigurationValueEntity">The type of configuration value entity, derived from <see cref="EntityConfigurationValueEntityBase"/>.</typeparam>
        /// <param name="configurationValuesQuery">The queryable collection of configuration values to filter.</param>
        /// <param name="loadInternalParameters">If <c>true</c>, returns the query without filtering; otherwise, filters out internal parameters.</param>
        /// <param name="configurationParameterDefinitions">The parameter definitions used to identify internal configuration parameters.</param>
        /// <returns>The filtered queryable collection of configuration values, excluding internal parameters if <paramref name="loadInternalParameters"/> is <c>false</c>.</returns>
        public static IQueryable<TConfigurationValueEntity> FilterConfigurationValuesQuery<TConfigurationValueEntity>(
            IQueryable<TConfigurationValueEntity> configurationValuesQuery,
            bool loadInternalParameters,
            EntityConfigurationParameterDefinition[] configurationParameterDefinitions)
            where TConfigurationValueEntity : EntityConfigurationValueEntityBase, new()
        {
            if (loadInternalParameters)
                return configurationValuesQuery;

            // The type set is built once, before the query runs, and the Where expression captures
            // it. Folder children are included because GetInternalParameterTypes recurses into
            // folders.
            HashSet<int> internalConfigurationParameterTypes
                = GetInternalParameterTypes<TConfigurationValueEntity>(configurationParameterDefinitions).ToHashSet();

            return configurationValuesQuery.Where(configurationValue => !internalConfigurationParameterTypes.Contains(configurationValue.ConfigurationParameterType));
        }

        /// <summary>
        /// Updates configuration values in the database by adding new values, modifying existing ones, or removing obsolete values
        /// based on the provided configuration value models and parameter definitions.
        /// </summary>
        /// <typeparam name="TConfigurationValueEntity">The type of configuration value entity, derived from <see cref="EntityConfigurationValueEntityBase"/>.</typeparam>
        /// <typeparam name="TConfigurationValue">The type of configuration value to update, must implement <see cref="EntityConfigurationValue"/>.</typeparam>
        /// <param name="existingConfigurationValueEntities">The existing configuration value entities from the database.</param>
        /// <param name="configurationValuesToUpdate">The configuration values to save or update.</param>
        /// <param name="configurationValuesDbSet">The DbSet for configuration value entities in the context.</param>
        /// <param name="configurationParameterDefinitions">The parameter definitions that control the behavior of value updates.</param>
        /// <param name="isConfigurationAlreadySaved">Indicates whether the configuration has been saved before, affecting init-only parameters.</param>
        /// <param name="onEntityCreated">An action to execute when a new configuration value entity is created.</param>
        /// <param name="atLeastOneMandatoryParameterNotSet">Output parameter set to <c>true</c> if at least one mandatory parameter has no value.</param>
        public static void UpdateConfigurationValues<TConfigurationValueEntity, TConfigurationValue>(
            List<TConfigurationValueEntity> existingConfigurationValueEntities,
            TConfigurationValue[] configurationValuesToUpdate,
            DbSet<TConfigurationValueEntity> configurationValuesDbSet,
            EntityConfigurationParameterDefinition[] configurationParameterDefinitions,
            bool isConfigurationAlreadySaved,
            Action<TConfigurationValueEntity> onEntityCreated,
            out bool atLeastOneMandatoryParameterNotSet)
            where TConfigurationValueEntity : EntityConfigurationValueEntityBase, new()
            where TConfigurationValue : EntityConfigurationValue
        {
            atLeastOneMandatoryParameterNotSet = false;

            // ToDictionary throws if the flattened definitions repeat a parameter type.
            Dictionary<int, EntityConfigurationParameterDefinition> configurationParameterDefinitionsByType
                = LinearizeParameterDefinitions(configurationParameterDefinitions).ToDictionary(configurationParameterDefinition => configurationParameterDefinition.ConfigurationParameterType);
            ImmutableArray<TConfigurationValue>.Builder configurationValuesListBuilder = ImmutableArray.CreateBuilder<TConfigurationValue>(configurationValuesToUpdate.Length);

            // The first pass only validates. No entity or DbSet is touched until every incoming
            // value has passed, so a missing mandatory value leaves the database state unchanged.
            foreach (TConfigurationValue configurationValueToSave in configurationValuesToUpdate)
            {
                // Values whose type has no definition are neither saved nor kept in the builder.
                // The removal pass below therefore treats any stored entity of that type as
                // obsolete.
                if (!configurationParameterDefinitionsByType.TryGetValue(configurationValueToSave.ConfigurationParameterType, out EntityConfigurationParameterDefinition? configurationParameterDefinition))
                    continue;

                // An empty or null optional value is dropped from the builder. Its stored entity,
                // if any, is then deleted by the removal pass unless the parameter is internal.
                if (string.IsNullOrEmpty(configurationValueToSave.Value))
                {
                    if (!configurationParameterDefinition.IsMandatory)
                        continue;

                    atLeastOneMandatoryParameterNotSet = true;
                    // The loop stops at the first missing mandatory value, so later values are not
                    // examined. The caller only learns that at least one is missing.
                    break;
                }

                configurationValuesListBuilder.Add(configurationValueToSave);
            }

            if (atLeastOneMandatoryParameterNotSet)
                return;

            foreach (TConfigurationValue configurationValueToSave in configurationValuesListBuilder)
            {
                // An entity is matched on the pair of parameter type and GroupId. A null GroupId
                // matches only a null GroupId.
                TConfigurationValueEntity? existingConfigurationValueEntity
                    = existingConfigurationValueEntities.FirstOrDefault(configurationValueEntity =>
                    configurationValueEntity.ConfigurationParameterType == configurationValueToSave.ConfigurationParameterType
                        && configurationValueEntity.GroupId == configurationValueToSave.GroupId);

                if (existingConfigurationValueEntity is null)
                {
                    existingConfigurationValueEntity = new TConfigurationValueEntity()
                    {
                        ConfigurationParameterType = configurationValueToSave.ConfigurationParameterType,
                        GroupId = configurationValueToSave.GroupId
                    };

                    configurationValuesDbSet.Add(existingConfigurationValueEntity);
                    // The new entity is also added to the caller's list. The removal pass sees it
                    // there and keeps it because it matches a value in the builder.
                    existingConfigurationValueEntities.Add(existingConfigurationValueEntity);
                    onEntityCreated.Invoke(existingConfigurationValueEntity);
                }
                else
                {
                    EntityConfigurationParameterDefinition existingConfigurationValueEntityParameterDefinition
                        = configurationParameterDefinitionsByType[configurationValueToSave.ConfigurationParameterType];

                    // && binds tighter than ||. A value is skipped if it is init-only and the
                    // configuration was already saved, or if it is locked after save and already
                    // holds a non-empty value. Newly created entities never reach this check, so
                    // the first write always happens.
                    if (existingConfigurationValueEntityParameterDefinition.IsInitOnly && isConfigurationAlreadySaved
                        || existingConfigurationValueEntityParameterDefinition.IsLockedAfterSave
                        && !string.IsNullOrEmpty(existingConfigurationValueEntity.Value))
                    {
                        continue;
                    }
                }

                // Value is known to be non-empty here because of the first pass, so Trim cannot be
                // called on null. A whitespace-only value passes that check and is stored as an
                // empty string.
                existingConfigurationValueEntity.Value = configurationValueToSave.Value.Trim();
            }

            // The caller's list is changed in place, so after the call it mirrors the tracked set
            // minus the deleted entities.
            for (int existingConfigurationValueEntityIndex = 0; existingConfigurationValueEntityIndex < existingConfigurationValueEntities.Count; existingConfigurationValueEntityIndex++)
            {
                TConfigurationValueEntity existingConfigurationValueEntity = existingConfigurationValueEntities[existingConfigurationValueEntityIndex];

                if (!configurationValuesListBuilder.Any(configurationValue =>
                    configurationValue.ConfigurationParameterType == existingConfigurationValueEntity.ConfigurationParameterType
                    && configurationValue.GroupId == existingConfigurationValueEntity.GroupId))
                {
                    // Entities with no definition are removed. Entities of an internal parameter
                    // are kept even when absent from the input, because callers filtered them out
                    // of what they loaded.
                    if (!configurationParameterDefinitionsByType.TryGetValue(existingConfigurationValueEntity.ConfigurationParameterType, out EntityConfigurationParameterDefinition? existingConfigurationValueEntityParameterDefinition)
                        || !existingConfigurationValueEntityParameterDefinition.IsInternal)
                    {
                        configurationValuesDbSet.Remove(existingConfigurationValueEntity);
                        // The post-decrement re-reads the same index after RemoveAt shifts the
                        // following items left, so no entity is skipped.
                        existingConfigurationValueEntities.RemoveAt(existingConfigurationValueEntityIndex--);
                    }
                }
            }
        }

        /// <summary>
        /// Linearizes a hierarchical array of configuration parameter definitions into a single-level array,
        /// expanding any folder parameters (those with <see cref="EntityConfigurationParameterDefinition.ValueType"/> of <see cref="EntityConfigurationParameterValueType.Folder"/>) into their contained parameters.
        /// </summary>
        /// <param name="parameterDefinitions">The hierarchical parameter definitions to linearize.</param>
        /// <returns>A flat array containing all configuration parameter definitions, with folders expanded.</returns>
        public static EntityConfigurationParameterDefinition[] LinearizeParameterDefinitions(EntityConfigurationParameterDefinition[] parameterDefinitions)
        {
            // The builder starts with every definition at this level, folders included. Their
            // children are appended after all siblings, one folder at a time. For example, [A,
            // F{B, C}, D] gives [A, F, D, B, C].
            ImmutableArray<EntityConfigurationParameterDefinition>.Builder resultBuilder
                = parameterDefinitions.ToImmutableArray().ToBuilder();

            foreach (EntityConfigurationParameterDefinition parameterDefinition in parameterDefinitions)
            {
                if (parameterDefinition.ValueType == EntityConfigurationParameterValueType.Folder)
                {
                    // The recursion has no depth guard, so Parameters must not contain the folder
                    // itself, directly or through nesting.
                    resultBuilder.AddRange(LinearizeParameterDefinitions(parameterDefinition.Parameters));
                }
            }

            return resultBuilder.ToArray();
        }

        /// <summary>
        /// Attempts to retrieve a configuration value by its parameter type from the provided collection.
        /// </summary>
        /// <param name="configurationValues">The collection of configuration values to search.</param>
        /// <param name="parameterType">The configuration parameter type to find.</param>
        /// <param name="value">When this method returns, contains the configuration value if found; otherwise, <c>null</c>.</param>
        /// <returns><c>true</c> if the configuration value exists and has a non-empty value; otherwise, <c>false</c>.</returns>
        public static bool TryGetConfigurationValue(IEnumerable<EntityConfigurationValue> configurationValues, int parameterType, [NotNullWhen(true)] out string? value)
        {
            // Only the first value with this type counts, whatever its GroupId. A present but
            // empty value yields false with value set to that empty string.
            value = configurationValues.FirstOrDefault(configurationResourceTypeValue => configurationResourceTypeValue.ConfigurationParameterType == parameterType)?.Value;

            return !string.IsNullOrEmpty(value);
        }

        /// <summary>
        /// Attempts to retrieve and convert a configuration value by its parameter type from the provided collection.
        /// </summary>
        /// <typeparam name="T">The type to convert the configuration value to.</typeparam>
        /// <param name="configurationValues">The collection of configuration values to search.</param>
        /// <param name="parameterType">The configuration parameter type to find.</param>
        /// <param name="value">When this method returns, contains the converted value if successful, or <c>null</c> if the value was not found or could not be converted.</param>
        /// <param name="validate">Optional delegate to validate the converted value. If validation fails, the method returns <c>false</c>.</param>
        /// <param name="converter">Optional delegate to convert the string value to type <typeparamref name="T"/>. If not provided, uses default type conversion.</param>
        /// <returns><c>true</c> if the configuration value exists, was successfully converted, and passed validation (if specified); otherwise, <c>false</c>.</returns>
        public static bool TryGetConfigurationValue<T>(this IEnumerable<EntityConfigurationValue> configurationValues, int parameterType, [NotNullWhen(true)] out T? value, Func<T, bool>? validate = null, Func<string, T?>? converter = null)
        {
            // value stays default on every false path that comes before conversion.
            value = default;

            if (!TryGetConfigurationValue(configurationValues, parameterType, out string? configurationValue))
                return false;

            // When a converter is supplied, it replaces the default conversion entirely, and its
            // result is only checked for null below.
            if (converter is not null)
                value = converter.Invoke(configurationValue);
            else if (!ObjectHelper.TryConvertFromString(configurationValue, out value))
                return false;

            // This also rejects a converter that returns null, which keeps the NotNullWhen(true)
            // contract.
            if (value is null)
                return false;

            // Comparing with false makes a null validate count as passing.
            if (validate?.Invoke(value) == false)
                return false;

            return true;
        }

        /// <summary>
        /// Retrieves configuration values grouped by their hierarchical group identifier.
        /// The method filters values that start with a specific list identifier value and groups them by their subgroup identifier.
        /// </summary>
        /// <param name="configurationValues">The collection of all configuration values.</param>
        /// <param name="listConfigurationParameterType">The configuration parameter type that identifies the list in the hierarchy.</param>
        /// <param name="listIdentifier">When this method returns, contains the identifier of the parent list if found; otherwise, <c>null</c>.</param>
        /// <param name="parentIdentifier">Optional parent identifier to prepend to the list identifier for nested hierarchies.</param>
        /// <param name="groupDivider">The character used to separate hierarchy levels in group identifiers. Default is <see cref="DEFAULT_DIVIDER"/>.</param>
        /// <returns>An enumerable of configuration values grouped by their subgroup identifier, or an empty enumerable if no matching group is found.</returns>
        public static IEnumerable<IGrouping<string, EntityConfigurationValue>> GetGroupedEntityConfigurationValues(this IEnumerable<EntityConfigurationValue> configurationValues, int listConfigurationParameterType, out string? listIdentifier, string? parentIdentifier = null, char groupDivider = DEFAULT_DIVIDER)
        {
            listIdentifier = null;
            string? listIdentifierValue = configurationValues.FirstOrDefault(configurationValue => configurationValue.ConfigurationParameterType == listConfigurationParameterType)?.Value;

            if (string.IsNullOrEmpty(listIdentifierValue))
                return [];

            // The length is taken before the parent prefix is added, so it is the length of the
            // raw list value only.
            int listIdentifierLength = listIdentifierValue.Length;

            if (!string.IsNullOrEmpty(parentIdentifier))
                listIdentifierValue = $"{parentIdentifier}{groupDivider}{listIdentifierValue}";

            listIdentifier = listIdentifierValue;

            // Ordering by GroupId happens before grouping, so groups and their members come out in
            // GroupId order. StartsWith here is culture-sensitive because no comparison is given.
            return configurationValues.OrderBy(configurationValue => configurationValue.GroupId)
                .Where(configurationValue => configurationValue.GroupId?.StartsWith(listIdentifierValue) == true)
                .GroupBy(configurationValue => configurationValue.GroupId![..(listIdentifierValue.Length + listIdentifierLength + DIVIDER_LENGTH)]);
        }

        /// <summary>
        /// The type parameter is unused in the body and only constrains callers.
        /// </summary>
        internal static IEnumerable<int> GetInternalParameterTypes<TConfigurationValueEntity>(EntityConfigurationParameterDefinition[] configurationParameterDefinitions)
            where TConfigurationValueEntity : EntityConfigurationValueEntityBase, new()
        {
            foreach (EntityConfigurationParameterDefinition configurationParameterDefinition in configurationParameterDefinitions)
            {
                // Checking IsInternal before the folder check means an internal folder yields its
                // own type and then still recurses into its children. The children are reported
                // only if they are internal themselves.
                if (configurationParameterDefinition.IsInternal)
                    yield return configurationParameterDefinition.ConfigurationParameterType;

                if (configurationParameterDefinition.ValueType == EntityConfigurationParameterValueType.Folder)
                {
                    foreach (int internalParameterType in GetInternalParameterTypes<TConfigurationValueEntity>(configurationParameterDefinition.Parameters))
                        yield return internalParameterType;
                }
            }
        }
    }
}
