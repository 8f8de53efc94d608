using System.Threading.Tasks;

namespace Telvevan.Components.Shared;

/// <summary>
/// Handles the call of a notification.
/// </summary>
public interface IHexeServerNotificationHandler
{
    /// <summary>
    /// All managed server notification identifiers inside of this handler.
    /// </summary>
    string[] ManagedServerNotifications { get; }

    /// <summary>
    /// Method to handle execution of each <see cref="ManagedServerNotifications"/>.
    /// </summary>
    Task OnServerNotificationReceivedAsync<T>(string notificationName, T data);
}
