/*
 * Attributes that mark code for static-analysis tools: nullability, format-string methods,
 * assertion methods and their conditions, methods that end the program, parameters that name the
 * caller's argument, and types that should not be compared with ==. They hold no logic beyond
 * storing their constructor arguments, so they change nothing at run time.
 */
using System;

namespace Copypasted.JetBrains.Annotations
{
    #region CodeAnnotationAttributes

    /// <summary>
    /// Names the parameter of the marked method that holds the format string; the name is kept
    /// exactly as given.
    /// </summary>
    [AttributeUsage(AttributeTargets.Constructor | AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class StringFormatMethodAttribute : Attribute
    {
        private readonly string myFormatParameterName;

        public StringFormatMethodAttribute(string formatParameterName)
        {
            myFormatParameterName = formatParameterName;
        }

        public string FormatParameterName { get { return myFormatParameterName; } }
    }

    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class InvokerParameterNameAttribute : Attribute
    {
        public InvokerParameterNameAttribute()
        {
        }
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionMethodAttribute : Attribute
    {
        public AssertionMethodAttribute()
        {
        }
    }

    /// <summary>
    /// Pairs with AssertionMethodAttribute: tells which condition on the marked parameter the
    /// assertion method checks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Parameter, AllowMultiple = false, Inherited = true)]
    public sealed class AssertionConditionAttribute : Attribute
    {
        private readonly AssertionConditionType myConditionType;

        public AssertionConditionAttribute(AssertionConditionType conditionType)
        {
            myConditionType = conditionType;
        }

        public AssertionConditionType ConditionType { get { return myConditionType; } }
    }

    // ReSharper disable InconsistentNaming
    public enum AssertionConditionType
    {
        /// <summary>
        /// Values for AssertionConditionAttribute: the assertion passes when the parameter is true,
        /// false, null or not null respectively.
        /// </summary>
        IS_TRUE = 0,
        IS_FALSE = 1,
        IS_NULL = 2,
        IS_NOT_NULL = 3
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = true)]
    public sealed class TerminatesProgramAttribute : Attribute
    {
        public TerminatesProgramAttribute()
        {
        }
    }

    /// <summary>
    /// CanBeNull and NotNull are opposites on the same targets; in this codebase they mark stream
    /// arguments, returns and fields, and AsnTypeFactory.LoadType is marked CanBeNull.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Parameter |
        AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class CanBeNullAttribute : Attribute
    {
        public CanBeNullAttribute()
        {
        }
    }

    [AttributeUsage(
        AttributeTargets.Method | AttributeTargets.Property |
        AttributeTargets.Field | AttributeTargets.Parameter |
        AttributeTargets.Delegate, AllowMultiple = false, Inherited = true)]
    public sealed class NotNullAttribute : Attribute
    {
        public NotNullAttribute()
        {
        }
    }

    [AttributeUsage(
        AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Interface,
        AllowMultiple = false, Inherited = true)]
    public sealed class CannotApplyEqualityOperatorAttribute : Attribute
    {
        public CannotApplyEqualityOperatorAttribute()
        {
        }
    }

    #endregion
}
