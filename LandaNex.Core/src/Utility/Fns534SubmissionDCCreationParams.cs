/*
 * Carries the inputs for creating a 534 submission circulation: the main document, an optional
 * warrant and a flat list of attachment proxies. The file-based constructor wraps each file in a
 * proxy through DocumentProxyFactory and hands off to the proxy-based one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
    public class Fns534SubmissionDCCreationParams : FnsDCCreationParams
    {
        public Fns534SubmissionDCCreationParams([NotNull] TelnoVik.GARLENOR.Core.IFile documentFile, [CanBeNull] TelnoVik.GARLENOR.Core.IFile warrantFile = null, [CanBeNull] IList<TelnoVik.GARLENOR.Core.IFile> attachments = null)
            :
                this(DocumentProxyFactory.Create(documentFile),
                     warrantFile != null ? DocumentProxyFactory.Create(warrantFile) : null,
                     attachments != null ? attachments.Select(DocumentProxyFactory.Create).ToList() : null)
        {
        }

        public Fns534SubmissionDCCreationParams([NotNull] IDocumentProxy document, [CanBeNull] IDocumentProxy warrant = null, [CanBeNull] IList<IFileDocumentProxy> attachments = null)
            : base(document, warrant)
        {
            // The base constructor has already run by this point, and its keyed attachment list is
            // empty, since no attachments are passed to it.
            if (document == null)
                throw new ArgumentNullException("document");
            // A null list becomes an empty one, so callers can enumerate Attachments without a
            // null check.
            Attachments = attachments ?? new List<IFileDocumentProxy>();
        }

        /// <summary>
        /// Declared here with its own type, so it is a separate list from the keyed Attachments of
        /// FnsDCCreationParams.
        /// </summary>
        public IList<IFileDocumentProxy> Attachments { get; }
    }
}
