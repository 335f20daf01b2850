/*
 * Looks up an organization by id through IOrganizationsManager, in a session container opened and
 * disposed for each call.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Container;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class SubjectsUtility : ISubjectsUtility
    {
        /// <summary>
        /// The NotNull annotation is not enforced at run time, so a null factory fails only when
        /// GetOrganizationById uses it.
        /// </summary>
        public SubjectsUtility([NotNull] ISessionContainerFactory sessionContainerFactory)
        {
            this.sessionContainerFactory = sessionContainerFactory;
        }

        public Organization GetOrganizationById(Guid id)
        {
            using(var sessionContainer = sessionContainerFactory.GetSessionContainer())
            {
                return sessionContainer.Get<IOrganizationsManager>().GetOrganization(id);
            }
        }

        private readonly ISessionContainerFactory sessionContainerFactory;
    }
}
