/*
 * Builds a log line by appending a docflow's type, id and organization, plus the account key, to a
 * caller-supplied prefix. All three arguments must be non-null.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.CommonTools
{
    public class LogMessageFactory : ILogMessageFactory
    {
        public string Create(string messagePrefix, LandaNexDocflow docflow, IAccount account)
        {
            if (messagePrefix == null)
                throw new ArgumentNullException(nameof(messagePrefix));
            if (docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            if (account == null)
                throw new ArgumentNullException(nameof(account));
            // A period is appended after the prefix, so "Receive failed" becomes "Receive failed.
            // Docflow '…' with id '…' …".
            return $"{messagePrefix}. Docflow '{docflow.Type}' with id '{docflow.Id}' and organization '{docflow.OrganizationId}' for account '{account.GetAccountKey()}'";
        }
    }
}
