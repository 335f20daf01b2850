/*
 * Attribute that marks a representation class with the document type, the DC type and whether
 * derived types are covered; the shorter constructors pass null for the DC type and false for the
 * flag.
 */
using System;

namespace TelnoVik.GARLENOR.ReportsSender.Gui.GUIRepresentations
{
    /// <summary>
    /// AllowMultiple lets one class carry several registrations, as the attachment representation
    /// does for letter and PFR attachments.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class RepresentationForAttribute : Attribute
    {
        public RepresentationForAttribute([CanBeNull] Type document, [CanBeNull] Type dc, bool forInheritors)
        {
            Document = document;
            DC = dc;
            ForInheritors = forInheritors;
        }

        public RepresentationForAttribute([CanBeNull] Type document, [CanBeNull] Type dc)
            : this(document, dc, false)
        {
        }

        public RepresentationForAttribute([CanBeNull] Type document, bool forInheritors)
            : this(document, null, forInheritors)
        {
        }

        public RepresentationForAttribute([CanBeNull] Type document)
            : this(document, null, false)
        {
        }

        [CanBeNull]
        public Type Document { get; }

        [CanBeNull]
        public Type DC { get; }

        public bool ForInheritors { get; }
    }
}
