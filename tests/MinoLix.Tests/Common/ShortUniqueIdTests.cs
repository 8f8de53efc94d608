/*
 * Checks ShortUniqueIdGenerator: sequential ids as a counter written in the chosen alphabet and
 * padded to a minimum length, random ids drawn from the alphabet, and date stamps that decode back
 * to the exact date.
 */
using Telvevan.Common.ShortUniqueId;

namespace MinoLix.Tests.Common;

public class ShortUniqueIdTests
{
	[Fact]
	public void Sequential_CountsInTheAlphabetAndPadsToAMinimumLength()
	{
		// With Shuffle off, the Number alphabet keeps its order, so ids count in decimal digits.
		var generator = new ShortUniqueIdGenerator(new ShortUniqueIdOptions { Dictionary = ShortUniqueIdDictionary.Number, Shuffle = false });
		Assert.Equal(["000", "001", "002"], Enumerable.Range(0, 3).Select(_ => generator.GenerateSequential(3)));
		// The counter is shared across calls whatever length is asked: 3 calls plus 997 in this
		// loop make 1000, so the next id is "1000", longer than the minimum of 2.
		for (var i = 3; i < 1000; i++)
			generator.GenerateSequential(1);
		Assert.Equal("1000", generator.GenerateSequential(2));

		var shared = ShortUniqueIdGenerator.SharedAlphaNumberLower.Value;
		Assert.Equal(2000, Enumerable.Range(0, 2000).Select(_ => shared.GenerateSequential(1)).Distinct().Count());
		Assert.All(shared.GenerateRandom(64), c => Assert.Contains(c, ShortUniqueIdDictionary.AlphaNumLower));
		// A one-character alphabet is rejected.
		Assert.Throws<ArgumentException>(() => new ShortUniqueIdGenerator(new ShortUniqueIdOptions { Dictionary = ['a'] }));
	}

	[Fact]
	public void Stamp_DecodesBackToItsDate()
	{
		var generator = new ShortUniqueIdGenerator(new ShortUniqueIdOptions());
		var date = new DateTime(2024, 5, 1, 10, 30, 15, 123);
		foreach (var length in new[] { 14, 20, 40 })
		{
			var stamp = generator.GenerateStamp(length, date);
			// Each stamp has the requested length and parses back to the date, milliseconds
			// included.
			Assert.Equal((length, date), (stamp.Length, ShortUniqueIdGenerator.ParseStamp(stamp)));
		}
		Assert.Throws<InvalidOperationException>(() => generator.GenerateStamp(13));
	}
}
