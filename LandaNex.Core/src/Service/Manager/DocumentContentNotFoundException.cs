/*
 * Exception for a document with no stored content; its message embeds the document id formatted by
 * ToNumericString.
 */
using System;

using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Manager
{
	public class DocumentContentNotFoundException : ApplicationException
	{
		public DocumentContentNotFoundException(Guid documentId)
			: base("Не найдено содержимое документа c идентификатором \"" + documentId.ToNumericString() + "\".")
		{
		}
	}
}
