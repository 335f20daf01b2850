/*
 * Orders docflows by send time.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers
{
    public class LandaNexDocflowsListSorter : IKELiteDocflowsListSorter
    {
        public IEnumerable<LandaNexDocflow> Sort(IEnumerable<LandaNexDocflow> docflowsList)
        {
            if(docflowsList == null)
                throw new ArgumentNullException(nameof(docflowsList));
            // OrderBy is deferred and stable, so docflows with equal SendDateTime keep their input
            // order.
            return docflowsList.OrderBy(x => x.SendDateTime);
        }
    }
}
