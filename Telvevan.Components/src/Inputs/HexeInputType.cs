/*
 * Three input kinds: Text, Phone and Email, values 0 to 2.
 */
namespace Telvevan.Components.Inputs;

public enum HexeInputType
{
    Text,
    Phone,
    Email,
}
