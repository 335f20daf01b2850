/*
 * Wraps a TransactionScope with option Required and a one-day timeout. Before creating the scope,
 * the constructor overwrites TransactionManager's private maximum timeout through reflection,
 * because that maximum would otherwise cap the requested timeout. Complete and Dispose pass
 * straight through to the inner scope.
 */
using System;
using System.Reflection;
using System.Transactions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.BigData
{
    public sealed class BigDataTransactionScope : IDisposable
    {
        public BigDataTransactionScope()
        {
            SetTransactionScopeMaximumTimeout(TransactionTimeSpan);
            internalTransactionScope = new TransactionScope(TransactionScopeOption.Required, TransactionTimeSpan);
        }

        public void Dispose()
        {
            internalTransactionScope.Dispose();
        }

        public void Complete()
        {
            internalTransactionScope.Complete();
        }

        /// <summary>
        /// Writes private static fields of TransactionManager. The cached flag is set to true so
        /// the stored maximum is used as is. If the runtime has no field with these names, GetField
        /// returns null and SetValue throws NullReferenceException.
        /// </summary>
        internal static void SetTransactionScopeMaximumTimeout(TimeSpan timeOut)
        {
            var type = typeof(TransactionManager);
            const BindingFlags nonPublicStatic = BindingFlags.NonPublic | BindingFlags.Static;
            var cachedMaxTimeout = type.GetField("_cachedMaxTimeout", nonPublicStatic);
            var maxTimeout = type.GetField("_maximumTimeout", nonPublicStatic);
            cachedMaxTimeout.SetValue(null, true);
            maxTimeout.SetValue(null, timeOut);
        }

        internal static readonly TimeSpan TransactionTimeSpan = TimeSpan.FromDays(1);
        private readonly TransactionScope internalTransactionScope;
    }
}
