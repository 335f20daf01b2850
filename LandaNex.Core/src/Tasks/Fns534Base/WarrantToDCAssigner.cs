/*
 * Attaches warrants to document circulations through IWarrantManager, stamped with the current UTC
 * time. AssignFromCheckResponse acts on the server check response and, depending on the
 * need-warrant flag, adds nothing, adds the corrected warrant or throws a warrant exception.
 * Assign adds the user's warrant unless it is marked as not needed. GetWarrantFromDCOrLocal only
 * validates its argument and delegates to the local info getter.
 */
using System;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns;
using TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns.Fns534;
using NeedWarrantFlag = TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534.NeedWarrantFlag;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns534Base
{
    public class WarrantToDCAssigner : IWarrantToDCAssigner
    {
        private readonly IWarrantManager warrantManager;
        private readonly IWarrantUserInfoGetter warrantUserInfoGetter;
        private readonly IWarrantLocalInfoGetter warrantLocalInfoGetter;

        public WarrantToDCAssigner(
            [NotNull] IWarrantManager warrantManager,
            [NotNull] IWarrantUserInfoGetter warrantUserInfoGetter,
            [NotNull] IWarrantLocalInfoGetter warrantLocalInfoGetter)
        {
            this.warrantManager = warrantManager ?? throw new ArgumentNullException(nameof(warrantManager));
            this.warrantUserInfoGetter = warrantUserInfoGetter ?? throw new ArgumentNullException(nameof(warrantUserInfoGetter));
            this.warrantLocalInfoGetter = warrantLocalInfoGetter ?? throw new ArgumentNullException(nameof(warrantLocalInfoGetter));
        }

        /// <summary>
        /// A null result comes only from the No flag, and an empty one never gets past the Yes
        /// branch, so nothing is added in either case. The DC is returned whenever no exception is
        /// thrown. For example, No returns dc unchanged, while Yes with a 0-byte warrant throws
        /// CannotCreateWarrantException.
        /// </summary>
        public IFnsDC AssignFromCheckResponse(IFnsDC dc, byte[] correctedWarrant, string serverErrorMessage, NeedWarrantFlag needWarrantFlag)
        {
            var warrantContent = GetProcessedWarrantContent(dc.Organization, needWarrantFlag, serverErrorMessage, correctedWarrant);
            if (warrantContent != null && warrantContent.Length != 0)
            {
                warrantManager.AddWarrant(dc, DocumentProxyFactory.Create(warrantContent), DateTime.UtcNow);
            }
            return dc;
        }

        /// <summary>
        /// This method compares against Tasks.Fns.NeedWarrantFlag, whereas AssignFromCheckResponse
        /// uses the aliased Data enum. Any flag other than NotNeed requires content, and null
        /// content throws ApplicationException with the DC id in its message.
        /// </summary>
        public IFnsDC Assign(IFns534DC dc, IOrganization organization, IAccount account)
        {
            var warrantInf = warrantUserInfoGetter.Get(dc);
            if (warrantInf.Flag != Tasks.Fns.NeedWarrantFlag.NotNeed)
            {
                if (warrantInf.Content == null)
                    throw new ApplicationException($"Для отправки ДО '{dc.Id}' нужна доверенность");

                warrantManager.AddWarrant(dc, DocumentProxyFactory.Create(warrantInf.Content), DateTime.UtcNow);
            }
            return dc;
        }

        public WarrantInfoData GetWarrantFromDCOrLocal(IFns534DC dc)
        {
            if (dc == null)
                throw new ArgumentNullException(nameof(dc));
            return warrantLocalInfoGetter.Get(dc);
        }

        /// <summary>
        /// No gives null. Yes requires non-empty content and otherwise throws
        /// CannotCreateWarrantException. UserDecides always throws
        /// UnableDetectWarrantNeedsException. Any other value throws ArgumentOutOfRangeException.
        /// The server error message becomes the warrant exception's text, and these exceptions
        /// carry no reset action.
        /// </summary>
        private byte[] GetProcessedWarrantContent(IOrganization organization, NeedWarrantFlag needWarrantFlag,
                                                  string serverErrorMessage, byte[] warrantContent)
        {
            switch (needWarrantFlag)
            {
                case NeedWarrantFlag.No:
                    return null;
                case NeedWarrantFlag.Yes:
                    if (warrantContent == null || warrantContent.Length == 0)
                        throw new CannotCreateWarrantException(serverErrorMessage, organization);
                    return warrantContent;
                case NeedWarrantFlag.UserDecides:
                    throw new UnableDetectWarrantNeedsException(serverErrorMessage, organization);
                default:
                    throw new ArgumentOutOfRangeException(nameof(needWarrantFlag));
            }
        }
    }
}
