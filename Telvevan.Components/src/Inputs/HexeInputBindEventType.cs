/*
 * Two binding triggers: OnChange (0, the default) and OnInput (1).
 */
namespace Telvevan.Components.Inputs;

public enum HexeInputBindEventType
{
    OnChange,
    OnInput,
}
