using System.Text;

namespace Telvevan.Common.StringMask {

	/// <summary>
	/// Applies a display mask to a value and takes it off again. In a mask '9' stands for a digit
	/// (<see cref="StringMaskPartType.Numeric"/>) and 'A' for a letter or digit
	/// (<see cref="StringMaskPartType.Alphanumeric"/>); every other char is a literal that the
	/// masked value shows as is, e.g. mask "999-AAA" turns "123abc" into "123-abc".
	/// </summary>
	public static class StringMask {

		/// <summary>
		/// Fills the slots of the mask with the chars of the value, in order, and adds the literals
		/// between them. A char that does not fit its slot is skipped; the result stops where the
		/// value runs out, so a partial value gives a partial mask.
		/// </summary>
		public static string Mask(string value, string mask) => Apply(value, mask, true);

		/// <summary>
		/// Keeps only the chars of the value that fill the slots of the mask, dropping the literals.
		/// </summary>
		public static string Unmask(string value, string mask) => Apply(value, mask, false);

		private static string Apply(string value, string mask, bool keepLiterals) {
			var builder = new StringBuilder(mask.Length);
			var valueIndex = 0;

			foreach (var maskChar in mask) {
				if (valueIndex >= value.Length)
					break;

				if (TryGetPartType(maskChar, out var partType)) {
					while (valueIndex < value.Length && !IsValidChar(value[valueIndex], partType))
						valueIndex++;

					if (valueIndex >= value.Length)
						break;

					builder.Append(value[valueIndex++]);
				}
				else {
					if (keepLiterals)
						builder.Append(maskChar);

					// A value that already shows the literal moves past it.
					if (value[valueIndex] == maskChar)
						valueIndex++;
				}
			}

			return builder.ToString();
		}

		private static bool TryGetPartType(char maskChar, out StringMaskPartType partType) {
			switch (maskChar) {
				case '9':
					partType = StringMaskPartType.Numeric;
					return true;
				case 'A':
					partType = StringMaskPartType.Alphanumeric;
					return true;
				default:
					partType = default;
					return false;
			}
		}

		private static bool IsValidChar(char valueChar, StringMaskPartType partType) => partType switch {
			StringMaskPartType.Numeric => char.IsDigit(valueChar),
			_ => char.IsLetterOrDigit(valueChar)
		};
	}

} //namespace Telvevan.Common.StringMask
