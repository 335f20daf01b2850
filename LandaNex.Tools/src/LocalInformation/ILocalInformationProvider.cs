namespace TelnoVik.GARLENOR.LandaNex.Tools.LocalInformation
{
	/// <summary>
	/// Gives the repaired local information of the installation.
	/// </summary>
	public interface ILocalInformationProvider : ISettingsProvider<LocalInformation>
	{
	}
}
