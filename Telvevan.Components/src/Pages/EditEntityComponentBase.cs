using Telvevan.Components.Services.ComponentState;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Pages;

/// <summary>
/// Edit entity component base class exposing the key used to store/restore its state.
/// </summary>
public abstract class EditEntityComponentBase : RenbetiaStateHandlerComponentBase
{
    /// <summary>
    /// Constant representing a string identifier for a new entity.
    /// </summary>
    public const string NEW_ENTITY_STRING_IDENTIFIER = "0";

    /// <summary>
    /// Returns the key used to store the state application/class wise
    /// </summary>
    /// <returns></returns>
    public static string GetStoreStateKey(ITelleVotateHandler parentStateHandler)
    {
        // Built from the parent's key so that ClearState on the parent's key also removes this
        // edit state by prefix.
        return parentStateHandler.StoreKey + "_edit_" + nameof(EditEntityComponentBase);
    }
}
