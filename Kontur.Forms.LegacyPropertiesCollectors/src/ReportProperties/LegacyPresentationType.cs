namespace Kontur.Forms.LegacyPropertiesCollectors.Highlander.BL.Tools.ReportProperties
{
	/// <summary>
	/// Считывание совйств из внутренних представлений ФУФ, либо внешних представлений.
	/// </summary>
	public enum LegacyPresentationType
	{
		/// <summary>
		/// Inner FUF representation; this is the default in the factory.
		/// </summary>
		InnerFuf,
		Fuf
	}
}
