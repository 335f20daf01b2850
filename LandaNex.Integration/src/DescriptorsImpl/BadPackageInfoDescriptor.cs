/*
 * Copies one failed transaction into a read-only descriptor holding the package id as a numeric
 * string, the transaction name, both timestamps, and the exception text and data. Values are taken
 * once in the private constructor, which only Create reaches.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Integration.Descriptors;
using TelnoVik.GARLENOR.LandaNex.Integration.Tool;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Integration.DescriptorsImpl
{
	internal class BadPackageInfoDescriptor : IBadPackageInfoDescriptor
	{
		private BadPackageInfoDescriptor([NotNull] IBadTransactionInfo source)
		{
			Id = source.PackageId.ToNumericString();
			// The transaction name is exposed under the package type property, so callers see the
			// two as one value.
			PackageType = source.TransactionName;
			PackageTime = source.PackageDateTime;
			ErrorData = source.ExceptionData;
			ErrorMessage = source.ExceptionMessage;
			AttemptTime = source.AttemptTime;
		}

		[NotNull]
		public string PackageType { get; private set; }

		public DateTime PackageTime { get; private set; }

		[NotNull]
		public string ErrorData { get; private set; }

		[NotNull]
		public string ErrorMessage { get; private set; }

		public DateTime AttemptTime { get; private set; }

		[NotNull]
		public string Id { get; private set; }

		public static IBadPackageInfoDescriptor Create([CanBeNull] IBadTransactionInfo source)
		{
			return DescriptorsFactory.CreateSafely(source, s => new BadPackageInfoDescriptor(s));
		}
	}
}
