using Microsoft.Extensions.DependencyInjection;
using Telvevan.Common.Enums;
using Telvevan.Device;
using Telvevan.Device.DependencyInjection;
using Telvevan.Device.Enums;
using Telvevan.Device.FiscalPrinter;
using Telvevan.Device.FiscalPrinter.Custom;
using Telvevan.Device.FiscalPrinter.Epson;
using Telvevan.MVVM.Enums;

namespace MinoLix.Tests.Device;

/// <summary>
/// Runs the drivers against the printer stand-in, which must be running with
/// <c>127.0.0.2=epson:99MEY012345 127.0.0.3=custom:STMTE500271</c> (stubs/FiscalPrinter.StandIn).
/// One class, so the tests on the shared printers run one after the other.
/// </summary>
public class FiscalPrinterDeviceTests
{
	private const string EPSON_SERIAL_NUMBER = "99MEY012345";
	private const string CUSTOM_REGISTRATION_NUMBER = "STMTE500271";

	public static TheoryData<FiscalPrinterDeviceType> Models => new()
	{
		FiscalPrinterDeviceType.EPSON_FP_90_III,
		FiscalPrinterDeviceType.CUSTOM_KubeX_F_RT
	};

	private static IFiscalPrinterDevice CreateDevice(FiscalPrinterDeviceType deviceType, string? customRegistrationNumber = null)
	{
		var factory = new ServiceCollection()
			.AddLogging()
			.AddFiscalPrinterDevice()
			.BuildServiceProvider()
			.GetRequiredService<IFiscalPrinterDeviceFactory>();

		return factory.CreateDevice(deviceType, () => deviceType == FiscalPrinterDeviceType.EPSON_FP_90_III
			? new EpsonFiscalPrinterDeviceConfiguration()
				.WithSerialNumber(EPSON_SERIAL_NUMBER)
				.WithIpAddress("127.0.0.2")
				.WithVatCodesMapping(new() { [1] = "1" })
				.WithPaymentModesMapping(new() { [1] = "0" })
			: new CustomThirdGenerationFiscalPrinterDeviceConfiguration()
				.WithRegistrationNumber(customRegistrationNumber ?? CUSTOM_REGISTRATION_NUMBER)
				.WithIpAddress("127.0.0.3")
				.WithVatCodesMapping(new() { [1] = "1" })
				.WithPaymentModesMapping(new() { [1] = "1" }));
	}

	/// <summary>One line of 10.00 at VAT code 1, paid with payment mode 1.</summary>
	private static FiscalPrinterDocument Receipt(decimal payment, params FiscalPrinterDocumentAmountVariation[] variations) => new()
	{
		Details = [new() { Description = "Caffè e brioche", Quantity = 2, GrossUnitPrice = 5m, GrossTotalAmount = 10m, VatCodeId = 1 }],
		Vats = [new() { VatCodeId = 1, TaxableTotalAmount = 8.2m, VatTotalAmount = 1.8m }],
		Variations = variations,
		PaymentModes = [new() { PaymentModeId = 1, Description = "Contanti", Amount = payment }],
		ToPayTotalAmount = payment
	};

	[Theory]
	[MemberData(nameof(Models))]
	public async Task PrintVoidAndDailyClose(FiscalPrinterDeviceType deviceType)
	{
		var device = CreateDevice(deviceType);
		Assert.False((await device.TestConnectionAsync(default)).HasNonSuccessCode);

		var printed = await device.PrintFiscalDocumentAsync(Receipt(10m), default);
		Assert.False(printed.HasNonSuccessCode, printed.Message);
		var receipt = printed.Data!;
		Assert.Matches("^[0-9]{4}$", receipt.ClosureNumber);
		Assert.Matches("^[0-9]{4}$", receipt.DocumentNumber);

		var voided = await device.VoidFiscalDocumentAsync(receipt.ClosureNumber, receipt.DocumentNumber, receipt.PrintDateTime, default);
		Assert.False(voided.HasNonSuccessCode, voided.Message);
		Assert.Equal(int.Parse(receipt.DocumentNumber) + 1, int.Parse(voided.Data!.DocumentNumber));
		// The printer refuses a second void of the same receipt.
		Assert.True((await device.VoidFiscalDocumentAsync(receipt.ClosureNumber, receipt.DocumentNumber, receipt.PrintDateTime, default)).HasNonSuccessCode);

		Assert.False((await device.ExecuteDailyCloseAsync(default)).HasNonSuccessCode);
		var afterClose = await device.PrintFiscalDocumentAsync(Receipt(10m), default);
		Assert.Equal(int.Parse(receipt.ClosureNumber) + 1, int.Parse(afterClose.Data!.ClosureNumber));
		Assert.Equal("0001", afterClose.Data.DocumentNumber);
	}

	[Theory]
	[MemberData(nameof(Models))]
	public async Task PaymentsMustCoverTheTotalLessTheVariationsOfTheAmountToPay(FiscalPrinterDeviceType deviceType)
	{
		var device = CreateDevice(deviceType);
		static FiscalPrinterDocumentAmountVariation Discount(DocumentAmountVariationType type) =>
			new() { Type = type, Sign = SignType.Minus, GrossComputedAmount = 1m, Description = "Sconto" };

		// The printer's error reply becomes a failed result.
		var refused = await device.PrintFiscalDocumentAsync(Receipt(9m), default);
		Assert.True(refused.HasNonSuccessCode);
		Assert.Contains("non success result", refused.Message);

		// A discount on the amount to pay or a rounding is printed (Epson: subtotal adjustment; Custom:
		// "Sconto a pagare"), so 9.00 covers the receipt.
		Assert.False((await device.PrintFiscalDocumentAsync(Receipt(9m, Discount(DocumentAmountVariationType.TotalAmountToPayIncreaseOrDecrease)), default)).HasNonSuccessCode);
		Assert.False((await device.PrintFiscalDocumentAsync(Receipt(9m, Discount(DocumentAmountVariationType.Rounding)), default)).HasNonSuccessCode);
		// A change of the document total is already on the lines and is not printed again.
		Assert.True((await device.PrintFiscalDocumentAsync(Receipt(9m, Discount(DocumentAmountVariationType.TotalAmountIncreaseOrDecrease)), default)).HasNonSuccessCode);
	}

	[Fact]
	public async Task CustomRefusesWrongRegistrationNumber()
	{
		var device = CreateDevice(FiscalPrinterDeviceType.CUSTOM_KubeX_F_RT, customRegistrationNumber: "WRONG00001");

		var result = await device.TestConnectionAsync(default);

		Assert.True(result.HasNonSuccessCode);
		Assert.Contains("Unauthorized", result.Message);
	}
}
