/*
 * Adds sending of new ION docflows to the transaction calls.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public interface IExternApiFns534IonService : IExternApiDocflowService
    {
        /// <summary>
        /// The allowed thumbprints become the certificates that may read the docflow.
        /// </summary>
        ExternIon534Docflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, IonDocflowDescription description, string senderThumbprint,
                                        IEnumerable<string> allowedThumbprints);
    }
}
