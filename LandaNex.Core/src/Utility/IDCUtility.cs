/*
 * Declares queries and bulk changes over document circulations. It covers counting by type with
 * database filter expressions, reading them in portions, flipping the archived or read flag for a
 * list of ids, and removing one.
 */
using System;
using System.Collections.Generic;

using TelnoVik.GARLENOR.LandaNex.Core.Data;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations;
using TelnoVik.GARLENOR.LandaNex.Core.Service.NHibernateTools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Utility
{
	public interface IDCUtility
	{
		/// <summary>
		/// Because dbExpressions is a params array, callers may pass no filters at all.
		/// </summary>
		long CountDCs(DCType dcType, params DbExpression[] dbExpressions);

		void ChangeArchivedState(bool isArchived, IList<Guid> dcIds);

		void ChangeReadState(bool isRead, IList<Guid> dcIds);

		void Remove(Guid dcId);

		IDC GetDC(Guid dcId);

		IDC FindDC(Guid dcId);

		int GetTotalCount();

		/// <summary>
		/// Takes a start and a count, next to GetTotalCount for the overall number.
		/// </summary>
		IDC[] GetDCPortion(int start, int count);

		[CanBeNull]
		IDocument FindDocumentById(Guid id);

		IList<DC> FindDCs(IList<Guid> dcIds);
	}
}
