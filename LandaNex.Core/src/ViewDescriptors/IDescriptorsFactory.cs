/*
 * Declares building circulation view descriptors through a given NHibernate service. It can return
 * the active ones, all of them, or all for a list of ids.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors
{
    public interface IDescriptorsFactory
    {
        IList<IDCViewDescriptor> SelectActive(INHibernateService nHibernateService);

        IList<IDCViewDescriptor> SelectAll(INHibernateService nHibernateService);

        /// <summary>
        /// userId is nullable, so this overload may be called without a user.
        /// </summary>
        IList<IDCViewDescriptor> SelectAll(INHibernateService nHibernateService, IList<Guid> dcIds, Guid? userId);
    }
}
