/*
 * Drives a network fiscal printer by posting XML command documents over HTTP and reading its XML
 * replies. SetAndValidateConfiguration has to run first, because every command reads the stored
 * configuration for the address, the credentials and the VAT and payment index mappings. Each
 * public operation builds an XElement tree with the static builders and passes it to
 * SendCommandToDeviceAsync. That method adds an XML declaration, applies a ten-second timeout and
 * returns either the response root or an error Result. PrintFiscalDocumentAsync turns a document's
 * details, variations, deposit usage and payment modes into receipt elements. Both printing and
 * voiding read the closure number, document number and timestamp from the reply's addInfo element.
 */
using Telvevan.Common.Enums;
using Telvevan.Common.Extensions;
using Telvevan.Common.Helpers;
using Telvevan.Common.Models;
using Telvevan.Device.Enums;
using Microsoft.Extensions.Http;
using Microsoft.Extensions.Logging;
using Telvevan.MVVM.Enums;
using System.Globalization;
using System.Net;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml.Linq;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Device.FiscalPrinter.Custom
{
    internal abstract partial class CustomThirdGenerationFiscalPrinterDeviceBase : IFiscalPrinterDevice
    {
        private const int SCONTO_A_PAGARE_PAYMENT_MODE_INDEX = 14;
        /// <summary>
        /// Wrap width for detail descriptions; each wrapped line becomes its own receipt element.
        /// </summary>
        private const int NORMAL_FONT_MAX_CHARACTERS_PER_LINE = 42;

        /// <summary>
        /// Null until SetAndValidateConfiguration assigns it. Commands and GetLogDeviceName
        /// dereference it, so configuration must come before any device call.
        /// </summary>
        private CustomThirdGenerationFiscalPrinterDeviceConfiguration _configuration;
        private readonly HttpClient _httpClient;
        private readonly ILogger _logger;

        public abstract FiscalPrinterDeviceType FiscalPrinterDeviceType { get; }
        public DeviceConnectionType ConnectionType => DeviceConnectionType.Network;

        protected CustomThirdGenerationFiscalPrinterDeviceBase(IHttpClientFactory httpClientFactory, ILoggerFactory loggerFactory)
        {
            _httpClient = httpClientFactory.CreateClient();
            // The logger category is the runtime type name, so each derived printer logs under its
            // own class name.
            _logger = loggerFactory.CreateLogger(GetType().Name);
        }

        public Result SetAndValidateConfiguration(FiscalPrinterDeviceConfiguration configuration)
        {
            if (configuration is not CustomThirdGenerationFiscalPrinterDeviceConfiguration config)
            {
                return Result.Error($"Wrong configuration type provided. Required an instance of '{nameof(CustomThirdGenerationFiscalPrinterDeviceConfiguration)}' but received '{configuration.GetType().Name}'");
            }
            // Assigned before the field checks below, so a call that returns InvalidParameters
            // still leaves this configuration stored.
            _configuration = config;

            if (config.IPAddress == null)
            {
                return Result.InvalidParameters(nameof(config.IPAddress));
            }
            // The registration number is required because SendCommandToDeviceAsync uses it as both
            // the user name and the password of the Basic authorization header.
            if (string.IsNullOrEmpty(config.RegistrationNumber))
            {
                return Result.InvalidParameters(nameof(config.RegistrationNumber));
            }

            return Result.Success();
        }

        /// <summary>
        /// Sends getInfo only to prove the round trip works; the reply body is discarded once the
        /// result is known to be successful.
        /// </summary>
        public async Task<Result> TestConnectionAsync(CancellationToken cancellationToken)
        {
            var result = await SendCommandToDeviceAsync("getInfo", GetInfoCommandElement(), cancellationToken);
            return result.HasNonSuccessCode
                ? Result.Error(result)
                : Result.Success();
        }

        public async Task<Result> ResetAsync(CancellationToken cancellationToken)
        {
            var result = await SendCommandToDeviceAsync("resetPrinter", GetResetCommandElement(), cancellationToken);
            return result.HasNonSuccessCode
                ? Result.Error(result)
                : Result.Success();
        }

        /// <summary>
        /// Issues a printZReport inside a printerFiscalReport element with an empty description;
        /// any failure from the send is passed back unchanged as an error.
        /// </summary>
        public async Task<Result> ExecuteDailyCloseAsync(CancellationToken cancellationToken)
        {
            var result = await SendCommandToDeviceAsync("printZReport", GetDailyCloseCommandElement(), cancellationToken);
            return result.HasNonSuccessCode
                ? Result.Error(result)
                : Result.Success();
        }

        public async Task<Result<FiscalDocumentData>> PrintFiscalDocumentAsync(FiscalPrinterDocument document, CancellationToken cancellationToken)
        {
            // The capacity is only an estimate, since wrapped descriptions, variations and deposit
            // rows can add more elements than details plus payments.
            var contents = new List<XElement>(document.Details.Length + document.PaymentModes.Length);
            // Rejects the whole document when any VAT-coded summary has a negative taxable total;
            // summaries with a null VatCodeId are ignored by this check.
            if (document.Vats.Any(documentVat => documentVat.VatCodeId != null && documentVat.TaxableTotalAmount < 0))
            {
                return Result.Error("Non è possibile stampare un documento che ha un castelletto IVA negativo (ad esempio usare un acconto emesso con una determinata aliquota per stornare un importo di un aliquota diversa)");
            }

            // Negative, VAT-coded details linked to an outstanding amount are deposit usages. They
            // get no sale row; their value is instead deducted from positive lines with the same
            // VAT code, and their text is printed after all items.
            var outstandingUsageDetails =
                document.Details.Where(documentDetail =>
                    documentDetail.VatCodeId != null 
                    && documentDetail.GrossTotalAmount < 0
                    && documentDetail.IsLinkedToOutstanding).ToArray();
            // Totals the deposit available per VAT code as a positive number, treating a null
            // amount as zero. For example, two usages of -30 and -20 on one code give 50 available
            // for that code.
            var outstandingUsage = outstandingUsageDetails
                .GroupBy(documentDetail => documentDetail.VatCodeId!.Value)
                .ToDictionary(
                    group => group.Key,
                    group => Math.Abs(group.Sum(documentDetail => documentDetail.GrossTotalAmount ?? 0)));

            foreach (var documentDetail in document.Details)
            {
                var lines = (documentDetail.Description ?? string.Empty)
                    .SplitIntoLines(NORMAL_FONT_MAX_CHARACTERS_PER_LINE)
                    .ToArray();

                // Every wrapped line except the last, and every line of a detail without a VAT
                // code, prints as a plain message. Only the final line of a VAT-coded detail
                // carries the sale row, so a description wrapped into three lines gives two
                // messages followed by one item row.
                foreach (var (lineIndex, lineDescription) in lines.Index())
                {
                    if (lineIndex < lines.Length - 1 || documentDetail.VatCodeId == null)
                    {
                        contents.Add(GetLineDescriptiveElement(lineDescription));
                        continue;
                    }

                    // Deposit usages never produce an item row here; their amount is consumed
                    // further down, and their full text is appended after the loop.
                    if (documentDetail.GrossTotalAmount < 0 && documentDetail.IsLinkedToOutstanding)
                    {
                        continue;
                    }

                    int? fiscalPrinterVatIndex = null;
                    // The mapping stores printer VAT indexes as strings. A missing entry or a
                    // value that does not convert to int aborts the whole document, before
                    // anything is sent.
                    if (documentDetail.VatCodeId != null &&
                        _configuration.VatCodeMappings.TryGetValue(documentDetail.VatCodeId.Value, out var vatIndexString)
                        && ObjectHelper.TryConvertFromString(vatIndexString, out int tempFiscalPrinterVatIndex))
                    {
                        fiscalPrinterVatIndex = tempFiscalPrinterVatIndex;
                    }
                    if (fiscalPrinterVatIndex == null)
                    {
                        return Result.Error($"Unable to map fiscal printer vat index for vat code '{documentDetail.VatCodeId}'");
                    }

                    // A null quantity becomes 0, and that zero is also used to scale the
                    // variations below. GrossUnitPrice is dereferenced without a check, so it must
                    // be set on every VAT-coded detail.
                    var quantity = documentDetail.Quantity ?? 0;
                    contents.Add(GetFiscalLineSellElement(lineDescription, documentDetail.GrossUnitPrice!.Value, quantity, fiscalPrinterVatIndex.Value, 1));

                    foreach (var variation in documentDetail.Variations)
                    {
                        // Variation amounts are per unit and are scaled by the line quantity: a
                        // 1.50 discount on a quantity of 3 is sent as 4.50, with the direction
                        // carried by Sign.
                        contents.Add(GetFiscalLineSellVariationElement(variation.Description, variation.GrossComputedAmount * quantity, variation.Sign, 1));
                    }

                    // Consumes the available deposit of this VAT code against positive lines, in
                    // detail order. With 50 available, a 30 line uses 30 and leaves 20; a
                    // following 40 line uses 20 and leaves 0; later lines then fail the
                    // greater-than-zero test and get no deposit row.
                    if (outstandingUsage.TryGetValue(documentDetail.VatCodeId!.Value, out var availableOutstandingAmount) &&
                        availableOutstandingAmount > 0 &&
                        documentDetail.GrossTotalAmount > 0)
                    {
                        var usageAmount = Math.Min(availableOutstandingAmount, documentDetail.GrossTotalAmount.Value);
                        outstandingUsage[documentDetail.VatCodeId!.Value] = availableOutstandingAmount - usageAmount;
                        contents.Add(GetFiscalLineDepositUsageElement(usageAmount));
                    }
                }
            }

            // Prints the text of every deposit-usage detail after all sale rows, in the order the
            // details appear in the document.
            foreach (var linkedToOutstandingDetail in outstandingUsageDetails)
            {
                foreach (var line in (linkedToOutstandingDetail.Description ?? string.Empty).SplitIntoLines(NORMAL_FONT_MAX_CHARACTERS_PER_LINE))
                {
                    contents.Add(GetLineDescriptiveElement(line));
                }
            }

            // A positive amount to pay needs at least one payment mode. When no modes are given
            // and nothing is owed, a single zero payment on the default index 1 is added instead,
            // so the receipt always holds at least one printRecTotal.
            if (document.ToPayTotalAmount > 0 && document.PaymentModes.Length == 0)
            {
                return Result.Error("Nessuna modalità di pagamento impostata nel documento");
            }
            if (document.PaymentModes.Length == 0)
            {
                contents.Add(GetPaymentElement(string.Empty, 0));
            }

            foreach (var documentPaymentMode in document.PaymentModes)
            {
                int? fiscalPrinterPaymentModeIndex = null;
                // Payment modes are resolved like VAT codes: the configured string must exist and
                // convert to int, otherwise the document is refused.
                if (_configuration.PaymentModeMappings.TryGetValue(documentPaymentMode.PaymentModeId, out var paymentModeIndexString)
                    && ObjectHelper.TryConvertFromString(paymentModeIndexString, out int tempFiscalPrinterPaymentModeIndex))
                {
                    fiscalPrinterPaymentModeIndex = tempFiscalPrinterPaymentModeIndex;
                }
                if (fiscalPrinterPaymentModeIndex == null)
                {
                    return Result.Error($"Unable to map fiscal printer payment mode index for payment mode '{documentPaymentMode.PaymentModeId}'");
                }
                contents.Add(GetPaymentElement(documentPaymentMode.Description, documentPaymentMode.Amount, fiscalPrinterPaymentModeIndex.Value));
            }

            // Only subtracting amount-to-pay or rounding variations are sent, as a payment on the
            // fixed mode index 14. Other document variations add nothing here.
            foreach (var paymentVariation in document.Variations)
            {
                if (paymentVariation.Type is DocumentAmountVariationType.TotalAmountToPayIncreaseOrDecrease or DocumentAmountVariationType.Rounding
                    && paymentVariation.Sign == SignType.Minus)
                {
                    // The amount is passed through without Math.Abs, unlike item adjustments, so
                    // its formatted sign follows GrossComputedAmount.
                    contents.Add(GetPaymentElement("Sconto a pagare", paymentVariation.GrossComputedAmount, SCONTO_A_PAGARE_PAYMENT_MODE_INDEX));
                }
            }

            var result = await SendCommandToDeviceAsync("printFiscalReceipt", GetFiscalReceiptCommandElement(contents), cancellationToken);
            if (result.HasNonSuccessCode)
            {
                return Result.Error(result);
            }
            // A successful send is not enough: the reply must also carry closure number, document
            // number and timestamp, or the print is reported as an error.
            if (!TryParseResponseFiscalPrintData(result.Data, out var closureNumber, out var documentNumber, out var printDateTime))
            {
                return Result.Error("Unable to extract data from fiscal printer response");
            }
            // Device numbers are left-padded to four digits, so "7" becomes "0007"; values already
            // four or more characters long are left as they are.
            return Result.Success(new FiscalDocumentData
            {
                ClosureNumber = closureNumber.PadLeft(4, '0'),
                DocumentNumber = documentNumber.PadLeft(4, '0'),
                PrintDateTime = printDateTime.Value
            });
        }

        public async Task<Result<FiscalDocumentData>> VoidFiscalDocumentAsync(string closureNumber, string documentNumber, DateTime printDateTime, CancellationToken cancellationToken)
        {
            // Both references must be integers from 1 to 9999 and are re-padded to four digits, so
            // "12" and "0012" both reach the device as "0012".
            if (!TryNormalizePaddedNumber(closureNumber, out var normalizedClosureNumber))
            {
                return Result.InvalidParameters(nameof(closureNumber));
            }

            if (!TryNormalizePaddedNumber(documentNumber, out var normalizedDocumentNumber))
            {
                return Result.InvalidParameters(nameof(documentNumber));
            }

            // The print date is sent as day, month and two-digit year with the invariant culture.
            // The void is itself a fiscal document, and its own numbers are parsed from the reply.
            var result = await SendCommandToDeviceAsync("beginRtDocAnnulment", GetVoidFiscalReceiptCommandElement(normalizedClosureNumber, normalizedDocumentNumber, printDateTime.ToString("ddMMyy", CultureInfo.InvariantCulture)), cancellationToken);
            if (result.HasNonSuccessCode)
            {
                return Result.Error(result);
            }

            if (!TryParseResponseFiscalPrintData(result.Data, out var voidClosureNumber, out var voidDocumentNumber, out var voidPrintDateTime))
            {
                return Result.Error("Unable to extract data from fiscal printer response");
            }

            return Result.Success(new FiscalDocumentData
            {
                ClosureNumber = voidClosureNumber.PadLeft(4, '0'),
                DocumentNumber = voidDocumentNumber.PadLeft(4, '0'),
                PrintDateTime = voidPrintDateTime.Value
            });
        }

        /// <summary>
        /// Builds the log label from the type description, then " | " and the registration number
        /// when one is set, then the address in parentheses when one is set.
        /// </summary>
        protected virtual string GetLogDeviceName()
        {
            var result = new StringBuilder(FiscalPrinterDeviceType.GetDescription());
            if (!string.IsNullOrEmpty(_configuration.RegistrationNumber))
            {
                result.Append(" | ").Append(_configuration.RegistrationNumber);
            }
            if (_configuration.IPAddress != null)
            {
                result.Append(" (").Append(_configuration.IPAddress).Append(')');
            }

            return result.ToString();
        }

        /// <summary>
        /// Reads fiscalDoc, nClose and dateTime from the addInfo child of the response root. A null
        /// root, a missing or empty field, or a timestamp not in exactly yyyy-MM-ddTHH:mm:ss form
        /// makes it return false. The parsed time is taken as local time.
        /// </summary>
        private static bool TryParseResponseFiscalPrintData(XElement data, [NotNullWhen(true)] out string closureNumber, [NotNullWhen(true)] out string documentNumber, [NotNullWhen(true)] out DateTime? printDateTime)
        {
            closureNumber = null;
            documentNumber = null;
            printDateTime = null;

            var addInfoElement = data?.Element("addInfo");
            if (addInfoElement == null)
            {
                return false;
            }

            documentNumber = addInfoElement.Element("fiscalDoc")?.Value;
            closureNumber = addInfoElement.Element("nClose")?.Value;

            var printDateTimeString = addInfoElement.Element("dateTime")?.Value;
            if (string.IsNullOrEmpty(documentNumber) || string.IsNullOrEmpty(closureNumber) || string.IsNullOrEmpty(printDateTimeString)
                || !DateTime.TryParseExact(printDateTimeString, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.AssumeLocal, out var tempPrintDateTime))
            {
                return false;
            }

            printDateTime = tempPrintDateTime;

            return true;
        }

        private static bool TryNormalizePaddedNumber(string rawNumber, [NotNullWhen(true)] out string paddedNumber)
        {
            paddedNumber = null;

            // NumberStyles.Integer allows a sign and surrounding whitespace, so "-3" parses but
            // then fails the range test; 0 and 10000 are rejected as well.
            if (!int.TryParse(rawNumber, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ||
                number < 1 || number > 9999)
            {
                return false;
            }

            paddedNumber = number.ToString("0000", CultureInfo.InvariantCulture);
            return true;
        }

        private static XElement GetInfoCommandElement() =>
            new("printerCommand",
                new XElement("getInfo")
            );

        private static XElement GetResetCommandElement() =>
            new("printerCommand",
                new XElement("resetPrinter")
            );

        internal static XElement GetDailyCloseCommandElement() =>
            new("printerFiscalReport",
                new XElement("printZReport",
                    new XAttribute("description", string.Empty)
                )
            );

        /// <summary>
        /// The caller's elements are placed in order between beginFiscalReceipt and
        /// endFiscalReceiptCut, so the order of the list is the print order.
        /// </summary>
        private static XElement GetFiscalReceiptCommandElement(List<XElement> contents) =>
            new("printerFiscalReceipt",
                new XElement("beginFiscalReceipt"),
                contents,
                new XElement("endFiscalReceiptCut",
                    new XAttribute("paymentDetails", "2")
                )
            );

        internal static XElement GetVoidFiscalReceiptCommandElement(string docRefZ, string docRefNumber, string docDate) =>
            new("printerFiscalReceipt",
                new XElement("beginRtDocAnnulment",
                    new XAttribute("docRefZ", docRefZ),
                    new XAttribute("docRefNumber", docRefNumber),
                    new XAttribute("docDate", docDate)
                ),
                new XElement("endFiscalReceiptCut",
                    new XAttribute("paymentDetails", "2")
                )
            );

        /// <summary>
        /// Payment type and quantity default to 1; the description is shortened with Truncate
        /// before it is sent.
        /// </summary>
        internal static XElement GetPaymentElement(string description, decimal amount, int paymentType = 1, int quantity = 1) =>
            new("printRecTotal",
                new XAttribute("description", description.Truncate(22)),
                new XAttribute("payment", ToStringAmount(amount)),
                new XAttribute("paymentType", paymentType),
                new XAttribute("paymentQty", quantity)
            );

        /// <summary>
        /// The absolute value is sent, so callers may pass the deposit amount with either sign.
        /// </summary>
        internal static XElement GetFiscalLineDepositUsageElement(decimal totalAmount) =>
            new("printRecAdvancePayments",
                new XAttribute("amount", ToStringAmount(Math.Abs(totalAmount)))
            );

        /// <summary>
        /// The quantity is sent in thousandths, rounded away from zero: 2 becomes 2000 and 1.2345
        /// becomes 1235. A null department is written as an empty attribute, not omitted.
        /// </summary>
        internal static XElement GetFiscalLineSellElement(string description, decimal unitPrice, decimal quantity, int vatIndex, int? department = default) =>
            new("printRecItem",
                new XAttribute("description", description.Truncate(44)),
                new XAttribute("unitPrice", ToStringAmount(unitPrice)),
                new XAttribute("quantity", (long)Math.Round(quantity * 1_000, MidpointRounding.AwayFromZero)),
                new XAttribute("idVat", vatIndex),
                new XAttribute("department", department?.ToString() ?? string.Empty)
            );

        /// <summary>
        /// Plus maps to adjustment type "2" and every other sign to "3". The amount is sent
        /// unsigned, so the direction lives only in that attribute; a null VAT index or department
        /// becomes an empty attribute.
        /// </summary>
        internal static XElement GetFiscalLineSellVariationElement(string description, decimal totalAmount, SignType sign, int? department = default, int? vatIndex = default) =>
            new("printRecItemAdjustment",
                new XAttribute("adjustmentType", sign == SignType.Plus ? "2" : "3"),
                new XAttribute("description", (description ?? string.Empty).Truncate(22)),
                new XAttribute("amount", ToStringAmount(Math.Abs(totalAmount))),
                new XAttribute("idVat", vatIndex?.ToString() ?? string.Empty),
                new XAttribute("department", department?.ToString() ?? string.Empty)
            );

        private static XElement GetLineDescriptiveElement(string description) =>
            new("printRecMessage",
                new XAttribute("messageType", "1"),
                new XAttribute("font", "1"),
                new XAttribute("message", description.Truncate(66))
            );

        private static XElement GetSubtotalElement() =>
            new("printRecSubtotal");

        private async Task<Result<XElement>> SendCommandToDeviceAsync(string logCommandName, XElement bodyContent, CancellationToken cancellationToken)
        {
            var logDeviceName = GetLogDeviceName();
            try
            {
                // The command is serialized as a full XML document with a UTF-8 declaration, then
                // sent as text/plain.
                var requestDataStr = new XDocument(new XDeclaration("1.0", "utf-8", null), bodyContent).ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces);
                // Every command goes by POST over plain HTTP to the same page on the configured
                // address; the command itself lives only in the XML body.
                using var request = new HttpRequestMessage(HttpMethod.Post, $"http://{_configuration.IPAddress}/xml/printer.htm");
                const string contentType = "text/plain";
                request.Content = new StringContent(requestDataStr, Encoding.UTF8, contentType);
                // Basic authorization with the registration number as both user and password,
                // Base64-encoded.
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", CryptographyHelper.Encoding.Base64.Default.EncodeToString($"{_configuration.RegistrationNumber}:{_configuration.RegistrationNumber}"));

                Log.LogCommandSent(_logger, logDeviceName, requestDataStr);

                // The ten-second timeout is linked with the caller's token, so either source
                // cancels the send. The resulting cancellation exception ends in the catch below
                // as a generic command error.
                using var timeoutCancellationToken = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                using var linkedCancellationToken = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken, timeoutCancellationToken.Token);

                using var response = await _httpClient.SendAsync(request, HttpCompletionOption.ResponseContentRead, linkedCancellationToken.Token);
                if (!response.IsSuccessStatusCode)
                {
                    // The body of a failed HTTP response is read only so it can be logged; the
                    // returned error carries just the status code.
                    var responseContentStr = await response.Content.ReadAsStringAsync(cancellationToken);
                    Log.LogResponseNonSuccessHttpStatusCode(_logger, logDeviceName, response.StatusCode, responseContentStr);
                    return Result.Error($"Device response with '{response.StatusCode}' HTTP code");
                }

                using var responseStream = await response.Content.ReadAsStreamAsync(cancellationToken);
                // Malformed XML makes Load throw, which the catch below turns into an error
                // Result.
                var responseXDocument = XDocument.Load(responseStream, LoadOptions.PreserveWhitespace);
                if (responseXDocument.Root == null)
                {
                    Log.LogResponseNonSuccess(_logger, logDeviceName, null, responseXDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));
                    return Result.Error($"Unable to parse fiscal printer response (no body element)");
                }

                string successAttribute = responseXDocument.Root.Attribute("success")?.Value;
                string statusAttribute = responseXDocument.Root.Attribute("status")?.Value;

                //Error on communication (i.e. when the device returns an error message)
                if (!string.IsNullOrEmpty(successAttribute) && !successAttribute.Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    Log.LogResponseNonSuccess(_logger, logDeviceName, statusAttribute, responseXDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));
                    return Result.Error($"Device response indicate a non success result with status '{statusAttribute}'");
                }

                //Nessun errore di comunicazione
                if (_logger.IsEnabled(LogLevel.Debug))
                {
                    Log.LogResponseReceived(_logger, logDeviceName, responseXDocument.ToStringWithDeclaration(SaveOptions.OmitDuplicateNamespaces));
                }

                // Callers receive the root element itself and read addInfo from it when they need
                // the fiscal numbers.
                return Result.Success(responseXDocument.Root);
            }
            catch (Exception e)
            {
                Log.LogGenericError(_logger, logDeviceName, logCommandName, e);
                return Result.Error($"An error occurred during send command '{logCommandName}' to device");
            }
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private static string ToStringAmount(decimal amount) =>
            amount.ToString("0.00", CultureInfo.InvariantCulture).Replace(".", null);

        private static partial class Log
        {
            /// <summary>
            /// Log methods declared through LoggerMessage; the placeholders in each message
            /// template bind to the parameters of the same name.
            /// </summary>
            [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Error during send the command '{commandName}'")]
            public static partial void LogGenericError(ILogger logger, string device, string commandName, Exception ex);


            /// <summary>
            /// Logs the full outgoing XML at debug level.
            /// </summary>
            [LoggerMessage(Level = LogLevel.Debug, Message = "[{device}] - Command sent:\r\n{command}")]
            public static partial void LogCommandSent(ILogger logger, string device, string command);


            [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Non success HTTP status code '{statusCode}' received. Response content:\r\n{response}")]
            public static partial void LogResponseNonSuccessHttpStatusCode(ILogger logger, string device, HttpStatusCode statusCode, string response);


            /// <summary>
            /// Used both when the response has no root and when the device reports failure; in the
            /// first case the status is null.
            /// </summary>
            [LoggerMessage(Level = LogLevel.Error, Message = "[{device}] - Non success result with status '{status}'. Response received:\r\n{response}")]
            public static partial void LogResponseNonSuccess(ILogger logger, string device, string status, string response);


            [LoggerMessage(Level = LogLevel.Debug, Message = "[{device}] - Response received:\r\n{response}")]
            public static partial void LogResponseReceived(ILogger logger, string device, string response);
        }
    }
}
