using Telvevan.MVVM.Abstractions;
using Microsoft.AspNetCore.Components;

namespace Telvevan.Components.Services.ComponentState;

/// <summary>
/// Abstraction to handle <see cref="ITelleVotateService"/> management
/// </summary>
public interface ITelleVotateHandler
{
    /// <summary>
    /// A unique key to store <see cref="IComponentState"/> of a single handler class
    /// </summary>
    string StoreKey { get; }
}
