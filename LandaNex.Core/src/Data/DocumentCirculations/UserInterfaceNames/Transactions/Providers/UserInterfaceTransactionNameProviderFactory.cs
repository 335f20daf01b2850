/*
 * Chooses the transaction name provider for a docflow by comparing its Type against seven
 * DocflowType values, returning a new provider on each call. None of the providers has fields, so
 * a caller can cache or discard the returned instance.
 */
using System;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models;
using TelnoVik.GARLENOR.LandaNex.Core.Docflows.Models.Types;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UserInterfaceNames.Transactions.Providers
{
	public class UserInterfaceTransactionNameProviderFactory : IUserInterfaceTransactionNameProviderFactory
	{
		/// <summary>
		/// A null docflow throws ArgumentNullException before Type is read; otherwise the first
		/// matching check decides the provider.
		/// </summary>
		public IUserInterfaceTransactionNameProvider CreateFor(LandaNexDocflow docflow)
		{
			if (docflow == null) throw new ArgumentNullException(nameof(docflow));
			if (docflow.Type == DocflowType.Fns534Report)
				return new Fns534ReportUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.Fns534Ion)
				return new Fns534IonUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.Fns534Submission)
				return new Fns534SubmissionUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.StatReport)
				return new StatReportUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.FssReport)
				return new FssUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.SfrReport)
				return new SfrReportUserInterfaceTransactionNameProvider();
			if (docflow.Type == DocflowType.PfrReport)
				return new PfrReportUserInterfaceTransactionNameProvider();
			// Any other type throws here. The message names the offending type.
			throw new ArgumentException("Неизвестный тип ДО: '" + docflow.Type + "'", nameof(docflow));
		}
	}
}
