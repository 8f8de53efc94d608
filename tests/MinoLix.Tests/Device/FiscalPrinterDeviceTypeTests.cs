/*
 * GetDescription maps named values to model names or "Unknown", and a value with no name to its
 * number as text, so 99 gives "99".
 */
using Telvevan.Device.Enums;

namespace MinoLix.Tests.Device;

public class FiscalPrinterDeviceTypeTests
{
	[Fact]
	public void GetDescription_NamesModelsAndFallsBackForUnknownValues()
	{
		Assert.Equal("CUSTOM VKP80III-F RT", FiscalPrinterDeviceType.CUSTOM_VKP80III_F_RT.GetDescription());
		Assert.Equal("EPSON FP-90 III", FiscalPrinterDeviceType.EPSON_FP_90_III.GetDescription());
		Assert.Equal("Unknown", FiscalPrinterDeviceType.Unknown.GetDescription());
		Assert.Equal("99", ((FiscalPrinterDeviceType)99).GetDescription());
	}
}
