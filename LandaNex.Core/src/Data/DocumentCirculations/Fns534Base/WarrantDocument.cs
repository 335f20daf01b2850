/*
 * Represents a warrant document whose content is XML. InitFields reads the content stream once
 * through a simplified parser to capture Knd and the file name. UserType later maps Knd through
 * WarrantTypeResolver and shows the description of the resulting enum value.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;
using TelnoVik.GARLENOR.LandaNex.Tools.EnumDescription;
using TelnoVik.GARLENOR.LandaNex.Tools.Warrant;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Base
{
    public class WarrantDocument : Document, IWarrantDocument
    {
        public WarrantDocument(IDC dc, IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime, null)
        {
        }

        public WarrantDocument(IDC dc, IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime, null)
        {
        }

        /// <summary>
        /// The parameterless constructor exists for NHibernate, as the attribute marks, and sets no
        /// fields itself.
        /// </summary>
        [OnlyForNHibernate]
        private WarrantDocument()
        {
        }

        public override string UserType
        {
            // Only the Representation or Warrant description can result here, whatever Knd holds.
            get { return EnumDescriptor.GetEnumDescription(GetWarrantTypeForUserType()); }
        }

        /// <summary>
        /// Within this class, Knd is assigned only in InitFields.
        /// </summary>
        public string Knd { get; private set; }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        protected override void InitFields(IDataWithSize content)
        {
            // The stream is disposed when the block ends, so both values are taken from the parser
            // inside it.
            using (var stream = content.GetStream())
            {
                // Parsing never throws, so Knd and the file name may be null after a bad warrant.
                var parser = new WarrantContentSimplifiedParser(stream);
                Knd = parser.Knd;
                SetFileName(parser.FileName);
            }
        }

        private WarrantType GetWarrantTypeForUserType()
        {
            // Any warrant type other than Representation, including an unresolved one, is shown as
            // Warrant.
            var warrantType = WarrantTypeResolver.GetWarrantType(Knd);
            return warrantType == WarrantType.Representation
                       ? WarrantType.Representation
                       : WarrantType.Warrant;
        }
    }
}
