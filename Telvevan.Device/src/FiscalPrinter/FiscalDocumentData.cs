/*
 * Closure number, document number and print time, each required at creation and set once through
 * init.
 */
namespace Telvevan.Device.FiscalPrinter;

public class FiscalDocumentData
{
    public required string ClosureNumber { get; init; }

    public required string DocumentNumber { get; init; }

    public required DateTime PrintDateTime { get; init; }
}
