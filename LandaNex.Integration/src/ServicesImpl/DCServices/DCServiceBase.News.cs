using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    public abstract partial class DCServiceBase
    {
        /// <summary>
        /// News for every account the core reports as active at call time, with no period.
        /// </summary>
        private ICollection<IJobDescriptor> CreateRequestNewsJobsForActiveAccounts()
        {
            return CreateNews(accountCore.GetActiveAccounts(), accounts => dcCore.RequestLog(accounts));
        }
    }
}
