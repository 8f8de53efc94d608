namespace Telvevan.Common.Web.Routing;

/// <summary>
/// ASP.NET Core route constraint name mapper.
/// </summary>
public static class RouteParameterConstraint
{
    /// <summary>
    /// Tries to parse an ASP.NET Core route constraint name.
    /// </summary>
    /// <param name="constraint">Route constraint name.</param>
    /// <param name="type">Constraint type.</param>
    /// <returns>True if constraint is supported.</returns>
    public static bool TryParse(
        string constraint,
        out RouteParameterConstraintType type)
    {
        // Matching is exact and case-sensitive. Only these eight names are accepted; any other
        // name, including null, sets None and returns false.
        switch (constraint)
        {
            case "bool":
                type = RouteParameterConstraintType.Bool;
                return true;
            case "datetime":
                type = RouteParameterConstraintType.DateTime;
                return true;
            case "decimal":
                type = RouteParameterConstraintType.Decimal;
                return true;
            case "double":
                type = RouteParameterConstraintType.Double;
                return true;
            case "float":
                type = RouteParameterConstraintType.Float;
                return true;
            case "guid":
                type = RouteParameterConstraintType.Guid;
                return true;
            case "int":
                type = RouteParameterConstraintType.Int;
                return true;
            case "long":
                type = RouteParameterConstraintType.Long;
                return true;
            default:
                type = RouteParameterConstraintType.None;
                return false;
        }
    }
}
