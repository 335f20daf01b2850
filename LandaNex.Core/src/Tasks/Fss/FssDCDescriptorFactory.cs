/*
 * Builds FSS document-circulation descriptors by running a raw SQL query through the injected
 * executor and turning each returned row into an id and status pair. Create checks its arguments
 * and hands the executor the SQL template, the package groups and two scalar column mappings. It
 * then converts each row: the string id becomes a Guid and the integer status is cast to the FSS
 * status enum. The order of the ScalarReturn arguments fixes the row layout that the loop reads by
 * index.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using NHibernate;
using NHibernate.Loader.Custom;
using NHibernate.Type;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fss;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.RequestLog;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fss
{
    public class FssDCDescriptorFactory : IFssDCDescriptorFactory
    {
        public FssDCDescriptorFactory([NotNull] IDCDescriptorQueryExecutor dcDescriptorQueryExecutor)
        {
            this.dcDescriptorQueryExecutor = dcDescriptorQueryExecutor ?? throw new ArgumentNullException(nameof(dcDescriptorQueryExecutor));
        }

        public List<FssDCDescriptor> Create(INHibernateService hibernateService, IList<PackageInfoDCGroup> packageInfoDcGroups)
        {
            if (hibernateService == null)
                throw new ArgumentNullException(nameof(hibernateService));
            if (packageInfoDcGroups == null)
                throw new ArgumentNullException(nameof(packageInfoDcGroups));
            var result = dcDescriptorQueryExecutor.ExecuteSqlQuery(hibernateService,
                                                                   fssDescriptorsSqlString, packageInfoDcGroups,
                                                                   new ScalarReturn(NHibernateUtil.String, "dcId"),
                                                                   new ScalarReturn(NHibernateUtil.Int32, "status"));
            var dcDescriptors = new List<FssDCDescriptor>();
            foreach (object[] row in result)
            {
                // row[0] is the dcId column mapped as a string, and the Guid constructor throws
                // FormatException if the stored text is not a GUID.
                var dcId = new Guid((string) row[0]);
                // The cast does not check that the integer is a defined FssDCStatus member.
                var status = (Data.DocumentCirculations.Fss.FssDCStatus) row[1];
                dcDescriptors.Add(new FssDCDescriptor(dcId, status));
            }
            return dcDescriptors;
        }

        private readonly IDCDescriptorQueryExecutor dcDescriptorQueryExecutor;
        /// <summary>
        /// The {0} slot is left open after the FssDC type filter, and the template is given to the
        /// executor together with the package groups.
        /// </summary>
        private const string fssDescriptorsSqlString = @"
select
	dc.id as dcId,
	dc.status as status
from dcs dc
where dc.DCType = 'FssDC' and {0}";
    }
}
