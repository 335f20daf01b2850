/*
 * Extends the F5 getter for BuhOtch forms by appending attachment filename entries and the Okpo
 * value to the set the base builds. Each value is passed to Add whatever the read returns, unlike
 * the base entries that go through AddIfSignificant. The ExplanatoryNote filename falls back from
 * FilenamePz to FilenamePz2011.
 */
using System.Collections.Generic;
using System.IO;
using TelnoVik.Formats.Fns.ReportingPeriodReaders;
using Kontur.FormsClassification.Core;

namespace TelnoVik.Formats.Fns.PropertiesGetters
{
    public class PropertiesGetterF5BuhOtch : PropertiesGetterF5
    {
        public PropertiesGetterF5BuhOtch(IClassificationProvider classificationProvider, Stream content, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, content, gfv, pr)
        {
        }

        public PropertiesGetterF5BuhOtch(IClassificationProvider classificationProvider, IRequisitesReader reader, int gfv, AbstractReportingPeriodReader pr)
            : base(classificationProvider, reader, gfv, pr)
        {
        }

        /// <summary>
        /// The base runs first, so every F5 property, including warrant details for stream-built
        /// instances, is already in the set before these nine are added.
        /// </summary>
        protected override HashSet<PropEntry> GetAdditionalProperties()
        {
            var propEntries = base.GetAdditionalProperties();
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.ExplanatoryNote, reader.Read(Paths.BuhOtch.FilenamePz) ?? reader.Read(Paths.BuhOtch.FilenamePz2011)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.AuditReport, reader.Read(Paths.BuhOtch.FilenameAz)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.AuditingUnionsStatement, reader.Read(Paths.BuhOtch.FilenameZsph)));
            propEntries.Add(new PropEntry(PropertiesMain.Okpo, reader.Read(Paths.BuhOtch.Okpo)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.Annotation, reader.Read(Paths.BuhOtch.Annotation)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.EquityChange, reader.Read(Paths.BuhOtch.OtchIzmKap)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.CashFlow, reader.Read(Paths.BuhOtch.OtchPotDenSr)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.Clarification, reader.Read(Paths.BuhOtch.Clarification)));
            propEntries.Add(new PropEntry(BuhOtchAttachmentFilenameKey.MeansForActivities, reader.Read(Paths.BuhOtch.MeansForActivities)));
            return propEntries;
        }
    }
}
