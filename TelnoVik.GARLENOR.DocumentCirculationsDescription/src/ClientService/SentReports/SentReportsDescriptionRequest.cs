namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.ClientService.SentReports
{
	using System;

	/// <summary>
	/// Описание запроса перечня и описания ранее отправленных отчетности и ее квитанций
	/// </summary>
	public class SentReportsDescriptionRequest
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="organizationId">Идентификатор организации, от имени которой отправлялась отчётность</param>
		/// <param name="periodBeginUTCReceiptDateTime">Начало периода получения (UTC)</param>
		/// <param name="periodEndUTCReceiptDateTime">Конец периода получения (UTC)</param>
		/// <param name="notLessThanReportConfirmationDateTime">Квитанция не ранее</param>
		public SentReportsDescriptionRequest(OrganizationId organizationId, DateTime periodBeginUTCReceiptDateTime, DateTime periodEndUTCReceiptDateTime, DateTime notLessThanReportConfirmationDateTime)
		{
			// Values are stored as given. Nothing here converts them to UTC or checks that the
			// begin is before the end, and each value keeps its DateTimeKind.
			this.organizationId = organizationId;
			this.periodBeginUTCReceiptDateTime = periodBeginUTCReceiptDateTime;
			this.periodEndUTCReceiptDateTime = periodEndUTCReceiptDateTime;
			this.notLessThanReportConfirmationDateTime = notLessThanReportConfirmationDateTime;
		}

		/// <summary>
		/// Private parameterless constructor. It leaves organizationId at its default and all three
		/// dates at DateTime.MinValue.
		/// </summary>
		private SentReportsDescriptionRequest()
		{
		}

		/// <summary>
		/// Идентификатор организации, от имени которой отправлялась отчётность
		/// </summary>
		public OrganizationId OrganizationId
		{
			get
			{
				return organizationId;
			}
		}

		/// <summary>
		/// Квитанция не ранее
		/// </summary>
		public DateTime NotLessThanReportConfirmationDateTime
		{
			get
			{
				return notLessThanReportConfirmationDateTime;
			}
		}

		/// <summary>
		/// На стороне КС перевести в UTC время и выбирать все документы с ID_Session между NotLessThanUTCReceiptDateTime _IN UTC_ и текущим временем
		/// </summary>
		public DateTime PeriodBeginReceiptUTCDateTime
		{
			get
			{
				// Returned unconverted. The conversion to UTC described above is left to the
				// receiving side.
				return periodBeginUTCReceiptDateTime;
			}
		}

		/// <summary>
		/// На стороне КС перевести в UTC время и выбирать все документы с ID_Session между NotLessThanUTCReceiptDateTime и текущим временем
		/// </summary>
		public DateTime PeriodEndReceiptUTCDateTime
		{
			get
			{
				// Returned exactly as passed to the constructor.
				return periodEndUTCReceiptDateTime;
			}
		}

		/// <summary>
		/// Идентификатор организации, от имени которой отправлялась отчётность
		/// </summary>
		private readonly OrganizationId organizationId;
		
		/// <summary>
		/// Квитанция не ранее
		/// </summary>
		private readonly DateTime notLessThanReportConfirmationDateTime;
		
		/// <summary>
		/// На стороне КС перевести в UTC время и выбирать все документы с ID_Session между NotLessThanUTCReceiptDateTime и текущим временем
		/// </summary>
		private readonly DateTime periodBeginUTCReceiptDateTime;

		/// <summary>
		/// На стороне КС перевести в UTC время и выбирать все документы с ID_Session между NotLessThanUTCReceiptDateTime и текущим временем
		/// </summary>
		private readonly DateTime periodEndUTCReceiptDateTime;
	}
}
