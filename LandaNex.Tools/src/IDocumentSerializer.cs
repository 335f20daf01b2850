/*
 * Converts a document type to bytes and back. Deserialization accepts raw bytes or IDataWithSize,
 * with either an optional handler for unknown XML elements or a custom exception message. The
 * byte-array overload is marked obsolete.
 */
using System;
using System.Xml.Serialization;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public interface IDocumentSerializer<TDocument>
    {
        byte[] Serialize([NotNull] TDocument document);

        [Obsolete("Try to use DeSerialize with IDataWithSize method")]
        TDocument DeSerialize(byte[] data, XmlElementEventHandler unknownElementEventHandler = null);

        TDocument DeSerialize(IDataWithSize data, XmlElementEventHandler unknownElementEventHandler = null);

        TDocument DeSerialize(IDataWithSize data, string exceptionMessage);

        TDocument DeSerializeSafely(byte[] data);
    }
}
