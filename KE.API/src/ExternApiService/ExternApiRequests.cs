/*
 * Builds the v1 docflow send request shared by all the per-kind services.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    internal static class ExternApiRequests
    {
        public static ExternSendDocflowRequest CreateSendDocflowRequest(AUO auo, ExternPackage package, object description, string senderThumbprint,
                                                                        IEnumerable<string> adminThumbprints, IEnumerable<string> groupThumbprints)
        {
            if(auo == null)
                throw new ArgumentNullException(nameof(auo));
            // A null AUO or package throws. The thumbprint sequences are copied into new lists,
            // and null ones stay null, which keeps them out of the JSON body.
            return new ExternSendDocflowRequest
                {
                    Abonent = auo.Abonent,
                    User = auo.User,
                    Organization = auo.Org,
                    Package = package ?? throw new ArgumentNullException(nameof(package)),
                    Description = description,
                    SenderThumbprint = senderThumbprint,
                    AdminThumbprints = adminThumbprints?.ToList(),
                    GroupThumbprints = groupThumbprints?.ToList()
                };
        }
    }
}
