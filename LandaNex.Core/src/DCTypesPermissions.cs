/*
 * Decides which DC types are offered: Letter and Sfr only when at least one DC of that type is
 * already stored, and every other type always.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class DCTypesPermissions : IDCTypesPermissions
    {
        public DCTypesPermissions([NotNull] IDCTypesProvider dcTypesProvider, [NotNull] IDCUtility dcUtility)
        {
            this.dcTypesProvider = dcTypesProvider ?? throw new ArgumentNullException("dcTypesProvider");
            this.dcUtility = dcUtility ?? throw new ArgumentNullException("dcUtility");
            // Each count runs once, on the first query, and is kept for the object's lifetime, so
            // DCs added later don't change the answer; a count of 0 means not permitted.
            AreLettersPermitted = new Lazy<bool>(() => this.dcUtility.CountDCs(DCType.Letter, Service.NHibernateTools.DbExpression.True) > 0);
            AreSfrPermitted = new Lazy<bool>(() => this.dcUtility.CountDCs(DCType.Sfr, Service.NHibernateTools.DbExpression.True) > 0);
        }

        public IEnumerable<DCType> GetPermittedDCTypes()
        {
            // Where is deferred, so the provider is called again on each enumeration while the two
            // counts stay cached.
            return dcTypesProvider.Get().Where(IsDCPermitted);
        }

        public bool IsDCPermitted(DCType dcType)
        {
            switch (dcType)
            {
            case DCType.Letter:
                return AreLettersPermitted.Value;
            case DCType.Sfr:
                return AreSfrPermitted.Value;
            default:
                return true;
            }
        }

        private readonly Lazy<bool> AreLettersPermitted;
        private readonly Lazy<bool> AreSfrPermitted;
        private readonly IDCTypesProvider dcTypesProvider;
        private readonly IDCUtility dcUtility;
    }
}
