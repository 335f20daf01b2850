/*
 * Declares lookup, removal and recording of BadDCInfo entries. An entry can be found either by its
 * own id or by the id of its circulation.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.Infos;
using TelnoVik.GARLENOR.LandaNex.Core.Service.Manager;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IBadDCUtility
	{
		[NotNull]
		ICollection<BadDCInfo> GetSuitable();

		[CanBeNull]
		BadDCInfo Find(Guid badDCId);
		[CanBeNull]
		BadDCInfo FindByDCid(Guid dcId);

		void Remove(Guid badDCInfoId);

		/// <summary>
		/// The account and package info are required, but the package mark and the exception may be
		/// null.
		/// </summary>
		void UpdateOrCreateBadTransactionInfoAndRegisterPackage([NotNull] IAccount account, [NotNull] PackageInfo packageInfo, [CanBeNull] PackageMark packageMark, [CanBeNull] Exception exception);
	}
}
