namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
	using System;
	using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

	/// <summary>
	/// Контейнер описаний инспекций
	/// </summary>
	[Deserializable]
	public class InspectionDescriptionContainer
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="inspectionDescriptions">Коллекция описаний инспекций</param>
		/// <param name="timestamp">Время создания коллекции</param>
		public InspectionDescriptionContainer(InspectionDescription[] inspectionDescriptions, DateTime timestamp)
		{
			// The array is kept by reference, not copied, so later changes the caller makes to it
			// show through InspectionDescriptions.
			this.inspectionDescriptions = inspectionDescriptions;
			this.timestamp = timestamp;
		}
		
		/// <summary>
		/// Private parameterless constructor. It leaves the array null and the timestamp at
		/// DateTime.MinValue.
		/// </summary>
		private InspectionDescriptionContainer()
		{
		}

		/// <summary>
		/// Коллекция описаний инспекций
		/// </summary>
		public InspectionDescription[] InspectionDescriptions
		{
			get
			{
				return inspectionDescriptions;
			}
		}
		/// <summary>
		/// Время создания коллекции
		/// </summary>
		public DateTime Timestamp
		{
			get
			{
				return timestamp;
			}
		}

		private InspectionDescription[] inspectionDescriptions;
		private DateTime timestamp;
	}
}
