/*
 * Base for in-memory IDocument placeholders: each instance gets a new id, an empty signature list
 * and a DocumentContentStub over the given bytes. Visibility, printability and the initial and
 * exportable flags have fixed answers, and subclasses supply only UserType.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    [Serializable]
    public abstract class DocumentStub : IDocument
    {
        protected DocumentStub([NotNull] IDC dc, byte[] content, DateTime createTime)
        {
            this.createTime = createTime;
            Id = Guid.NewGuid();
            DC = dc;
            Signatures = new List<ISignature>();
            // Id is assigned above first, so the content stub shares the document's id.
            this.content = new DocumentContentStub(Id, content);
        }

        public void AddSignature(Signature signature)
        {
            Signatures.Add(signature);
        }

        public IDocumentContent GetDocumentContent()
        {
            return content;
        }

        public virtual string Description => UserType;
        public abstract string UserType { get; }
        public DateTime CreateTime => createTime;
        public Guid Id { get; private set; }
        public IList<ISignature> Signatures { get; private set; }
        public IPrintedFormDocument PrintedFormDocument { get; private set; }
        public bool IsVisible => true;
        public IDC DC { get; private set; }
        public string FileName { get; }

        /// <summary>
        /// The file name cannot be changed on a stub; this always throws NotSupportedException.
        /// </summary>
        public void SetFileName(string value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Replaces the content object; the stub's Id is not updated to match the new content.
        /// </summary>
        public void UpdateContent(IDocumentContent documentContentNew)
        {
            content = documentContentNew;
        }

        public bool IsInitial => false;
        public virtual bool IsExportable => false;

        /// <summary>
        /// Always reports Unknown; the setter discards the value unless a subclass overrides it.
        /// </summary>
        public virtual ContentType ContentType
        {
            get { return ContentType.Unknown; }
            set { }
        }

        public bool IsPrintable => true;
        public IDocument ParentDocument { get; set; }

        private IDocumentContent content;
        private readonly DateTime createTime;
    }
}
