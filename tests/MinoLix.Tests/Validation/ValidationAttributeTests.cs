/*
 * Exercises validation attributes and a length validator directly, without model binding. The
 * Error helper calls GetValidationResult and returns only the message, so null means the value
 * passed. The tests cover range checks in plain and generic form, positive numbers across every
 * numeric width, defined enum values in single and array form, and a length rule whose minimum
 * equals its maximum.
 */
using System.ComponentModel.DataAnnotations;
using Telvevan.Common.Models;
using Telvevan.Validation;
using Telvevan.Validation.Validators;

namespace MinoLix.Tests.Validation;

public class ValidationAttributeTests
{
	/// <summary>
	/// The context wraps a throwaway object because every check here judges only the value passed
	/// in.
	/// </summary>
	private static string? Error(ValidationAttribute attribute, object? value) =>
		attribute.GetValidationResult(value, new ValidationContext(new object()))?.ErrorMessage;

	private static readonly DateOnly Day = new(2025, 3, 1);

	[Fact]
	public void ValidRange_ChecksBoundsOrderAndRequiredEnds()
	{
		var plain = new ValidateValidRangeAttribute();
		var both = new ValidateValidRangeAttribute { RequireBothValues = true };
		// A range whose start equals its end is valid, and so is one with only a start when both
		// ends aren't required.
		Assert.Null(Error(plain, new DateRange { Start = Day, End = Day }));
		Assert.Null(Error(plain, new DateRange { Start = Day }));
		Assert.Null(Error(plain, null));
		Assert.Equal("Range is not valid", Error(plain, new DateTimeRange { Start = DateTime.Now, End = DateTime.Now.AddDays(-1) }));
		// A TimeRange with neither end set fails even without RequireBothValues.
		Assert.Equal("Range is not valid", Error(plain, new TimeRange()));
		Assert.Equal("Range is not valid", Error(both, new DateRange { Start = Day }));
		// A string is not a range; the plain form rejects it but the message isn't pinned, while
		// the generic form's message is checked below.
		Assert.NotNull(Error(plain, "2025-03-01"));

		// The generic form takes any IRange<T>, and an optional range left null passes as with the plain form.
		var generic = new ValidateValidRangeAttribute<DateOnly> { RequireBothValues = true };
		Assert.Null(Error(generic, new DateRange { Start = Day, End = Day.AddDays(1) }));
		Assert.Equal("Range is not valid", Error(generic, new DateRange { End = Day }));
		Assert.Equal("Range is not valid", Error(generic, new DateRange { Start = Day.AddDays(1), End = Day }));
		Assert.Null(Error(generic, null));
		Assert.Equal("The type to validate isn't a range", Error(generic, "2025-03-01"));
	}

	[Fact]
	public void PositiveNumberAndDefinedEnum_RejectZeroNegativeAndUndefinedValues()
	{
		var positive = new ValidatePositiveNumberAttribute();
		// Int, long, double, float and decimal are all accepted; null is left to other attributes
		// and passes.
		Assert.All(new object?[] { 1, 2L, 0.5d, 0.1f, 0.01m, null }, value => Assert.Null(Error(positive, value)));
		// Zero fails as well as negatives, and the string "1" fails because it is not parsed as a
		// number.
		Assert.All(new object[] { 0, -1L, -0.5d, 0m, "1" }, value => Assert.NotNull(Error(positive, value)));

		var defined = new ValidateDefinedEnumAttribute();
		Assert.Null(Error(defined, DayOfWeek.Monday));
		// An array is checked element by element, so one undefined member, as on the last line,
		// fails the whole array.
		Assert.Null(Error(defined, new[] { DayOfWeek.Monday, DayOfWeek.Sunday }));
		Assert.Equal("The value '9' must be one of the values defined by the enum 'DayOfWeek'.", Error(defined, (DayOfWeek)9));
		Assert.NotNull(Error(defined, new[] { DayOfWeek.Monday, (DayOfWeek)(-1) }));
	}

	[Fact]
	public void PositiveNumber_JudgesShortByteAndUnsignedValues()
	{
		var positive = new ValidatePositiveNumberAttribute();
		// ulong.MaxValue passes, so large unsigned values are not misread as negative while being
		// judged.
		Assert.All(new object[] { (short)1, (ushort)1, (byte)1, (sbyte)1, 1u, ulong.MaxValue }, value => Assert.Null(Error(positive, value)));
		// For unsigned types, zero is the only failing value.
		Assert.All(new object[] { (short)-1, (ushort)0, (byte)0, (sbyte)-1, 0u, 0ul }, value => Assert.NotNull(Error(positive, value)));
	}

	private sealed class Named
	{
		public string? Name { get; init; }
	}

	[Fact]
	public void LengthValidator_WithEqualMinAndMax_DemandsThatExactLength()
	{
		// Both bounds are inclusive: with min 3 and max 3 only a three-character name passes,
		// while 2 and 4 characters fail.
		var exact = new LengthValidator<Named>(model => model.Name, 3, 3);
		Assert.True(exact.Validate(new Named { Name = "abc" }).IsValid);
		Assert.False(exact.Validate(new Named { Name = "ab" }).IsValid);
		Assert.False(exact.Validate(new Named { Name = "abcd" }).IsValid);
	}
}
