/*
 * None takes bit 1 rather than 0, so it is a distinct flag that combines with the others.
 */
using System;

namespace Telvevan.Common.Extensions {

	[Flags]
	public enum SpanSplitOptions {
		None							= 1 << 0,
		RemoveEmptyEntries				= 1 << 1,
		TrimEntries						= 1 << 2,
	}

} //namespace Telvevan.Common.Extensions
