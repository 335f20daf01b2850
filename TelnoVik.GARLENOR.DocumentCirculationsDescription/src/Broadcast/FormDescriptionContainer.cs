namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.Broadcast
{
	using System;
	using TelnoVik.GARLENOR.DocumentCirculationsDescription.ObjectSerialization;

	/// <summary>
	/// Контейнер описаний форм
	/// </summary>
	[Deserializable]
	public class FormDescriptionContainer
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="formDescriptions">Коллекция описаний форм</param>
		/// <param name="timestamp">Время создания коллекции</param>
		public FormDescriptionContainer(FormDescription[] formDescriptions, DateTime timestamp)
		{
			// The array is kept by reference, not copied, so later changes the caller makes to it
			// show through FormDescriptions.
			this.formDescriptions = formDescriptions;
			this.timestamp = timestamp;
		}

		/// <summary>
		/// Private parameterless constructor. It leaves the array null and the timestamp at
		/// DateTime.MinValue.
		/// </summary>
		private FormDescriptionContainer()
		{
		}

		/// <summary>
		/// Коллекция описаний форм
		/// </summary>
		public FormDescription[] FormDescriptions
		{
			get
			{
				return formDescriptions;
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

		private FormDescription[] formDescriptions;
		private DateTime timestamp;
	}
}
