/*
 * Holds one document of a check result: its id, domain document type, content location and
 * optional file name.
 */
using System;

namespace TelnoVik.GARLENOR.LandaNex.Core.CheckTasks.Models
{
    public class LandaNexCheckDocument
    {
        public Guid Id { get; set; }
        public LandaNexDocumentType DocumentType { get; set; }
        [NotNull]
        public Uri ContentUri { get; set; }
        [CanBeNull]
        public string Filename { get; set; }
    }
}
