using TelnoVik.GARLENOR.LandaNex.Core.Settings;

namespace TelnoVik.GARLENOR.LandaNex.Core.Data.DocumentCirculations.Fns534Submission
{
	/// <summary>
	/// Предоставляет инструменты для определения возможных действий с заявками по ТКС 534-го ФНС России в зависимости от их статуса
	/// </summary>
	public static class Fns534SubmissionAvailability
	{
		/// <summary>
		/// Проверяет, может ли заявка по ТКС 534-го ФНС России с данным статусом быть удалена
		/// </summary>
		/// <returns>true - если может быть удалена, false - иначе</returns>
		public static bool CanRemove(Fns534SubmissionDCStatus status)
		{
			// The settings flag lets any status be removed, including sent ones; it is read on
			// every call, so a settings change applies at once.
			return
				status == Fns534SubmissionDCStatus.New ||
				status == Fns534SubmissionDCStatus.CheckProcessing ||
				status == Fns534SubmissionDCStatus.CheckedErrors ||
				status == Fns534SubmissionDCStatus.CheckedWarnings ||
				status == Fns534SubmissionDCStatus.CheckedOK ||
				AllowToDeleteDC;
		}

		/// <summary>
		/// Проверяет, может ли заявка по ТКС 534-го ФНС России с данным статусом быть проверена
		/// </summary>
		/// <returns>true - если может быть проверена, false - иначе</returns>
		public static bool CanCheck(Fns534SubmissionDCStatus status)
		{
			// Only a new submission can be checked; a checked one is never re-checked from here.
			return status == Fns534SubmissionDCStatus.New;
		}

		/// <summary>
		/// Проверяет, может ли заявка по ТКС 534-го ФНС России с данным статусом быть отправлена
		/// </summary>
		/// <returns>true - если может быть отправлена, false - иначе</returns>
		public static bool CanSend(Fns534SubmissionDCStatus status)
		{
			// Warnings do not block sending; errors do.
			return status == Fns534SubmissionDCStatus.CheckedOK || status == Fns534SubmissionDCStatus.CheckedWarnings;
		}

		/// <summary>
		/// Проверяет, может ли заявка по ТКС 534-го ФНС России с данным статусом быть напечатана
		/// </summary>
		/// <returns>true - если может быть напечатана, false - иначе</returns>
		public static bool CanPrint(Fns534SubmissionDCStatus status)
		{
			// Printing is allowed in every status.
			return true;
        }
		/// <summary>
		/// Проверяет, может ли заявка по ТКС 534-го ФНС России с данным статусом быть перемещена в архив
		/// </summary>
		/// <returns>true - если может быть перемещена, false - иначе</returns>
		public static bool IsArchivable(Fns534SubmissionDCStatus status)
		{
			// Exactly the pre-send statuses are excluded, so any status added later is archivable
			// by default.
			return !(status == Fns534SubmissionDCStatus.New ||
			         status == Fns534SubmissionDCStatus.CheckProcessing ||
			         status == Fns534SubmissionDCStatus.CheckedOK ||
			         status == Fns534SubmissionDCStatus.CheckedErrors ||
			         status == Fns534SubmissionDCStatus.CheckedWarnings);
		}

        /// <summary>
        /// Read live from the settings singleton rather than cached.
        /// </summary>
        private static bool AllowToDeleteDC
        {
            get { return LandaNexCoreSettingsProvider.Instance.Settings.LandaNexAllowToDeleteLocalDC; }
        }
    }
}
