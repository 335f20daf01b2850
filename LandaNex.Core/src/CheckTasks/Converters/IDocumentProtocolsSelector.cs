/*
 * Selects a CheckProtocol list for a check document and DC. Unlike ICheckProtocolConverter, the
 * check protocol may be null here, and the returned list itself is non-null.
 */
using System.Collections.Generic;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public interface IDocumentProtocolsSelector
    {
        [NotNull] List<CheckProtocol> Select([NotNull] LandaNexCheckDocument checkDocument, [CanBeNull] LandaNexCheckProtocol checkProtocol, [NotNull] IDC dc);
    }
}
