/*
 * Marks documents as read or archived and looks up and removes them for callers, passing each
 * request to the DC utility. Archiving and unarchiving use the same utility call with true or
 * false. The class adds two checks of its own: removal is refused unless the DC reports CanRemove,
 * and GetDocumentById turns a null lookup result into a DocumentNotFoundException.
 */
using System;
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core
{
    [global::LandaNex.Common.Tools.Attributes.InstanceIsThreadSafeAttribute]
    [UsedImplicitlyAttribute]
    public class DCCommonCore : IDCCommonCore
    {
        private readonly TelnoVik.GARLENOR.LandaNex.Core.Utility.IDCUtility dcUtility;

        public DCCommonCore(TelnoVik.GARLENOR.LandaNex.Core.Utility.IDCUtility dcUtility)
        {
            this.dcUtility = dcUtility;
        }

        public void ChangeReadState(bool isRead, IList<Guid> dcIds)
        {
            dcUtility.ChangeReadState(isRead, dcIds);
        }

        /// <summary>
        /// Both archive methods share ChangeArchivedState, with true for MoveToArchive and false
        /// for MoveFromArchive.
        /// </summary>
        public void MoveToArchive(IList<System.Guid> dcIds)
        {
            dcUtility.ChangeArchivedState(true, dcIds);
        }

        public void MoveFromArchive(IList<System.Guid> dcIds)
        {
            dcUtility.ChangeArchivedState(false, dcIds);
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IDC FindDC(System.Guid dcId)
        {
            return dcUtility.FindDC(dcId);
        }

        public TelnoVik.GARLENOR.LandaNex.Core.Data.IDC GetDC(System.Guid dcId)
        {
            return dcUtility.GetDC(dcId);
        }

        public int GetTotalCount()
        {
            return dcUtility.GetTotalCount();
        }

        /// <summary>
        /// start and count go to the utility unchanged, and GetTotalCount gives the total for
        /// paging through portions.
        /// </summary>
        public TelnoVik.GARLENOR.LandaNex.Core.Data.IDC[] GetDCPortion(int start, int count)
        {
            return dcUtility.GetDCPortion(start, count);
        }

        public bool CanRemoveDC(TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc)
        {
            // Reads the flag directly from the DC passed in, so a null dc throws
            // NullReferenceException.
            return dc.CanRemove;
        }

        public void RemoveDC(TelnoVik.GARLENOR.LandaNex.Core.Data.IDC dc)
        {
            // The same CanRemove check as CanRemoveDC, done here again so that a direct call
            // cannot remove a protected DC; only the id reaches the utility.
            if (!dc.CanRemove)
            {
                throw new Exception("Данный документооборот нельзя удалить.");
            }
            dcUtility.Remove(dc.Id);
        }

        [CanBeNull]
        public TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument FindDocumentById(Guid id)
        {
            return dcUtility.FindDocumentById(id);
        }

        [NotNull]
        public TelnoVik.GARLENOR.LandaNex.Core.Data.IDocument GetDocumentById(Guid id)
        {
            // Goes through FindDocumentById so both lookups share one path; only the null case
            // differs, and here it throws.
            var document = FindDocumentById(id);
            if (document == null)
            {
                throw new TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentNotFoundException(id);
            }
            return document;
        }

        public IList<TelnoVik.GARLENOR.LandaNex.Core.Data.DC> FindDCs(IList<Guid> dcIds)
        {
            return dcUtility.FindDCs(dcIds);
        }
    }
}
