using System.Linq.Expressions;

namespace Telvevan.Components.Extensions;

public static class ExpressionExtensions
{
    // identifier needed for fields validation
    internal static string GetAllMembersFieldIdentifier<TValue>(this
        Expression<Func<TValue>> startExpression)
    {
        // Walks from the lambda body outward, stepping through conversions and collecting member
        // names innermost first. For () => model.Address.Street it collects Street, Address,
        // model, and reversing and skipping the first name gives "Address.Street". A single member
        // is kept as is.
        List<string> members = [];

        Expression? currentExpression = startExpression.Body;
        while (true)
        {
            if (currentExpression is UnaryExpression unaryExpression)
            {
                currentExpression = unaryExpression.Operand;
            }
            else if (currentExpression is MemberExpression memberExpr)
            {
                members.Add(memberExpr.Member.Name);
                currentExpression = memberExpr.Expression;
            }
            else
            {
                // Stops at anything that is neither a conversion nor a member access, such as a
                // constant, a parameter or a method call.
                break;
            }
        }
        members.Reverse();
        return string.Join(".", members.Count > 1 ? members.Skip(1) : members);
    }
}
