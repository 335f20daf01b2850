/*
 * Contract that converts one LandaNexCheckDocument into the docflow CheckDocument transport
 * object. It also receives an IDC and a map of LandaNexCheckProtocol keyed by Guid, so protocols
 * can be looked up by id during conversion. The using alias fixes the name CheckDocument to the
 * transport type.
 */
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using KE.API.ExternDocflowServiceV2.TransportObjects;
using CheckDocument = KE.API.ExternDocflowServiceV2.TransportObjects.CheckDocument;

using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IKELiteCheckDocumentToCheckDocumentConverter
    {
        [NotNull]
        CheckDocument Convert([NotNull] LandaNexCheckDocument checkDocument,
                              [NotNull] IDictionary<Guid, LandaNexCheckProtocol> checkProtocols,
                              [NotNull] IDC dc);
    }
}
