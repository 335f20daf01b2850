/*
 * Holds an immutable pair of an Id and its preview text, and the public constructor refuses a null
 * preview. The private setters and parameterless constructor exist for NHibernate.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.MNSReport
{
    public class ReportContentPreview : IReportContentPreview
    {
        /// <summary>
        /// Preview is rejected when null but may be empty; the Id is taken as given.
        /// </summary>
        public ReportContentPreview(Guid id, [NotNull] string preview)
        {
            if(preview == null)
                throw new ArgumentNullException("preview");
            Id = id;
            Preview = preview;
        }

        [OnlyForNHibernate]
        private ReportContentPreview()
        {
        }

        public Guid Id { get; private set; }

        [NotNull]
        public string Preview { get; private set; }
    }
}
