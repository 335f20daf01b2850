/*
 * Reduces several bunches, given either as bunch documents or as type descriptors, to one summary
 * type descriptor. Input and result are both non-null.
 */
using System.Collections.Generic;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport
{
    public interface IPfrBunchTypeDescriptorCreator
    {
        [NotNull]
        IPfrBunchTypeDescriptor GetDCSummaryTypeDescriptor([NotNull] IPFRBunchDocument[] bunchDocuments);

        [NotNull]
        IPfrBunchTypeDescriptor GetDCSummaryTypeDescriptor([NotNull] List<IPfrBunchTypeDescriptor> bunchTypeDescriptors);
    }
}
