/*
 * Type constraints for route parameters; None, at 0, is the default.
 */
using System;

namespace Telvevan.Common.Web.Routing;




public enum RouteParameterConstraintType {
	None							= 0,
	Bool							= 1,
	DateTime						= 2,
	Decimal							= 3,
	Double							= 4,
	Float							= 5,
	Guid							= 6,
	Int								= 7,
	Long							= 8,

}
