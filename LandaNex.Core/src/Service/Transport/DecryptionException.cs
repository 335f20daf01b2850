/*
 * Base for decryption failures. The constructor attaches the recipient certificate serials to the
 * exception when they are given. CreateErrorMessage builds a multi-line text from the package
 * info, the document info and those serials.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace TelnoVik.GARLENOR.LandaNex.Core.Service.Transport
{
	public abstract class DecryptionException : Exception
	{
		protected DecryptionException(string message, List<string> recipientsSerials, Exception innerException)
			: base(message, innerException)
		{
			if(recipientsSerials != null)
				this.AddParam(AdditionExceptionParams.RecipientSerials, recipientsSerials);
		}

		/// <summary>
		/// Both callbacks are invoked immediately. recipientsSerials must be non-null here, unlike
		/// in the constructor.
		/// </summary>
		protected static string CreateErrorMessage(Func<string> getPackageInfo, Func<string> getPackageDocumentInfo, List<string> recipientsSerials)
		{
			var messageBuilder = new StringBuilder();
			messageBuilder.AppendLine("Ошибка при дешифровании документа.");
			messageBuilder.AppendLine(getPackageInfo());
			messageBuilder.AppendLine(getPackageDocumentInfo());
			messageBuilder.AppendLine("Серийные номера сертификатов, необходимых для дешифрования:");
			foreach(string serial in recipientsSerials)
				messageBuilder.AppendLine("\t" + serial);
			return messageBuilder.ToString();
		}
	}
}
