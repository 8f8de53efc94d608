// Stand-in for the Custom "third generation" fiscal printers (the devices are not rebuilt): the XML commands
// POSTed to /xml/printer.htm and the replies the Custom driver of Telvevan.Device parses.
using System.Globalization;
using System.Text;
using System.Xml.Linq;

namespace FiscalPrinter.StandIn;

public static class CustomProtocol
{
    /// <summary>
    /// The printer's web server takes Basic auth with the registration number as user name and password.
    /// </summary>
    public static bool IsAuthorized(Printer printer, string? authorizationHeader)
    {
        const string scheme = "Basic ";
        if (authorizationHeader == null || !authorizationHeader.StartsWith(scheme, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }
        try
        {
            var credentials = Encoding.UTF8.GetString(Convert.FromBase64String(authorizationHeader[scheme.Length..].Trim()));
            return credentials == $"{printer.Identifier}:{printer.Identifier}";
        }
        catch (FormatException)
        {
            return false;
        }
    }

    /// <summary>
    /// Runs the command of the request's root element against the printer and returns the XML reply.
    /// </summary>
    public static string Handle(Printer printer, string requestBody)
    {
        var reply = printer.Execute(() => XDocument.Parse(requestBody).Root, "getInfo", FiscalReceipt);

        var addInfo = new XElement("addInfo");
        if (reply.Document is { } document)
        {
            addInfo.Add(
                new XElement("fiscalDoc", document.Number),
                new XElement("nClose", document.Closure),
                new XElement("dateTime", document.PrintDateTime.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture)));
        }

        var response = new XDocument(new XDeclaration("1.0", "utf-8", null),
            new XElement("response",
                new XAttribute("success", reply.Success ? "true" : "false"),
                new XAttribute("status", reply.Success ? "0" : reply.Status),
                addInfo));
        return response.Declaration + response.ToString(SaveOptions.DisableFormatting);
    }

    /// <summary>
    /// beginRtDocAnnulment voids the receipt it names; a receipt from beginFiscalReceipt is printed when its
    /// payments (the "Sconto a pagare" payment type included) cover its items, adjustments and deposits.
    /// </summary>
    private static PrinterReply FiscalReceipt(Printer printer, XElement command)
    {
        if (command.Element("beginRtDocAnnulment") is { } annulment)
        {
            if (!DateOnly.TryParseExact((string?)annulment.Attribute("docDate"), "ddMMyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date))
            {
                return PrinterReply.Refused("BAD_DOC_DATE");
            }
            return printer.Void(
                int.Parse((string?)annulment.Attribute("docRefZ") ?? string.Empty, CultureInfo.InvariantCulture),
                int.Parse((string?)annulment.Attribute("docRefNumber") ?? string.Empty, CultureInfo.InvariantCulture),
                date);
        }

        decimal total = 0, payments = 0;
        foreach (var element in command.Elements())
        {
            switch (element.Name.LocalName)
            {
                case "printRecItem":
                    var quantity = Number(element, "quantity") / 1000m;
                    total += Math.Round(quantity * Number(element, "unitPrice") / 100m, 2, MidpointRounding.AwayFromZero);
                    break;
                case "printRecItemAdjustment":
                    var adjustmentType = (string?)element.Attribute("adjustmentType");
                    if (adjustmentType is not ("2" or "3"))
                    {
                        return PrinterReply.Refused("UNKNOWN_ADJUSTMENT_TYPE");
                    }
                    total += (adjustmentType == "2" ? 1 : -1) * Number(element, "amount") / 100m;
                    break;
                case "printRecAdvancePayments":
                    total -= Number(element, "amount") / 100m;
                    break;
                case "printRecTotal":
                    payments += Number(element, "payment") / 100m;
                    break;
            }
        }
        return printer.PrintReceipt(total, payments);
    }

    /// <summary>Custom amounts are whole cents and quantities thousandths, with no separator: "1250".</summary>
    private static long Number(XElement element, string attributeName) =>
        long.Parse((string?)element.Attribute(attributeName) ?? "0", NumberStyles.Integer, CultureInfo.InvariantCulture);
}
