/*
 * Holds whether a warrant is needed and, optionally, its content as IDataWithSize. The
 * constructors differ only in how the content is supplied, and each passes the flag through the
 * flag-only constructor.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Tools.Data;

namespace TelnoVik.GARLENOR.LandaNex.Core.Tasks.Fns
{
    public class WarrantInfoData
    {
        public WarrantInfoData(NeedWarrantFlag flag, [NotNull] IDocument document)
            : this(flag)
        {
            if(document == null)
                throw new ArgumentNullException(nameof(document));

            // The content is taken from the document's data rather than keeping the document
            // itself.
            Content = document.GetContentData();
        }

        public WarrantInfoData(NeedWarrantFlag flag, [NotNull] byte[] contentBytes)
            : this(flag)
        {
            if(contentBytes == null)
                throw new ArgumentNullException(nameof(contentBytes));
            // Raw bytes are wrapped in MemoryData.
            Content = new MemoryData(contentBytes);
        }

        public WarrantInfoData(NeedWarrantFlag flag, [NotNull] IDataWithSize content)
            : this(flag)
        {
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        /// <summary>
        /// The flag-only form leaves Content null, as WarrantLocalInfoSearcher uses it for NotNeed
        /// and DetectAutomatically.
        /// </summary>
        public WarrantInfoData(NeedWarrantFlag flag)
        {
            Flag = flag;
        }

        public NeedWarrantFlag Flag { get; }

        [CanBeNull]
        public IDataWithSize Content { get; }
    }
}
