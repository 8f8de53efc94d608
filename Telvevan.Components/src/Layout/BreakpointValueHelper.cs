/*
 * Parses a '|'-separated spec into one value per window breakpoint. Each entry reads
 * modifier~name@value: Parse resolves the modifier and name through the two tables, converts the
 * value text with the caller's delegate, then sorts the entries by BreakpointValue's hash and
 * writes them into the caller's dictionary.
 */
using Telvevan.Common.Extensions;
using Telvevan.Components.Shared;

namespace Telvevan.Components.Layout;

internal class BreakpointValueHelper
{
	private enum WindowBreakpointModifier
	{
		EqualTo,
		GreatherThan,
		LessThan
	}

	private static readonly Dictionary<string, HexeWindowBreakpoint> _breakpointByStrings = new(StringComparer.OrdinalIgnoreCase)
	{
		{ "xs", HexeWindowBreakpoint.Xs },
		{ "sm", HexeWindowBreakpoint.Sm },
		{ "md", HexeWindowBreakpoint.Md },
		{ "lg", HexeWindowBreakpoint.Lg },
		{ "xl", HexeWindowBreakpoint.Xl },
		{ "xxl", HexeWindowBreakpoint.Xxl },
	};

	/// <summary>
	/// The empty key maps a bare '~' prefix to EqualTo; an unknown modifier also ends up as
	/// EqualTo, the enum's first member and default.
	/// </summary>
	private static readonly Dictionary<string, WindowBreakpointModifier> _modifierByStrings = new(StringComparer.OrdinalIgnoreCase)
	{
		{ "", WindowBreakpointModifier.EqualTo },
		{ "lt", WindowBreakpointModifier.LessThan },
		{ "gt", WindowBreakpointModifier.GreatherThan },
	};

	public static void Parse<T>(string value, T defaultValue, Func<string, T> parseValue, Dictionary<HexeWindowBreakpoint, T> breakpointValues)
	{
		var values = value.AsSpan();
		var splits = values.Split('|', options: SpanSplitOptions.RemoveEmptyEntries);
		Range[] breakpointParts = new Range[2];
		BreakpointValue<T>[] breakpoints = new BreakpointValue<T>[splits.Length];

		for (int i = 0; i < splits.Length; i++)
		{
			var split = splits[i];
			var breakpoint = values[split];

			// With two destination slots the split yields at most two parts; without '~' both
			// indexes select the whole entry, so "md@2" is both modifier text and value part.
			var modifierPartCount = breakpoint.Split(breakpointParts, '~');
			var breakpointModifier = breakpoint[breakpointParts[0]];
			var breakpointValue = breakpoint[breakpointParts[modifierPartCount - 1]];

			_modifierByStrings.TryGetValue(breakpointModifier.ToString(), out var modifier);
			var sizePartCount = breakpointValue.Split(breakpointParts, '@');

			var breakpointName = breakpointValue[breakpointParts[0]];
			var breakpointSize = breakpointValue[breakpointParts[sizePartCount - 1]];

			// An unmatched name leaves the enum's default; when that equals None, the entry
			// replaces defaultValue instead of being stored, and its array slot stays unset.
			_breakpointByStrings.TryGetValue(breakpointName.ToString(), out var breakpointType);

			T parsedValue = parseValue(breakpointSize.ToString());

			if (breakpointType == HexeWindowBreakpoint.None)
			{
				defaultValue = parsedValue;
				continue;
			}

			breakpoints[i] = new BreakpointValue<T>(breakpointType, modifier, parsedValue);
		}

		// Initialize breakpoints with default value
		breakpointValues[HexeWindowBreakpoint.Xs] = defaultValue;
		breakpointValues[HexeWindowBreakpoint.Sm] = defaultValue;
		breakpointValues[HexeWindowBreakpoint.Md] = defaultValue;
		breakpointValues[HexeWindowBreakpoint.Lg] = defaultValue;
		breakpointValues[HexeWindowBreakpoint.Xl] = defaultValue;
		breakpointValues[HexeWindowBreakpoint.Xxl] = defaultValue;

		// Sort keys, with b as (int)Breakpoint: EqualTo gives 63+3b, GreatherThan 7+b, LessThan
		// 7−b, so exact entries come last and override the ranges written before them.
		Array.Sort(breakpoints);

		foreach (var breakpoint in breakpoints)
		{
			// Skips entries whose Value is null, such as slots left unset above when T is a
			// reference type.
			if (breakpoint.Value == null)
			{
				continue;
			}

			switch (breakpoint.Modifier)
			{
				case WindowBreakpointModifier.EqualTo:
					breakpointValues[breakpoint.Breakpoint] = breakpoint.Value;
					break;
				case WindowBreakpointModifier.LessThan:
					// Writes each breakpoint below b down to index 1; index 0 is not written.
					for (int i = (int)breakpoint.Breakpoint - 1; i > 0; i--)
					{
						breakpointValues[(HexeWindowBreakpoint)i] = breakpoint.Value;
					}
					break;
				default:
					// Writes each breakpoint above b up to the dictionary's count, which is at
					// least six after the initialisation above.
					for (int i = (int)breakpoint.Breakpoint + 1; i <= breakpointValues.Count; i++)
					{
						breakpointValues[(HexeWindowBreakpoint)i] = breakpoint.Value;
					}
					break;
			}
		}


	}

	private readonly struct BreakpointValue<T> : IEquatable<BreakpointValue<T>>, IComparable<BreakpointValue<T>>
	{
		public BreakpointValue(HexeWindowBreakpoint breakpoint, WindowBreakpointModifier modifier, T value)
		{
			Breakpoint = breakpoint;
			Modifier = modifier;
			Value = value;
		}

		public HexeWindowBreakpoint Breakpoint { get; }

		public WindowBreakpointModifier Modifier { get; }

		public T Value { get; }

		/// <summary>
		/// Equality ignores Value and compares only breakpoint and modifier.
		/// </summary>
		public bool Equals(BreakpointValue<T> breakpointKey)
		{
			return Breakpoint == breakpointKey.Breakpoint &&
				Modifier == breakpointKey.Modifier;
		}

		public override int GetHashCode()
		{
			return (((1 - (int)Modifier) * 2 + 1) * 7 + (int)Breakpoint) * ((1 - (int)Modifier) * 2 + 1);
		}

		public override bool Equals(object obj)
		{
			if (obj is BreakpointValue<T> breakpointKey)
			{
				return Equals(breakpointKey);
			}

			return false;
		}

		public int CompareTo(BreakpointValue<T> x)
		{
			return GetHashCode() - x.GetHashCode();
		}
	}
}
