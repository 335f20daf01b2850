/*
 * Gets the portal user Id for an account by creating an API client for that account and calling
 * the V1 portal user client.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Service.LandaNexApi;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Accounts
{
    public class PortalUserGetter : IPortalUserGetter
    {
        private readonly IKELiteApiClientFactory apiClientFactory;

        public PortalUserGetter([NotNull] IKELiteApiClientFactory apiClientFactory)
        {
            if (apiClientFactory == null)
                throw new ArgumentNullException("apiClientFactory");
            this.apiClientFactory = apiClientFactory;
        }

        public Guid Get(IServerAccount account)
        {
            if(account == null)
                throw new ArgumentNullException("account");

            try
            {
                // A new client is created for each call. Any failure, from client creation through
                // reading Id, is rethrown as ApplicationException with the original exception as
                // inner.
                return apiClientFactory.CreateFor(account).V1.PortalUserClient.Get().Id;
            }
            catch(Exception e)
            {
                throw new ApplicationException("Не смогли получить PortalUserId.", e);
            }
        }
    }
}
