/*
 * Describes the result of checking a pension fund document. It records the id of the checked
 * document, a three-way check status, and the program id, name and version from the check
 * document. Create returns null for a null input; otherwise it builds the descriptor through
 * DescriptorsFactory.CreateSafely.
 */
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Pfr
{
    internal class PfrCheckDocumentResultDescriptor : DocumentDescriptor, IPfrCheckDocumentResultDescriptor
    {
        private PfrCheckDocumentResultDescriptor([NotNull] ICheckDocument source)
            : base(source,
                   "checkDocument",
                   source.ContentType)
        {
            // An empty string stands for a check with no parent document, so CheckedDocumentId is
            // never null.
            CheckedDocumentId = source.ParentDocument == null ? "" : source.ParentDocument.Id.ToNumericString();
            // CheckStatus holds the CheckResult member name, for example "Warning".
            CheckStatus = CalculateStatus(source).ToString();
            Program = source.ProgramId;
            ProgramName = source.ProgramName;
            ProgramVersion = source.ProgramVersion;
        }

        public string CheckedDocumentId { get; private set; }
        public string CheckStatus { get; private set; }
        public string Program { get; private set; }
        public string ProgramName { get; private set; }
        public string ProgramVersion { get; private set; }

        public static IPfrCheckDocumentResultDescriptor Create([CanBeNull] ICheckDocument checkDocument)
        {
            // The null case is answered here before CreateSafely is ever called.
            if(checkDocument == null)
                return null;
            return DescriptorsFactory.CreateSafely(checkDocument, source => new PfrCheckDocumentResultDescriptor(source));
        }

        /// <summary>
        /// IsOK is tested before HasErrors, so a document reporting both counts as OK. Example: a
        /// check that is not OK and has no errors falls through to Warning.
        /// </summary>
        private static CheckResult CalculateStatus(ICheckDocument checkDocument)
        {
            if(checkDocument.IsOK())
                return CheckResult.OK;
            if(checkDocument.HasErrors())
                return CheckResult.Error;
            return CheckResult.Warning;
        }
    }
}
