/*
 * Exposes an IBadTransactionInfo to scripts as a COM _BadTransactionInfo: package id and time,
 * transaction name, exception text and attempt time, plus the user name method, all read from the
 * wrapped object at call time. Instances come only from Create, which returns null for a null
 * argument, so a script receives null rather than an empty wrapper.
 */
using System;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    [Guid("6B1A5013-9C33-4811-8A87-47DB3A0FC59E")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class BadTransactionInfoCOMAdapter : _BadTransactionInfo
    {
        private BadTransactionInfoCOMAdapter(IBadTransactionInfo badTransactionInfo)
        {
            this.badTransactionInfo = badTransactionInfo;
        }

        public string GetTransactionUserName()
        {
            // Forwarded as a call rather than cached, so each call goes to the wrapped object
            // again.
            return badTransactionInfo.GetTransactionUserName();
        }

        public Guid PackageId
        {
            get { return badTransactionInfo.PackageId; }
        }

        public DateTime PackageDateTime
        {
            get { return badTransactionInfo.PackageDateTime; }
        }

        public string TransactionName
        {
            get { return badTransactionInfo.TransactionName; }
        }

        public string ExceptionData
        {
            get { return badTransactionInfo.ExceptionData; }
        }

        public string ExceptionMessage
        {
            get { return badTransactionInfo.ExceptionMessage; }
        }

        public DateTime AttemptTime
        {
            get { return badTransactionInfo.AttemptTime; }
        }

        internal static BadTransactionInfoCOMAdapter Create(IBadTransactionInfo badTransactionInfo)
        {
            if (badTransactionInfo == null)
                return null;
            return new BadTransactionInfoCOMAdapter(badTransactionInfo);
        }

        /// <summary>
        /// Set once in the constructor and never null, since Create rejects null before calling the
        /// private constructor.
        /// </summary>
        private readonly IBadTransactionInfo badTransactionInfo;
    }
}
