using System;
using System.Reflection;
using GrEmit;
using System.Linq.Expressions;
using Kontur.Forms.PropertiesCollector.Mechanics.Dto.Auxiliary;
using Kontur.Forms.PropertiesCollector.Common.Interoperability;

namespace Kontur.Forms.PropertiesCollector.Mechanics.Compile.Auxiliary
{
    /// <summary>
    /// Thin wrappers over GroboIL call and constructor instructions, kept as the single place
    /// through which generated code emits calls.
    /// </summary>
    public static class GroboIlSafeCallExtensions
    {
        /// <summary>
        /// Вызывает callnonvirt
        /// Нельзя вызывать этот метод с классами Linq.Expressions
        /// </summary>
        public static void SafeCallnonvirt(
            this GroboIL il, MethodInfo method, bool tailcall = default(bool), Type[] optionalParameterTypes = null)
        {
            il.Callnonvirt(method, tailcall, optionalParameterTypes);
        }

        /// <summary>
        /// Вызывает call для конструктора
        /// </summary>
        public static void SafeCall(this GroboIL il, ConstructorInfo constructor)
        {
            il.Call(constructor);
        }

        /// <summary>
        /// Создает экземпляр класса
        /// </summary>
        public static void SafeNewobj(this GroboIL il, ConstructorInfo constructor)
        {
            il.Newobj(constructor);
        }

        /// <summary>
        /// Вызывает метод метода
        /// Нельзя вызывать этот метод с классами Linq.Expressions
        /// </summary>
        public static void SafeCall(this GroboIL il, MethodInfo method, Type constrained = null,
            bool tailcall = default(bool), Type[] optionalParameterTypes = null, bool isVirtual = default(bool))
        {
            il.Call(method, constrained, tailcall, optionalParameterTypes, isVirtual);
        }

        /// <summary>
        /// Расширение для Linq.Expressions
        /// </summary>
        public static void SafeCall(this GroboIL il, Expression<Action> callExpression)
        {
            var method = ((MethodCallExpression)callExpression.Body).Method;
            il.SafeCall(method);
        }

        /// <summary>
        /// Расширение для Linq.Expressions
        /// </summary>
        public static void SafeCall<T>(this GroboIL il, Expression<Action<T>> callExpression)
        {
            var method = ((MethodCallExpression)callExpression.Body).Method;
            il.SafeCall(method);
        }

        public static bool NeedCheck { get; set; }
    }
}
