/*
 * Selects bad transactions. Its SQL joins each bad DC info with its bad transaction infos and
 * returns the circulation id together with the package id. The constructor hands the base class a
 * parser that turns each value string into a Guid.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog
{
    public class BadTransactionSelector : TransactionSelector<Guid>, IBadTransactionSelector
    {
        /// <summary>
        /// new Guid(string) throws FormatException for a string that is not a Guid.
        /// </summary>
        public BadTransactionSelector() : base(s => new Guid(s))
        {
        }

        protected override string SqlRequest
        {
            get
            {
                return
                    "select\r\n" +
                    "baddcinfos.documentcirculationid as dcId,\r\n" +
                    "badtransactioninfos.PackageId as transactionValue\r\n" +
                    "from baddcinfos\r\n" +
                    "join badtransactioninfos on badtransactioninfos.baddcinfoid = baddcinfos.id";
            }
        }
    }
}
