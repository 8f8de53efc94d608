// Stand-in for an Epson or Custom fiscal printer (the devices are not rebuilt): the state a printer keeps
// (serial or registration number, receipt and closure counters, journal) and the operations it refuses.
using System.Net;
using System.Xml.Linq;

namespace FiscalPrinter.StandIn;

public enum PrinterKind
{
    Epson,
    Custom
}

/// <summary>
/// One document in the printer's journal: a receipt or the void document that cancels one.
/// </summary>
public sealed class JournalEntry
{
    public required int Closure { get; init; }
    public required int Number { get; init; }
    public required DateTime PrintDateTime { get; init; }
    public required decimal Total { get; init; }
    public bool IsVoidDocument { get; init; }
    public bool IsVoided { get; set; }
}

/// <summary>
/// Outcome of one command: a refusal carries its reason, a printed document its journal entry.
/// </summary>
public sealed record PrinterReply(bool Success, string Status, JournalEntry? Document = null)
{
    public static PrinterReply Refused(string status) => new(false, status);
}

/// <summary>
/// The closure counter is the number of the current (not yet closed) fiscal day; the receipt counter is
/// the number of the last document of that day, so the next document takes the next number.
/// </summary>
public sealed class Printer(IPAddress address, PrinterKind kind, string identifier)
{
    private readonly Lock _lock = new();
    private readonly List<JournalEntry> _journal = [];
    private int _receiptCounter;

    public IPAddress Address { get; } = address;
    public PrinterKind Kind { get; } = kind;

    /// <summary>Epson: the serial number named in a void; Custom: the registration number of the Basic auth.</summary>
    public string Identifier { get; } = identifier;

    public int ClosureCounter { get; private set; } = 1;

    public PrinterReply Status()
    {
        lock (_lock)
        {
            return new PrinterReply(true, "OK", _journal.LastOrDefault());
        }
    }

    /// <summary>
    /// A receipt is printed only when the payments cover its total.
    /// </summary>
    public PrinterReply PrintReceipt(decimal total, decimal payments)
    {
        if (payments < total)
        {
            return PrinterReply.Refused("PAYMENT_BELOW_TOTAL");
        }

        lock (_lock)
        {
            return new PrinterReply(true, "OK", AddDocument(total, isVoidDocument: false));
        }
    }

    /// <summary>
    /// Voids a receipt of the journal named by closure, number and print date; it must not be voided yet.
    /// The void is a document of its own and takes the next number.
    /// </summary>
    public PrinterReply Void(int closure, int number, DateOnly printDate)
    {
        lock (_lock)
        {
            var receipt = _journal.FirstOrDefault(entry =>
                !entry.IsVoidDocument
                && entry.Closure == closure
                && entry.Number == number
                && DateOnly.FromDateTime(entry.PrintDateTime) == printDate);
            if (receipt == null)
            {
                return PrinterReply.Refused("RECEIPT_NOT_FOUND");
            }
            if (receipt.IsVoided)
            {
                return PrinterReply.Refused("RECEIPT_ALREADY_VOIDED");
            }

            receipt.IsVoided = true;
            return new PrinterReply(true, "OK", AddDocument(receipt.Total, isVoidDocument: true));
        }
    }

    /// <summary>
    /// Z report: closes the fiscal day, so the closure counter moves on and the receipt counter starts again.
    /// </summary>
    public PrinterReply DailyClose()
    {
        lock (_lock)
        {
            ClosureCounter++;
            _receiptCounter = 0;
            return new PrinterReply(true, "OK");
        }
    }

    /// <summary>
    /// Runs one command element of either protocol: a fiscal receipt, the Z report, the status query (named
    /// <paramref name="statusCommand"/> in the protocol) or a reset. A request that cannot be read is refused.
    /// </summary>
    public PrinterReply Execute(Func<XElement?> readCommand, string statusCommand, Func<Printer, XElement, PrinterReply> fiscalReceipt)
    {
        try
        {
            var command = readCommand();
            return command?.Name.LocalName switch
            {
                "printerFiscalReceipt" => fiscalReceipt(this, command),
                "printerFiscalReport" when command.Element("printZReport") != null => DailyClose(),
                "printerCommand" when command.Element(statusCommand) != null => Status(),
                "printerCommand" when command.Element("resetPrinter") != null => new PrinterReply(true, "OK"),
                _ => PrinterReply.Refused("UNKNOWN_COMMAND")
            };
        }
        catch (Exception e) when (e is System.Xml.XmlException or FormatException or OverflowException)
        {
            return PrinterReply.Refused("BAD_REQUEST");
        }
    }

    private JournalEntry AddDocument(decimal total, bool isVoidDocument)
    {
        var entry = new JournalEntry
        {
            Closure = ClosureCounter,
            Number = ++_receiptCounter,
            PrintDateTime = DateTime.Now,
            Total = total,
            IsVoidDocument = isVoidDocument
        };
        _journal.Add(entry);
        return entry;
    }
}
