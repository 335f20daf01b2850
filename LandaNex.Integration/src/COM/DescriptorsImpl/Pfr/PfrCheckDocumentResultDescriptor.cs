/*
 * Exposes a PFR document-check result to COM. It carries the id of the checked document, the check
 * status and the name and version of the checking program, all copied once in the private
 * constructor.
 */
using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Integration.COM.Descriptors.Pfr;
using TelnoVik.GARLENOR.LandaNex.Integration.COM.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Integration.COM.DescriptorsImpl.Pfr
{
    [ComVisible(true)]
    [Guid("29A8BB19-976C-4CEB-BF33-F13640DCA6D4")]
    [ClassInterface(ClassInterfaceType.None)]
    public class PfrCheckDocumentResultDescriptor : DocumentDescriptor, IPfrCheckDocumentResultDescriptor
    {
        /// <summary>
        /// The base(source) call runs before this null check, so the base constructor deals with a
        /// null source first.
        /// </summary>
        private PfrCheckDocumentResultDescriptor([NotNull] Integration.Descriptors.Pfr.IPfrCheckDocumentResultDescriptor source) : base(source)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }
            // Values are copied as given; none of these properties has a nullability annotation.
            CheckedDocumentId = source.CheckedDocumentId;
            CheckStatus = source.CheckStatus;
            Program = source.Program;
            ProgramName = source.ProgramName;
            ProgramVersion = source.ProgramVersion;
        }

        public string CheckedDocumentId { get; private set; }
        public string CheckStatus { get; private set; }
        public string Program { get; private set; }
        public string ProgramName { get; private set; }
        public string ProgramVersion { get; private set; }

        /// <summary>
        /// Reached from PfrDocumentDescriptorFactory once the source is known to implement
        /// IPfrCheckDocumentResultDescriptor.
        /// </summary>
        internal static PfrCheckDocumentResultDescriptor Create([CanBeNull] Integration.Descriptors.Pfr.IPfrCheckDocumentResultDescriptor source)
        {
            return COMDescriptorsFactory.CreateSafely(source, sourceCur => new PfrCheckDocumentResultDescriptor(sourceCur));
        }
    }
}
