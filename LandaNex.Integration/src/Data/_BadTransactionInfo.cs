/*
 * Dual COM interface describing a failed transaction: the package id and its timestamp, the
 * transaction name, exception data and message, and the attempt time. A method returns a
 * user-facing name for the transaction.
 */
using System;
using System.Runtime.InteropServices;
using LandaNex.Common.Tools;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{ 
    [Guid("DE2532E5-8273-4636-A3C5-563094DAFF76")]
    [OldCOMType]
	[InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface _BadTransactionInfo
    {

        [DispId(1)]
        string GetTransactionUserName();

        [DispId(2)]
        Guid PackageId
        {
            get;
        }

        [DispId(3)]
        DateTime PackageDateTime
        {
            get;
        }

        [DispId(4)]
        string TransactionName
        {
            get;
        }

        [DispId(5)]
        string ExceptionData
        {
            get;
        }

        [DispId(6)]
        string ExceptionMessage
        {
            get;
        }

        /// <summary>
        /// AttemptTime is separate from PackageDateTime; one dates the attempt, the other the
        /// package.
        /// </summary>
        [DispId(7)]
        DateTime AttemptTime
        {
            get;
        }



    }
}
