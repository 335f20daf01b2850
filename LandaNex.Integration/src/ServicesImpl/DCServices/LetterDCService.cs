/*
 * Integration service for letter document circulations that passes creation, and the check for
 * whether creation is allowed, to an ILetterDCServiceImpl. Each call runs through
 * IntergationInvoker.Invoke. The core, account and job queue dependencies go only to
 * DCServiceBase.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Services.DCServices;

namespace TelnoVik.GARLENOR.LandaNex.Integration.ServicesImpl.DCServices
{
    [ComVisible(false)]
    public class LetterDCService : DCServiceBase, ILetterDCService
    {
        public LetterDCService(ILetterDCServiceImpl letterDCServiceImpl, [NotNull] LetterCore dcCore, IDCCommonCore dcCommonCore, IAccountCore accountCore, IJobQueueManager jobQueueManager)
            : base(dcCore, dcCommonCore, accountCore, jobQueueManager)
        {
            impl = letterDCServiceImpl;
        }

        public override string ServiceName { get { return "LetterDCService"; } }

        public ILetterDCDescriptor CreateDC(string orgId, string receiverId, string parentId, string topic, string body, IEnumerable<string> attachmentsFilenames)
        {
            // The implementation's CreateDC calls CanCreate itself and throws when it returns
            // false, so a client need not call CanCreate first.
            return IntergationInvoker.Invoke(() =>
                {
                    return impl.CreateDC(orgId, receiverId, parentId, topic, body, attachmentsFilenames);   
                }  );
        }

        public bool CanCreate(string orgId, string receiverId)
        {
            return IntergationInvoker.Invoke(() => impl.CanCreate(orgId, receiverId));
        }

        private readonly ILetterDCServiceImpl impl;
    }
}
