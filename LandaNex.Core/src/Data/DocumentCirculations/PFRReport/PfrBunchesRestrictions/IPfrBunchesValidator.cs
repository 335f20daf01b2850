/*
 * Checks sets of bunches and returns their problems. The Check overloads accept either descriptors
 * paired with files, or descriptors plus optional attachments, and either list may be null.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.PfrBunchesRestrictions
{
    public interface IPfrBunchesValidator
    {
        IList<Problem> Check([CanBeNull] IList<IPfrBunchDescriptorWithFile> bunches);
        IList<Problem> Check([CanBeNull] IList<IPfrBunchDescriptor> bunches, [CanBeNull] IList<IFileDocumentProxy> attachments);
        void CheckAndThrowOnError(IList<IPfrBunchDescriptor> bunches, [CanBeNull] IList<IFileDocumentProxy> attachments);
    }
}
