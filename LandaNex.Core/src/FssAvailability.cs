/*
 * Reports whether FSS should be treated as disabled, which happens when the permissions deny the
 * Fss type or when no FSS DC was stored at the first check.
 */
using System;

using RoboContainer.Infection;

using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Utility;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public class FssAvailability : IFssAvailability
    {
        private long? cachedFssCount;
        private readonly IDCTypesPermissions dcTypesPermissions;
        private readonly IDCUtility dcUtility;

        [ContainerConstructor]
        public FssAvailability([NotNull] IDCTypesPermissions dcTypesPermissions, [NotNull] IDCUtility dcUtility)
        {
            this.dcTypesPermissions = dcTypesPermissions ?? throw new ArgumentNullException("dcTypesPermissions");
            this.dcUtility = dcUtility ?? throw new ArgumentNullException("dcUtility");
        }

        /// <summary>
        /// The || short-circuits, so the database count runs only when Fss is permitted.
        /// </summary>
        public bool Disabled => !dcTypesPermissions.IsDCPermitted(DCType.Fss) || GetFssCountOnStart() == 0;

        private long GetFssCountOnStart()
        {
            // After the first query the count is cached for the object's lifetime, even when it
            // was 0, so FSS stays disabled until a new instance is built.
            if (cachedFssCount.HasValue)
                return cachedFssCount.Value;
            return (cachedFssCount = dcUtility.CountDCs(DCType.Fss, DbExpression.True)).Value;
        }
    }
}
