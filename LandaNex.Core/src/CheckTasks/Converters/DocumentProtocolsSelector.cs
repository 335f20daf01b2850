/*
 * Builds the list of check protocols for one document by passing a single protocol through
 * ICheckProtocolConverter, so the result holds zero or one element.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using KE.API.ExternDocflowServiceV2.TransportObjects;
using TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Converters
{
    public class DocumentProtocolsSelector : IDocumentProtocolsSelector
    {
        private readonly ICheckProtocolConverter checkProtocolConverter;

        public DocumentProtocolsSelector([NotNull] ICheckProtocolConverter checkProtocolConverter)
        {
            this.checkProtocolConverter = checkProtocolConverter ?? throw new ArgumentNullException(nameof(checkProtocolConverter));
        }

        /// <summary>
        /// checkDocument and dc must be non-null, but checkProtocol may be null. A document without
        /// a protocol yields an empty list instead of an exception, so the caller always gets a
        /// list back.
        /// </summary>
        public List<CheckProtocol> Select(LandaNexCheckDocument checkDocument, LandaNexCheckProtocol checkProtocol, IDC dc)
        {
            if (checkDocument == null)
                throw new ArgumentNullException(nameof(checkDocument));
            if(dc == null)
                throw new ArgumentNullException(nameof(dc));
            var protocols = new List<CheckProtocol>();
            if (checkProtocol != null)
                protocols.Add(checkProtocolConverter.Convert(checkDocument, checkProtocol, dc));
            return protocols;
        }
    }
}
