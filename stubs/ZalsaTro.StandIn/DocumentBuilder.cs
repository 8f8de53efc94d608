// Stand-in for the ZalsaTro cloud service's sales documents (not a rebuild of the service): builds the
// DocumentDataViewModel that fiscal-print-begin sends from lines, VAT codes and payments, computing the line amounts,
// the VAT summary and the totals.
using Telvevan.Common.Enums;
using Telvevan.MVVM.Enums;
using ZalsaTro.Shared.ViewModels;

namespace ZalsaTro.StandIn;

/// <summary>Body of POST /_standin/documents.</summary>
public sealed record DocumentInput(
    string? SubscriptionCode,
    long? DocumentId,
    string? Number,
    AmountType? AmountType,
    DocumentTypeDataViewModel? DocumentType,
    string? Note,
    VatCodeDataViewModel[]? VatCodes,
    DocumentLineInput[]? Lines,
    DocumentPaymentInput[]? Payments);

/// <summary>
/// A sale line: UnitPrice is gross or net as the document's AmountType says. A line without VatCodeId is text only.
/// </summary>
public sealed record DocumentLineInput(string? Description, decimal? Quantity, decimal? UnitPrice, int? VatCodeId);

/// <summary>A payment; without Amount it takes what is still to pay.</summary>
public sealed record DocumentPaymentInput(int PaymentModeId, string? Code, string? Description, decimal? Amount);

public static class DocumentBuilder
{
    /// <summary>The document, or the reason it cannot be computed.</summary>
    public static (DocumentDataViewModel? Document, string? Error) Build(DocumentInput input)
    {
        var vatCodes = (input.VatCodes ?? []).ToDictionary(vatCode => vatCode.VatCodeId);
        var amountType = input.AmountType ?? AmountType.Gross;

        var details = new List<DocumentDetailDataViewModel>();
        foreach (var line in input.Lines ?? [])
        {
            if (line.VatCodeId == null)
            {
                details.Add(new DocumentDetailDataViewModel { Description = line.Description ?? string.Empty });
                continue;
            }

            if (!vatCodes.TryGetValue(line.VatCodeId.Value, out var vatCode))
            {
                return (null, $"Line '{line.Description}' names VAT code {line.VatCodeId}, which is not in vatCodes");
            }

            var quantity = line.Quantity ?? 1;
            var unitPrice = line.UnitPrice ?? 0;
            var rate = vatCode.Value;
            decimal netUnitPrice, grossUnitPrice, netTotal, vatTotal;
            if (amountType == AmountType.Gross)
            {
                // The gross amount is what the customer pays; the VAT is taken out of it.
                grossUnitPrice = unitPrice;
                netUnitPrice = Round(unitPrice * 100 / (100 + rate), 4);
                var grossTotal = Round(quantity * unitPrice);
                netTotal = Round(grossTotal * 100 / (100 + rate));
                vatTotal = grossTotal - netTotal;
            }
            else
            {
                netUnitPrice = unitPrice;
                grossUnitPrice = Round(unitPrice * (100 + rate) / 100);
                netTotal = Round(quantity * unitPrice);
                vatTotal = Round(netTotal * rate / 100);
            }

            details.Add(new DocumentDetailDataViewModel
            {
                Description = line.Description ?? string.Empty,
                Quantity = quantity,
                NetUnitPrice = netUnitPrice,
                GrossUnitPrice = grossUnitPrice,
                NetTotalAmount = netTotal,
                VatCode = vatCode,
                VatTotalAmount = vatTotal,
                GrossTotalAmount = netTotal + vatTotal
            });
        }

        // VAT summary: one row per VAT code used, from the line amounts.
        var vats = details.Where(detail => detail.VatCode != null)
            .GroupBy(detail => detail.VatCode.VatCodeId)
            .Select(group => new DocumentVatDataViewModel
            {
                VatCode = group.First().VatCode,
                TaxableTotalAmount = group.Sum(detail => detail.NetTotalAmount!.Value),
                VatTotalAmount = group.Sum(detail => detail.VatTotalAmount!.Value),
                VatCollectability = VatCollectabilityType.Immediate
            }).ToArray();

        var netTotalAmount = vats.Sum(vat => vat.TaxableTotalAmount);
        var vatTotalAmount = vats.Sum(vat => vat.VatTotalAmount);
        var grossTotalAmount = netTotalAmount + vatTotalAmount;

        var paymentModes = new List<DocumentPaymentModeDataViewModel>();
        var toPay = grossTotalAmount;
        foreach (var payment in input.Payments ?? [])
        {
            var amount = payment.Amount ?? Math.Max(toPay, 0);
            toPay -= amount;
            paymentModes.Add(new DocumentPaymentModeDataViewModel
            {
                PaymentMode = new PaymentModeDataViewModel
                {
                    PaymentModeId = payment.PaymentModeId,
                    Code = payment.Code ?? payment.PaymentModeId.ToString(),
                    Description = payment.Description ?? $"Payment {payment.PaymentModeId}"
                },
                Amount = amount
            });
        }

        var now = DateTime.UtcNow;
        return (new DocumentDataViewModel
        {
            Sign = SignType.Plus,
            CycleType = DocumentCycleType.Active,
            Date = DateOnly.FromDateTime(now),
            CreationDateTime = now,
            Number = input.Number ?? string.Empty,
            AmountType = amountType,
            DocumentType = input.DocumentType ?? new DocumentTypeDataViewModel
            {
                DocumentTypeId = 1,
                Code = "RC",
                Description = "Receipt"
            },
            Note = input.Note ?? string.Empty,
            NetTotalAmount = netTotalAmount,
            VatTotalAmount = vatTotalAmount,
            GrossTotalAmount = grossTotalAmount,
            ToPayTotalAmount = grossTotalAmount,
            CurrencyId = "EUR",
            CurrencyExchangeRate = 1,
            Details = details.ToArray(),
            Vats = vats,
            PaymentModes = paymentModes.ToArray()
        }, null);
    }

    private static decimal Round(decimal value, int decimals = 2) =>
        Math.Round(value, decimals, MidpointRounding.AwayFromZero);
}
