/*
 * Builds keys from either a received docflow or a database data record. Both draw the same
 * identifier, so the two kinds of object land on matching keys.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;

namespace TelnoVik.GARLENOR.LandaNex.Core.Docflows.Receiving.Jobs.DocflowsList.Services.Handlers.Maps
{
    public class DCKeyExtractor : IDCKeyExtractor
    {
        public DCKey ExtractFrom(LandaNexDocflow docflow)
        {
            if(docflow == null)
                throw new ArgumentNullException(nameof(docflow));
            return new DCKey
                {
                    DCId = docflow.Id
                };
        }

        /// <summary>
        /// Uses the record's DCId, so a record and a docflow whose Id equals it produce equal DCId
        /// values.
        /// </summary>
        public DCKey ExtractFrom(DCData.DBSnapshots.DataProviders.DCData data)
        {
            if(data == null)
                throw new ArgumentNullException(nameof(data));
            return new DCKey
                {
                    DCId = data.DCId
                };
        }
    }
}
