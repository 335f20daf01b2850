namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools
{
	/// <summary>
	/// Версия механизма коллектора свойств
	/// </summary>
	public static class PropertiesVersion
	{
		/// <summary>
		/// Версия коллектора свойств
		/// </summary>
		public const int Version = 2;
	}
}
