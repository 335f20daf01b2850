using System.IO;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Utilities.Encoders;

namespace Org.BouncyCastle.Asn1
{
	/// <summary>
	/// Gives the octet content as a stream instead of one byte array.
	/// </summary>
	public interface Asn1OctetStringParser : IAsn1Convertible
	{
		Stream GetOctetStream();
	}

    /// <summary>
    /// ReadObject is called repeatedly, one element per call.
    /// </summary>
    public interface Asn1SequenceParser : IAsn1Convertible
	{
		IAsn1Convertible ReadObject();
	}

    /// <summary>
    /// Same reading pattern as the sequence parser, for set elements.
    /// </summary>
    public interface Asn1SetParser : IAsn1Convertible
	{
		IAsn1Convertible ReadObject();
	}

    public interface Asn1TaggedObjectParser : IAsn1Convertible
    {
        /// <summary>Return the tag number for this parser.</summary>
        int TagNo { get; }
        /// <summary>
        /// Return an object parser for the contents of this tagged object.
        /// </summary>
        /// <param name="tag">The tag number for the object content is expected to have.</param>
        /// <param name="isExplicit">True if the contents is explicitly tagged.</param>
        /// <returns>An IAsn1Convertible for the contents of this tagged object.</returns>
        IAsn1Convertible GetObjectParser(
            int tag,
            bool isExplicit);
    }

    /**
     * A basic parser for an application object
     */
    public interface IAsn1ApplicationSpecificParser : IAsn1Convertible
    {
        /// <summary>
        /// Reads the contents of an application-specific object one element per call.
        /// </summary>
        IAsn1Convertible ReadObject();
    }

    /// <summary>
    /// Shared contract of the parsers: each can be turned into a full Asn1Object.
    /// </summary>
    public interface IAsn1Convertible
	{
		Asn1Object ToAsn1Object();
	}

	public interface IAsn1String
	{
		string GetString();
	}
}
