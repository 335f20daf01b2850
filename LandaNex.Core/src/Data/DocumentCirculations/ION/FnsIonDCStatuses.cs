/*
 * A fixed set of eight FnsIonDCUIStatus values for ION circulations, plus named groupings of them.
 * NotSentService and SentService split All into four pre-send and four post-send statuses.
 * CheckedWithoutErrors lies within the first group and Processed within the second. Each grouping
 * getter builds a new array from the static fields on every call, so changing a returned array
 * does not affect other callers.
 */
using System.Collections.Generic;
using TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.UIStatuses;
using TelnoVik.GARLENOR.LandaNex.Tools;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.ION
{
	/// <summary>
    ///   Список путей статусов документооборотов ИОН
	/// </summary>
    public static class FnsIonDCStatuses
	{
		[NotNull]
		public static IEnumerable<DCUIStatus> All
		{
			get { return new[] { Unprocessed, CheckedErrors, CheckedWarnings, CheckedOK, Send, Delivered, Response, Rejected }; }
		}

		[NotNull]
		public static IEnumerable<DCUIStatus> NotSentService
		{
            get { return new[] { Unprocessed, CheckedErrors, CheckedWarnings, CheckedOK }; }
		}

		[NotNull]
		public static IEnumerable<DCUIStatus> CheckedWithoutErrors
		{
			get { return new[] { CheckedWarnings, CheckedOK }; }
		}

		[NotNull]
		public static IEnumerable<DCUIStatus> SentService
		{
            get { return new[] { Send, Delivered, Response, Rejected }; }
		}
		[NotNull]
		public static IEnumerable<DCUIStatus> Processed
		{
            get { return new[] { Response, Rejected }; }
		}

		/// <summary>
		/// The status instances are shared static objects. The two-argument ones pass a second
		/// text, the plural form of the first, while the one-argument ones pass a single phrase.
		/// </summary>
		[NotNull]
        public static readonly FnsIonDCUIStatus Unprocessed = new FnsIonDCUIStatus("Непроверенный", "Непроверенные");

		[NotNull]
        public static readonly FnsIonDCUIStatus CheckedErrors = new FnsIonDCUIStatus("С ошибками");

		[NotNull]
        public static readonly FnsIonDCUIStatus CheckedWarnings = new FnsIonDCUIStatus("С предупреждениями");

		[NotNull]
        public static readonly FnsIonDCUIStatus CheckedOK = new FnsIonDCUIStatus("Полностью корректный", "Полностью корректные");

		[NotNull]
        public static readonly FnsIonDCUIStatus Send = new FnsIonDCUIStatus("Отправленный", "Отправленные");

		[NotNull]
		public static readonly FnsIonDCUIStatus Delivered = new FnsIonDCUIStatus("Полученный инспекцией", "Полученные инспекцией");

		[NotNull]
		public static readonly FnsIonDCUIStatus Response = new FnsIonDCUIStatus("С ответом");

		[NotNull]
        public static readonly FnsIonDCUIStatus Rejected = new FnsIonDCUIStatus("С отказом");
    }
}
