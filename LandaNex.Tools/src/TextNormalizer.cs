namespace TelnoVik.GARLENOR.LandaNex.Tools
{
	/// <summary>
	/// Line endings inside the program are "\n"; Windows text (files, text boxes) uses "\r\n".
	/// </summary>
	public static class TextNormalizer
	{
		/// <summary>
		/// "\r\n" and a lone "\r" become "\n".
		/// </summary>
		public static string NormalizeLineEndings(string text)
		{
			return text == null ? null : text.Replace("\r\n", "\n").Replace('\r', '\n');
		}

		/// <summary>
		/// Every line ending becomes "\r\n".
		/// </summary>
		public static string DeNormalizeLineEndings(string text)
		{
			return text == null ? null : NormalizeLineEndings(text).Replace("\n", "\r\n");
		}
	}
}
