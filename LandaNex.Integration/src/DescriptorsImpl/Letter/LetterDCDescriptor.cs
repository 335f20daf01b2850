/*
 * Builds a read-only integration view of a letter document circulation, made up of a status
 * string, a reply flag, a receive time, a counterparty descriptor, a direction and the descriptors
 * of its documents. Create reaches the private constructor through
 * DescriptorsFactory.CreateSafely, and the constructor computes every value once. After that, the
 * getters only return the stored fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Letter.PfrLetter;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Subjects;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors.Letter;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl.Letter
{
    internal class LetterDCDescriptor : DCDescriptor, ILetterDCDescriptor
    {
        private LetterDCDescriptor([NotNull] ILetterDCBase source, [CanBeNull] IOrganizationDescriptor organization, [NotNull] ILetterContact counterParty)
            : base(source, organization)
        {
            // The converter throws ArgumentOutOfRangeException for a UI status outside the four
            // letter statuses, which stops construction.
            status = new LetterDCStatusConverter().ConvertForIntegration(source.UIStatus);
            CanReply = source.CanReply;
            ReceiveTime = source.ReceiveTime;
            CounterParty = LetterContactDescriptor.Create(counterParty);
            // The direction depends on the concrete type. For an ILetterDC, a null Sender means
            // outgoing. For an IPfrLetterDC, the ToUpfr direction means outgoing. Any other value
            // of either field gives incoming.
            if (source is ILetterDC)
            {
                var letterDC = (ILetterDC)source;
                LetterDirection = letterDC.Sender == null ? "outgoing" : "incoming";
            }
            else if (source is IPfrLetterDC)
            {
                var pfrLetterDC = (IPfrLetterDC)source;
                LetterDirection = pfrLetterDC.LetterDirection == PfrLetterDirection.ToUpfr ? "outgoing" : "incoming";
            }
            // Each document goes through the letter factory and null results are dropped. ToList
            // builds the list once, so GetDocuments returns the same collection on every call.
            documentDescriptors = source.GetDocuments().Select(document => documentDescriptorFactory.Create(document)).Where((descriptor => descriptor != null)).ToList();
        }

        [NotNull]
        public override string Status { get { return status; } }

        [NotNull]
        public override ICollection<IDocumentDescriptor> GetDocuments()
        {
            return documentDescriptors;
        }

        public bool CanReply { get; private set; }
        [CanBeNull]
        public DateTime? ReceiveTime { get; private set; }
        [NotNull]
        public string LetterDirection { get; private set; }

        [NotNull]
        public ILetterContactDescriptor CounterParty { get; private set; }

        public static ILetterDCDescriptor Create([CanBeNull] ILetterDCBase source, [CanBeNull] IOrganizationDescriptor organization, [CanBeNull] ILetterContact counterParty)
        {
            return DescriptorsFactory.CreateSafely(source, s => new LetterDCDescriptor(s, organization, counterParty));
        }

        private readonly string status;
        private readonly ICollection<IDocumentDescriptor> documentDescriptors;
        /// <summary>
        /// A field initializer runs before the constructor body, so this factory is ready when the
        /// constructor converts the documents.
        /// </summary>
        private readonly IDocumentDescriptorFactory documentDescriptorFactory = new LetterDocumentDescriptorFactory();
    }
}
