namespace Telvevan.Common.Helpers
{
	public static partial class StringHelper
	{
		/// <summary>
		/// Keeps only the letters and digits of the value, e.g. "12-34 ab" gives "1234ab".
		/// </summary>
		public static string RemoveNonAlphanumericChars(string value)
		{
			return string.Create(value.Count(char.IsLetterOrDigit), value, static (span, source) =>
			{
				var index = 0;
				foreach (var valueChar in source)
				{
					if (char.IsLetterOrDigit(valueChar))
						span[index++] = valueChar;
				}
			});
		}
	}
}
