/*
 * Builds, once per enum type, a table from each member's kebab-case name to the member, and
 * converts such names back to enum values, returning default(T) for any unknown name.
 */
using Telvevan.Common.Extensions;

namespace Telvevan.Components.Layout;

internal class EnumDashCaseHelper<T> where T : Enum
{
	public static EnumDashCaseHelper<T> Instance { get; } = new EnumDashCaseHelper<T>();

	private readonly Dictionary<string, T> _toStrings;

	public EnumDashCaseHelper()
	{
		var type = typeof(T);
		var underlyingType = Nullable.GetUnderlyingType(type);
		if (underlyingType is not null)
		{
			type = underlyingType;
		}

		_toStrings = Enum.GetValues(type).Cast<T>().ToDictionary(d => d.ToString()!.ToKebabCase());
	}

	internal T ToEnum(string dashCaseValue)
	{
		if (!_toStrings.TryGetValue(dashCaseValue, out var value))
		{
			return default;
		}

		return value;
	}
}
