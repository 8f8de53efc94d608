/*
 * Names which page request is running: get, edit or delete.
 */
namespace Telvevan.Components.Shared;

public enum HexePageRequestInProgress
{
    Get,
    Edit,
    Delete
}
