/*
 * Composes predicates that EF can translate: True seeds a chain, And and Or join two lambdas under
 * the first one's parameter, and ParameterRebinder performs that swap.
 */
using System;
using System.Linq.Expressions;

namespace Right.Code
{
    /// <summary>
    /// 查询条件的拼接：And/Or 把第二个条件的参数换成第一个条件的参数，得到 EF 能翻译的表达式
    /// </summary>
    public static class ExtLinq
    {
        public static Expression<Func<T, bool>> True<T>()
        {
            // Seed for And chains, so True().And(t => t.F_Status == 1) filters on status alone; an
            // Or joined onto this seed matches every row.
            return t => true;
        }

        public static Expression<Func<T, bool>> And<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(first.Body, Rebind(second, first)), first.Parameters);
        }

        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> first, Expression<Func<T, bool>> second)
        {
            return Expression.Lambda<Func<T, bool>>(Expression.OrElse(first.Body, Rebind(second, first)), first.Parameters);
        }

        private static Expression Rebind<T>(Expression<Func<T, bool>> second, Expression<Func<T, bool>> first)
        {
            // Without the swap, the joined body would still refer to the second lambda's
            // parameter, which is not in scope once wrapped, so compiling or translating the tree
            // fails.
            return new ParameterRebinder(second.Parameters[0], first.Parameters[0]).Visit(second.Body);
        }

        private class ParameterRebinder : ExpressionVisitor
        {
            private readonly ParameterExpression from;
            private readonly ParameterExpression to;

            public ParameterRebinder(ParameterExpression from, ParameterExpression to)
            {
                this.from = from;
                this.to = to;
            }

            protected override Expression VisitParameter(ParameterExpression node)
            {
                // Matches by reference, so only the second lambda's own parameter object is
                // replaced.
                return node == from ? to : base.VisitParameter(node);
            }
        }
    }
}
