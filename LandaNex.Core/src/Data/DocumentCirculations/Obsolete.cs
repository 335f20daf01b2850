/*
 * Groups several small types: a name and user text pair, a registry of such pairs, an attribute
 * that tags classes and fields with a circulation type, an accessor for all DCType values, and a
 * provider protocol document. The protocol document parses its XML content once, on first access,
 * and serves the check result and formatted text from that cached parse.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using TelnoVik.GARLENOR.Channel.Format4;
using TelnoVik.GARLENOR.DocumentCirculationsDescription;
using TelnoVik.GARLENOR.LandaNex.Tools;
using TelnoVik.GARLENOR.LandaNex.Tools.Formats.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;
using System.Linq;
using TelnoVik.GARLENOR.LandaNex.Core.Tool.ContentAccessors;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations
{
    public class DCConstant : IDCConstant
    {
        private readonly string name;
        private readonly string userText;

        public DCConstant(string name, string userText)
        {
            this.name = name;
            this.userText = userText;
        }

        public string Name
        {
            get { return name; }
        }

        public string UserText
        {
            get { return userText; }
        }
    }

    /// <summary>
    /// Registry of named items; subclasses add items through GetOrCreate, and callers look them up
    /// by Name.
    /// </summary>
    public class DCConstants<TItem> where TItem : IDCConstant
    {
        public TItem Get(string name)
        {
            // Linear search in insertion order, where the first item with the name wins. An
            // unknown name throws a plain Exception with the name in its message.
            foreach(var obj in list)
            {
                if (obj.Name == name)
                    return obj;
            }
            throw new Exception("Не удалось найти объект с именем " + name);
        }

        private readonly List<TItem> list = new List<TItem>();

        public bool Contains(TItem item)
        {
            return list.Contains(item);
        }

        /// <summary>
        /// Adds the item only when no equal item is present, as decided by the item's Equals. It
        /// returns the argument either way, not the stored item.
        /// </summary>
        protected TItem GetOrCreate(TItem item)
        {
            if (!list.Contains(item))
                list.Add(item);
            return item;
        }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Field)]
    public class DCTypeAttribute : Attribute
    {
        public DCTypeAttribute(DCType dcType)
        {
            DCType = dcType;
        }

        public DCType DCType { get; private set; }
    }
    [Obsolete("Use DCTypesProvider")]
    public static class DCTypesAccessor
    {
        [NotNull]
        public static IEnumerable<DCType> GetAll()
        {
            return ((DCType[])Enum.GetValues(typeof(DCType))).Cast<DCType>();
        }
    }

    [Obsolete("Use SignatureType")]
    public class SignatureTypeObsolete : DCConstant, IEquatable<SignatureTypeObsolete>
    {
        public SignatureTypeObsolete(string name, string userText) :
            base(name, userText)
        {
        }

        public bool Equals(SignatureTypeObsolete other)
        {
            // Equal only when both the name and the user text match.
            return other.Name == Name && other.UserText == UserText;
        }
    }

    public class ProviderProtocol : Document, IProviderProtocol
    {
        /// <summary>
        /// Cache of the parsed protocol; it stays null until CheckResult or FormattedContent is
        /// first read.
        /// </summary>
        private LandaNexProviderProtocol protocol;

        public ProviderProtocol([NotNull] IDC dc, [NotNull] IDocumentContent documentContent, DateTime creationTime)
            : base(dc, documentContent, creationTime)
        {
        }

        public ProviderProtocol([NotNull] IDC dc, [NotNull] IContentAccessor<Guid, IDocumentContent> contentAccessor, DateTime creationTime)
            : base(dc, contentAccessor, creationTime)
        {
        }

        [OnlyForNHibernate]
        private ProviderProtocol()
        {
        }

        public override string UserType
        {
            get { return "Результат проверки спецоператора"; }
        }

        public LandaNexCheckResult CheckResult
        {
            get { return Protocol.Result; }
        }

        public string FormattedContent
        {
            get { return Protocol.FormattedContent; }
        }

        public static LandaNexCheckResult CalculateMaxCheckResult(params LandaNexCheckResult[] checkResult)
        {
            // Returns the greatest value in enum order. Enumerable.Max throws
            // InvalidOperationException for an empty array.
            return checkResult.Max();
        }

        protected override ContentType GetContentType()
        {
            return ContentType.Xml;
        }

        private LandaNexProviderProtocol Protocol
        {
            get
            {
                if (protocol == null)
                {
                    // The content stream is disposed right after parsing. The parsed result is
                    // kept, so later reads do not touch the content again.
                    using (var stream = GetDocumentContent().GetData().GetStream())
                        protocol = new ProviderProtocolParser().Create(stream);
                }
                return protocol;
            }
        }
    }
}
