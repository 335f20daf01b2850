/*
 * Holds package identity data consumed by PackageInfo constructors: package id, time, docflow id,
 * optional org id, transaction name and approximate size. Four Create overloads adapt different
 * sources: news-log events, extern news items, transaction events and package transfers. The
 * sources differ in what they supply. The news-log and package-transfer paths leave OrgId null,
 * and the package-transfer path always reports size 0.
 */
using System;

using JetBrains.Annotations;

using KE.API.TransportObjects;

using TelnoVik.GARLENOR.DocumentCirculationsDescription.PackageTransfer;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.PFRReport.News;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Transport.ExternApi.Dictionaries;
using TelnoVik.GARLENOR.LandaNex.Tools.InformationAttributes;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.Infos
{
    public class PackageInfoParams
    {
        /// <summary>
        /// Every property is set only here, and the private setters keep it that way once
        /// construction is done.
        /// </summary>
        public PackageInfoParams(Guid packageId, DateTime packageDateTime, Guid dcId, Guid? orgId, string transactionName, uint size)
        {
            PackageId = packageId;
            PackageDateTime = packageDateTime;
            DCId = dcId;
            OrgId = orgId;
            TransactionName = transactionName;
            Size = size;
        }

        [NotNull]
        public static PackageInfoParams Create([NotNull] ResponseNewsLogDCEvent dcEvent)
        {
            return new PackageInfoParams(
                packageId: dcEvent.Id,
                packageDateTime: dcEvent.UTCDateTime,
                dcId: dcEvent.DCId,
                orgId: null,
                transactionName: dcEvent.TransactionTypeName,
                size: dcEvent.ApproximatePackageSize);
        }

        /// <summary>
        /// With a converter, the transaction type is rewritten through GetFormat4; without one, the
        /// raw type passes through unchanged.
        /// </summary>
        [NotNull]
        public static PackageInfoParams Create([NotNull] ExternNewsItem externNewsItem, [CanBeNull] ExternParamsConverter<string, string> transactionTypeConverter = null)
        {
            var transactionInfo = externNewsItem.TransactionInfo;
            var transactionType = transactionTypeConverter == null ? transactionInfo.Type : transactionTypeConverter.GetFormat4(transactionInfo.Type);

            // A missing news date becomes DateTime.MinValue rather than null. Both ids are read
            // from GuidValue.
            return new PackageInfoParams(
                packageId: transactionInfo.Id.GuidValue,
                packageDateTime: externNewsItem.Date ?? DateTime.MinValue,
                dcId: externNewsItem.DocflowInfo.Id.GuidValue,
                orgId: externNewsItem.Organization.GuidValue,
                transactionName: transactionType,
                size: (uint)externNewsItem.ApproximateSize
            );
        }

        [NotNull]
        public static PackageInfoParams Create(Guid dcId, Guid orgId, [NotNull] TransactionEvent transactionEvent)
        {
            // The size reported for this path counts documents and signatures together, in bytes.
            var approximateTransactionSizeInBytes = transactionEvent.TotalSizeOfDocumentsAndSignaturesInBytes;

            return new PackageInfoParams(
                packageId: transactionEvent.TransactionId,
                packageDateTime: transactionEvent.UtcDateTime,
                dcId: dcId,
                orgId: orgId,
                transactionName: transactionEvent.TransactionType,
                size: approximateTransactionSizeInBytes
            );
        }

        [NotNull]
        public static PackageInfoParams Create([NotNull] PackageTransfer packageTransfer)
        {
            // The transaction name is the Name of the transfer's TransactionType, and the size is
            // always 0.
            return new PackageInfoParams(
                packageId: packageTransfer.Id,
                packageDateTime: packageTransfer.DateTime,
                dcId: packageTransfer.DocumentCirculationId,
                orgId: null,
                transactionName: packageTransfer.TransactionType.Name,
                size: 0);
        }

        public Guid PackageId { get; private set; }
        /// <summary>
        /// This is the only nullable identity field. It stays null on the news-log and
        /// package-transfer paths.
        /// </summary>
        public Guid? OrgId { get; private set; }
        public DateTime PackageDateTime { get; private set; }
        public Guid DCId { get; private set; }
        public string TransactionName { get; private set; }
        public uint Size { get; private set; }
    }
}
