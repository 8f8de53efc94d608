/*
 * Pins the output of QueryStringSerializer: camelCase keys, default values skipped, values
 * percent-escaped, list indexes dense, nested objects written as dotted paths, and null when
 * nothing is written.
 */
using Telvevan.Common.Serialization.QueryString;

namespace MinoLix.Tests.Common;

public class QueryStringWriterTests
{
	public class Filter
	{
		public int Page { get; set; }
		public int? Skip { get; set; }
		public string? Text { get; set; }
		public bool Active { get; set; }
		public DateTime? From { get; set; }
		public List<string?>? Tags { get; set; }
		public Range? Amount { get; set; }
		public List<Range?>? Ranges { get; set; }
	}

	public class Range
	{
		public decimal Min { get; set; }
	}

	[Fact]
	public void Serialize_SkipsDefaultsEscapesAndIndexesDensely()
	{
		// Page 0 is skipped as the int default, but Skip 0 is written because only null is skipped
		// for int?. The null and empty tags are dropped, so "x" and "y" get indexes 0 and 1, and
		// the null range is dropped.
		var query = QueryStringSerializer.Serialize(new Filter
		{
			Page = 0,
			Skip = 0,
			Text = "a b&c",
			Active = true,
			From = new DateTime(2024, 5, 1, 10, 0, 0, DateTimeKind.Utc),
			Tags = [null, "x", "", "y"],
			Amount = new Range { Min = 1.5m },
			Ranges = [null, new Range { Min = 2 }],
		});

		Assert.Equal("?skip=0&text=a%20b%26c&active=true&from=2024-05-01T10%3A00%3A00Z&tags[0]=x&tags[1]=y&amount.min=1.5&ranges[0].min=2", query);
		// An all-default filter gives null, not "?".
		Assert.Null(QueryStringSerializer.Serialize(new Filter()));
	}

	[Fact]
	public void SerializePairs_WritesListsAndBareKeysAndRejectsComplexValues()
	{
		// An empty string writes the bare key "q", and an array becomes indexed keys.
		Assert.Equal("?ids[0]=1&ids[1]=2&q&n=3", QueryStringSerializer.Serialize(new Dictionary<string, object> { ["ids"] = new[] { 1, 2 }, ["q"] = "", ["n"] = 3 }));
		Assert.Throws<InvalidOperationException>(() => QueryStringSerializer.Serialize(new Dictionary<string, object> { ["r"] = new Range() }));
	}
}
