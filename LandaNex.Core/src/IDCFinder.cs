/*
 * Declares a finder bound to one DCType that takes a result limit and a DbExpression and returns a
 * list of Guid ids.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    public interface IDCFinder
    {
        DCType DCType { get; }

        List<Guid> Find(int maxResults, DbExpression expression);
    }
}
