/*
 * Named string value attached to a document circulation. The public constructor gives it a new
 * Guid and adds it to the circulation's meta info collection, while the parameterless constructor
 * is for NHibernate.
 */
using System;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class DCMetaInfo : IDCMetaInfo
    {
        [OnlyForNHibernate]
        public DCMetaInfo()
        {
        }

        public DCMetaInfo([NotNull] IDC dc, [NotNull] string name, string value)
        {
            id = Guid.NewGuid();
            Name = name;
            Value = value;
            this.dc = dc;
            // The meta info joins the circulation as soon as it is constructed, so no separate add
            // call is needed.
            this.dc.AddMetaInfo(this);
        }

        public Guid Id { get { return id; } }
        public IDC DC { get { return dc; } }
        public string Name { get; set; }
        public string Value { get; set; }

        private readonly Guid id;

        // ReSharper disable NotNullMemberIsNotInitialized
        [NotNull]
        private readonly IDC dc;

        // ReSharper restore NotNullMemberIsNotInitialized
    }
}
