// Stand-in for GrEmit.Utils.HackHelpers (the GrEmit library is not served by NuGet): finds the
// method that a lambda's body calls, directly or through an operator, under any boxing convert;
// only the members that Kontur.Forms.Flash.Utils and Kontur.Forms.PropertiesCollector.Mechanics call.
using System;
using System.Linq.Expressions;
using System.Reflection;

namespace GrEmit.Utils
{
    public static class HackHelpers
    {
        public static MethodInfo GetMethodDefinition<T>(Expression<Func<T, object>> expression)
        {
            return FindMethod(expression.Body);
        }

        public static MethodInfo GetMethodDefinition<T>(Expression<Action<T>> expression)
        {
            return FindMethod(expression.Body);
        }

        private static MethodInfo FindMethod(Expression body)
        {
            while (true)
            {
                switch (body)
                {
                    case MethodCallExpression call:
                        return call.Method;
                    case BinaryExpression binary when binary.Method != null:
                        return binary.Method;
                    case UnaryExpression unary:
                        body = unary.Operand;
                        break;
                    default:
                        throw new ArgumentException("Не найден вызываемый метод в выражении " + body);
                }
            }
        }
    }
}
