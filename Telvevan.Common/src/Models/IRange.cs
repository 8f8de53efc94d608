/*
 * A range over a comparable struct whose start and end may each be absent, with checks for
 * validity, containment and intersection, and a Limit call taking nullable bounds.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Telvevan.Common.Models {

	public interface IRange<T> where T : struct, IComparable<T> {
		T? 					Start 													{ get; set; }
		T? 					End 													{ get; set; }

		/// <summary>
		/// When this returns true, the attributes let the compiler treat Start and End as non-null.
		/// </summary>
		[MemberNotNullWhen(true, nameof(Start), nameof(End))]
		bool HasBothValues {
			[MemberNotNullWhen(true, nameof(Start), nameof(End))]
			get;
		}

		bool				IsValid					();

		bool				Contains				(T value);
		bool				Contains				(IRange<T> range);
		bool				Intersect				(IRange<T> range);

		void				Limit					(T? start, T? end);
	}

} //namespace Telvevan.Common.Models
