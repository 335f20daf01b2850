/*
 * Flattens the protocols of every document in a check task's result into one array, in document
 * order. A missing result or document list gives an empty array, and documents whose protocol list
 * is null are skipped.
 */
using System;
using System.Linq;
using KE.API.ExternDocflowServiceV2.TransportObjects;

namespace TelnoVik.GARLENOR.LandaNex.Core.Metrics.DCs.Checking
{
    public class ProtocolsExtractor : IProtocolsExtractor
    {
        public CheckProtocol[] ExtractFrom(CheckTask checkTask)
        {
            if (checkTask == null)
                throw new ArgumentNullException(nameof(checkTask));

            if (checkTask.Result?.Documents == null)
                return new CheckProtocol[0];

            return checkTask.Result
                            .Documents
                            .Where(x => x.Protocols != null)
                            .SelectMany(x => x.Protocols)
                            .ToArray();
        }
    }
}
