/*
 * Internal kinds for a query-string part: a single value, a nested object or a list.
 */
namespace Telvevan.Common.Serialization.QueryString;




internal enum QueryStringPartKind {
	Value,
	Object,
	List
}
