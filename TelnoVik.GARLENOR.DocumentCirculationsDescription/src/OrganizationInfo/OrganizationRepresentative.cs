namespace TelnoVik.GARLENOR.DocumentCirculationsDescription.OrganizationInfo
{
	/// <summary>
	/// Описатель представителя организации, прислающего информацию о себе
	/// </summary>
	public class OrganizationRepresentative
	{
		/// <summary>
		/// Конструктор
		/// </summary>
		/// <param name="position">Тип представителя организации</param>
		/// <param name="certificates">Сертификаты представителя организации КриптоПро</param>
		public OrganizationRepresentative(SignatureType position, byte[][] certificates)
		{
			this.position = position;
			// The jagged array is kept by reference. Each inner array holds the bytes of one
			// certificate.
			this.certificates = certificates;
		}

		private OrganizationRepresentative()
		{
		}

		/// <summary>
		/// Тип представителя организации
		/// </summary>
		public SignatureType Position
		{
			get
			{
				return position;
			}
		}

		/// <summary>
		/// Сертификаты представителя организации
		/// </summary>
		public byte[][] Certificates
		{
			get
			{
				return certificates;
			}
		}

		/// <summary>
		/// Есть ли у данного представителя организации сертификаты 
		/// </summary>
		public bool HasCertificates()
		{
			// Throws NullReferenceException when certificates is null, as it is after the private
			// constructor.
			return certificates.Length > 0;
		}

		/// <summary>
		/// Строковое представление представителя организации. В сертификаты не включается.
		/// </summary>
		public override string ToString()
		{
			// Only the position goes into the text. The certificate bytes are left out and a fixed
			// placeholder appears in their place.
			return string.Format("position='{0}', cerificates='('BinaryData')'", position);
		}

		// поля 
		private readonly SignatureType position;
		private readonly byte[][] certificates;
	}
}
