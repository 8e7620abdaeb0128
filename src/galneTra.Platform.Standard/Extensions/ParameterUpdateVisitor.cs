/*
 * Rewrites an expression tree so that one ParameterExpression is replaced by another, and leaves
 * all other nodes to the base visitor.
 */
using System.Linq.Expressions;

namespace galneTra.Platform.Standard.Extensions;

internal class ParameterUpdateVisitor : ExpressionVisitor
{
    private readonly ParameterExpression _oldParameter;
    private readonly ParameterExpression _newParameter;

    public ParameterUpdateVisitor(ParameterExpression oldParameter, ParameterExpression newParameter)
    {
        _oldParameter = oldParameter;
        _newParameter = newParameter;
    }

    protected override Expression VisitParameter(ParameterExpression node)
    {
        // Matching is by reference, so another parameter with the same name and type is kept.
        if (node == _oldParameter)
        {
            return _newParameter;
        }

        return base.VisitParameter(node);
    }
}
