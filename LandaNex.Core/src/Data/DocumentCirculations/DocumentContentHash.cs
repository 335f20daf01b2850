/*
 * Persistent record that pairs a document id with a hash string under its own generated id. The
 * parameterless constructor is marked for NHibernate and leaves all members unset.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DocumentContentHash
    {
        [OnlyForNHibernate]
        private readonly Guid id;

        [OnlyForNHibernate]
        // ReSharper disable NotNullMemberIsNotInitialized
        public DocumentContentHash()
            // ReSharper restore NotNullMemberIsNotInitialized
        {
        }

        public DocumentContentHash(Guid documentId, string hash)
        {
            // Every instance built this way gets a fresh random identifier, independent of
            // DocumentId.
            id = Guid.NewGuid();

            DocumentId = documentId;
            Hash = hash;
        }

        public Guid DocumentId { get; private set; }

        /// <summary>
        /// hashField also refers to this property by the name string "Hash", so renaming the
        /// property means changing that string too.
        /// </summary>
        public string Hash { get; private set; }

        // ReSharper disable UnassignedField.Global
        public static readonly Field hashField = new Field(typeof(DocumentContentHash), "Hash");
        // ReSharper restore UnassignedField.Global
    }
}
