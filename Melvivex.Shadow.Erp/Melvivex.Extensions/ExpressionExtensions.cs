namespace Melvivex.Extensions
{
    using System;
    using System.Linq.Expressions;

    /// <summary>
    /// Names of members given as lambdas, e.g. <c>() => SystemDb</c>.
    /// </summary>
    public static class ExpressionExtensions
    {
        /// <summary>
        /// The name of the property the expression reads. A value-typed property comes wrapped in
        /// a conversion to object, which is unwrapped first.
        /// </summary>
        public static string GetPropertyFromExpression(this Expression<Func<object>> expression)
        {
            var body = expression.Body;
            var unary = body as UnaryExpression;
            if (unary != null && unary.NodeType == ExpressionType.Convert)
            {
                body = unary.Operand;
            }

            var member = body as MemberExpression;
            if (member == null)
            {
                throw new ArgumentException("The expression does not read a property.", nameof(expression));
            }

            return member.Member.Name;
        }
    }
}
