/*
 * Represents the result document of a check program run against a parent document. It stores the
 * error and warning counts, the check time and the program id. It derives the display type,
 * program name, version and content type from the defaults for that program id. Name and version
 * passed in explicitly take priority over those defaults.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public class CheckDocument : Document, ICheckDocument
    {
        /// <summary>
        /// Stamps the check with the current local time.
        /// </summary>
        public CheckDocument(IDocument parentDocument, string programId, IDocumentContent documentContent, int? errors, int? warnings)
            : this(parentDocument, programId, DateTime.Now, documentContent, errors, warnings)
        {
        }

        /// <summary>
        /// Uses the parent's DC and passes null name and version, so ProgramName and ProgramVersion
        /// fall back to the program defaults.
        /// </summary>
        public CheckDocument(IDocument parentDocument, string programId, DateTime checkDateTime, IDocumentContent documentContent, int? errors, int? warnings)
            : this(parentDocument.DC, parentDocument, programId, checkDateTime, documentContent, errors, warnings, null, null, ContentType.Unknown)
        {
        }

        public CheckDocument(IDC dc, IDocument parentDocument, string programId, DateTime checkDateTime, IDocumentContent documentContent, int? errors, int? warnings, string programName, string programVersion, ContentType contentType)
            : base(dc, documentContent, checkDateTime)
        {
            ParentDocument = parentDocument;
            CheckDateTime = checkDateTime;
            Errors = errors;
            Warnings = warnings;
            ProgramId = programId;
            this.programName = programName;
            this.programVersion = programVersion;
            ContentType = contentType;
        }

        /// <summary>
        /// Persistence-only constructor; CheckDateTime starts at the minimal database date until
        /// the stored values are loaded.
        /// </summary>
        [OnlyForNHibernate]
        private CheckDocument()
        {
            CheckDateTime = DateTimeExtensions.MinimalDbDateTime;
        }

        public int? Errors { get; private set; }
        public int? Warnings { get; private set; }
        public string ProgramId { get; private set; }

        /// <summary>
        /// Trim removes the joining space when either part is empty, for example when ProgramName
        /// is empty.
        /// </summary>
        public override string UserType => (CheckProgram.ResultDocumentName + " " + ProgramName).Trim();

        public DateTime CheckDateTime { get; private set; }

        /// <summary>
        /// A null stored name means the program's user-friendly name is shown instead.
        /// </summary>
        public string ProgramName => programName ?? CheckProgram.UserFriendlyName;

        public string ProgramVersion => programVersion ?? CheckProgram.Version;

        /// <summary>
        /// The base class gets the content type from the program defaults, not from the contentType
        /// constructor argument.
        /// </summary>
        protected override ContentType GetContentType()
        {
            return CheckProgram.ResultContentType;
        }

        /// <summary>
        /// Resolved from ProgramId on first use and cached for this instance, so ProgramId should
        /// be set before any derived property is read.
        /// </summary>
        private CheckProgramDefaults CheckProgram => checkProgram ?? (checkProgram = CheckProgramDefaults.GetFor(ProgramId));

        private readonly string programName;
        private readonly string programVersion;
        private CheckProgramDefaults checkProgram;
    }
}
