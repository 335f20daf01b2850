/*
 * Records the ids of received packages and returns every stored id as a set for quick membership
 * checks. Add looks for an existing record by id first and saves a new one only when none is
 * found, so an existing record keeps the dc it was first stored with. FindAll loads all records
 * and keeps only their ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
    public class ReceivedPackageManager : IReceivedPackageManager
    {
        private readonly INHibernateService hibernateService;

        public ReceivedPackageManager([NotNull] INHibernateService hibernateService)
        {
            this.hibernateService = hibernateService ?? throw new ArgumentNullException("hibernateService");
        }

        public void Add(Guid id, IDC dc)
        {
            if(dc == null) throw new ArgumentNullException("dc");
            // A repeated id leaves the stored record unchanged instead of saving a second one.
            var receivedPackage = hibernateService.Find<ReceivedPackage>(id);
            if(receivedPackage == null)
                hibernateService.Save(new ReceivedPackage(id, dc));
        }

        public HashSet<Guid> FindAll()
        {
            return new HashSet<Guid>(hibernateService.ExecuteQuery<ReceivedPackage>(new SelectObjectListQuery(typeof(ReceivedPackage))).Select(package => package.Id));
        }
    }
}
