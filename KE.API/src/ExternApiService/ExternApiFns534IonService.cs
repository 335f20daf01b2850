/*
 * Sends new ION docflows. It builds the v1 send request from the caller's arguments, posts it to
 * the Ion kind's address and reads the answer as an ION docflow. Transaction reads and resends
 * come from the base class.
 */
using System;
using System.Collections.Generic;

using KE.API.TransportObjects;
using KE.API.TransportObjects.DocflowDescriptions;
using KE.API.TransportObjects.Docflows;
using KE.API.TransportObjects.TransportPackage;

namespace KE.API.ExternApiService
{
    public class ExternApiFns534IonService : ExternApiDocflowService, IExternApiFns534IonService
    {
        internal ExternApiFns534IonService(ExternApiJsonInvoker invoker, string docflowsHref)
            : base(invoker, docflowsHref, ExternDocFlowEnum.Ion)
        {
        }

        public ExternIon534Docflow SendDocflow(Guid portalUserId, AUO auo, ExternPackage package, IonDocflowDescription description, string senderThumbprint,
                                               IEnumerable<string> allowedThumbprints)
        {
            // There is no admin list here, and the allowed thumbprints fill the group list; a list
            // left null stays null and is dropped from the JSON body.
            var request = ExternApiRequests.CreateSendDocflowRequest(auo, package, description, senderThumbprint, null, allowedThumbprints);
            return PostDocflow<ExternIon534Docflow>(portalUserId, request);
        }
    }
}
