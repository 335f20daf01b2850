/*
 * The core document contract. Content is read and replaced through IDocumentContent, and
 * signatures are added and listed. Flags cover initial, export, print and visibility state. A
 * document may have a parent and a printed form, and it refers to its circulation.
 */
using System;
using System.Collections.Generic;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data
{
    public interface IDocument
    {
        void AddSignature(Signature signature);

        [NotNull]
        IDocumentContent GetDocumentContent();

        /// <summary>
        /// UpdateContent takes a non-null replacement, and GetDocumentContent is annotated never to
        /// return null.
        /// </summary>
        void UpdateContent([NotNull] IDocumentContent documentContentNew);

        bool IsInitial { get; }
        bool IsExportable { get; }
        /// <summary>
        /// ContentType is the only settable flag-like property; IsInitial, IsExportable,
        /// IsPrintable and IsVisible are read-only.
        /// </summary>
        ContentType ContentType { get; set; }
        bool IsPrintable { get; }

        [CanBeNull]
        IDocument ParentDocument { get; }

        [NotNull]
        string UserType { get; }

        [NotNull]
        string Description { get; }

        DateTime CreateTime { get; }
        Guid Id { get; }

        [NotNull]
        IList<ISignature> Signatures { get; }

        [CanBeNull]
        IPrintedFormDocument PrintedFormDocument { get; }

        bool IsVisible { get; }

        IDC DC { get; }

        /// <summary>
        /// FileName has no setter; it changes only through SetFileName.
        /// </summary>
        string FileName { get; }
        void SetFileName(string value);
    }
}
