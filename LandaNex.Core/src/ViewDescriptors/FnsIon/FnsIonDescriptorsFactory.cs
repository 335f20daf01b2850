/*
 * Supplies ION request view descriptors by running the inherited Select with FnsIonTable and a
 * mapping from each row to FnsIonDCViewDescriptor.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NH;
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Tools.Table;

namespace TelnoVik.GARLENOR.LandaNex.Core.ViewDescriptors.FnsIon
{
    public class FnsIonDescriptorsFactory : DCViewDescriptorsFactory
    {
        protected override IList<IDCViewDescriptor> Select(INHibernateService nHibernateService,
            IList<Guid> dcIds, bool onlyActive, Guid? userId)
        {
            var ionTable = new FnsIonTable();
			// The same table instance builds the query and reads each row, and the resulting list
			// is returned without copying.
			return Select(nHibernateService, ionTable,
				objects => new FnsIonDCViewDescriptor(new RowValuesRetriever(ionTable, objects), ionTable), dcIds, onlyActive, userId);
        }
    }
}
