/*
 * Contract that supplies the root directory path for classification resources.
 */
namespace TelnoVik.GARLENOR.LandaNex.Tools.Classification
{
	public interface IClassificationResourcesLocator
	{
		string GetClassificationResourcesRootDirectoryPath();
	}
}
