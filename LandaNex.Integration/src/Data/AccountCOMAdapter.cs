/*
 * Exposes an IAccount to scripts as a COM _Account by reading every member through to the wrapped
 * account at call time, so changes to the account show up on the next read. Nested objects are
 * wrapped on demand through their adapters' Create methods, each of which turns null into null.
 */
using System;
using System.Collections;
using System.Linq;
using System.Runtime.InteropServices;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Old.Interop;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.Data
{
    /// <summary>
    /// Адаптер, оформляющий IAccount в COM-объект для передачи в скрипты
    /// </summary>
    [Guid("BA6D33A6-2484-49d3-9106-8B9B05B56404")]
    [ClassInterface(ClassInterfaceType.None)]
    [OldCOMType]
    public class AccountCOMAdapter : _Account
    {
        #region ctors

        /// <summary>
        /// Private so that instances come only from Create, which rules out a null account.
        /// </summary>
        private AccountCOMAdapter(IAccount account)
        {
            this.account = account;
        }

        #endregion

        #region Implementation of _Account

        public _Certificate GetCertificate()
        {
            var certificate = account.GetCertificate();
            // Yields null when the account has no certificate, because
            // CertificateCOMAdapter.Create maps null to null.
            return CertificateCOMAdapter.Create(certificate);
        }

        public string ServerName
        {
            get { return account.ServerName; }
        }

        public string Login
        {
            get { return account.Login; }
        }

        public string Title
        {
            get { return account.Title; }
        }

        public bool Disabled
        {
            get { return account.Disabled; }
        }

        public ICollection Organizations
        {
            // Builds a new list of subject adapters on every read; an organization entry that is
            // null stays null in the list.
            get { return account.FnsOrganizations.Select(ConvertHelper.SubjectConvert).ToList(); }
        }

        #endregion

        #region Static wrapping function

        internal static AccountCOMAdapter Create(IAccount account)
        {
            if (account == null)
                return null;
            return new AccountCOMAdapter(account);
        }

        #endregion

        public IAccount Account
        {
            get { return account; }
        }

        private readonly IAccount account;
    }
}
