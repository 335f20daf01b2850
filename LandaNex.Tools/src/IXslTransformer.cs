/*
 * Applies an XSLT given as text to XML data with optional named parameters. TryTransform may
 * return null, Transform always returns a string, and CreateTransform exposes the compiled
 * XslCompiledTransform.
 */
using System.Collections.Generic;
using System.Xml.Xsl;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IXslTransformer
    {
        [CanBeNull]
        string TryTransform([NotNull] IData xmlData, [NotNull] string xslt, [CanBeNull] Dictionary<string, object> parameters = null);

        [NotNull]
        string Transform([NotNull] IData xmlData, [NotNull] string xslt, [CanBeNull] Dictionary<string, object> parameters = null);

        [NotNull]
        XslCompiledTransform CreateTransform([NotNull] string xslt);
    }
}
