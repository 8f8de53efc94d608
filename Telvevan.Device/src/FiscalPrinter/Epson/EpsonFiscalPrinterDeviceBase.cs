/*
 * Drives a network fiscal printer by wrapping XML printer commands in a SOAP envelope and posting
 * them over HTTP to the address held in the configuration. Each public operation builds its
 * command element with the static builders below, sends it through SendCommandToDeviceAsync and
 * turns the device reply into a Result. SetAndValidateConfiguration has to run before any other
 * call, because sending, receipt building and log naming all read _configuration. Receipt printing
 * turns detail lines, document variations and payments into an ordered element list between begin
 * and end markers, then reads the closure number, document number and print time back from the
 * reply.
 */
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using Telvevan.Common.Enums;
using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Device.Enums;
using Telvevan.MVVM.Enums;
using Microsoft.Extensions.Logging;

namespace Telvevan.Device.FiscalPrinter.Epson;

internal abstract partial class EpsonFiscalPrinterDeviceBase : IFiscalPrinterDevice
{
    /// <summary>
    /// Written as the operator attribute of every command element built in this class.
    /// </summary>
    private const string DEFAULT_OPERATOR = "1";
    private const string DEFAULT_JUSTIFICATION = "1";
    /// <summary>
    /// Detail descriptions are split into chunks of this width, and every description or message
    /// attribute is truncated to it.
    /// </summary>
    private const int MAX_DESCRIPTION_CHARS = 38;

    /// <summary>
    /// Left unset until SetAndValidateConfiguration assigns it, so it is not readonly.
    /// </summary>
    private EpsonFiscalPrinterDeviceConfiguration _configuration;
    private readonly HttpClient _httpClient;
    private readonly ILogger _logger;

    /// <summary>
    /// Used both to build the request envelope and to find the Body element in the reply.
    /// </summary>
    private static readonly XNamespace SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

    public abstract FiscalPrinterDeviceType FiscalPrinterDeviceType { get; }
    public DeviceConnectionType ConnectionType => DeviceConnectionType.Network;

    #region Constructors / Methods exposed

    protected EpsonFiscalPrinterDeviceBase(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
    {
        // One client per instance, reused for every command; the per-request time limit comes from
        // a cancellation token, not from the client.
        _httpClient = httpClientFactory.CreateClient();
        // The category is the runtime type name, so each derived printer type logs under its own
        // name.
        _logger = loggerFactory.CreateLogger(GetType().Name);
    }

    public Result SetAndValidateConfiguration(FiscalPrinterDeviceConfiguration configuration)
    {
        if (configuration is not EpsonFiscalPrinterDeviceConfiguration config)
        {
            return Result.Error($"Wrong configuration type provided. Required an instance of '{nameof(EpsonFiscalPrinterDeviceConfiguration)}' but received '{configuration.GetType().Name}'");
        }

        // Stored before the field checks, so a result of InvalidParameters still leaves this
        // configuration in use by later calls.
        _configuration = config;

        if (config.IPAddress is null)
        {
            return Result.InvalidParameters(nameof(config.IPAddress));
        }

        // The serial number goes into the void message text and into the log device name.
        if (String.IsNullOrEmpty(config.SerialNumber))
        {
            return Result.InvalidParameters(nameof(config.SerialNumber));
        }

        return Result.Success();
    }

    public async Task<Result> TestConnectionAsync(CancellationToken cancellationToken = default)
    {
        // The status query only serves as a reachability check; the reply body is not inspected
        // beyond success.
        var result = await SendCommandToDeviceAsync("queryPrinterStatus", GetInfoCommandElement(), cancellationToken);

        if (result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        return Result.Success();
    }

    public async Task<Result> ResetAsync(CancellationToken cancellationToken = default)
    {
        var result = await SendCommandToDeviceAsync("resetPrinter", GetResetCommandElement(), cancellationToken);

        if (result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        return Result.Success();
    }

    public async Task<Result<FiscalDocumentData>> PrintFiscalDocumentAsync(FiscalPrinterDocument document, CancellationToken cancellationToken = default)
    {
        // The capacity is only a starting estimate; multi-line descriptions and per-line
        // variations add more elements and the list grows.
        var documentElementContents = new List<XElement>(document.Details.Length + document.PaymentModes.Length + document.Variations.Length);

        // Checked before any element is built, so nothing is sent when any VAT summary entry with
        // a VAT code has a negative taxable total.
        if (document.Vats.Any(documentVat => documentVat is { VatCodeId: not null, TaxableTotalAmount: < 0 }))
        {
            return Result.Error("Non è possibile stampare un documento che ha un castelletto IVA negativo (ad esempio usare un acconto emesso con una determinata aliquota per stornare un importo di un aliquota diversa)");
        }

        foreach (var documentDetail in document.Details)
        {
            var description = documentDetail.Description ?? String.Empty;
            // A description longer than 38 characters yields several chunks, each printed on its
            // own receipt line.
            var descriptionLines = StringHelper.SplitIntoLines(description, MAX_DESCRIPTION_CHARS).ToArray();

            foreach (var (index, line) in descriptionLines.Index())
            {
                // Every chunk but the last, and every chunk of a line without a VAT code, is a
                // plain message; only the last chunk of a VAT-coded line carries the amount, so a
                // description split into two chunks prints the first as a message and the second
                // as the sale line.
                if (index < descriptionLines.Length - 1 || documentDetail.VatCodeId is null)
                {
                    documentElementContents.Add(GetLineDescriptiveElement(line));
                    continue;
                }

                int? department = null;

                // The department is the mapped string value converted to int; a missing key or a
                // non-integer value aborts the whole receipt before anything is sent.
                if (_configuration.VatCodeMappings.TryGetValue(documentDetail.VatCodeId.Value, out var departmentValue) && ObjectHelper.TryConvertFromString(departmentValue, out int departmentInt))
                {
                    department = departmentInt;
                }

                if (department is null)
                {
                    return Result.Error($"Unable to map fiscal printer department for vat code '{documentDetail.VatCodeId}'");
                }

                // A negative line linked to an outstanding amount prints as a deposit-usage
                // adjustment for its absolute value, and its per-line variations are not printed.
                if (documentDetail.GrossTotalAmount < 0 && documentDetail.IsLinkedToOutstanding)
                {
                    documentElementContents.Add(GetFiscalLineDepositUsageElement(line, documentDetail.GrossTotalAmount!.Value, department.Value));
                    continue;
                }

                // A missing quantity counts as one unit.
                decimal quantity = documentDetail.Quantity ?? Decimal.One;

                documentElementContents.Add(GetFiscalLineSellElement(line, documentDetail.GrossUnitPrice!.Value, quantity, department.Value));

                foreach (var variation in documentDetail.Variations)
                {
                    // Variation amounts are per unit, so they are scaled by quantity; a 0.50
                    // discount on 3 units sends 1,50 in the same department, right after the sale
                    // it modifies.
                    documentElementContents.Add(GetFiscalLineSellVariationElement(variation.Description!, variation.GrossComputedAmount * quantity, variation.Sign, department.Value));
                }
            }
        }

        foreach (var variation in document.Variations)
        {
            // Only amount-to-pay and rounding variations become subtotal adjustments. Every
            // other document-level variation type is left off the receipt.
            if (variation.Type == DocumentAmountVariationType.TotalAmountToPayIncreaseOrDecrease || variation.Type == DocumentAmountVariationType.Rounding)
            {
                documentElementContents.Add(GetSubtotalAdjustmentElement(variation.Description!, variation.GrossComputedAmount, variation.Sign));
            }
        }

        // A positive amount to pay needs at least one payment mode to close the receipt.
        if (document.ToPayTotalAmount > Decimal.Zero && document.PaymentModes.Length == 0)
        {
            return Result.Error("Nessuna modalità di pagamento impostata nel documento");
        }

        if (document.PaymentModes.Length == 0)
        {
            // A document with nothing to pay and no payment modes still gets one total element,
            // with empty description, zero amount and payment type 0, so the receipt is closed.
            documentElementContents.Add(GetPaymentElement(String.Empty, Decimal.Zero, 0));
        }
        else
        {
            foreach (var documentPayment in document.PaymentModes)
            {
                int? paymentType = null;

                // Same lookup rule as for departments: a payment mode without an integer mapping
                // aborts the receipt.
                if (_configuration.PaymentModeMappings.TryGetValue(documentPayment.PaymentModeId, out var paymentTypeValue) && ObjectHelper.TryConvertFromString(paymentTypeValue, out int paymentTypeInt))
                {
                    paymentType = paymentTypeInt;
                }

                if (paymentType is null)
                {
                    return Result.Error($"Unable to map fiscal printer payment type for payment mode '{documentPayment.PaymentModeId}'");
                }

                documentElementContents.Add(GetPaymentElement(documentPayment.Description!, documentPayment.Amount, paymentType.Value));
            }
        }

        // Elements are printed in the order added: detail lines with their variations, then
        // subtotal adjustments, then payments.
        var result = await SendCommandToDeviceAsync("printerFiscalReceipt", GetFiscalReceiptCommandElement(documentElementContents), cancellationToken);
        if (result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        // The closure number, receipt number and print time come from the addInfo child of the
        // reply body.
        if (!TryParseResponseFiscalPrintData(result.Data, out string? closureNumber, out string? documentNumber, out var printDateTime))
        {
            return Result.Error("Unable to extract data from fiscal printer response");
        }

        // Numbers are left-padded to four digits, so "7" becomes "0007"; longer values are kept as
        // they are.
        return Result.Success(new FiscalDocumentData
        {
            ClosureNumber = closureNumber.PadLeft(4, '0'),
            DocumentNumber = documentNumber.PadLeft(4, '0'),
            PrintDateTime = printDateTime.Value
        });
    }

    public async Task<Result<FiscalDocumentData>> VoidFiscalDocumentAsync(string closureNumber, string documentNumber, DateTime printDateTime, CancellationToken cancellationToken = default)
    {
        // Both numbers must parse to 1 through 9999 and are re-padded, so "12" and "0012" both
        // become "0012".
        if (!TryNormalizePaddedNumber(closureNumber, out string? closureNumberPadded))
        {
            return Result.InvalidParameters(nameof(closureNumber));
        }

        if (!TryNormalizePaddedNumber(documentNumber, out string? documentNumberPadded))
        {
            return Result.InvalidParameters(nameof(documentNumber));
        }

        // The log command name is only used in the error log when sending throws.
        var result = await SendCommandToDeviceAsync("printRecMessage->void", GetVoidFiscalReceiptCommandElement(closureNumberPadded, documentNumberPadded, printDateTime, _configuration.SerialNumber), cancellationToken);
        if (result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        // The reply to a void carries the same addInfo fields as a sale receipt and is parsed the
        // same way.
        if (!TryParseResponseFiscalPrintData(result.Data, out string? closureNumberOut, out string? documentNumberOut, out var printDateTimeOut))
        {
            return Result.Error("Unable to extract data from fiscal printer response");
        }

        return Result.Success(new FiscalDocumentData
        {
            ClosureNumber = closureNumberOut.PadLeft(4, '0'),
            DocumentNumber = documentNumberOut.PadLeft(4, '0'),
            PrintDateTime = printDateTimeOut.Value
        });
    }

    public async Task<Result> ExecuteDailyCloseAsync(CancellationToken cancellationToken = default)
    {
        // Success is all that is checked; no data is read from the Z report reply.
        var result = await SendCommandToDeviceAsync("printZReport", GetDailyCloseCommandElement(), cancellationToken);

        if (result.HasNonSuccessCode)
        {
            return Result.Error(result);
        }

        return Result.Success();
    }

    #endregion

    #region Protected

    /// <summary>
    /// Produces text like "type description | serial (address)", leaving out the parts that are
    /// empty; derived types may override it.
    /// </summary>
    protected virtual string GetLogDeviceName()
    {
        var sb = new StringBuilder(FiscalPrinterDeviceType.GetDescription());

        if (!String.IsNullOrEmpty(_configuration.SerialNumber))
        {
            sb.Append(" | ").Append(_configuration.SerialNumber);
        }

        if (_configuration.IPAddress is not null)
        {
            sb.Append(" (").Append(_configuration.IPAddress).Append(')');
        }

        return sb.ToString();
    }

    #endregion

    #region Private

    /// <summary>
    /// All out values stay null whenever false is returned.
    /// </summary>
    private static bool TryParseResponseFiscalPrintData(XElement? data, [NotNullWhen(true)] out string? closureNumber, [NotNullWhen(true)] out string? documentNumber, [NotNullWhen(true)] out DateTime? printDateTime)
    {
        closureNumber = null;
        documentNumber = null;
        printDateTime = null;

        var addInfoElement = data?.Element("addInfo");
        if (addInfoElement is null)
        {
            return false;
        }

        documentNumber = addInfoElement.Element("fiscalReceiptNumber")?.Value;
        closureNumber = addInfoElement.Element("zRepNumber")?.Value;
        var printDate = addInfoElement.Element("fiscalReceiptDate")?.Value;
        var printTime = addInfoElement.Element("fiscalReceiptTime")?.Value;

        // The exact format accepts one- or two-digit day, month, hour and minute with no seconds;
        // the value is marked as local time.
        if (String.IsNullOrEmpty(documentNumber) || String.IsNullOrEmpty(closureNumber) || String.IsNullOrEmpty(printDate) || String.IsNullOrEmpty(printTime) || !DateTime.TryParseExact($"{printDate} {printTime}", "%d/%M/yyyy %H:%m", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out DateTime printDateTimeParsed))
        {
            return false;
        }

        printDateTime = printDateTimeParsed;

        return true;
    }

    private static bool TryNormalizePaddedNumber(string rawNumber, [NotNullWhen(true)] out string? paddedNumber)
    {
        paddedNumber = null;

        // NumberStyles.Integer allows surrounding whitespace and a sign, but the 1 to 9999 range
        // then rejects zero and negatives, so padding to four digits never truncates.
        if (!Int32.TryParse(rawNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out int number) || number is < 1 or > 9999)
        {
            return false;
        }

        paddedNumber = number.ToString("0000", CultureInfo.InvariantCulture);

        return true;
    }

    private static XElement GetInfoCommandElement()
    {
        // A status query with status type "0" under the generic printerCommand root.
        return new XElement("printerCommand", new XElement("queryPrinterStatus",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("statusType", "0")
        ));
    }

    private static XElement GetResetCommandElement()
    {
        return new XElement("printerCommand", new XElement("resetPrinter",
            new XAttribute("operator", DEFAULT_OPERATOR)
        ));
    }

    internal static XElement GetDailyCloseCommandElement()
    {
        // The daily close uses the printerFiscalReport root rather than printerCommand, and sends
        // an empty timeout attribute.
        return new XElement("printerFiscalReport", new XElement("printZReport",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("timeout", String.Empty)));
    }

    private static XElement GetFiscalReceiptCommandElement(IEnumerable<XElement> contents)
    {
        // The contents sequence is placed between the begin and end markers in enumeration order.
        return new XElement("printerFiscalReceipt",
            new XElement("beginFiscalReceipt", new XAttribute("operator", DEFAULT_OPERATOR)),
            contents,
            new XElement("endFiscalReceipt", new XAttribute("operator", DEFAULT_OPERATOR))
        );
    }

    internal static XElement GetVoidFiscalReceiptCommandElement(string closureNumber, string documentNumber, DateTime printDateTime, string deviceSerialNumber)
    {
        // The void is a type 4 message whose text is "VOID", the padded closure and document
        // numbers, the print date as ddMMyyyy, and the device serial number, separated by spaces.
        return new XElement("printerFiscalReceipt",
            new XElement("printRecMessage",
                new XAttribute("operator", DEFAULT_OPERATOR),
                new XAttribute("messageType", 4),
                new XAttribute("message", $"VOID {closureNumber} {documentNumber} {printDateTime:ddMMyyyy} {deviceSerialNumber}")
            )
        );
    }

    /// <summary>
    /// Quantity keeps up to three decimals with a comma separator, so 1.5 becomes "1,5" and 2
    /// becomes "2"; the unit price always has two decimals.
    /// </summary>
    internal static XElement GetFiscalLineSellElement(string description, decimal unitPrice, decimal quantity, int department)
    {
        return new XElement("printRecItem",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("description", StringHelper.Truncate(description, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("quantity", quantity.ToString("0.###", CultureInfo.InvariantCulture).Replace(".", ",")),
            new XAttribute("unitPrice", ToStringAmount(unitPrice)),
            new XAttribute("department", department),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    internal static XElement GetFiscalLineSellVariationElement(string description, decimal totalAmount, SignType sign, int department, bool isPerDepartment = false)
    {
        // Plus maps to 8 per department or 5 otherwise, minus to 3 or 0; the receipt builder never
        // sets isPerDepartment, so it sends 5 or 0.
        int adjustmentType;

        if (sign == SignType.Plus)
        {
            adjustmentType = isPerDepartment ? 8 : 5;
        }
        else
        {
            adjustmentType = isPerDepartment ? 3 : 0;
        }

        return new XElement("printRecItemAdjustment",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("adjustmentType", adjustmentType),
            new XAttribute("description", StringHelper.Truncate(description ?? String.Empty, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("amount", ToStringAmount(Math.Abs(totalAmount))),
            new XAttribute("department", department),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    internal static XElement GetFiscalLineDepositUsageElement(string description, decimal totalAmount, int department, bool useDepartmentDiscountAdjustmentType = false)
    {
        // Type 10 unless the flag asks for 3; a line total of -20 is sent as "20,00".
        return new XElement("printRecItemAdjustment",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("adjustmentType", useDepartmentDiscountAdjustmentType ? 3 : 10),
            new XAttribute("description", StringHelper.Truncate(description ?? String.Empty, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("amount", ToStringAmount(Math.Abs(totalAmount))),
            new XAttribute("department", department),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    internal static XElement GetFiscalLineVoidElement(string description, decimal totalAmount, int department)
    {
        // Voids a named item rather than the last one, with quantity fixed at 1 and the absolute
        // total as unit price.
        return new XElement("printRecItemVoid",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("voidLastItem", 0),
            new XAttribute("description", StringHelper.Truncate(description ?? String.Empty, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("quantity", 1),
            new XAttribute("unitPrice", ToStringAmount(Math.Abs(totalAmount))),
            new XAttribute("department", department),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    private static XElement GetLineDescriptiveElement(string description)
    {
        // Uses message type 4, the same type the void command uses for its text.
        return new XElement("printRecMessage",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("messageType", 4),
            new XAttribute("message", StringHelper.Truncate(description, MAX_DESCRIPTION_CHARS, false))
        );
    }

    internal static XElement GetSubtotalAdjustmentElement(string description, decimal amount, SignType sign)
    {
        // Plus maps to adjustment type 7, minus to 2, with the amount sent as its absolute value.
        return new XElement("printRecSubtotalAdjustment",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("adjustmentType", sign == SignType.Plus ? 7 : 2),
            new XAttribute("description", StringHelper.Truncate(description ?? String.Empty, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("amount", ToStringAmount(Math.Abs(amount))),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    private static XElement GetSubtotalElement(bool showOnDisplay = true)
    {
        // Option 0 shows the subtotal on the display, 1 does not.
        return new XElement("printRecSubtotal",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("option", showOnDisplay ? 0 : 1)
        );
    }

    internal static XElement GetPaymentElement(string description, decimal amount, int paymentType)
    {
        // Unlike the adjustment builders, the payment amount is sent as given, without taking the
        // absolute value.
        return new XElement("printRecTotal",
            new XAttribute("operator", DEFAULT_OPERATOR),
            new XAttribute("description", StringHelper.Truncate(description, MAX_DESCRIPTION_CHARS, false)),
            new XAttribute("payment", ToStringAmount(amount)),
            new XAttribute("paymentType", paymentType),
            new XAttribute("justification", DEFAULT_JUSTIFICATION)
        );
    }

    private async Task<Result<XElement>> SendCommandToDeviceAsync(string logCommandName, XElement bodyContent, CancellationToken cancellationToken)
    {
        // Built before the try block, so it reads _configuration even when the send later fails.
        var logDevice = GetLogDeviceName();

        try
        {
            // The body content sits inside a SOAP Envelope and Body bound to the "s" prefix.
            var requestContentDocument = new XDocument(new XDeclaration("1.0", "utf-8", null),
                new XElement(SOAP_NAMESPACE + "Envelope",
                    new XAttribute(XNamespace.Xmlns + "s", SOAP_NAMESPACE.NamespaceName),
                    new XElement(SOAP_NAMESPACE + "Body", bodyContent)
                ));

            string requestContent = requestContentDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces);

            // The device is reached over plain HTTP at a fixed CGI path on the configured address.
            string url = $"http://{_configuration.IPAddress}/cgi-bin/fpmate.cgi";
            using var request = new HttpRequestMessage(HttpMethod.Post, url);

            request.Content = new StringContent(requestContent, Encoding.UTF8, "text/xml");

            Log.LogCommandSent(_logger, logDevice, requestContent);

            // A 10-second limit is linked with the caller's token, so either one cancels the
            // request.
            using var cts = new CancellationTokenSource(TimeSpan.FromSeconds(10));
            using var cts2 = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, cts.Token);

            // ResponseContentRead buffers the whole body inside SendAsync, so the 10-second limit
            // covers the download and the later reads work on buffered content.
            var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, cts2.Token);

            using var _ = response;

            if (!response.IsSuccessStatusCode)
            {
                // The raw body is read only to be logged with the status code.
                var responseContent = await response.Content.ReadAsStringAsync(cancellationToken);

                Log.LogResponseNonSuccessHttpStatusCode(_logger, logDevice, response.StatusCode, responseContent);

                return Result.Error($"Device response with '{response.StatusCode}' HTTP code");
            }

            using var stream = await response.Content.ReadAsStreamAsync(cancellationToken);
            var responseDocument = XDocument.Load(stream, LoadOptions.PreserveWhitespace);
            // The first child of the SOAP Body is the command reply whose attributes decide
            // success.
            var bodyElement = responseDocument.Root?.Element(SOAP_NAMESPACE + "Body")?.Elements().FirstOrDefault();

            if (bodyElement is null)
            {
                Log.LogResponseNonSuccess(_logger, logDevice, null, responseDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));
                return Result.Error("Unable to parse fiscal printer response (no SOAP body element)");
            }

            string? success = bodyElement.Attribute("success")?.Value;
            string? code = bodyElement.Attribute("code")?.Value;
            string? status = bodyElement.Attribute("status")?.Value;

            // A missing or empty success attribute counts as success; only an explicit value other
            // than "true", compared case-insensitively, is a failure.
            if (!String.IsNullOrEmpty(success) && !success.Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                Log.LogResponseNonSuccess(_logger, logDevice, status, responseDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));

                return Result.Error($"Device response indicate a non success result with code '{code}' and status '{status}'");
            }

            // The check skips serializing the reply when debug logging is off.
            if (_logger.IsEnabled(LogLevel.Debug))
            {
                Log.LogResponseReceived(_logger, logDevice, responseDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));
            }

            return Result.Success(bodyElement);
        }
        catch (Exception ex)
        {
            // Any exception, including the timeout, caller cancellation, network errors and
            // malformed XML, becomes an Error result instead of propagating.
            Log.LogGenericError(_logger, logDevice, logCommandName, ex);

            return Result.Error($"An error occurred during send command '{logCommandName}' to device");
        }
    }

    #region Others

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private static string ToStringAmount(decimal amount)
    {
        // Two decimals with a comma separator, so 12.5 becomes "12,50" and -3 becomes "-3,00".
        return amount.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", ",");
    }

    #endregion

    #endregion

    #region Logging

    private static partial class Log
    {
        /// <summary>
        /// The logging methods are source-generated from these attributes; the debug ones write
        /// full request and reply XML.
        /// </summary>
        [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Error during send the command '{commandName}'")]
        public static partial void LogGenericError(ILogger logger, string device, string commandName, Exception ex);

        [LoggerMessage(Level = LogLevel.Debug, Message = "[{device}] - Command sent:\r\n{command}")]
        public static partial void LogCommandSent(ILogger logger, string device, string command);

        [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Non success HTTP status code '{statusCode}' received. Response content:\r\n{response}")]
        public static partial void LogResponseNonSuccessHttpStatusCode(ILogger logger, string device, System.Net.HttpStatusCode statusCode, string response);

        [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Non success result with status '{status}'. Response received:\r\n{response}")]
        public static partial void LogResponseNonSuccess(ILogger logger, string device, string? status, string response);

        [LoggerMessage(Level = LogLevel.Debug, Message = "[{device}] - Response received:\r\n{response}")]
        public static partial void LogResponseReceived(ILogger logger, string device, string response);
    }

    #endregion
}
