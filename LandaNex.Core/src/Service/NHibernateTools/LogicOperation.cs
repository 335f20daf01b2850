/*
 * Combines child SQL conditions under a single "and" or "or" and renders them as one parenthesised
 * condition, skipping children that render empty. The children are held in a mutable list, so
 * RemoveFieldExpression can walk a tree of nested operations (looking through DbExpression
 * wrappers) and delete the leaves that mention a given field. Equality and hashing depend on the
 * operator and on the children in order, so two operations with the same children in a different
 * order are not equal.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools
{
    internal class LogicOperation : IExpression
    {
        internal LogicOperation(LogicOperator logicOperator, params IExpression[] expressions)
        {
            // An operation must start with at least one child; the exception fires whenever the
            // extension reports the array as empty.
            if(expressions.IsEmpty())
            {
                throw new ArgumentNullException("expressions");
            }
            this.logicOperator = logicOperator;
            // The params array is copied into a new list, so Remove never touches the caller's
            // array.
            this.expressions = new List<IExpression>(expressions);
        }

        /// <summary>
        /// Each child renders against the same parameter and alias collections, so its parameters
        /// are registered in order. For example, Or over "a = :x" and "b = :y" gives "((a = :x) or
        /// (b = :y))", while a single child "a = :x" gives only "(a = :x)".
        /// </summary>
        public string ToSqlString(ParametersCollection parametersCollection, TypesCollection typesCollection)
        {
            var sqlExpressions = new List<string>();
            foreach(var expression in expressions)
            {
                var exprStr = expression.ToSqlString(parametersCollection, typesCollection);
                if(!string.IsNullOrEmpty(exprStr))
                {
                    sqlExpressions.Add("(" + exprStr + ")");
                }
            }
            // If every child rendered empty, for example after all its leaves were removed, the
            // operation renders empty too, and a parent LogicOperation then skips it.
            if(sqlExpressions.Count == 0)
            {
                return string.Empty;
            }
            // Any operator other than Or renders as "and".
            var op = logicOperator == LogicOperator.Or ? "or" : "and";
            var result = string.Join(" " + op + " ", sqlExpressions.ToArray());
            if(sqlExpressions.Count > 1)
            {
                result = "(" + result + ")";
            }
            return result;
        }

        public override bool Equals(object obj)
        {
            var logicOperation = obj as LogicOperation;
            return logicOperation != null &&
                   logicOperation.logicOperator == logicOperator &&
                   logicOperation.expressions.SequenceEqual(expressions);
        }

        public override int GetHashCode()
        {
            int hash = logicOperator.GetHashCode();
            // The result is unchecked, so overflow wraps around instead of throwing.
            foreach(var expression in expressions)
                hash = unchecked(hash * 31 + expression.GetHashCode());
            return hash;
        }

        public void Remove(IExpression expression)
        {
            expressions.Remove(expression);
        }

        internal IList<IExpression> Expressions
        {
            // Returns the live list, not a copy, so changes made through it affect rendering,
            // equality and hashing.
            get { return expressions; }
        }

        /// <summary>
        /// Returns true only for a leaf that contains the field, telling the parent to drop it; at
        /// the top level a matching leaf is reported but not removed, so the caller has to handle
        /// that case.
        /// </summary>
        public static bool RemoveFieldExpression(IExpression expression, Field field)
        {
            if(expression is DbExpression)
            {
                return RemoveFieldExpression(((DbExpression)expression).InnerExpression, field);
            }
            if(expression is LogicOperation)
            {
                var logicOperation = (LogicOperation)expression;
                // ToList finishes evaluating the predicate before any removal, so the list is not
                // changed while it is being enumerated. The recursive calls also prune nested
                // operations as a side effect.
                var expressionsForRemove = logicOperation.Expressions.Where(expr => RemoveFieldExpression(expr, field)).ToList();
                foreach(var expr in expressionsForRemove)
                {
                    logicOperation.Remove(expr);
                }
                // An operation always reports false, so its parent keeps it even when it has been
                // emptied.
                return false;
            }
            if(expression is IExpressionWithField && ((IExpressionWithField)expression).ContainsField(field))
            {
                return true;
            }
            return false;
        }

        private readonly LogicOperator logicOperator;
        private readonly IList<IExpression> expressions;
    }
}
