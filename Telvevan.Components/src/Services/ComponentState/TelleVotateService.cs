using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Telvevan.Components.Services.ComponentState;

/// <summary>
/// Service that allows Tellevo to preserve their state among routing.
/// </summary>
public sealed class TelleVotateService
{
    /// <summary>
    /// Cache of [PreserveState] members per runtime type, filled on first use and shared by every
    /// instance of that type.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, List<MemberInfo>> _componentMembersInfo = new();

    /// <summary>
    /// Static, so stored states outlive any one component instance; keys are compared
    /// case-sensitively here, unlike ClearState.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Dictionary<string, object?>> _storedStates = new();

    /// <summary>
    /// Store the specified component state identifying it with the specified key.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="component"></param>
    public static void StoreState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T>(string key, T component)
        where T : class
    {
        // Member names are matched case-insensitively, so two preserved members differing only by
        // case make Add throw.
        var currentState = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);

        foreach (var memberInfo in GetPreserveStateMembersInfo(component))
        {
            object? value = null!;

            if (memberInfo is PropertyInfo property)
                value = property.GetValue(component);
            else if (memberInfo is FieldInfo field)
                value = field.GetValue(component);
            else
                throw new InvalidOperationException("Attempt to store value of an invalid member info.");

            currentState.Add(memberInfo.Name, value);
        }

        // A second store under the same key replaces the earlier state as a whole; nothing is
        // merged.
        _storedStates.AddOrUpdate(key, currentState, (a, oldValues) =>
        {
            return currentState;
        });
    }

    /// <summary>
    /// Restore the state identified by the specified key in the specified component; 
    /// returns <c>true</c> if the state was found and restored, <c>false</c> otherwise.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="key"></param>
    /// <param name="component"></param>
    /// <returns></returns>
    public static bool RestoreState<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T>(string key, T component)
        where T : class
    {
        // Removing on restore makes each stored state usable once; a second restore with the same
        // key returns false.
        if (!_storedStates.TryRemove(key, out var previousState))
            return false;

        foreach (var memberInfo in GetPreserveStateMembersInfo(component))
        {
            // Members absent from the stored state keep their current value instead of being
            // reset.
            if (!previousState.TryGetValue(memberInfo.Name, out object? value))
                continue;

            if (memberInfo is PropertyInfo property)
                property.SetValue(component, value);
            else if (memberInfo is FieldInfo field)
                field.SetValue(component, value);
            else
                throw new InvalidOperationException("Attempt to restore value of an invalid member info.");
        }

        return true;
    }

    /// <summary>
    /// Delete all states whose identifier starts with the specified base key.
    /// </summary>
    /// <param name="baseKey"></param>
    public static void ClearState(string baseKey)
    {
        // Keys are collected first and removed afterwards, so the dictionary is not modified
        // during its own enumeration.
        Queue<string> keysToRemove = new(_storedStates.Keys.Count);

        foreach (string key in _storedStates.Keys)
        {
            // Prefix match: a base key of "Orders" also clears "Orders_edit_..." and
            // "OrdersArchive".
            if (key.StartsWith(baseKey, StringComparison.OrdinalIgnoreCase))
                keysToRemove.Enqueue(key);
        }

        while (keysToRemove.TryDequeue(out string? key))
            _storedStates.Remove(key, out _);
    }

    /// <summary>
    /// Uses the runtime type, not T, so members declared on derived components are found when
    /// called through a base type.
    /// </summary>
    private static List<MemberInfo> GetPreserveStateMembersInfo<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.All)] T>(T component)
        where T : class
    {
        Type componentType = component.GetType();

        if (!_componentMembersInfo.TryGetValue(componentType, out List<MemberInfo>? membersInfo))
        {
            membersInfo = [];

            // Walk the whole type hierarchy to catch inherited [PreserveState] members:
            // Type.GetProperties() does not return private members of base types.
            for (Type? type = componentType; type is not null; type = type.BaseType)
            {
                membersInfo.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                             .Where(p => p.GetCustomAttribute<PreserveStateAttribute>() is not null));
                membersInfo.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                                          .Where(p => p.GetCustomAttribute<PreserveStateAttribute>() is not null));
            }

            // A member overridden by a derived class (and marked only on the base) would otherwise
            // be reflected twice under the same name by different MemberInfo instances,
            // so keep only the most derived declaration of each name
            membersInfo = [.. membersInfo.OrderByDescending(p => p.ReflectedType == componentType).DistinctBy(memberInfo => memberInfo.Name)];

            // TryAdd lets a concurrent first call keep its own list; either list describes the
            // same members.
            _componentMembersInfo.TryAdd(componentType, membersInfo);
        }

        return membersInfo;
    }
}
