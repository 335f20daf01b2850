/*
 * Holds a document circulation's first-document time and a package info type, both set once in the
 * constructor.
 */
using System;

using JetBrains.Annotations;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class PackageMark
	{
		public PackageMark(DateTime documentCirculationsFirstDocDateTime, [NotNull] Type packageInfoType)
		{
			DocumentCirculationsFirstDocDateTime = documentCirculationsFirstDocDateTime;
			PackageInfoType = packageInfoType;
		}

		public DateTime DocumentCirculationsFirstDocDateTime { get; private set; }

		[NotNull]
		public Type PackageInfoType { get; private set; }
	}
}
